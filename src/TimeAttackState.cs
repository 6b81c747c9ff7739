using UnityEngine;

/// <summary>
/// Time-attack play: counts the run's time; a finished run saves the level's best time first.
/// </summary>
public class TimeAttackState : State
{
	protected override void OnUpdate()
	{
		SingletonMonobehaviour<ScoreManager>.Instance.CurrentTime += Time.deltaTime;

		if (SingletonMonobehaviour<GameManager>.Instance.IsBackButtonDown)
		{
			_fsm.SwitchState<PauseState>();
		}
	}

	public override void Leave(State newState)
	{
		if (newState is TimeAttackFinishedState)
		{
			Level level = SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel;
			float time = SingletonMonobehaviour<ScoreManager>.Instance.CurrentTime;

			if (Mathf.Approximately(level.BestTime, 0.0f) || time < level.BestTime)
			{
				level.BestTime = time;
			}
			level.HasBeenCompleted = true;
		}

		base.Leave(newState);
	}
}
