/*
 * Fills the labels from ScoreManager.GetGameProgress, then shows the window and tells the
 * level-select state that it opened. Close hides the window and tells the state again.
 */
using UnityEngine;

/// <summary>
/// The level select's statistics: diamonds, orbs, levels, total best time and total highscore.
/// </summary>
public class StatsWindow : MonoBehaviour
{
	public LevelSelectState State;

	public UILabel DiamondsLabel;
	public UILabel OrbsLabel;
	public UILabel LevelsLabel;
	public UILabel TimeLabel;
	public UILabel HighscoreLabel;

	public void Open()
	{
		int diamondsCollected, diamondsAvailable, medalsCollected, medalsAvailable, completedLevels, levelsUnlocked, levelsAvailable, highscore;
		float progress;

		// The orb label uses the medal counts, three available per level that has orbs.
		SingletonMonobehaviour<ScoreManager>.Instance.GetGameProgress(out diamondsCollected, out diamondsAvailable, out medalsCollected, out medalsAvailable, out completedLevels, out levelsUnlocked, out levelsAvailable, out progress, out highscore);

		gameObject.SetActive(true);
		DiamondsLabel.text = diamondsCollected + "/" + diamondsAvailable;
		OrbsLabel.text = medalsCollected + "/" + medalsAvailable;
		// Reads as completed, then unlocked, then total levels, e.g. 4/6/20.
		LevelsLabel.text = completedLevels + "/" + levelsUnlocked + "/" + levelsAvailable;
		// The sum of all best times is formatted as one time, e.g. 125.5 s gives 12550 hundredths
		// and so "2:05.50".
		TimeLabel.text = ScoreManager.TimeToText(progress);
		HighscoreLabel.text = highscore + string.Empty;

		State.OpenStatsWindow();
	}

	public void Close()
	{
		gameObject.SetActive(false);

		State.CloseStatsWindow();
	}
}
