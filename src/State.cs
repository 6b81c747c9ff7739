using UnityEngine;

/// <summary>
/// One state of a FiniteStateMachine found on this object or above it; OnUpdate runs each frame while
/// it is the machine's current state.
/// </summary>
public class State : MonoBehaviour
{
	protected FiniteStateMachine _fsm;

	public virtual void Init()
	{
		for (Transform t = transform; t != null && _fsm == null; t = t.parent)
		{
			_fsm = t.GetComponent<FiniteStateMachine>();
		}
	}

	public virtual void Enter(State oldState)
	{
	}

	public virtual void Leave(State newState)
	{
	}

	protected virtual void OnUpdate()
	{
	}

	private void Update()
	{
		if (_fsm != null && _fsm.CurrentState == this)
		{
			OnUpdate();
		}
	}
}
