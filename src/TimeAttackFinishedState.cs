/*
 * Shows the result of a finished time-attack level. When entered from TimeAttackState, Enter
 * decides whether to show the best-time badge, stops the music and schedules the finish music,
 * marks the UFO finished, banks the diamonds found, and submits the overall total, the level time
 * and the highscore to leaderboards before opening the view. From any other state it only opens
 * the view. Once the view's animation is done, the video recording is ended with the time, and the
 * buttons then continue, restart, go to the menu or share the result. The back key stops the music
 * and loads the adventure-mode scene.
 */
using System;
using System.Collections;
using UnityEngine;

public class TimeAttackFinishedState : State
{
    public TimeAttackFinishedView View;
    public AudioClip FinishMusic;

	public override void Init()
	{
        View.Init();

		base.Init();
	}

	public override void Enter(State oldState)
	{
		if(oldState is TimeAttackState)
		{
		    float bestTime = SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.BestTime;
            float time = SingletonMonobehaviour<ScoreManager>.Instance.CurrentTime;

            // The badge shows for a new best, when there is no previous best (stored as 0), or for
            // a tie. With a best of 42.0, a time of 40.5 or 42.0 shows it; with a best of 38.0, a
            // time of 40.0 hides it.
            if (time < bestTime || Mathf.Approximately(bestTime, 0.0f) || Mathf.Approximately(bestTime, time))
            {
                View.ShowHighscoreBadge(true);
            }
            else
            {
                View.ShowHighscoreBadge(false);
            }

            SingletonMonobehaviour<AudioManager>.Instance.StopMusic();
            // The finish music starts 1.7 s later through a coroutine, so the screen is silent
            // until then. The coroutine runs on this object and stops if its GameObject is
            // deactivated or destroyed first.
            StartCoroutine(PlayerMusicIn(1.7f));

            SingletonMonobehaviour<UFO>.Instance.HasFinished = true;
            SingletonMonobehaviour<ScoreManager>.Instance.AddDiamondsToWallet(SingletonMonobehaviour<ScoreManager>.Instance.DiamondsFoundInLevel);

            int diamondsCollected, diamondsAvailable, medalsCollected;
            int medalsAvailable, completedLevels;
            int levelsUnlocked, levelsAvailable;
            float totalTimeTimeAttack;
            int highscore;
            // This is read after the wallet update above, so moving the AddDiamondsToWallet call
            // below this line could change the values it reports.
            SingletonMonobehaviour<ScoreManager>.Instance.GetGameProgress(out diamondsCollected, out diamondsAvailable, out medalsCollected,
                    out medalsAvailable, out completedLevels, out levelsUnlocked, out levelsAvailable, out totalTimeTimeAttack, out highscore);

            // The total time is submitted only when every diamond is collected and some time has
            // accumulated.
            if (diamondsCollected == diamondsAvailable && totalTimeTimeAttack > 0.0f)
            {
                SingletonMonobehaviour<AchievementManager>.Instance.SubmitTime(LeaderboardId.TA1, totalTimeTimeAttack);
            }

            // A level whose TimeAttackLeaderboard is None gets no per-level submission, only an
            // error log; the highscore below is still submitted.
            if (SingletonMonobehaviour<LevelSettings>.Instance.TimeAttackLeaderboard != LeaderboardId.None)
            {
                SingletonMonobehaviour<AchievementManager>.Instance.SubmitTime(SingletonMonobehaviour<LevelSettings>.Instance.TimeAttackLeaderboard, time);
            }
            else
            {
                Debug.LogError("The leadeboard for level " + Application.loadedLevelName + " is None. Which shouldn't be happening.");
            }

            SingletonMonobehaviour<AchievementManager>.Instance.SubmitScore(LeaderboardId.ATS, highscore);

            SingletonMonobehaviour<AnalyticsManager>.Instance.TrackLevelFinished(time);
		}

        View.Open(oldState);

		base.Enter(oldState);
	}

