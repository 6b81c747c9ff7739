/*
 * Loads scenes by name through Application.LoadLevel. Adventure and time attack both open the same
 * level-select scene.
 */
using UnityEngine;

/// <summary>
/// Loads the game's scenes by name; level loads and restarts count toward the interstitial ads.
/// </summary>
public class SceneManager : SingletonMonobehaviour<SceneManager>
{
	#region Constants
	public const string MenuScene = "Menu";

	public const string LevelSelectScene = "LevelSelect";

	public const string CreditsScene = "Credits";
	#endregion

	#region Methods
	public void LoadMenu()
	{
		Application.LoadLevel(MenuScene);
	}

	public void LoadAdventureMode()
	{
		Application.LoadLevel(LevelSelectScene);
	}

	public void LoadTimeAttackMode()
	{
		Application.LoadLevel(LevelSelectScene);
	}

	public void LoadLevel(string scene)
	{
		// Asks AdsManager before loading; restarts use their own ad call.
		SingletonMonobehaviour<AdsManager>.Instance.ShowLevelPlayAd();

		Application.LoadLevel(scene);
	}

	public void RestartLevel()
	{
		SingletonMonobehaviour<AdsManager>.Instance.ShowLevelRestartAd();

		// Reloads whichever scene is currently loaded, by its name.
		Application.LoadLevel(Application.loadedLevelName);
	}

	public void LoadCredits()
	{
		Application.LoadLevel(CreditsScene);
	}

	public void LoadSceneAfterCredits()
	{
		// The menu is the scene that follows the credits.
		LoadMenu();
	}
	#endregion
}
