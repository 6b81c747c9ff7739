/*
 * Builds each scene of the game in code when the host loads it. Register maps every scene name to
 * a builder, and each builder makes its objects, sets the fields a Unity scene would hold, then
 * calls Wiring.Wake once at the end. All builders except BuildCredits call BuildLevelTree, so each
 * of those scenes gets its own Level tree from the levels table; the level select and every level
 * also share ModeSprite. Objects made at the top stay asleep until Wake, which fills any public
 * fields still empty and then activates them in the order made, so every hand-set field must be
 * set before that call.
 */
using UnityEngine;

// The game's scenes, built in code from its classes with their fields wired as the Unity scenes hold
// them: the menu, the level select, one playable level that every level scene loads, and the credits.
public static class Scenes
{
	// scene name, level name, 1-based path in the level tree (a bonus: the path of its level)
	private static readonly object[][] levels =
	{
		new object[] { "Comic", "The Comic", new int[0], LevelType.Normal },
		new object[] { "Level1", "First Contact", new[] { 1 }, LevelType.Normal },
		new object[] { "Level2", "Magnet Field", new[] { 2 }, LevelType.Normal },
		new object[] { "Level3", "Last Orbit", new[] { 3 }, LevelType.Normal },
		new object[] { "Level2.1", "Side Track", new[] { 2, 1 }, LevelType.Normal },
		new object[] { "Bonus2", "Hidden Nebula", new[] { 2 }, LevelType.LeftBonus },
	};

	/// <summary>
	/// Each row of the table becomes a scene whose builder gets that row's path and type, and a
	/// time-attack board counted on from TIME1 by the row's index: Comic gets TIME1, Level2 TIME1 +
	/// 2 and Bonus2 TIME1 + 5, so reordering the rows moves the boards.
	/// </summary>
	public static void Register()
	{
		Host.RegisterScene(SceneManager.MenuScene, BuildMenu);
		Host.RegisterScene(SceneManager.LevelSelectScene, BuildLevelSelect);
		Host.RegisterScene(SceneManager.CreditsScene, BuildCredits);
		for (int i = 0; i < levels.Length; i++)
		{
			// The row and the board are copied into variables declared inside the loop so that
			// each closure keeps its own; a lambda reading i would see the loop's final value, 6,
			// by the time the scene is loaded.
			object[] level = levels[i];
			LeaderboardId board = LeaderboardId.TIME1 + i;
			Host.RegisterScene((string)level[0], () => BuildLevel((int[])level[2], (LevelType)level[3], board));
		}
	}

	// The level tree, as a prefab in every scene: Comic > Level1, Level2 (> Level2.1, bonus), Level3.
	private static Level[] BuildLevelTree()
	{
		// The root is made at the scene's top, so it stays asleep with the rest until Wake.
		GameObject root = Wiring.Add("LevelTree");
		Level[] made = new Level[levels.Length];
		for (int i = 0; i < levels.Length; i++)
		{
			// Parents are picked by index: row 0 goes under the root, rows 1 to 3 under Comic, and
			// rows 4 and 5 under Level2. A row's parent must therefore come earlier in the table,
			// and rows can't be moved without changing these tests.
			Transform parent = i == 0 ? root.transform : i <= 3 ? made[0].transform : made[2].transform;
			made[i] = Wiring.Add<Level>((string)levels[i][0], parent);
			made[i].SceneName = (string)levels[i][0];
			made[i].Name = (string)levels[i][1];
			// Diamonds grow by ten a row: Comic 0, Level1 10, and so on up to Bonus2 at 50.
			made[i].Diamonds = 10 * i;
		}
		// The links go by table index: Comic leads to the three main levels, Level2 leads to
		// Level2.1 and has Bonus2 as its left bonus, and Level3 ends the game.
		made[0].HasOrbs = false;
		made[0].ChildLevels = new[] { made[1], made[2], made[3] };
		made[2].ChildLevels = new[] { made[4] };
		made[2].LeftBonus = made[5];
		made[3].IsLastLevel = true;
		root.AddComponent<LevelSelectManager>().Comic = made[0];
		return made;
	}