    protected override void OnUpdate()
    {
        if (SingletonMonobehaviour<GameManager>.Instance.IsBackButtonDown)
        {
            SingletonMonobehaviour<AudioManager>.Instance.StopMusic();

            SingletonMonobehaviour<SceneManager>.Instance.LoadAdventureMode();
        }
    }

    private IEnumerator PlayerMusicIn(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        SingletonMonobehaviour<AudioManager>.Instance.PlayMusic(FinishMusic);
    }

	public override void Leave(State newState)
	{
	    View.Close(newState);

		base.Leave(newState);
	}

    public void OnViewAnimationDone()
    {
        // The score is passed as -1 and the time is filled in, the reverse of the pause screen,
        // which passes the score and -1 for the time.
        SingletonMonobehaviour<SocialManager>.Instance.EndRecordVideo(SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode, -1, SingletonMonobehaviour<ScoreManager>.Instance.CurrentTime);
    } 

    public void ResumeGame()
    {
        SingletonMonobehaviour<AudioManager>.Instance.StopMusic();

        // After the last level the player goes to the credits and two analytics events are sent.
        // Any other level returns to the adventure-mode scene, which is also where the back key
        // leads.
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

        // Opens this level's own board, the same one the level time is submitted to in Enter.
        SingletonMonobehaviour<AchievementManager>.Instance.ShowLeaderboard(SingletonMonobehaviour<LevelSettings>.Instance.TimeAttackLeaderboard);
    }

    public void OpenFacebook()
    {
        SingletonMonobehaviour<AnalyticsManager>.Instance.TrackFacebookClicked(SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode, SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.Name, 
            SingletonMonobehaviour<ScoreManager>.Instance.Score, SingletonMonobehaviour<ScoreManager>.Instance.FoundOrbs, 
            SingletonMonobehaviour<ScoreManager>.Instance.DiamondsFoundInLevel, SingletonMonobehaviour<ScoreManager>.Instance.CurrentTime);

        // The time is concatenated with the float's default string conversion rather than
        // ScoreManager.TimeToText, so it appears as a raw number.
        SingletonMonobehaviour<SocialManager>.Instance.ShowFacebookWindow("I've finished " + SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.Name + " with a time of " + SingletonMonobehaviour<ScoreManager>.Instance.CurrentTime + "! Think you can do it better?" 
        + Environment.NewLine + "Download An Alien with a Magnet on http://store.example/game"
        + Environment.NewLine + Environment.NewLine + "Check us out on Facebook as well - http://social.example/game/");
    }

    public void OpenTwitter()
    {
        SingletonMonobehaviour<AnalyticsManager>.Instance.TrackTwitterClicked(SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode, SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.Name, 
            SingletonMonobehaviour<ScoreManager>.Instance.Score, SingletonMonobehaviour<ScoreManager>.Instance.FoundOrbs, 
            SingletonMonobehaviour<ScoreManager>.Instance.DiamondsFoundInLevel, SingletonMonobehaviour<ScoreManager>.Instance.CurrentTime);

        SingletonMonobehaviour<SocialManager>.Instance.ShowTwitterWindow("I've finished " + SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.Name + " with a time of " + SingletonMonobehaviour<ScoreManager>.Instance.CurrentTime + "! Think you can do it better? - @ExampleGameAccount");
    }

    public void OpenShareVideo()
    {
        SingletonMonobehaviour<AnalyticsManager>.Instance.TrackShareVideoClicked(SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode, SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.Name,
            SingletonMonobehaviour<ScoreManager>.Instance.Score, SingletonMonobehaviour<ScoreManager>.Instance.FoundOrbs,
            SingletonMonobehaviour<ScoreManager>.Instance.DiamondsFoundInLevel, SingletonMonobehaviour<ScoreManager>.Instance.CurrentTime);

        SingletonMonobehaviour<SocialManager>.Instance.ShowLastRecording();
    }
}
