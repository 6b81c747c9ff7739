/*
 * Runs the level intro. On entering it opens the view, shows the cinematic bars, tracks the start
 * and begins the camera's fly-over. When the view reports that the level name is done, it switches
 * to TimeAttackState or AdventureState according to the game mode, then cuts the fly-over short
 * and has the camera follow the UFO.
 */
using UnityEngine;

/// <summary>
/// Level intro: shows the level name and the cinematic bars while the camera flies over the level, then
/// starts play.
/// </summary>
public class AdventureStartState : State
{
	public AdventureStartView View;
	public CinematicManager Cinematic;

	public override void Init()
	{
		View.Init();

		base.Init();
	}

	public override void Enter(State oldState)
	{
		View.Open(oldState);
		Cinematic.Show();

		base.Enter(oldState);

		SingletonMonobehaviour<AnalyticsManager>.Instance.TrackLevelStart(SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode, SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.Name);

		SingletonMonobehaviour<FreeFollowCamera>.Instance.BeginLevelFlyOver();
	}

	public override void Leave(State newState)
	{
		View.Close(newState);
		Cinematic.Hide();

		base.Leave(newState);
	}

	public void OnLevelNameDone()
	{
		if (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode == GameMode.TimeAttack)
		{
			_fsm.SwitchState<TimeAttackState>();
		}
		else
		{
			_fsm.SwitchState<AdventureState>();
		}

		SingletonMonobehaviour<FreeFollowCamera>.Instance.SkipLevelFlyOver();
		SingletonMonobehaviour<FreeFollowCamera>.Instance.Follow(SingletonMonobehaviour<UFO>.Instance.transform, true);
	}
}
