/*
 * Checks the menu scene with the same command runner: the menu state machine's screens and back
 * navigation, sign-in and leaderboards, option toggles and progress reset, mode choice with galaxy
 * progress, and the one-button input. Many checks read analytics events logged on FlurryAndroid or
 * calls recorded on bindings such as ChartBoostAndroid, GoogleGamesBinding and EtceteraAndroid.
 * The Finish helper plays a level to its results and back, so a test can start with progress
 * saved, and Event picks the newest logged event of a name.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void MainMenuOpensWithItsButtons()
	{
		// At start the login button shows and the leaderboard button waits for sign-in. An ad for
		// the MainMenu location has been shown and music plays.
		MainState main = Get<MainState>();
		Assert.Equal("MainState", Current("MenuStateMachine"));
		Assert.True(main.LoginButton.activeSelf);
		Assert.False(main.GameCenterButton.activeSelf);
		Assert.True(main.VideoButton.activeSelf);
		Assert.Contains("MainMenu", ChartBoostAndroid.ShownAds);
		Assert.True(SingletonMonobehaviour<AudioManager>.Instance.IsPlayingMusic);
	}

	[Fact]
	public void MenuNavigationAndBackToQuit()
	{
		// Screen changes take about a second, hence the 1.1 s waits. Escape goes back to MainState
		// and, from MainState, asks the host to quit.
		Run("send MainView OnPlayClicked", "wait 1.1");
		Assert.Equal("ModeState", Current("MenuStateMachine"));
		Run("key Escape", "wait 1.1");
		Assert.Equal("MainState", Current("MenuStateMachine"));
		Run("send MainView OnOptionsClicked", "wait 1.1");
		Assert.Equal("OptionsState", Current("MenuStateMachine"));
		Run("key Escape", "wait 1.1");
		Assert.Equal("MainState", Current("MenuStateMachine"));
		Assert.False(Host.QuitRequested);
		Run("key Escape");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void LoginAndLeaderboards()
	{
		MainState main = Get<MainState>();
		// A failed sign-in leaves the buttons as they were. A successful one swaps login for the
		// leaderboard button.
		Run("set GoogleGamesBinding.SignInSucceeds false", "send MainView OnLoginClicked");
		Assert.True(main.LoginButton.activeSelf);
		Assert.False(main.GameCenterButton.activeSelf);
		Run("set GoogleGamesBinding.SignInSucceeds true", "send MainView OnLoginClicked");
		Assert.False(main.LoginButton.activeSelf);
		Assert.True(main.GameCenterButton.activeSelf);
		Run("send MainView OnGCClicked");
		Assert.Equal(new[] { "leaderboards" }, GoogleGamesBinding.Shown);
		// The event records where the leaderboard was opened from.
		Assert.Equal("Menu", Event("GameCenter Clicked").Data["In Level"]);
	}

	[Fact]
	public void VideosWindow()
	{
		Run("send MainView OnVideoClicked");
		Assert.Equal(new[] { "videos" }, ScreenRecorder.Shown);
		Assert.NotNull(Event("Show Videos Window Clicked").Name);
	}

	[Fact]
	public void ModeScreenProgressModesAndBack()
	{
		Finish("Comic");
		// Level1: 10 of 150 diamonds, 3 of 15 orbs: (6.7% + 20%) / 2
		Finish("Level1", "set ScoreManager.DiamondsFoundInLevel 10", "set ScoreManager.FoundOrbs First,Second,Third");
		Run("send MainView OnPlayClicked", "wait 1.1");
		// The label shows 13.33% rounded to 13%, while the slider keeps 0.1333.
		Assert.Equal("13%", Label("GalaxyProgressLabel"));
		Assert.Equal(0.1333f, Get<ModeView>().GalaxyProgressSlider.sliderValue, 3);
		Run("send ModeView BackClicked", "wait 1.1");
		Assert.Equal("MainState", Current("MenuStateMachine"));
		// Choosing a mode loads level select, stores the mode and logs it. Escape there returns to
		// the menu scene.
		OpenLevelSelect("TimeAttack");
		Assert.Equal(SceneManager.LevelSelectScene, Application.loadedLevelName);
		Assert.Equal(GameMode.TimeAttack, SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode);
		Assert.Equal("TimeAttack", Event("GameMode Choosen").Data["Game Mode"]);
		Run("key Escape", "wait 0.2");
		Assert.Equal(SceneManager.MenuScene, Application.loadedLevelName);
		OpenLevelSelect("Adventure");
		Assert.Equal(SceneManager.LevelSelectScene, Application.loadedLevelName);
		Assert.Equal(GameMode.Adventure, SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode);
	}

	[Fact]
	public void OptionsTogglesVersionLogout()
	{
		SettingsManager settings = SingletonMonobehaviour<SettingsManager>.Instance;
		OptionsState options = Get<OptionsState>();
		Run("send MainView OnOptionsClicked", "wait 1.1");
		Assert.Equal(BundleVersionBindings.BundleVersion, Label("VersionLabel"));
		// Logout is hidden while signed out.
		Assert.False(options.LogoutButton.activeSelf);
		// Each toggle mutes at once and logs the new value. Sound muting also sets NGUI's volume
		// to 0.
		Run("click MusicToggle");
		Assert.True(settings.IsMusicMuted);
		Assert.Equal("True", Event("Music Mute Toggle").Data["Is Music Muted"]);
		Assert.False(SingletonMonobehaviour<AudioManager>.Instance.IsPlayingMusic);
		Run("click SoundToggle");
		Assert.True(settings.IsSoundMuted);
		Assert.Equal("True", Event("Sound Mute Toggle").Data["Is Sound Muted"]);
		Assert.Equal(0f, NGUITools.soundVolume);
		// Signing in from the main menu makes logout appear in options. Logging out signs out and
		// hides it again.
		Run("key Escape", "wait 1.1", "send MainView OnLoginClicked", "send MainView OnOptionsClicked", "wait 1.1");
		Assert.True(options.LogoutButton.activeSelf);
		Run("send OptionsState OnLogOutClicked");
		Assert.False(GoogleGamesBinding.GetIsSignedIn());
		Assert.False(options.LogoutButton.activeSelf);
	}

	[Fact]
	public void OptionsResetAsksForConfirmation()
	{
		Finish("Comic", "set ScoreManager.DiamondsFoundInLevel 5");
		Run("send MainView OnOptionsClicked", "wait 1.1", "click MusicToggle", "send OptionsState DeleteAllProgress");
		// Reset opens a confirm alert, and Cancel keeps both progress and the options screen.
		Assert.Equal("OK", EtceteraAndroid.OpenAlert.Value.Positive);
		Run("alert Cancel", "wait 0.1");
		Assert.Equal("OptionsState", Current("MenuStateMachine"));
		Assert.True(Level("Comic").HasBeenCompleted);
		Assert.Equal(5, SingletonMonobehaviour<ScoreManager>.Instance.DiamondsInWallet);
		// OK wipes completion, unlocks and wallet and returns to MainState, but the music mute set
		// before the reset survives.
		Run("send OptionsState DeleteAllProgress", "alert OK", "wait 0.1");
		Assert.Equal("MainState", Current("MenuStateMachine"));
		Assert.False(Level("Comic").HasBeenCompleted);
		Assert.False(Level("Level1").HasBeenUnlocked);
		Assert.Equal(0, SingletonMonobehaviour<ScoreManager>.Instance.DiamondsInWallet);
		Assert.True(SingletonMonobehaviour<SettingsManager>.Instance.IsMusicMuted);
	}

	[Fact]
	public void CreditsFromOptions()
	{
		Run("send MainView OnOptionsClicked", "wait 1.1", "send OptionsState OpenCredits", "wait 0.1");
		Assert.Equal(SceneManager.CreditsScene, Application.loadedLevelName);
		Assert.NotNull(Event("Credits Manually Opened").Name);
	}

	[Fact]
	public void OtherGamesPage()
	{
		Run("send MainView OnOtherGamesClicked", "wait 1.1");
		Assert.Equal("OtherGamesState", Current("MenuStateMachine"));
		Assert.NotNull(Event("Other Games Section Visited").Name);
		// Each store link opens one URL and logs its game name, in call order.
		Run("send OtherGamesState OpenHBTAppStore", "send OtherGamesState OpenPPAppStore");
		Assert.Equal(2, Application.OpenedURLs.Count);
		Assert.Equal(new[] { "Hyper Breaker Turbo", "Push Panic" },
			FlurryAndroid.Events.FindAll(e => e.Name == "Other Game Clicked").ConvertAll(e => e.Data["Game Name"]));
		Run("send OtherGamesState BackToMenu", "wait 1.1");
		Assert.Equal("MainState", Current("MenuStateMachine"));
	}

	[Fact]
	public void OneButtonInputAndPause()
	{
		GameManager game = Get<GameManager>();
		// Press and release are read through GameManager's one-button flags.
		Run("press");
		Assert.True(game.IsOneButton);
		Run("release");
		Assert.True(game.IsOneButtonUp);
		Assert.False(game.IsOneButton);
		// Pausing sets timeScale 0 and holds the menu transition, which completes once unpaused.
		Run("set GameManager.IsGamePaused true");
		Assert.Equal(0f, Time.timeScale);
		Run("send MainView OnPlayClicked", "wait 1.1");
		Assert.Equal("MainState", Current("MenuStateMachine"));
		Run("set GameManager.IsGamePaused false", "wait 1.1");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("ModeState", Current("MenuStateMachine"));
	}

	[Fact]
	public void MuteSettingsSurviveProgressReset()
	{
		SettingsManager settings = SingletonMonobehaviour<SettingsManager>.Instance;
		// Run after each reset: progress and wallet are cleared, while mute and video settings are
		// kept.
		void Kept()
		{
			Assert.True(settings.IsMusicMuted);
			Assert.True(settings.IsSoundMuted);
			Assert.False(SingletonMonobehaviour<SocialManager>.Instance.IsVideoRecordingEnabled);
			Assert.False(Level("Comic").HasBeenCompleted);
			Assert.Equal(0, SingletonMonobehaviour<ScoreManager>.Instance.DiamondsInWallet);
		}
		Finish("Comic", "set ScoreManager.DiamondsFoundInLevel 5");
		Run("send MainView OnOptionsClicked", "wait 1.1", "click MusicToggle", "click SoundToggle", "click VideoRecToggle",
			"send OptionsState DeleteAllProgress", "alert OK", "wait 0.1");
		Kept();
		Finish("Comic", "set ScoreManager.DiamondsFoundInLevel 5");
		OpenLevelSelect("Adventure");
		// The level select reset reloads level select and clears progress the same way.
		Run("send LevelSelectView OnResetClicked", "wait 0.2");
		Assert.Equal(SceneManager.LevelSelectScene, Application.loadedLevelName);
		Kept();
	}

	// From the main menu: plays the level to its results, then back to the menu.
	private static void Finish(string level, params string[] play)
	{
		Play("Adventure", level);
		Run(play);
		// The 8 s wait covers the results tally before leaving.
		Run("send LevelStateMachine SwitchState AdventureFinishedState", "wait 8", "send AdventureFinishedState GoToMenu", "wait 0.2");
	}

	/// <summary>
	/// Level objects are looked up by scene name.
	/// </summary>
	private static Level Level(string scene)
	{
		return Commands.Find(scene).GetComponent<Level>();
	}

	private static (string Name, System.Collections.Generic.Dictionary<string, string> Data, string Kind) Event(string name)
	{
		// FindLast returns the newest match, or the default tuple with a null Name when the event
		// was never logged, which the NotNull checks rely on.
		return FlurryAndroid.Events.FindLast(e => e.Name == name);
	}
}
