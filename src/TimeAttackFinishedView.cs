using UnityEngine;

/// <summary>
/// Time-attack results: the run's time, the level's best time and the new-record badge.
/// </summary>
public class TimeAttackFinishedView : GUIView
{
	public TimeAttackFinishedState State;

	public UILabel TimeLabel;
	public UILabel BestTimeLabel;
	public UISprite HighscoreSprite;

	public override void Open(State oldState)
	{
		base.Open(oldState);

		TimeLabel.text = ScoreManager.TimeToText(SingletonMonobehaviour<ScoreManager>.Instance.CurrentTime);
		BestTimeLabel.text = ScoreManager.TimeToText(SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.BestTime);

		State.OnViewAnimationDone();
	}

	public void ShowHighscoreBadge(bool state)
	{
		HighscoreSprite.enabled = state;
	}
}
