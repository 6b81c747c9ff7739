using UnityEngine;

/// <summary>
/// Inits every State under it at Start and enters StartState; switching leaves the old state before
/// entering the new one. The current state updates once a frame.
/// </summary>
public class FiniteStateMachine : MonoBehaviour
{
	public State StartState;

	private State[] _states;

	public State CurrentState { get; private set; }

	private void Start()
	{
		_states = GetComponentsInChildren<State>(true);
		for (int i = 0; i < _states.Length; i++)
		{
			_states[i].Init();
		}
		SwitchState(StartState);
	}

	private void Update()
	{
		// Once a frame, so a state entered during it starts on the next and doesn't read the same input.
		if (CurrentState != null)
		{
			CurrentState.UpdateState();
		}
	}

	public void SwitchState(State newState)
	{
		State oldState = CurrentState;
		if (oldState != null)
		{
			oldState.Leave(newState);
		}
		CurrentState = newState;
		newState.Enter(oldState);
	}

	public void SwitchState(string typeName)
	{
		for (int i = 0; i < _states.Length; i++)
		{
			if (_states[i].GetType().Name == typeName)
			{
				SwitchState(_states[i]);
				return;
			}
		}
		Debug.LogError("No state " + typeName + " in " + name);
	}

	public void SwitchState<T>() where T : State
	{
		SwitchState(typeof(T).Name);
	}

	public bool IsCurrentState<T>() where T : State
	{
		return CurrentState is T;
	}
}
