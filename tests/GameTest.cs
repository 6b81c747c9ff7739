using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scenes in a fresh world: no objects, a new prefs folder, the stand-ins'
// records cleared, the menu loaded as the start loads it. No exception may be raised on the way.
public abstract class GameTest : IDisposable
{
	private readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_PREFS_DIR", prefs);
		Host.Reset();
		GoogleGamesBinding.Reset();
		GoogleGamesManager.Reset();
		ChartBoostAndroid.Reset();
		ChartBoostAndroidManager.Reset();
		FlurryAndroid.Reset();
		EtceteraAndroid.Reset();
		EtceteraAndroidManager.Reset();
		ScreenRecorder.Reset();
		Scenes.Register();
		Application.LoadLevel(SceneManager.MenuScene);
		Run("wait 0.1");
	}

	public void Dispose()
	{
		int exceptions = Host.Exceptions;
		Host.Reset();
		exceptions += Host.Exceptions;
		if (Directory.Exists(prefs))
		{
			Directory.Delete(prefs, true);
		}
		Assert.Equal(0, exceptions);
	}

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			Commands.Run(command);
		}
	}

	protected static string Label(string name)
	{
		return Commands.Find(name).GetComponent<UILabel>().text;
	}

	protected static string Current(string machine)
	{
		return Commands.Find(machine).GetComponent<FiniteStateMachine>().CurrentState.name;
	}

	protected static T Get<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	// From the main menu to the level select of a mode.
	protected static void OpenLevelSelect(string mode)
	{
		Run("send MainView OnPlayClicked", "wait 1.1", "send ModeView " + mode + "Clicked", "wait 0.2");
	}

	// From the menu into a level of a mode, through its intro, to play.
	protected static void Play(string mode, string level)
	{
		OpenLevelSelect(mode);
		Run("click " + level + "Button", "click " + level + "Button", "wait 1.1");
	}
}
