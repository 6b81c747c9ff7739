/*
 * Runs the options screen. On Enter it copies the mute, video-recording and cloud settings into
 * checkboxes, hides options the platform lacks, and subscribes handlers that write checkbox
 * changes back; Leave removes exactly those subscriptions. A checked box means the feature is off,
 * so music and sound map directly to their mute flags while video recording is stored inverted.
 * Resetting progress goes through a native alert whose button event is listened to only while this
 * state is active. Confirming wipes saved data but keeps the settings, destroys the score
 * manager's object and reloads the menu.
 */
using System.Collections;
using UnityEngine;

public class OptionsState : State
{
    public OptionsView View;
    public UICheckbox MusicToggle;
    public UICheckbox SoundToggle;
    public UICheckbox VideoRecToggle;
    public UICheckbox iCloudToggle;
    public UITweener MoveToLeft;
    public UITweener PlanetColorToOptions;
    public UITweener AtmosphereColorToOptions;
    public AudioClip SwitchMenu;
    public GameObject LogoutButton;

    void Start()
    {
    }

	public override void Init()
	{
        View.Init();

		base.Init();
	}

    public override void Enter(State oldState)
    {
        View.Open(oldState);

        // Checked means muted or disabled, so the video toggle is set from the negated enabled
        // flag, matching the negation in OnVideoRecToggled.
        MusicToggle.isChecked = SingletonMonobehaviour<SettingsManager>.Instance.IsMusicMuted;
        SoundToggle.isChecked = SingletonMonobehaviour<SettingsManager>.Instance.IsSoundMuted;
        VideoRecToggle.isChecked = !SingletonMonobehaviour<SocialManager>.Instance.IsVideoRecordingEnabled;
        iCloudToggle.isChecked = RejectedPrefs.IsICloudDisabled;

        VideoRecToggle.gameObject.SetActive(SingletonMonobehaviour<SocialManager>.Instance.IsVideoRecordingSupported);
        iCloudToggle.gameObject.SetActive(SettingsManager.HasICloudSupport);

        // Handlers are attached after the initial values are set, so those assignments do not
        // reach them. Every += here has a matching -= in Leave; if Leave were skipped, the next
        // Enter would add a second copy of each handler.
        MusicToggle.onStateChange += OnMusicMuteToggled;
        SoundToggle.onStateChange += OnSoundMuteToggled;
        VideoRecToggle.onStateChange += OnVideoRecToggled;
        iCloudToggle.onStateChange += OniCloudDisableToggled;

        LogoutButton.SetActive(SingletonMonobehaviour<AchievementManager>.Instance.IsLoggedIn);

        EtceteraAndroidManager.alertButtonClickedEvent += OnAlertButtonClickedEvent;

        View.SetVersion(BundleVersionBindings.BundleVersion);

        base.Enter(oldState);
    }
    
	public override void Leave(State newState)
	{
        MusicToggle.onStateChange -= OnMusicMuteToggled;
        SoundToggle.onStateChange -= OnSoundMuteToggled;
        VideoRecToggle.onStateChange -= OnVideoRecToggled;
        iCloudToggle.onStateChange -= OniCloudDisableToggled;

        EtceteraAndroidManager.alertButtonClickedEvent -= OnAlertButtonClickedEvent;

        View.Close(newState);

		base.Leave(newState);
	}

    protected override void OnUpdate()
    {
        if (SingletonMonobehaviour<GameManager>.Instance.IsBackButtonDown)
        {
            BackToMenu();
        }
    }

    public void OnMusicMuteToggled(bool isChecked)
    {
        SingletonMonobehaviour<SettingsManager>.Instance.IsMusicMuted = isChecked;

        // The achievement call is made only when muting, not when the music is turned back on.
        if(isChecked)
        {
            SingletonMonobehaviour<AchievementManager>.Instance.Turned_Off_The_Music();
        }

        SingletonMonobehaviour<AnalyticsManager>.Instance.TrackMusicMuted(isChecked);
    }

