/*
 * Runs the results screen that follows a level. On entering from AdventureState it saves the run
 * into the current Level, pays the found diamonds into the wallet, and reports progress to
 * achievements, the leaderboard and analytics. It also restarts the music after a delay, and it
 * opens the view whatever the previous state was. The view's buttons call the public methods,
 * which either leave the level through SceneManager after stopping the music, or open the sharing
 * and leaderboard windows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Results screen after an adventure run: badge, saved results, rewards, leaderboard and sharing.
/// </summary>
public class AdventureFinishedState : State
{
	public AdventureFinishedView View;
	public AudioClip FinishMusic;

	public override void Init()
	{
		View.Init();

		base.Init();
	}

	public override void Enter(State oldState)
	{
		// Results are saved only when arriving from play, so they are never counted twice.
		if (oldState is AdventureState)
		{
			Level level = SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel;
			ScoreManager scores = SingletonMonobehaviour<ScoreManager>.Instance;

			// The badge compares with the highscore saved before this run.
			View.ShowHighscoreBadge(scores.Score > level.Highscore);

			SingletonMonobehaviour<AudioManager>.Instance.StopMusic();
			// The music stops at once, and FinishMusic starts 1.7 seconds later through a
			// coroutine on this behaviour.
			StartCoroutine(PlayMusicIn(1.7f));

			SingletonMonobehaviour<UFO>.Instance.HasFinished = true;

			// Highscore and best diamonds only ever rise; a weaker run leaves both as they were.
			if (scores.Score > level.Highscore)
			{
				level.Highscore = scores.Score;
			}
			if (scores.DiamondsFoundInLevel > level.BestDiamonds)
			{
				level.BestDiamonds = scores.DiamondsFoundInLevel;
			}
			// Orbs merge into the saved set without duplicates, with the saved order first: saved
			// [A, B] and found [B, C] give [A, B, C].
			List<OrbId> orbs = new List<OrbId>(level.OrbsFound);
			foreach (OrbId orb in scores.FoundOrbs)
			{
				if (!orbs.Contains(orb))
				{
					orbs.Add(orb);
				}
			}
			level.OrbsFound = orbs.ToArray();
			level.HasBeenCompleted = true;

			// Unlike the bests, the wallet gets every run's diamonds, so replaying a level pays
			// again.
			scores.AddDiamondsToWallet(scores.DiamondsFoundInLevel);

			int diamondsCollected, diamondsAvailable, medalsCollected, medalsAvailable, completedLevels, levelsUnlocked, levelsAvailable, highscore;
			float progress;
			scores.GetGameProgress(out diamondsCollected, out diamondsAvailable, out medalsCollected, out medalsAvailable, out completedLevels, out levelsUnlocked, out levelsAvailable, out progress, out highscore);
			// The total highscore from GetGameProgress goes to board HS1, the same board that
			// OpenGameCenter shows.
			SingletonMonobehaviour<AchievementManager>.Instance.SubmitScore(LeaderboardId.HS1, highscore);

			// The galaxy's progress as the level select shows it: the mean of the orb and diamond shares.
			float medalPercent = (float)medalsCollected / medalsAvailable;
			// With 3 of 12 orbs and 30 of 60 diamonds, this sends (0.25 + 0.5) / 2 = 0.375.
			SingletonMonobehaviour<AchievementManager>.Instance.Galaxy_Completed((medalPercent + (float)diamondsCollected / diamondsAvailable) / 2);
			SingletonMonobehaviour<AchievementManager>.Instance.All_Levels_Completed((float)completedLevels / levelsAvailable);
			SingletonMonobehaviour<AchievementManager>.Instance.All_Orbs_Found(medalPercent);
			// Diamond_Collector is called once for each diamond found, so seven diamonds give
			// seven calls.
			for (int i = 0; i < scores.DiamondsFoundInLevel; i++)
			{
				SingletonMonobehaviour<AchievementManager>.Instance.Diamond_Collector();
			}

			SingletonMonobehaviour<AnalyticsManager>.Instance.TrackLevelFinished(scores.Score, scores.FoundOrbs, scores.DiamondsFoundInLevel);
		}

		// The view opens on every entry, but saving happens only on arrival from play.
		View.Open(oldState);

		base.Enter(oldState);
	}

	public override void Leave(State newState)
	{
		View.Close(newState);

		base.Leave(newState);
	}

	private IEnumerator PlayMusicIn(float seconds)
	{
		yield return new WaitForSeconds(seconds);

		SingletonMonobehaviour<AudioManager>.Instance.PlayMusic(FinishMusic);
	}

	public void OnViewAnimationDone()
	{
		SingletonMonobehaviour<SocialManager>.Instance.EndRecordVideo(SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode, SingletonMonobehaviour<ScoreManager>.Instance.Score, -1.0f);
	}

	public void ResumeGame()
	{
		SingletonMonobehaviour<AudioManager>.Instance.StopMusic();

		// Only the last level leads to the credits, and that is tracked as both the last level
		// completed and the credits reached; any other level loads adventure mode.
		if (SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.IsLastLevel)
		{
			SingletonMonobehaviour<AnalyticsManager>.Instance.TrackLastLevelCompleted();
			SingletonMonobehaviour<AnalyticsManager>.Instance.TrackCreditsReached();

			SingletonMonobehaviour<SceneManager>.Instance.LoadCredits();
		}
		else
		{
			SingletonMonobehaviour<SceneManager>.Instance.LoadAdventureMode();
		}
	}

	public void RestartGame()
	{
		SingletonMonobehaviour<AudioManager>.Instance.StopMusic();

		SingletonMonobehaviour<SceneManager>.Instance.RestartLevel();
	}

	public void GoToMenu()
	{
		SingletonMonobehaviour<AudioManager>.Instance.StopMusic();

		SingletonMonobehaviour<SceneManager>.Instance.LoadMenu();
	}

	public void OpenGameCenter()
	{
		SingletonMonobehaviour<AnalyticsManager>.Instance.TrackGameCenterClicked();

		SingletonMonobehaviour<AchievementManager>.Instance.ShowLeaderboard(LeaderboardId.HS1);
	}

	public void OpenFacebook()
	{
		ScoreManager scores = SingletonMonobehaviour<ScoreManager>.Instance;
		string levelName = SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.Name;

		SingletonMonobehaviour<AnalyticsManager>.Instance.TrackFacebookClicked(SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode, levelName, scores.Score, scores.FoundOrbs, scores.DiamondsFoundInLevel, scores.CurrentTime);

		// The share text carries the score and the level name, and the click is tracked first with
		// the run's full results.
		SingletonMonobehaviour<SocialManager>.Instance.ShowFacebookWindow("I've scored " + scores.Score + " points in " + levelName + "! Think you can do it better?");
	}

	public void OpenTwitter()
	{
		ScoreManager scores = SingletonMonobehaviour<ScoreManager>.Instance;
		string levelName = SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.Name;

		SingletonMonobehaviour<AnalyticsManager>.Instance.TrackTwitterClicked(SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode, levelName, scores.Score, scores.FoundOrbs, scores.DiamondsFoundInLevel, scores.CurrentTime);

		SingletonMonobehaviour<SocialManager>.Instance.ShowTwitterWindow("I've scored " + scores.Score + " points in " + levelName + "! Think you can do it better? - @ExampleGameAccount");
	}

	public void OpenShareVideo()
	{
		ScoreManager scores = SingletonMonobehaviour<ScoreManager>.Instance;

		SingletonMonobehaviour<AnalyticsManager>.Instance.TrackShareVideoClicked(SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode, SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.Name, scores.Score, scores.FoundOrbs, scores.DiamondsFoundInLevel, scores.CurrentTime);

		// Shows the last recording, the one that OnViewAnimationDone ended.
		SingletonMonobehaviour<SocialManager>.Instance.ShowLastRecording();
	}
}
