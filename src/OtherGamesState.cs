/*
 * Shows the other-games page. Entering reports a page visit, leaving calls an achievement method
 * every time, and the view is opened and closed around the base calls. Going back reverses the
 * colour tweens the main menu played forward and the MoveUp slide, then switches to MainState
 * after the slide's duration. Each of the two store buttons reports which game was clicked before
 * asking the social manager to open it.
 */
using System.Collections;
using UnityEngine;

public class OtherGamesState : State
{
    public OtherGamesView View;
    public UITweener MoveUp;
    public UITweener PlanetColorToOtherGames1;
    public UITweener PlanetColorToOtherGames2;
    public UITweener AtmosphereColorToOtherGames;
    public AudioClip SwitchMenu;

	public override void Init()
	{
        View.Init();

		base.Init();
	}

	public override void Enter(State oldState)
	{
		SingletonMonobehaviour<AnalyticsManager>.Instance.TrackOtherGamesPageVisited();
	    View.Open(oldState);
		base.Enter(oldState);
	}

	public override void Leave(State newState)
	{
	    SingletonMonobehaviour<AchievementManager>.Instance.Games_Lover();
	    View.Close(newState);
		base.Leave(newState);
	}

	public void BackToMenu()
	{
	    PlanetColorToOtherGames1.Play(false);
	    PlanetColorToOtherGames2.Play(false);
	    AtmosphereColorToOtherGames.Play(false);

	    StartCoroutine(AnimateMenuAndSwitchTo());
	}

	private IEnumerator AnimateMenuAndSwitchTo()
	{
        SingletonMonobehaviour<AudioManager>.Instance.PlayFX(SwitchMenu);

	    MoveUp.Play(false);

        yield return new WaitForSeconds(MoveUp.duration);

        _fsm.SwitchState<MainState>();
    }

    public void OpenHBTAppStore()
    {
        SingletonMonobehaviour<AnalyticsManager>.Instance.TrackOtherGameClicked("Hyper Breaker Turbo");

        SingletonMonobehaviour<SocialManager>.Instance.OpenHyperBreakerTurbo();
    }

    public void OpenPPAppStore()
    {
        SingletonMonobehaviour<AnalyticsManager>.Instance.TrackOtherGameClicked("Push Panic");

        SingletonMonobehaviour<SocialManager>.Instance.OpenPushPanic();
    }
}
