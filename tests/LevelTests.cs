/*
 * Checks level-scene behaviour by passing text commands to Run (send, set, wait, key, click,
 * press, release, move) and asserting on components fetched with Get. It covers the intro
 * cinematic, the adventure HUD and energy bar, the pause countdown, the results screens of both
 * modes, the follow camera, the finger tutorial and ring, and the magnet grab. Each test starts a
 * level through Play or OpenLevelSelect and compares the level state machine's current state, UI
 * values and the calls recorded on the share, analytics and leaderboard bindings. Progress is
 * often seeded directly on Level components.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	/// <summary>
	/// Finds a level's object by name and returns its Level component, whose progress fields
	/// (unlock, orbs, highscore, best time) the tests seed and check.
	/// </summary>
	private static Level Lv(string name) => Commands.Find(name).GetComponent<Level>();

	private static string Scene => Application.loadedLevelName;

	/// <summary>
	/// Name of the level state machine's active state, compared in the asserts against state class
	/// names.
	/// </summary>
	private static string State => Current("LevelStateMachine");

	/// <summary>
	/// The ScoreManager member is set before the switch, so the value is already in place when the
	/// finished state is entered.
	/// </summary>
	private static void Finish(string state, string member, string value)
	{
		Run("set ScoreManager." + member + " " + value, "send LevelStateMachine SwitchState " + state);
	}

	/// <summary>
	/// Maps a leaderboard enum to the id string under which submitted scores are recorded, so
	/// submissions can be matched by id.
	/// </summary>
	private static string Id(LeaderboardId id) => AchievementManager.GetId(id);

	[Fact]
	public void LevelIntroShowsNameAndBarsAndSkips()
	{
		OpenLevelSelect("Adventure");
		// Two clicks on the level button start the level. The half-second wait lands mid-intro,
		// while the bars are still animating, so their scale and tween factor are only checked
		// against ranges.
		Run("click ComicButton", "click ComicButton", "wait 0.5");
		CinematicManager bars = Get<CinematicManager>();
		Assert.Equal("AdventureStartState", State);
		Assert.Equal("THE COMIC", Label("LevelNameLabel"));
		Assert.InRange(bars.Bottom.transform.localScale.y, 10, 60);
		Assert.InRange(bars.AlphaTweenTop.tweenFactor, 0.1f, 0.9f);
		// By 1.1 s in total the intro has handed over to the play state, and a second later both
		// bars are fully gone.
		Run("wait 0.6");
		Assert.Equal("AdventureState", State);
		Run("wait 1");
		Assert.Equal(0f, bars.Top.transform.localScale.y);
		Assert.Equal(0f, bars.AlphaTweenBottom.tweenFactor);
		Run("send AdventureState GoToMenu", "wait 0.1");
		// Time attack goes through the same start state. SkipIntro jumps straight to the mode's
		// play state with the bars already cleared.
		OpenLevelSelect("TimeAttack");
		Run("click ComicButton", "click ComicButton", "wait 0.1");
		Assert.Equal("AdventureStartState", State);
		Run("send AdventureStartView SkipIntro", "wait 0.2");
		Assert.Equal("TimeAttackState", State);
		Assert.Equal(0f, Get<CinematicManager>().Top.transform.localScale.y);
	}

	[Fact]
	public void AdventureHudShowsOrbsMultipliersAndScore()
	{
		// Seeded before Play so the HUD reads them at start: a previously found orb shows
		// half-filled (alpha 0.5), and the best score label shows 500.
		Lv("Level1").HasBeenUnlocked = true;
		Lv("Level1").OrbsFound = new[] { OrbId.Second };
		Lv("Level1").Highscore = 500;
		Play("Adventure", "Level1");
		AdventureView hud = Get<AdventureView>();
		Assert.Equal(0.5f, hud.HUDOrbs[1].FilledSprite.alpha);
		Assert.Equal(0f, hud.HUDOrbs[0].FilledSprite.alpha);
		Assert.Equal("0", hud.ScoreLabel.text);
		Assert.Equal("500", hud.BestScoreLabel.text);
		Run("set ScoreManager.Score 250");
		Assert.Equal("250", hud.ScoreLabel.text);
		Assert.False(hud.Multiplier4x.activeSelf);
		// Only the matching multiplier badge turns on, and removing 4 turns it off again.
		Run("send AdventureView AddMultiplier 4");
		Assert.True(hud.Multiplier4x.activeSelf);
		Assert.False(hud.Multiplier2x.activeSelf);
		Run("send AdventureView RemoveMultiplier 4");
		Assert.False(hud.Multiplier4x.activeSelf);
		// An orb collected in play first runs its fly-in animation from the given screen point.
		// The slot fills to alpha 1, and the animation object hides, only between 0.5 s and 1.7 s.
		hud.AddOrb(OrbId.First, new Vector2(300, 200));
		Run("wait 0.5");
		Assert.Equal(0f, hud.HUDOrbs[0].FilledSprite.alpha);
		Assert.True(hud.OrbAnimation[0].gameObject.activeSelf);
		Run("wait 1.2");
		Assert.Equal(1f, hud.HUDOrbs[0].FilledSprite.alpha);
		Assert.False(hud.OrbAnimation[0].gameObject.activeSelf);
	}

	[Fact]
	public void EnergyMovesSliderAndChargingPlaysFx()
	{
		Play("Adventure", "Comic");
		UISlider bar = Get<AdventureView>().EnergyLevel;
		AudioSource fx = GameObject.Find("Energy FX Player").GetComponent<AudioSource>();
		// Per the asserts, one Consume at 300 per second leaves the slider at 0.9, and Refill 5
		// raises it by 0.05, so the slider is energy over a maximum of 100.
		Run("set EnergyManager.UsagePerSecond 300", "send EnergyManager Consume");
		Assert.Equal(0.9f, bar.sliderValue, 3);
		Assert.False(fx.isPlaying);
		Run("send EnergyManager Refill 5");
		Assert.Equal(0.95f, bar.sliderValue, 3);
		// A refill starts the UFO's charging clip on the FX player, and it has stopped again 0.1 s
		// later.
		Assert.True(fx.isPlaying);
		Assert.Same(Get<UFO>().EnergyChargingSound, fx.clip);
		Run("wait 0.1");
		Assert.False(fx.isPlaying);
	}

	[Fact]
	public void EnergyStaysInRangeAndBandsFollowLevel()
	{
		Play("Adventure", "Comic");
		EnergyManager energy = Get<EnergyManager>();
		AdventureView hud = Get<AdventureView>();
		// Refilling 50 still reads exactly 100, the cap.
		Run("send EnergyManager Refill 50");
		Assert.Equal(100f, energy.Energy);
		// Draining to 25 runs the low-energy tween once. At 0 it switches to ping-pong.
		Run("set EnergyManager.UsagePerSecond 2250", "send EnergyManager Consume", "wait 0.3");
		Assert.Equal(25f, energy.Energy, 2);
		Assert.Equal(UITweener.Style.Once, hud.EnergyLowTween.style);
		Assert.InRange(hud.EnergyLowTween.tweenFactor, 0.1f, 0.9f);
		Run("send EnergyManager Consume");
		Assert.Equal(0f, energy.Energy);
		Assert.Equal(UITweener.Style.PingPong, hud.EnergyLowTween.style);
		// A refill runs the charging tween in ping-pong. About a second later both tweens are back
		// to Once with factor 0, the low one included, with energy at 60.
		Run("send EnergyManager Refill 60");
		Assert.Equal(60f, energy.Energy, 2);
		Assert.Equal(UITweener.Style.PingPong, hud.EnergyChargingTween.style);
		Run("wait 1.1");
		Assert.Equal(UITweener.Style.Once, hud.EnergyChargingTween.style);
		Assert.Equal(0f, hud.EnergyChargingTween.tweenFactor);
		Assert.Equal(UITweener.Style.Once, hud.EnergyLowTween.style);
		Assert.Equal(0f, hud.EnergyLowTween.tweenFactor);
	}

	[Fact]
	public void PauseResumesAfterCountdownAndLeaves()
	{
		Play("TimeAttack", "Comic");
		// Escape pauses with timeScale 0 and shows the level name on the pause screen.
		Run("key Escape");
		PauseView pause = Get<PauseView>();
		Assert.Equal("PauseState", State);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("THE COMIC", pause.LevelLabel.text);
		// Resuming counts 3, 2, 1 at about 0.7 s per step after a short lead-in, then returns to
		// play at timeScale 1.
		Run("send PauseState ResumeGame", "wait 0.8");
		Assert.Equal("3", pause.CountdownLabel.text);
		Run("wait 0.7");
		Assert.Equal("2", pause.CountdownLabel.text);
		Run("wait 0.7");
		Assert.Equal("1", pause.CountdownLabel.text);
		Run("wait 0.7");
		Assert.Equal("TimeAttackState", State);
		Assert.Equal(1f, Time.timeScale);
		// Restart, level select and menu are all sent while paused, yet each leaves timeScale at
		// 1. The 1.1 s waits let the new level's intro end before pausing again.
		Run("key Escape", "send PauseState RestartGame", "wait 0.1");
		Assert.Equal("Comic", Scene);
		Assert.Equal("AdventureStartState", State);
		Assert.Equal(1f, Time.timeScale);
		Run("wait 1.1", "key Escape", "send PauseState GoToLevelSelect", "wait 0.1");
		Assert.Equal("LevelSelect", Scene);
		Run("click ComicButton", "click ComicButton", "wait 1.1", "key Escape", "send PauseState GoToMenu", "wait 0.1");
		Assert.Equal("Menu", Scene);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PauseCountdownStepsInRealTimeAndRestartsOnBack()
	{
		Play("Adventure", "Comic");
		// CountdownTime 3 and the 1.5 s wait let the pause screen settle. The second Escape then
		// acts as resume and hides the buttons.
		Run("set PauseState.CountdownTime 3", "key Escape", "wait 1.5");
		PauseView pause = Get<PauseView>();
		Assert.Equal("PauseState", State);
		Assert.True(pause.Buttons.activeSelf);
		Assert.Equal("", pause.CountdownLabel.text);
		Run("key Escape");
		Assert.False(pause.Buttons.activeSelf);
		// The label stays empty until some time between 0.8 s and 1.2 s. The count shows while
		// timeScale is 0, so it runs on real time.
		Run("wait 0.8");
		Assert.Equal("", pause.CountdownLabel.text);
		Run("wait 0.4");
		Assert.Equal("3", pause.CountdownLabel.text);
		Assert.Equal(0f, Time.timeScale);
		// Escape during the countdown starts it over: 1.5 s later the label still reads 3, and 2
		// follows 0.6 s after that.
		Run("wait 0.5", "key Escape", "wait 1.5");
		Assert.Equal("3", pause.CountdownLabel.text);
		Run("wait 0.6");
		Assert.Equal("2", pause.CountdownLabel.text);
		Run("wait 2");
		Assert.Equal("AdventureState", State);
	}

	[Fact]
	public void AdventureResultsTallyAndButtons()
	{
		Lv("Comic").Highscore = 1000;
		Lv("Level3").HasBeenUnlocked = true;
		Play("Adventure", "Comic");
		// The diamonds found and a score of 1200 (above the seeded 1000 highscore) are set before
		// the finished state opens.
		Run("set ScoreManager.DiamondsFoundInLevel 5");
		Finish("AdventureFinishedState", "Score", "1200");
		// The score tallies up over several seconds. At 4.3 s it is partway; by 8.3 s it shows the
		// full 1200 with the badge, and the highscore, completion and wallet diamonds are saved.
		Run("wait 4.3");
		AdventureFinishedView view = Get<AdventureFinishedView>();
		Assert.InRange(int.Parse(view.Score.text), 1, 1199);
		Run("wait 4");
		Assert.Equal("1200", view.Score.text);
		Assert.True(view.HighscoreSprite.enabled);
		Assert.Equal(1200, Lv("Comic").Highscore);
		Assert.True(Lv("Comic").HasBeenCompleted);
		Assert.Equal(5, SingletonMonobehaviour<ScoreManager>.Instance.DiamondsInWallet);
		// Shares are recorded by subject, the Twitter text carries the score, and each share logs
		// its analytics event.
		Run("send AdventureFinishedState OpenFacebook", "send AdventureFinishedState OpenTwitter");
		Assert.Equal(new[] { "Facebook", "Twitter" }, EtceteraAndroid.Shares.Select(s => s.Subject));
		Assert.Contains("1200", EtceteraAndroid.Shares[1].Text);
		Assert.Contains(FlurryAndroid.Events, e => e.Name == "Facebook Clicked");
		Assert.Contains(FlurryAndroid.Events, e => e.Name == "Posted To Twitter");
		Run("send AdventureFinishedState ResumeGame", "wait 0.1");
		Assert.Equal("LevelSelect", Scene);
		Run("click ComicButton", "click ComicButton", "wait 1.1");
		// A lower score of 1100 shows no badge and keeps the saved 1200.
		Finish("AdventureFinishedState", "Score", "1100");
		Assert.False(Get<AdventureFinishedView>().HighscoreSprite.enabled);
		Assert.Equal(1200, Lv("Comic").Highscore);
		Run("send AdventureFinishedState RestartGame", "wait 0.1");
		Assert.Equal("AdventureStartState", State);
		Run("wait 1.1", "send LevelStateMachine SwitchState AdventureFinishedState", "send AdventureFinishedState GoToMenu", "wait 0.1");
		Assert.Equal("Menu", Scene);
		// From Level3, ResumeGame opens the Credits scene instead of level select.
		Play("Adventure", "Level3");
		Run("send LevelStateMachine SwitchState AdventureFinishedState", "send AdventureFinishedState ResumeGame", "wait 0.1");
		Assert.Equal("Credits", Scene);
	}

	[Fact]
	public void TimeAttackResultsSaveAndSubmit()
	{
		Lv("Level3").HasBeenUnlocked = true;
		// Signing in first lets the finish submit leaderboard scores.
		Run("send MainView OnLoginClicked");
		Play("TimeAttack", "Comic");
		Run("set ScoreManager.DiamondsFoundInLevel 7");
		// Finishing at 42.5 s shows and saves 42.53, so 0.03 is added to the time. The leaderboard
		// gets it in hundredths, 4253, and a score is also sent to the ATS board.
		Finish("TimeAttackFinishedState", "CurrentTime", "42.5");
		TimeAttackFinishedView view = Get<TimeAttackFinishedView>();
		Assert.True(view.HighscoreSprite.enabled);
		Assert.Equal("0:42.53", view.TimeLabel.text);
		Assert.Equal("0:42.53", view.BestTimeLabel.text);
		Assert.Equal(42.53f, Lv("Comic").BestTime, 2);
		Assert.Equal(7, SingletonMonobehaviour<ScoreManager>.Instance.DiamondsInWallet);
		Assert.Contains((Id(LeaderboardId.TIME1), 4253L), GoogleGamesBinding.SubmittedScores);
		Assert.Contains(GoogleGamesBinding.SubmittedScores, s => s.Id == Id(LeaderboardId.ATS));
		Run("send TimeAttackFinishedState ResumeGame", "wait 0.1");
		Assert.Equal("LevelSelect", Scene);
		// Finishing Level3 in time attack also continues to Credits.
		Run("click Level3Button", "click Level3Button", "wait 1.1");
		Finish("TimeAttackFinishedState", "CurrentTime", "30");
		Run("send TimeAttackFinishedState ResumeGame", "wait 0.1");
		Assert.Equal("Credits", Scene);
	}

	[Fact]
	public void TimeAttackBadgeOnlyForBestOrEqualTime()
	{
		Play("TimeAttack", "Comic");
		// BestTime is set after Play. A time of 30 beats 40 and is saved as 30.03.
		Lv("Comic").BestTime = 40;
		Finish("TimeAttackFinishedState", "CurrentTime", "30");
		Assert.True(Get<TimeAttackFinishedView>().HighscoreSprite.enabled);
		Assert.Equal(30.03f, Lv("Comic").BestTime, 2);
		Run("send TimeAttackFinishedState RestartGame", "wait 1.1");
		// Matching the best (30 again, giving 30.03) still shows the badge. A time of 35 does not,
		// and the best label keeps 0:30.03.
		Finish("TimeAttackFinishedState", "CurrentTime", "30");
		Assert.True(Get<TimeAttackFinishedView>().HighscoreSprite.enabled);
		Run("send TimeAttackFinishedState RestartGame", "wait 1.1");
		Finish("TimeAttackFinishedState", "CurrentTime", "35");
		Assert.False(Get<TimeAttackFinishedView>().HighscoreSprite.enabled);
		Assert.Equal("0:30.03", Get<TimeAttackFinishedView>().BestTimeLabel.text);
	}

	[Fact]
	public void FollowCameraFliesOverThenFollowsUfo()
	{
		OpenLevelSelect("Adventure");
		Run("click ComicButton", "click ComicButton", "wait 0.1");
		FreeFollowCamera follow = Get<FreeFollowCamera>();
		Transform cam = follow.transform;
		// The start x is read 0.1 s into the intro, at the fly-over start, and within the next 0.9
		// s the camera has moved more than 100 units left.
		float start = cam.position.x;
		Run("wait 0.9");
		Assert.True(cam.position.x < start - 100);
		// Once following, the camera centres on the UFO at orthographic size 1024.
		Run("wait 0.2", "move UFO 500 300", "wait 3");
		Assert.Equal(500f, cam.position.x, 0);
		Assert.Equal(300f, cam.position.y, 0);
		Assert.Equal(1024f, cam.camera.orthographicSize, 0);
		// Moving the UFO in sixty 25-unit steps at height 2500 grows the orthographic size to
		// between 1500 and 1560.
		for (int i = 1; i <= 60; i++)
		{
			Run("move UFO " + 25 * i + " 2500");
		}
		Assert.InRange(cam.camera.orthographicSize, 1500, 1560);
		// Far past the corner the camera clamps. Orthographic size is the half-height and
		// size*1280/720 the half-width, so the view's right and top edges sit at x 6000 and y
		// 4000; with size 1530, x is 6000-2720=3280 and y is 2470.
		Run("move UFO 20000 20000", "wait 3");
		float size = cam.camera.orthographicSize;
		Assert.Equal(6000 - size * 1280 / 720, cam.position.x, 0);
		Assert.Equal(4000 - size, cam.position.y, 0);
		// UnFollow puts the camera back at the fly-over start point.
		Run("send FreeFollowCamera UnFollow");
		Assert.Equal(follow.FlyOverStart.position.x, cam.position.x, 0);
		Assert.Equal(follow.FlyOverStart.position.y, cam.position.y, 0);
	}

	[Fact]
	public void FingerTutorialSlowsTimeUntilHeld()
	{
		Play("Adventure", "Comic");
		FingerTutorial tutorial = Get<FingerTutorial>();
		// Moving the UFO to x 1300 triggers the tutorial, which slows time to 0.1 and fades its
		// sprites in.
		Run("move UFO 1300 0", "wait 0.8");
		Assert.Equal(0.1f, Time.timeScale, 3);
		Assert.All(tutorial.AllSprites, s => Assert.Equal(1f, s.alpha));
		// left and entered again during the fade-out: the fade-in shows
		Run("move UFO 0 0", "wait 0.3", "move UFO 1300 0", "wait 0.8");
		Assert.All(tutorial.AllSprites, s => Assert.Equal(1f, s.GetComponent<UISprite>().alpha));
		// With the UFO locked, a press keeps the sprites shown for 0.4 s, and they have faded out
		// by 1.3 s. Release restores normal time.
		Run("set UFO.IsLocked true", "press", "wait 0.4");
		Assert.All(tutorial.AllSprites, s => Assert.Equal(1f, s.alpha));
		Run("wait 0.9");
		Assert.All(tutorial.AllSprites, s => Assert.Equal(0f, s.alpha));
		Run("release");
		Assert.Equal(1f, Time.timeScale);
		Run("send AdventureState GoToMenu", "wait 0.1");
		// Time attack has no tutorial object, and the same move leaves time at 1.
		Play("TimeAttack", "Comic");
		Assert.Null(GameObject.Find("FingerTutorial"));
		Run("move UFO 1300 0", "wait 0.2");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void FingerRingPulsesUntilStopped()
	{
		Play("Adventure", "Comic");
		// The ring starts at scale 0. Key S starts the pulse and key D stops it.
		Transform ring = Commands.Find("FingerRingHit").transform;
		Assert.Equal(0f, ring.localScale.x);
		Run("key S", "wait 0.5");
		Assert.InRange(ring.localScale.x, 1000, 2000);
		// After D the current pulse keeps growing briefly, then the ring drops to scale 0 and
		// alpha 0 and stays there.
		Run("wait 0.3", "key D");
		float before = ring.localScale.x;
		Run("wait 0.1");
		Assert.True(ring.localScale.x > before);
		Run("wait 0.3");
		Assert.Equal(0f, ring.localScale.x);
		Run("wait 0.5");
		Assert.Equal(0f, ring.localScale.x);
		Assert.Equal(0f, ring.GetComponent<UISprite>().color.a);
	}

	[Fact]
	public void OneButtonGrabsAtmosphereWithMagnetAndUsesEnergy()
	{
		Lv("Level1").HasBeenUnlocked = true;
		Play("Adventure", "Level1");
		MagnetLookAt magnet = Get<MagnetLookAt>();
		EnergyManager energy = Get<EnergyManager>();
		Transform planet = Commands.Find("Planet1").transform;
		// At x 5000 nothing is in reach, so holding spends no energy and the magnet points at the
		// arm lock.
		Run("move UFO 5000 0", "press", "wait 0.5", "release");
		Assert.Equal(100f, energy.Energy);
		Assert.Same(magnet.ArmLockLookAt, magnet.Magnet.Target);
		// Near Planet1 a one-second hold grabs it, spends about 5 energy and turns the magnet to
		// 90 degrees.
		Run("move UFO 1500 -300", "press", "wait 1");
		Assert.Equal(95f, energy.Energy, 0);
		Assert.True(Get<AdventureView>().EnergyLevel.sliderValue < 1);
		Assert.Same(planet, magnet.Arm.Target);
		Assert.Same(planet, magnet.Magnet.Target);
		Assert.Equal(90f, magnet.Magnet.transform.eulerAngles.z, 1);
		Run("release", "wait 0.5");
		// On release the arm goes back to its lock at -90 degrees while the magnet keeps the
		// planet. The energy is stored for the checks below.
		float released = energy.Energy;
		Assert.Same(magnet.ArmLockLookAt, magnet.Arm.Target);
		Assert.Same(planet, magnet.Magnet.Target);
		Assert.Equal(-90f, magnet.Arm.transform.eulerAngles.z, 1);
		// A locked UFO spends nothing on a press.
		Run("set UFO.IsLocked true", "press", "wait 0.5", "release");
		Assert.Equal(released, energy.Energy);
		// Away from planets, at -1500,800, the arm has no target, yet holding still spends energy.
		Run("set UFO.IsLocked false", "move UFO -1500 800", "press", "wait 0.1");
		Assert.Null(magnet.Arm.Target);
		Assert.True(energy.Energy < released);
		Run("release", "move UFO 300 -200", "wait 0.1");
		Assert.Equal(new Vector3(300, -200, 0), Commands.Find("MagnetFeedbackPositioner").transform.position);
		Run("send AdventureState GoToMenu", "wait 0.1");
		// In Comic the planet is grabbed with no energy spent.
		Play("Adventure", "Comic");
		Run("move UFO 1500 0", "press", "wait 0.5");
		Assert.Equal("Planet1", Get<MagnetLookAt>().Magnet.Target.name);
		Assert.Equal(100f, Get<EnergyManager>().Energy);
	}

	[Fact]
	public void GameModeSpriteShowsTheMode()
	{
		// The mode chosen on the menu sets this sprite on the level select screen.
		OpenLevelSelect("TimeAttack");
		Assert.Equal("ModeTimeAttack", Commands.Find("GameModeSprite").GetComponent<UISprite>().spriteName);
		Run("key Escape", "wait 0.1");
		OpenLevelSelect("Adventure");
		Assert.Equal("ModeAdventure", Commands.Find("GameModeSprite").GetComponent<UISprite>().spriteName);
	}
}
