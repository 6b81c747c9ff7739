using UnityEngine;

/// <summary>
/// One state of a FiniteStateMachine found on this object or above it; the machine runs its OnUpdate
/// each frame while it is the current state.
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

	public void UpdateState()
	{
		OnUpdate();
	}
}
