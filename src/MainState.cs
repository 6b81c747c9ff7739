/*
 * Runs the main menu. Init starts the menu music, subscribes to login results and shows an ad.
 * Enter opens the view, asks for a review and shows buttons according to login state and platform
 * support. Each Show method starts a shared coroutine that plays a sound and a slide tween, waits
 * for the tween's duration and only then switches the state machine to the named state, while
 * planet and atmosphere colour tweens run alongside it. The destination states play same-named
 * tweens in reverse when they return here. The back key quits the application.
 */
using System.Collections;
using UnityEngine;

public class MainState : State
{
    public GUIView View;
    public UITweener MoveToLeft;
    public UITweener MoveToRight;
    public UITweener MoveDown;
    public UITweener PlanetColorToModes;
    public UITweener PlanetColorToOptions;
    public UITweener PlanetColorToOtherGames1;
    public UITweener PlanetColorToOtherGames2;
    public UITweener AtmosphereColorToModes;
    public UITweener AtmosphereColorToOptions;
    public UITweener AtmosphereColorToOtherGames;
    public AudioClip MenuMusic;
    public AudioClip SwitchMenu;

    public GameObject GameCenterButton;
    public GameObject LoginButton;
    public GameObject VideoButton;
    public GameObject OtherGamesButton;

	public override void Init()
	{
        View.Init();

		base.Init();

        SingletonMonobehaviour<AudioManager>.Instance.PlayMusic(MenuMusic);

        SingletonMonobehaviour<AchievementManager>.Instance.OnLoginDone += OnLoginDone;

        SingletonMonobehaviour<AdsManager>.Instance.ShowMainMenuAd();
	}

	public override void Enter(State oldState)
	{
		View.Open(oldState);

		base.Enter(oldState);

        SingletonMonobehaviour<SocialManager>.Instance.AskForReview();

        // With achievements supported, exactly one of these two buttons is visible: the
        // leaderboard button when logged in, the login button otherwise. Without support, both are
        // hidden.
        GameCenterButton.SetActive(SingletonMonobehaviour<AchievementManager>.Instance.IsLoggedIn && SingletonMonobehaviour<AchievementManager>.Instance.IsSupported);
        LoginButton.SetActive(!SingletonMonobehaviour<AchievementManager>.Instance.IsLoggedIn && SingletonMonobehaviour<AchievementManager>.Instance.IsSupported);

        VideoButton.SetActive(SingletonMonobehaviour<SocialManager>.Instance.IsVideoRecordingSupported);

        OtherGamesButton.SetActive(SettingsManager.HasOtherGamesSupport);
	}

    protected override void OnUpdate()
    {
        if (SingletonMonobehaviour<GameManager>.Instance.IsBackButtonDown)
        {
            Application.Quit();
        }
    }

	public override void Leave(State newState)
	{
		base.Leave(newState);
	}

    public void ShowModes()
    {
        StartCoroutine(AnimateMenuAndSwitchTo(MoveToRight, true, "ModeState"));

        PlanetColorToModes.Play(true);
        AtmosphereColorToModes.Play(true);
    }

    public void ShowOptions()
    {
        StartCoroutine(AnimateMenuAndSwitchTo(MoveToLeft, true, "OptionsState"));

        PlanetColorToOptions.Play(true);
        AtmosphereColorToOptions.Play(true);
    }

    public void ShowOtherGames()
    {
        StartCoroutine(AnimateMenuAndSwitchTo(MoveDown, true, "OtherGamesState"));

        PlanetColorToOtherGames1.Play(true);
        PlanetColorToOtherGames2.Play(true);
        AtmosphereColorToOtherGames.Play(true);
    }

    public void OpenGameCenter()
    {
        SingletonMonobehaviour<AnalyticsManager>.Instance.TrackGameCenterClicked();

        SingletonMonobehaviour<AchievementManager>.Instance.ShowLeaderboards();
    }

    public void ShowVideos()
    {
        SingletonMonobehaviour<AnalyticsManager>.Instance.TrackShowVideosWindowClicked();

        SingletonMonobehaviour<SocialManager>.Instance.ShowVideosWindow();
    }
    
    /// <summary>
    /// Only a successful login swaps the buttons; after a failed one the login button stays
    /// visible.
    /// </summary>
    private void OnLoginDone(bool succes)
    {
        if(succes)
        {
            GameCenterButton.SetActive(true);
            LoginButton.SetActive(false);
        }
    }

    /// <summary>
    /// The switch waits for tween.duration so the slide finishes on screen before the next state's
    /// view opens. The target is chosen by a name string, so each string passed in must name a
    /// state the machine can switch to.
    /// </summary>
    private IEnumerator AnimateMenuAndSwitchTo(UITweener tween, bool forward, string state)
    {
        SingletonMonobehaviour<AudioManager>.Instance.PlayFX(SwitchMenu);

        tween.Play(forward);

        yield return new WaitForSeconds(tween.duration);

        _fsm.SwitchState(state);
    }
}