	private static void BuildMenu()
	{
		// the managers that start the game; those kept from an earlier visit aren't made twice
		if (Object.FindObjectOfType(typeof(AdsManager)) == null)
		{
			// AdsManager alone stands as the check for all three, so they are made together or not
			// at all; GameManager, below, is made on every visit.
			Wiring.Add<AdsManager>("AdsManager");
			Wiring.Add<AnalyticsManager>("AnalyticsManager");
			Wiring.Add<AchievementManager>("AchievementManager");
		}
		Wiring.Add<GameManager>("GameManager");
		BuildLevelTree();
		// The stars object is handed to the host as a prefab rather than added to the scene, and
		// it becomes the mode state's background.
		GameObject stars = Wiring.Prefab("GUICameraParticleStars");

		FiniteStateMachine fsm = Wiring.Add<FiniteStateMachine>("MenuStateMachine");
		Transform states = fsm.transform;
		MainState main = Wiring.Add<MainState>("MainState", states);
		ModeState mode = Wiring.Add<ModeState>("ModeState", states);
		OptionsState options = Wiring.Add<OptionsState>("OptionsState", states);
		OtherGamesState otherGames = Wiring.Add<OtherGamesState>("OtherGamesState", states);
		// The four states are children of the machine, and play begins in MainState.
		fsm.StartState = main;

		MainView mainView = Wiring.Add<MainView>("MainView");
		ModeView modeView = Wiring.Add<ModeView>("ModeView");
		main.View = mainView;
		// The main and mode views point back to their states; the options and other-games views
		// get no State here.
		mainView.State = main;
		mode.View = modeView;
		modeView.State = mode;
		mode.BackgroundPrefab = stars;
		options.View = Wiring.Add<OptionsView>("OptionsView");
		otherGames.View = Wiring.Add<OtherGamesView>("OtherGamesView");
		// Wake comes last, after every field above is set, so that Awake and OnEnable see the
		// wiring.
		Wiring.Wake();
	}

	private static void BuildLevelSelect()
	{
		Wiring.Add<GameManager>("GameManager");
		Level[] tree = BuildLevelTree();

		FiniteStateMachine fsm = Wiring.Add<FiniteStateMachine>("LevelSelectStateMachine");
		Transform states = fsm.transform;
		LevelSelectState state = Wiring.Add<LevelSelectState>("LevelSelectState", states);
		fsm.StartState = state;
		state.BackgroundPrefab = Wiring.Prefab("GUICameraParticleStars");
		state.LevelSelectMusic = new AudioClip("LevelSelectMusic", 120);
		state.StartPlayAtSeconds = 30;

		LevelSelectView view = Wiring.Add<LevelSelectView>("LevelSelectView");
		state.View = view;
		view.State = state;
		view.StatsWin = Wiring.Add<StatsWindow>("StatsWindow", view.transform);
		view.StatsWin.State = state;
		// Wake activates only the top objects, so this window stays inactive inside the view.
		view.StatsWin.gameObject.SetActive(false);

		// the map: a button a level, laid out along the tree, and the lock before the bonus level
		UIDraggablePanel map = Wiring.Add<UIDraggablePanel>("LevelMap");
		map.gameObject.AddComponent<FocusOnLastLevel>();
		UILevelButton[] buttons = new UILevelButton[tree.Length];
		for (int i = 0; i < tree.Length; i++)
		{
			buttons[i] = Wiring.Add<UILevelButton>(tree[i].SceneName + "Button", map.transform);
			// Buttons sit 400 apart along x in table order; Level2.1 (i = 4) sits 300 above the
			// line and Bonus2 (i = 5) 300 below it, so Bonus2 ends up at (2000, -300).
			buttons[i].transform.localPosition = new Vector3(400 * i, i == 4 ? 300 : i == 5 ? -300 : 0, 0);
			buttons[i].Level = tree[i];
			buttons[i].View = view;
			// Level and View are set by hand first, and Fill leaves fields that are already set
			// alone.
			Wiring.Fill(buttons[i]);
		}

		LevelLock levelLock = Wiring.Add<LevelLock>("LevelLock", map.transform);
		// The lock waits for Level2's button to be completed and then opens the bonus's button for
		// 20 diamonds; these indices follow the table's rows.
		levelLock.RequiredCompletedLevel = buttons[2];
		levelLock.LevelToUnlock = buttons[5];
		levelLock.CostsDiamonds = 20;
		levelLock.Animations = Wiring.Animation("Animations", levelLock.transform, "LevelLock_Unlock", "LevelLock_Shake");
		levelLock.LockTop = Wiring.Add<UISprite>("LockTop", levelLock.transform);
		levelLock.LockTop.gameObject.AddComponent<WidgetAlpha>();
		levelLock.LockBottom = Wiring.Add<UISprite>("LockBottom", levelLock.transform);
		levelLock.LockBottom.gameObject.AddComponent<WidgetAlpha>();
		levelLock.DotsLine = Wiring.Add("DotsLine", levelLock.transform);
		// Three dots on the line each scale up from zero once their tween is enabled; the tweens
		// start disabled, as Wiring does for the tweens it makes.
		for (int i = 0; i < 3; i++)
		{
			UISprite dot = Wiring.Add<UISprite>("Dot" + i, levelLock.DotsLine.transform);
			TweenScale grow = dot.gameObject.AddComponent<TweenScale>();
			grow.from = Vector3.zero;
			grow.enabled = false;
		}

		ModeSprite();
		Wiring.Wake();
	}