    public void OnSoundMuteToggled(bool isChecked)
    {
        SingletonMonobehaviour<SettingsManager>.Instance.IsSoundMuted = isChecked;

        SingletonMonobehaviour<AnalyticsManager>.Instance.TrackSoundMuted(isChecked);
    }

    public void OnVideoRecToggled(bool isChecked)
    {
        SingletonMonobehaviour<SocialManager>.Instance.IsVideoRecordingEnabled = !isChecked;
    }

    private void OniCloudDisableToggled(bool isChecked)
    {
        RejectedPrefs.IsICloudDisabled = isChecked;
    }

    public void OnLogOutClicked()
    {
        SingletonMonobehaviour<AchievementManager>.Instance.Logout();

        // Visibility is re-read after Logout rather than simply set to false, so the button stays
        // visible if the logout did not take effect.
        LogoutButton.SetActive(SingletonMonobehaviour<AchievementManager>.Instance.IsLoggedIn);
    }
    
    public void OpenCredits()
    {
        SingletonMonobehaviour<AnalyticsManager>.Instance.TrackCreditsClicked();

        SingletonMonobehaviour<AudioManager>.Instance.StopMusic();
        SingletonMonobehaviour<SceneManager>.Instance.LoadCredits();
    }

    public void BackToMenu()
    {
        PlanetColorToOptions.Play(false);
        AtmosphereColorToOptions.Play(false);

        StartCoroutine(AnimateMenuAndSwitchTo());
    }

    private IEnumerator AnimateMenuAndSwitchTo()
    {
        SingletonMonobehaviour<AudioManager>.Instance.PlayFX(SwitchMenu);

        MoveToLeft.Play(false);

        yield return new WaitForSeconds(MoveToLeft.duration);

        _fsm.SwitchState<MainState>();
    }

    public void DeleteAllProgress()
    {
        // The reply arrives through OnAlertButtonClickedEvent, which compares against the "OK"
        // label passed here, so changing this label means changing that comparison too.
        EtceteraAndroid.showAlert("Reset Game Progress", "Are you sure you want to reset the game and start at level1 again?", "OK", "Cancel");
    }

    /// <summary>
    /// Runs only after the alert's OK. The four settings are read before DeleteAll and written back
    /// after it; that order must hold, or the settings are lost along with the progress.
    /// </summary>
    private void DoResetGame()
    {
        //get current settings
        bool isSoundMuted = SingletonMonobehaviour<SettingsManager>.Instance.IsSoundMuted;
        bool isMusicMuted = SingletonMonobehaviour<SettingsManager>.Instance.IsMusicMuted;
        bool isVideoRecEnabled = SingletonMonobehaviour<SocialManager>.Instance.IsVideoRecordingEnabled;
        bool isICloudDisabled = RejectedPrefs.IsICloudDisabled;

        // reset everything
        RejectedPrefs.DeleteAll();

        //restore our settings as its nog part of the progress
        RejectedPrefs.IsICloudDisabled = isICloudDisabled;
        SingletonMonobehaviour<SettingsManager>.Instance.IsSoundMuted = isSoundMuted;
        SingletonMonobehaviour<SettingsManager>.Instance.IsMusicMuted = isMusicMuted;
        SingletonMonobehaviour<SocialManager>.Instance.IsVideoRecordingEnabled = isVideoRecEnabled;

        // force creation of new score manager
        Destroy(SingletonMonobehaviour<ScoreManager>.Instance.gameObject);

        SingletonMonobehaviour<AudioManager>.Instance.StopMusic();

        // load main menu
        SingletonMonobehaviour<SceneManager>.Instance.LoadMenu();
    }

    /// <summary>
    /// Only the OK label triggers the reset; Cancel or any other string does nothing.
    /// </summary>
    private void OnAlertButtonClickedEvent(string obj)
    {
        if (obj == "OK")
        {
            DoResetGame();
        }
    }
}
