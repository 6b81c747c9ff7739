using UnityEngine;

/// <summary>
/// Pause overlay: level, score and the resume countdown; PreClose hides the buttons while counting.
/// </summary>
public class PauseView : GUIView
{
	public UILabel CountdownLabel;
	public UILabel ScoreLabel;
	public UILabel LevelLabel;
	public GameObject Buttons;

	public override void Open()
	{
		base.Open();

		Buttons.SetActive(true);
	}

	public void PreClose()
	{
		Buttons.SetActive(false);
	}

	public void Set321Text(string text)
	{
		CountdownLabel.text = text;
	}

	public void SetScoreText(string text)
	{
		ScoreLabel.text = text;
	}

	public void SetLevelText(string text)
	{
		LevelLabel.text = text;
	}
}
