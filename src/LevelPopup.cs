using UnityEngine;

/// <summary>
/// Shows the selected level's name and its best: the highscore, or the best time in time attack.
/// </summary>
public class LevelPopup : MonoBehaviour
{
	public UILabel NameLabel;
	public UILabel BestLabel;

	public void ShowFor(UILevelButton button)
	{
		Level level = button.Level;

		gameObject.SetActive(true);
		NameLabel.text = level.Name.ToUpperInvariant();

		if (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode == GameMode.TimeAttack)
		{
			BestLabel.text = ScoreManager.TimeToText(level.BestTime);
		}
		else
		{
			BestLabel.text = level.Highscore + string.Empty;
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