	private static void ModeSprite()
	{
		// The mode sprite is a UISprite with GameModeSprite beside it, given one sprite name for
		// each game mode.
		GameModeSprite sprite = Wiring.Add<UISprite>("GameModeSprite").gameObject.AddComponent<GameModeSprite>();
		sprite.AdventureSprite = "ModeAdventure";
		sprite.TimeAttackSprite = "ModeTimeAttack";
	}

	/// <summary>
	/// Every level scene is the same play built around its row; only the path, type and board
	/// differ.
	/// </summary>
	private static void BuildLevel(int[] index, LevelType type, LeaderboardId board)
	{
		Wiring.Add<GameManager>("GameManager");
		BuildLevelTree();

		LevelSettings settings = Wiring.Add<LevelSettings>("LevelSettings");
		settings.Index = index;
		settings.Type = type;
		// Only the empty path, Comic's, makes a tutorial, and the tutorial runs without energy.
		settings.IsTutorial = index.Length == 0;
		settings.EnergyEnabled = !settings.IsTutorial;
		settings.TimeAttackLeaderboard = board;

		// the play, started before the intro flies the camera over it: the UFO, the camera, two planets
		UFO ufo = Wiring.Add<UFO>("UFO");
		ufo.GetComponent<SphereCollider>().radius = 50;

		FreeFollowCamera camera = Wiring.Add<Camera>("FreeFollowCamera").gameObject.AddComponent<FreeFollowCamera>();
		camera.GalaxyBoundery = Wiring.Add<BoxCollider>("GalaxyBoundery");
		camera.GalaxyBoundery.size = new Vector3(12000, 8000, 0);
		camera.FlyOverStart = Wiring.Add("FlyOverStart").transform;
		camera.FlyOverStart.position = new Vector3(4000, 2500, 0);

		AnimatedAtmosphere[] planets = new AnimatedAtmosphere[2];
		for (int i = 0; i < planets.Length; i++)
		{
			planets[i] = Wiring.Add<AnimatedAtmosphere>("Planet" + (i + 1));
			// Planet1 stands at (1500, 0) and Planet2 at (-1500, 800), and only Planet1 can be
			// looked at.
			planets[i].transform.position = new Vector3(1500 - 3000 * i, 800 * i, 0);
			planets[i].gameObject.AddComponent<Atmosphere>().CanBeLookedAt = i == 0;
		}

		FiniteStateMachine fsm = Wiring.Add<FiniteStateMachine>("LevelStateMachine");
		Transform states = fsm.transform;
		AdventureStartState start = Wiring.Add<AdventureStartState>("AdventureStartState", states);
		AdventureState adventure = Wiring.Add<AdventureState>("AdventureState", states);
		Wiring.Add<TimeAttackState>("TimeAttackState", states);
		PauseState pause = Wiring.Add<PauseState>("PauseState", states);
		AdventureFinishedState adventureFinished = Wiring.Add<AdventureFinishedState>("AdventureFinishedState", states);
		TimeAttackFinishedState timeAttackFinished = Wiring.Add<TimeAttackFinishedState>("TimeAttackFinishedState", states);
		// Play starts in the intro state; every view below except PauseView points back to its
		// state.
		fsm.StartState = start;

		start.View = Wiring.Add<AdventureStartView>("AdventureStartView");
		start.View.State = start;
		adventure.View = Wiring.Add<AdventureView>("AdventureView");
		adventure.View.State = adventure;
		pause.View = Wiring.Add<PauseView>("PauseView");
		adventureFinished.View = Wiring.Add<AdventureFinishedView>("AdventureFinishedView");
		adventureFinished.View.State = adventureFinished;
		timeAttackFinished.View = Wiring.Add<TimeAttackFinishedView>("TimeAttackFinishedView");
		timeAttackFinished.View.State = timeAttackFinished;

		Wiring.Add<EnergyManager>("EnergyManager");
		if (settings.IsTutorial)
		{
			FingerTutorial tutorial = Wiring.Add<FingerTutorial>("FingerTutorial");
			tutorial.FingerAnim = Wiring.Animation("FingerAnim", tutorial.transform, "TouchMe");
			// The machine and the two planets are set by hand. Fill skips FiniteStateMachine, and
			// it would replace an empty array with three new objects.
			tutorial._fsm = fsm;
			tutorial._atmospheres = planets;
			// the finger and its prompt, a sprite each that the tutorial fades
			Wiring.Fill(tutorial);
			// Fill has to run first, so that AllSprites holds the sprites that get the finger
			// image here.
			foreach (WidgetAlpha sprite in tutorial.AllSprites)
			{
				sprite.gameObject.AddComponent<UISprite>().spriteName = "Finger";
			}
		}

		// the magnet on the UFO, its arm resting on the lock below it
		MagnetLookAt magnet = Wiring.Add<MagnetLookAt>("MagnetLookAt", ufo.transform);
		// ArmLock hangs 100 below the UFO's centre in the UFO's local space, and both parts of the
		// magnet aim at it until something else sets their Target.
		magnet.ArmLockLookAt = Wiring.Add("ArmLock", ufo.transform).transform;
		magnet.ArmLockLookAt.localPosition = new Vector3(0, -100, 0);
		magnet.Arm = Wiring.Add<LookAtTarget>("Arm", magnet.transform);
		magnet.Magnet = Wiring.Add<LookAtTarget>("Magnet", magnet.transform);
		magnet.Arm.Target = magnet.Magnet.Target = magnet.ArmLockLookAt;
		Wiring.Add<MagnetFeedbackPositioner>("MagnetFeedbackPositioner").Target = ufo.transform;
		// the cinematic bars, a sprite each that grows and fades in
		CinematicManager bars = Wiring.Add<CinematicManager>("CinematicManager");
		// The intro state shows these bars on entering and hides them on leaving.
		start.Cinematic = bars;
		bars.Top = Wiring.Add<UISprite>("TopBar", bars.transform).gameObject.AddComponent<TweenRelativeSize>();
		bars.Bottom = Wiring.Add<UISprite>("BottomBar", bars.transform).gameObject.AddComponent<TweenRelativeSize>();
		bars.AlphaTweenTop = bars.Top.gameObject.AddComponent<TweenAlpha>();
		bars.AlphaTweenBottom = bars.Bottom.gameObject.AddComponent<TweenAlpha>();
		bars.AlphaTweenTop.from = bars.AlphaTweenBottom.from = 0;
		Wiring.Add<UISprite>("FingerRingHit").gameObject.AddComponent<FingerRingHit>();
		ModeSprite();

		// the results' orbs fade in through their check sprites
		Wiring.Fill(adventureFinished.View);
		// Fill runs before the loop so that the three orbs exist, each with a check sprite made
		// when its checkbox was filled; those alpha tweens start disabled.
		foreach (UICheckbox orb in new[] { adventureFinished.View.Orb1, adventureFinished.View.Orb2, adventureFinished.View.Orb3 })
		{
			orb.checkSprite.gameObject.AddComponent<TweenAlpha>().enabled = false;
		}
		Wiring.Wake();
	}

	private static void BuildCredits()
	{
		Wiring.Add<GameManager>("GameManager");
		CreditsScreenFlow credits = Wiring.Add<CreditsScreenFlow>("CreditsScreenFlow");
		credits.EndDistance = 3000;
		Wiring.Fill(credits);
		// Fill makes PanelToScroll first, and the credits text is then placed under it.
		Wiring.Add<UILabel>("CreditsText", credits.PanelToScroll).text = "Made by a small team";
		Wiring.Wake();
	}
}
