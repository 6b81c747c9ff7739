using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelSelectTests : GameTest
{
	/// <summary>
	/// Expression-bodied, so each use looks the singleton up again.
	/// </summary>
	private static LevelSelectManager Manager => SingletonMonobehaviour<LevelSelectManager>.Instance;

	private static ScoreManager Wallet => SingletonMonobehaviour<ScoreManager>.Instance;

	/// <summary>
	/// The Level component on the object named after a scene; tests set and read its progress
	/// directly.
	/// </summary>
	private static Level Lv(string scene)
	{
		return Commands.Find(scene).GetComponent<Level>();
	}

	/// <summary>
	/// Back to the menu and into the Adventure level select again, so the screen is rebuilt from
	/// changed progress.
	/// </summary>
	private static void Reopen()
	{
		Run("key Escape", "wait 0.2");
		OpenLevelSelect("Adventure");
	}

	[Fact]
	public void LevelSelectOpensWithMusicProgressHighscoreAndWallet()
	{
		Lv("Level1").OrbsFound = new[] { OrbId.First, OrbId.Second, OrbId.Third };
		Lv("Level2").OrbsFound = new[] { OrbId.First, OrbId.Second, OrbId.Third };
		Lv("Level1").BestDiamonds = 10;
		Lv("Level3").BestDiamonds = 80;
		Lv("Level1").Highscore = 1000;
		Lv("Level2").Highscore = 234;
		Wallet.AddDiamondsToWallet(42);
		OpenLevelSelect("Adventure");
		// 1000 + 234 gives the "1234" total.
		Assert.Equal("50%", Label("GalaxyProgressLabel"));
		Assert.Equal("1234", Label("TotalHighscore"));
		Assert.Equal("x 42", Label("TotalDiamondCountLabel"));
		Assert.True(SingletonMonobehaviour<AudioManager>.Instance.IsPlayingMusic);

		AudioClip music = Get<LevelSelectState>().LevelSelectMusic;
		// Single also fails if two sources play the clip at once.
		AudioSource player = Get<AudioManager>().GetComponentsInChildren<AudioSource>(true).Single(s => s.clip == music && s.isPlaying);
		Assert.InRange(player.time, 30f, 30.2f);
	}

	[Fact]
	public void SelectAndEnterLevel()
	{
		OpenLevelSelect("TimeAttack");
		// Level1 is still locked in a fresh world, so two clicks neither open the popup nor load
		// it; the Comic, open from the start, shows its name on one click and loads on the second.
		Run("click Level1Button", "click Level1Button");
		Assert.False(Get<LevelSelectView>().Popup.gameObject.activeSelf);
		Assert.Equal("LevelSelect", Application.loadedLevelName);
		Run("click ComicButton");
		Assert.Equal("THE COMIC", Label("NameLabel"));
		Run("click ComicButton", "wait 0.2");
		Assert.Equal("Comic", Application.loadedLevelName);
		// Entering from time-attack mode fills only the time-attack slot.
		Assert.Same(Lv("Comic"), Manager.LastPlayedTimeAttackLevel);
		Assert.Null(Manager.LastPlayedAdventureLevel);
	}

	[Fact]
	public void UnlockLockWithDiamondsAndTooFew()
	{
		Lv("Level2").HasBeenCompleted = true;
		Wallet.AddDiamondsToWallet(15);
		OpenLevelSelect("Adventure");
		LevelLock levelLock = Get<LevelLock>();
		// 15 diamonds are too few: the lock shakes, nothing is charged and no event is logged.
		Run("click LevelLock");
		Assert.True(levelLock.Animations.IsPlaying("LevelLock_Shake"));
		Assert.Equal(15, Wallet.DiamondsInWallet);
		Assert.False(Lv("Bonus2").HasBeenUnlocked);
		Assert.DoesNotContain(FlurryAndroid.Events, e => e.Name == "Lock Opened");

		Wallet.AddDiamondsToWallet(10);
		// 15 + 10 = 25, minus the lock's price of 20, leaves 5.
		Run("click LevelLock", "wait 1");
		Assert.Equal(5, Wallet.DiamondsInWallet);
		Assert.Equal("x 5", Label("TotalDiamondCountLabel"));
		Assert.True(Lv("Bonus2").HasBeenUnlocked);
		Assert.Same(Lv("Bonus2"), Manager.LastUnlockedLevel);
		Assert.Contains(FlurryAndroid.Events, e => e.Name == "Lock Opened" && e.Data["Unlocked Level"] == "Hidden Nebula");
		Run("click Bonus2Button");
		Assert.Equal("HIDDEN NEBULA", Label("NameLabel"));
	}

	[Fact]
	public void LockAndPathShowByProgress()
	{
		OpenLevelSelect("Adventure");
		Run("wait 1.5");
		LevelLock levelLock = Get<LevelLock>();
		// With Level2 not completed the lock stays invisible and the path's first dot unscaled
		// even after 1.5 seconds.
		Assert.Equal(0f, levelLock.LockTop.alpha);
		Assert.Equal(0f, levelLock.Label.alpha);
		Assert.Equal(Vector3.zero, levelLock.DotsLine.transform.GetChild(0).localScale);

		Lv("Level2").HasBeenCompleted = true;
		Reopen();
		// Reopen reloads the scene, so the lock is found again; right after opening it is still
		// fading in.
		levelLock = Get<LevelLock>();
		Assert.True(levelLock.LockTop.alpha < 1f);
		Run("wait 1.5");
		Assert.Equal(1f, levelLock.LockTop.alpha);
		Assert.Equal(1f, levelLock.Label.alpha);
		Assert.Equal("X 20", levelLock.Label.text);
		Wallet.AddDiamondsToWallet(20);
		Run("click LevelLock", "wait 1.2");
		Assert.Equal(0f, levelLock.LockTop.alpha);

		Reopen();
		Run("wait 1.5");
		levelLock = Get<LevelLock>();
		Assert.Equal(0f, levelLock.LockTop.alpha);
		Assert.Equal(0f, levelLock.Label.alpha);
		// Once opened, the lock stays hidden on later visits and the path is drawn at full scale.
		Assert.Equal(Vector3.one, levelLock.DotsLine.transform.GetChild(0).localScale);
	}

	[Fact]
	public void FocusOnLastLevel()
	{
		Lv("Level2").HasBeenCompleted = true;
		Lv("Bonus2").HasBeenUnlocked = true;
		Manager.LastPlayedAdventureLevel = Lv("Level2");
		Manager.LastUnlockedLevel = Lv("Bonus2");
		OpenLevelSelect("Adventure");
		Transform map = Commands.Find("LevelMap").transform;
		// from the level that opened it (Level2 at x 800) toward Bonus2 (2000, -300)
		Assert.InRange(map.localPosition.x, -1999f, -801f);
		Run("wait 1");
		// Bonus2's (2000, -300) negated, putting that level at the map's origin: the last unlocked
		// level wins over the last played.
		Assert.Equal(new Vector3(-2000, 300, 0), map.localPosition);
	}

	[Fact]
	public void StatsWindowOpensAndCloses()
	{
		Lv("Level1").HasBeenUnlocked = true;
		Lv("Level1").HasBeenCompleted = true;
		Lv("Level1").BestDiamonds = 10;
		Lv("Level1").OrbsFound = new[] { OrbId.First, OrbId.Third };
		Lv("Level1").BestTime = 12.5f;
		Lv("Level1").Highscore = 500;
		OpenLevelSelect("Adventure");
		Run("send LevelSelectView OnStatsClicked");
		// Only Level1 has progress; 12.5 seconds shows as minutes, seconds and hundredths.
		Assert.Equal("10/150", Label("DiamondsLabel"));
		Assert.Equal("2/15", Label("OrbsLabel"));
		Assert.Equal("1/3/6", Label("LevelsLabel"));
		Assert.Equal("0:12.50", Label("TimeLabel"));
		Assert.Equal("500", Label("HighscoreLabel"));
		// Opening starts a timed event; closing with the second click ends it.
		Assert.Equal(("Stats Window Opened", "timed"), (FlurryAndroid.Events.Last().Name, FlurryAndroid.Events.Last().Kind));

		Run("send LevelSelectView OnStatsClicked");
		Assert.False(Get<LevelSelectView>().StatsWin.gameObject.activeSelf);
		Assert.Equal(("Stats Window Opened", "end"), (FlurryAndroid.Events.Last().Name, FlurryAndroid.Events.Last().Kind));
	}

	[Fact]
	public void LevelSelectResetClearsProgressAndWallet()
	{
		Lv("Level1").HasBeenCompleted = true;
		Lv("Level1").BestDiamonds = 150;
		Wallet.AddDiamondsToWallet(30);
		SingletonMonobehaviour<SettingsManager>.Instance.IsMusicMuted = true;
		OpenLevelSelect("Adventure");
		Assert.Equal("x 30", Label("TotalDiamondCountLabel"));
		// Wallet, completion and unlocks are zeroed but the mute setting survives.
		Run("send LevelSelectView OnResetClicked", "wait 0.2");
		Assert.Equal("LevelSelect", Application.loadedLevelName);
		Assert.Equal("LevelSelectState", Current("LevelSelectStateMachine"));
		Assert.Equal("x 0", Label("TotalDiamondCountLabel"));
		Assert.Equal("0%", Label("GalaxyProgressLabel"));
		Assert.Equal(0, Wallet.DiamondsInWallet);
		Assert.False(Lv("Level1").HasBeenCompleted);
		Assert.False(Lv("Level2").HasBeenUnlocked);
		Assert.True(SingletonMonobehaviour<SettingsManager>.Instance.IsMusicMuted);
	}

	[Fact]
	public void BackAndAchievementsButton()
	{
		OpenLevelSelect("Adventure");
		// The first click only signs in; the second shows achievements.
		Run("send LevelSelectView OnGCClicked");
		Assert.True(GoogleGamesBinding.GetIsSignedIn());
		Assert.Empty(GoogleGamesBinding.Shown);
		Run("send LevelSelectView OnGCClicked");
		Assert.Equal(new[] { "achievements" }, GoogleGamesBinding.Shown);
		Run("key Escape", "wait 0.2");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal("MainState", Current("MenuStateMachine"));
	}

	[Fact]
	public void LastPlayedAndUnlockedRestoredAndGetLevel()
	{
		Manager.LastPlayedTimeAttackLevel = Lv("Level3");
		Manager.LastUnlockedLevel = Lv("Bonus2");
		Lv("Level2").HasBeenCompleted = true;
		// Completing Level2 opens Level2.1; playing it in Adventure sets the adventure slot only.
		Play("Adventure", "Level2.1");
		Assert.Equal("Level2.1", Application.loadedLevelName);
		Level current = Get<LevelSettings>().CurrentLevel;
		Assert.Equal("Side Track", current.Name);
		Assert.Same(current, Manager.LastPlayedAdventureLevel);
		Assert.Same(Lv("Level3"), Manager.LastPlayedTimeAttackLevel);
		Assert.Same(Lv("Bonus2"), Manager.LastUnlockedLevel);
	}

	[Fact]
	public void CreditsScrollAndSkip()
	{
		const string watched = "CgkImI35sfEBEAIQAQ";
		GoogleGamesBinding.AddAchievement(watched, 100);
		Run("send MainView OnLoginClicked", "send MainView OnOptionsClicked", "wait 1.1", "send OptionsState OpenCredits", "wait 1");
		Transform panel = Get<CreditsScreenFlow>().PanelToScroll;
		float start = panel.localPosition.y;
		Run("wait 10");
		Assert.True(panel.localPosition.y > start);
		Assert.Equal(0, GoogleGamesBinding.GetSteps(watched));
		// After 91 seconds the panel has stopped at exactly 3000 and the achievement's steps
		// reached 100.
		Run("wait 81");
		Assert.Equal(3000f, panel.localPosition.y);
		Assert.Equal(100, GoogleGamesBinding.GetSteps(watched));
		Assert.Equal("Credits", Application.loadedLevelName);
		Run("wait 3.5");
		Assert.Equal("Menu", Application.loadedLevelName);

		Run("send MainView OnOptionsClicked", "wait 1.1", "send OptionsState OpenCredits", "wait 1");
		Assert.Equal("Credits", Application.loadedLevelName);
		// Leaving early with Escape still ends the credits view-time event.
		Run("key Escape", "wait 0.2");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal("end", FlurryAndroid.Events.Last(e => e.Name == "Credits View Time").Kind);

		// a panel that starts below the screen scrolls from there
		Host.RegisterScene(SceneManager.CreditsScene, () =>
		{
			// The credits name is already registered, so this builder replaces the old one at the
			// same index for the next load.
			CreditsScreenFlow credits = Wiring.Add<CreditsScreenFlow>("CreditsScreenFlow");
			Wiring.Fill(credits);
			credits.PanelToScroll.localPosition = new Vector3(0, -600, 0);
			credits.EndDistance = 2400;
			Wiring.Wake();
		});
		Run("send MainView OnOptionsClicked", "wait 1.1", "send OptionsState OpenCredits", "wait 45");
		Assert.InRange(Get<CreditsScreenFlow>().PanelToScroll.localPosition.y, 850, 950);
	}

	[Fact]
	public void WalletRefusesToGoBelowZero()
	{
		int changes = 0;
		Wallet.WalletChanged += (from, to) => changes++;
		Wallet.AddDiamondsToWallet(10);
		// A removal above the balance returns false, keeps the 10 and raises no WalletChanged.
		Assert.False(Wallet.RemoveDiamondsFromWallet(11));
		Assert.Equal(10, Wallet.DiamondsInWallet);
		Assert.Equal(1, changes);
		Assert.True(Wallet.RemoveDiamondsFromWallet(10));
		Assert.Equal(0, Wallet.DiamondsInWallet);
		Assert.Equal(2, changes);
	}

	[Fact]
	public void CompletingUnlocksNextSiblingAndFirstChild()
	{
		// Each completion opens the next level and Level2 also its branch Level2.1; Bonus2 stays
		// locked, opening only through the diamond lock.
		Assert.True(Lv("Comic").HasBeenUnlocked);
		Assert.False(Lv("Level1").HasBeenUnlocked);
		Lv("Comic").HasBeenCompleted = true;
		Assert.True(Lv("Level1").HasBeenUnlocked);
		Assert.False(Lv("Level2").HasBeenUnlocked);
		Lv("Level1").HasBeenCompleted = true;
		Assert.True(Lv("Level2").HasBeenUnlocked);
		Assert.False(Lv("Level3").HasBeenUnlocked);
		Assert.False(Lv("Level2.1").HasBeenUnlocked);
		Lv("Level2").HasBeenCompleted = true;
		Assert.True(Lv("Level3").HasBeenUnlocked);
		Assert.True(Lv("Level2.1").HasBeenUnlocked);
		Lv("Level3").HasBeenCompleted = true;
		Lv("Level2.1").HasBeenCompleted = true;
		Assert.False(Lv("Bonus2").HasBeenUnlocked);
	}

	[Fact]
	public void LockOpensOnlyInAdventureOnceItsLevelIsCompleted()
	{
		Wallet.AddDiamondsToWallet(50);
		OpenLevelSelect("Adventure");
		Run("click LevelLock");
		// The lock ignores clicks until Level2 is completed, and in time-attack mode even after.
		Assert.False(Get<LevelLock>().Animations.isPlaying);
		Assert.Equal(50, Wallet.DiamondsInWallet);
		Assert.False(Lv("Bonus2").HasBeenUnlocked);

		Lv("Level2").HasBeenCompleted = true;
		Run("key Escape", "wait 0.2");
		OpenLevelSelect("TimeAttack");
		Run("click LevelLock");
		Assert.Equal(50, Wallet.DiamondsInWallet);
		Assert.False(Lv("Bonus2").HasBeenUnlocked);
	}

	[Fact]
	public void GetLevelWalksDottedPaths()
	{
		// Errors are read from console output, so Console.Out is swapped and restored in finally
		// for later tests.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			Assert.Same(Lv("Comic"), Manager.GetLevel("", LevelType.Normal));
			Assert.Same(Lv("Level2.1"), Manager.GetLevel("2.1", LevelType.Normal));
			Assert.Same(Lv("Level2.1"), Manager.GetLevel(new[] { 2, 1 }, LevelType.Normal));
			Assert.Same(Lv("Bonus2"), Manager.GetLevel("2", LevelType.LeftBonus));
			// An empty path gives the Comic; dotted strings and int arrays reach the same level.
			Assert.Same(Lv("Level2"), Manager.GetLevel("0.2", LevelType.Normal));
			Assert.DoesNotContain("[error]", log.ToString());
			// An unknown path falls back to Level1 with a logged error; a missing bonus gives
			// null.
			Assert.Same(Lv("Level1"), Manager.GetLevel("5.1", LevelType.Normal));
			Assert.Contains("[error] Cannot find level 5.1", log.ToString());
			Assert.Null(Manager.GetLevel("2", LevelType.RightBonus));
			Assert.Contains("[error] Cannot find level for 2", log.ToString());
		}
		finally
		{
			Console.SetOut(console);
		}
	}
}
