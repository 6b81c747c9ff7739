/*
 * Tests the game's integration with achievement, leaderboard, ad and analytics services and its
 * audio manager, driving play through command strings passed to the base class's Run. Fake
 * bindings record achievement steps, submitted scores, shown and cached ads and logged events, and
 * the tests assert on those records. The helpers wrap these records and the audio manager's FX
 * pool so assertions stay short. Saved prefs outlive a session, so Relaunch can check that
 * counters carry over between sessions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ServiceTests : GameTest
{
	/// <summary>
	/// Achievement ids used by several tests, kept as opaque strings.
	/// </summary>
	const string Dumb = "CgkImI35sfEBEAIQBA", Grimm = "CgkImI35sfEBEAIQCg", Galaxy = "CgkImI35sfEBEAIQEw";

	static AudioManager Audio => SingletonMonobehaviour<AudioManager>.Instance;

	/// <summary>
	/// Finds a scene object by name and returns its AudioSource.
	/// </summary>
	static AudioSource Source(string name) => Commands.Find(name).GetComponent<AudioSource>();

	/// <summary>
	/// Copied to an array so Assert.Equal compares the ads in the order they were shown.
	/// </summary>
	static string[] Ads => ChartBoostAndroid.ShownAds.ToArray();

	static int Steps(string id) => GoogleGamesBinding.GetSteps(id);

	/// <summary>
	/// Clicks ComicButton twice, then waits 1.1 seconds; the tests use this to enter the comic
	/// level from level select.
	/// </summary>
	static void Enter() => Run("click ComicButton", "click ComicButton", "wait 1.1");

	/// <summary>
	/// Opens the pause menu and sends the chosen button; RestartGame gets 1.1 seconds to reload and
	/// other buttons get 0.2, so Pause("GoToMenu") ends with "wait 0.2".
	/// </summary>
	static void Pause(string button) => Run("key Escape", "send PauseState " + button, "wait " + (button == "RestartGame" ? "1.1" : "0.2"));

	/// <summary>
	/// Counts pool entries that are taken and whose source is playing this clip; a null clip counts
	/// 0.
	/// </summary>
	static int Voices(AudioClip clip) => Audio.fxSources.Count(s => !s.IsFree && clip != null && s.Source.clip == clip && s.Source.isPlaying);

	/// <summary>
	/// Builds n clips named fx0 to fx(n-1), all with the same length in seconds.
	/// </summary>
	static AudioClip[] Clips(int n, float length) => Enumerable.Range(0, n).Select(i => new AudioClip("fx" + i, length)).ToArray();

	// A new session on the same saved prefs.
	static void Relaunch()
	{
		// Fails on exceptions from the ending session before Reset clears the count.
		Assert.Equal(0, Host.Exceptions);
		Host.Reset();
		Scenes.Register();
		Application.LoadLevel(SceneManager.MenuScene);
		Run("wait 0.1");
	}

	[Fact]
	public void AchievementsAreCountedSentSubmittedAndReset()
	{
		GoogleGamesBinding.AddAchievement(Dumb, 100);
		GoogleGamesBinding.AddAchievement(Grimm, 100);
		Play("Adventure", "Comic");
		// The test expects no steps for these two crashes, made before login, yet the prefs still
		// record them when the player leaves to the menu.
		Run("send UFO Crash Planet", "send UFO Crash Planet");
		Assert.Equal(0, Steps(Grimm));
		Pause("GoToMenu");
		Assert.Equal("0,", RejectedPrefs.GetString("crashCounter"));
		Assert.Equal(2, RejectedPrefs.GetInt("deadCounter"));
		// After relaunch and login, the saved counters feed the new session's steps: 67 and 4
		// after two more crashes, then 100 after one more.
		Relaunch();
		Run("send MainView OnLoginClicked");
		Play("TimeAttack", "Comic");
		Run("send UFO Crash OutOfEnergy", "send UFO Crash OutOfEnergy");
		Assert.Equal(67, Steps(Dumb));
		Assert.Equal(4, Steps(Grimm));
		Run("send UFO Crash LostInSpace");
		// Sampled right after the unlock and checked at the end, so a repeated unlock sound would
		// show.
		int sounds = Voices(Get<AchievementManager>().AchievementSound);
		Assert.Equal(100, Steps(Dumb));
		Run("wait 2", "send LevelStateMachine SwitchState TimeAttackFinishedState");
		// The submitted score is CurrentTime times 100, truncated; 12.345 seconds gives 1234.
		Assert.Equal((int)(Get<ScoreManager>().CurrentTime * 100), GoogleGamesBinding.SubmittedScores.Single(s => s.Id == "CgkImI35sfEBEAIQGA").Score);
		Assert.Contains(GoogleGamesBinding.SubmittedScores, s => s.Id == "CgkImI35sfEBEAIQFg");
		// Resetting from level select clears both saved counters.
		Run("key Escape", "wait 0.2", "send LevelSelectView OnResetClicked", "wait 0.2");
		Assert.Equal("", RejectedPrefs.GetString("crashCounter"));
		Assert.Equal(0, RejectedPrefs.GetInt("deadCounter"));
		Assert.Equal(1, sounds);
	}

	[Fact]
	public void AchievementSendsOnlyGainsAndSoundsOnce()
	{
		GoogleGamesBinding.AddAchievement(Galaxy, 100);
		// Progress 0 after login sends no steps.
		Run("send MainView OnLoginClicked", "send AchievementManager Galaxy_Completed 0");
		Assert.Equal(0, Steps(Galaxy));
		// Steps follow the highest progress seen: 0.4, then 0, then 0.55 leaves 55.
		Run("send AchievementManager Galaxy_Completed 0.4", "send AchievementManager Galaxy_Completed 0", "send AchievementManager Galaxy_Completed 0.55");
		Assert.Equal(55, Steps(Galaxy));
		// Lower progress after 0.55 leaves the steps unchanged.
		Run("send AchievementManager Galaxy_Completed 0.3", "send AchievementManager Galaxy_Completed 0.55");
		Assert.Equal(55, Steps(Galaxy));
		// Completing twice gives one unlock event and one sound.
		Run("send AchievementManager Galaxy_Completed 1", "send AchievementManager Galaxy_Completed 1");
		Assert.Equal(100, Steps(Galaxy));
		Assert.Equal(1, FlurryAndroid.Events.Count(e => e.Name == Galaxy + " Achievement Unlocked"));
		Assert.Equal(1, Voices(Get<AchievementManager>().AchievementSound));
	}

	[Fact]
	public void AdventureResultsSendGameProgressAchievements()
	{
		string[] ids = { Galaxy, "CgkImI35sfEBEAIQBQ", "CgkImI35sfEBEAIQBw", "CgkImI35sfEBEAIQCw", "CgkImI35sfEBEAIQDA" };
		foreach (string id in ids)
		{
			GoogleGamesBinding.AddAchievement(id, 100);
		}
		// Unlocked directly so Play can enter Level1.
		Commands.Find("Level1").GetComponent<Level>().HasBeenUnlocked = true;
		Run("send MainView OnLoginClicked");
		Play("Adventure", "Level1");
		// Sets the level results directly, then finishes the level so the achievement update runs
		// on them.
		Run("set ScoreManager.DiamondsFoundInLevel 3", "set ScoreManager.FoundOrbs First,Third", "send LevelStateMachine SwitchState AdventureFinishedState");
		// 2 of 15 orbs and 3 of 150 diamonds, 1 of 6 levels; 3 diamonds of the first two tiers' 10 and 100
		Assert.Equal(new[] { 8, 17, 13, 30, 3 }, ids.Select(Steps));
	}

	[Fact]
	public void AdsShowOnThirdPlayFifthRestartAndMenu()
	{
		OpenLevelSelect("Adventure");
		Enter();
		Pause("GoToLevelSelect");
		Enter();
		Pause("GoToLevelSelect");
		// After two plays, only the MainMenu ad has shown; the third Enter adds LevelPlay.
		Assert.Equal(new[] { "MainMenu" }, Ads);
		Enter();
		Assert.Equal(new[] { "MainMenu", "LevelPlay" }, Ads);
		// The fifth restart shows LevelRestart.
		for (int i = 0; i < 5; i++)
		{
			Pause("RestartGame");
		}
		Assert.Equal(new[] { "MainMenu", "LevelPlay", "LevelRestart" }, Ads);
		Pause("GoToMenu");
		Assert.Equal(new[] { "MainMenu", "LevelPlay", "LevelRestart", "MainMenu" }, Ads);
		// Each location's ad is cached; sorting keeps cache order out of the check.
		Assert.Equal(new[] { "LevelPlay", "LevelRestart", "MainMenu" }, ChartBoostAndroid.Cached.OrderBy(c => c));
	}

	[Fact]
	public void AdCountersAreSeparateAndResetByAnyAd()
	{
		OpenLevelSelect("Adventure");
		Enter();
		// Four restarts and a second play show no ad; after the menu ad, the next play and one
		// restart show only another MainMenu ad, as the test name's rule of resetting every
		// counter on any ad expects.
		for (int i = 0; i < 4; i++)
		{
			Pause("RestartGame");
		}
		Pause("GoToLevelSelect");
		Enter();
		Assert.Equal(new[] { "MainMenu" }, Ads);
		Pause("GoToMenu");
		OpenLevelSelect("Adventure");
		Enter();
		Pause("RestartGame");
		Assert.Equal(new[] { "MainMenu", "MainMenu" }, Ads);
	}

	[Fact]
	public void AnalyticsEventsAreLogged()
	{
		// Logged at launch with the device model and the resolution as "1280,720".
		var start = FlurryAndroid.Events.Single(e => e.Name == "Game Start").Data;
		Assert.Equal(SystemInfo.deviceModel, start["Device Model"]);
		Assert.Equal("1280,720", start["Resolution"]);
		// Cleared so the log below holds only events from this point.
		FlurryAndroid.Events.Clear();
		Play("Adventure", "Comic");
		Run("send LevelStateMachine SwitchState AdventureFinishedState", "send AdventureFinishedState RestartGame", "wait 1.1", "send UFO Crash Planet");
		Pause("GoToLevelSelect");
		// A completed Level2 and 20 diamonds let the LevelLock click open the next lock.
		Commands.Find("Level2").GetComponent<Level>().HasBeenCompleted = true;
		SingletonMonobehaviour<ScoreManager>.Instance.AddDiamondsToWallet(20);
		Run("click LevelLock", "send LevelSelectView OnStatsClicked", "send LevelSelectView OnStatsClicked");
		// Flattens each event to "kind name, key: value", e.g. "event Lock Opened, Unlocked Level:
		// Hidden Nebula".
		string[] log = FlurryAndroid.Events.Select(e => e.Kind + " " + e.Name + string.Concat(e.Data.Select(p => ", " + p.Key + ": " + p.Value))).ToArray();
		Assert.Equal(new[]
		{
			"timed GameMode Choosen, Game Mode: Adventure",
			"timed Level Play, Game Mode: Adventure, Level Name: The Comic",
			"end Level Play",
			"timed Level Play, Game Mode: Adventure, Level Name: The Comic",
			"end Level Play",
			"end Level Play",
			"event Lock Opened, Unlocked Level: Hidden Nebula",
			"timed Stats Window Opened",
			"end Stats Window Opened",
		}, log);
	}

	[Fact]
	public void AudioPoolsLoopsEnergyMusicAndMutes()
	{
		AudioSource one = Source("Music Player1"), two = Source("Music Player2");
		Assert.True(two.isPlaying);
		Run("send MainView OnPlayClicked", "wait 1.1", "send ModeView AdventureClicked");
		Run("wait 0.1");
		Assert.True(one.isPlaying && two.isPlaying);
		// Entering a mode starts Music Player1 near 30 seconds while Player2 fades out and then
		// stops.
		Assert.InRange(one.time, 30, 30.2);
		float fading = two.volume;
		Run("wait 0.3");
		Assert.InRange(two.volume, 0.05f, fading - 0.2f);
		Run("wait 0.7");
		Assert.False(two.isPlaying);
		Assert.Equal(1, one.volume, 2);

		// Eleven normal clips leave the 11th without a voice, and a priority clip then replaces
		// fx[0].
		AudioClip[] fx = Clips(12, 0.5f);
		foreach (AudioClip clip in fx.Take(11))
		{
			Audio.PlayFX(clip);
		}
		Assert.Equal(0, Voices(fx[10]));
		Audio.PlayFX(fx[11], true);
		Assert.Equal(1, Voices(fx[11]));
		Assert.Equal(0, Voices(fx[0]));
		// 0.6 seconds outlasts the 0.5-second clips, so every voice is free again.
		Run("wait 0.6");
		Assert.All(Audio.fxSources, s => Assert.True(s.IsFree));

		AudioClip[] loops = Clips(3, 1);
		// A second loop on the same source replaces the first, so stopping that source leaves only
		// loops[2] playing.
		Audio.PlayContinuesFX(one, loops[0]);
		Audio.PlayContinuesFX(one, loops[1]);
		Audio.PlayContinuesFX(two, loops[2]);
		Run("wait 2");
		Audio.StopContinuesFX(one);
		Assert.Equal(new[] { loops[2] }, Audio.GetComponentsInChildren<AudioSource>(true).Where(s => s.isPlaying && loops.Contains(s.clip)).Select(s => s.clip));

		Enter();
		AudioSource energy = Source("Energy FX Player");
		// The refill plays the charging sound as a loop, and it stops within 0.1 seconds.
		Run("send EnergyManager Consume", "send EnergyManager Refill 5");
		Assert.True(energy.isPlaying && energy.loop);
		Assert.Same(Get<UFO>().EnergyChargingSound, energy.clip);
		Run("wait 0.1");
		Assert.False(energy.isPlaying);

		Pause("GoToMenu");
		Audio.PlayContinuesFX(one, loops[0]);
		bool Looping() => Audio.GetComponentsInChildren<AudioSource>(true).Any(s => s.isPlaying && s.clip == loops[0]);
		// Four music toggles end with music back on.
		Run("send MainView OnOptionsClicked", "wait 1.1", "click MusicToggle", "wait 0.1", "click MusicToggle", "wait 0.1", "click MusicToggle", "wait 0.1", "click MusicToggle", "wait 1");
		Assert.True(Audio.IsPlayingMusic && (one.isPlaying || two.isPlaying));
		// Sound off stops the continuous FX and sound on resumes it.
		Run("click SoundToggle");
		Assert.False(Looping());
		Run("click SoundToggle");
		Assert.True(Looping());
		// With sound and music both off, leaving options plays no menu switch sound.
		Run("click SoundToggle", "click MusicToggle", "wait 1", "key Escape");
		Assert.Equal(0, NGUITools.soundVolume);
		Assert.Equal(0, Voices(Get<OptionsState>().SwitchMenu));
		Assert.False(Audio.IsPlayingMusic || one.isPlaying || two.isPlaying);
	}

	[Fact]
	public void FXPoolKeepsTopPriorityAndFreesVoicesAsClipsEnd()
	{
		// Eleven priority clips fill the ten voices; the 11th and the normal clip get none.
		AudioClip[] top = Clips(11, 0.5f);
		AudioClip slow = new AudioClip("slow", 1);
		foreach (AudioClip clip in top)
		{
			Audio.PlayFX(clip, true);
		}
		Audio.PlayFX(slow);
		Assert.Equal(0, Voices(top[10]) + Voices(slow));
		Run("wait 0.45");
		Assert.Equal(10, Audio.fxSources.Count(s => !s.IsFree));
		Run("wait 0.1");
		Assert.All(Audio.fxSources, s => Assert.True(s.IsFree));
		Audio.PlayFX(top[0], true);
		Audio.PlayFX(slow);
		// After 0.6 seconds the 0.5-second clip has ended but the 1-second slow clip is still
		// playing.
		Run("wait 0.6");
		Assert.Equal(0, Voices(top[0]));
		Assert.Equal(1, Voices(slow));
	}
}
