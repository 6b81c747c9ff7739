/*
 * Pauses play and counts down before resuming. Enter marks the game paused, fills in the score or
 * time and the level name depending on the game mode, and remembers the state it came from.
 * ResumeGame starts a countdown that OnUpdate advances each frame and that ends by switching back
 * to that remembered state; this state's Leave then clears the paused flag. The restart, menu and
 * level-select exits instead end the video recording, clear the paused flag themselves and load a
 * scene directly.
 */
using UnityEngine;

public class PauseState : State
{
    public PauseView View;

    public float CountdownTime = 2.1f;

    /// <summary>
    /// The state to return to when the countdown ends; it is set on every Enter.
    /// </summary>
    private State previousState;
    private bool resuming;
    private float time;

    void Start()
    {
    }

	public override void Init()
	{
        View.Init();

		base.Init();
	}

    public override void Enter(State oldState)
    {
        SingletonMonobehaviour<GameManager>.Instance.IsGamePaused = true;

        View.Set321Text(string.Empty);

        switch (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode)
        {
            // Any mode other than TimeAttack shows the numeric score; TimeAttack shows the elapsed
            // time formatted by ScoreManager.TimeToText.
            default:
            case GameMode.Adventure:
                View.SetScoreText(SingletonMonobehaviour<ScoreManager>.Instance.Score.ToString());
                break;
            case GameMode.TimeAttack:
                View.SetScoreText(ScoreManager.TimeToText(SingletonMonobehaviour<ScoreManager>.Instance.CurrentTime));
                break;
        }

        View.SetLevelText(SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.Name.ToUpperInvariant());

        previousState = oldState;

        View.Open(oldState);

        base.Enter(oldState);
    }
    
	public override void Leave(State newState)
	{
        SingletonMonobehaviour<GameManager>.Instance.IsGamePaused = false;

        resuming = false;
        
        View.Close(newState);

		base.Leave(newState);
	}

    protected override void OnUpdate()
    {
        if (resuming)
        {
            time += SingletonMonobehaviour<GameManager>.Instance.PausedDeltaTime;

            // The countdown runs in four equal slices. With CountdownTime at 2.1, t is 0.7: the
            // text stays blank until 0.7 s, shows 3 until 1.4, shows 2 until 2.1, shows 1 until
            // 2.8, and then the state switches back.
            float t = CountdownTime / 3.0f;

            if (time < t)
            {
                //nothing
            }
            else if (time < t * 2.0f)
            {
                View.Set321Text("3");
            }
            else if (time < t * 3.0f)
            {
                View.Set321Text("2");
            }
            else if (time < t * 4.0f)
            {
                View.Set321Text("1");
            }
            else
            {
                _fsm.SwitchState(previousState);
            }
        }

        // Pressing back while resuming calls ResumeGame again, which resets time to zero and
        // restarts the countdown.
        if (SingletonMonobehaviour<GameManager>.Instance.IsBackButtonDown)
        {
            ResumeGame();
        }
    }

    public void ResumeGame()
    {
        View.PreClose();

        resuming = true;
        time = 0.0f;
    }

    public void RestartGame()
    {
        SingletonMonobehaviour<AnalyticsManager>.Instance.TrackLevelAborted("Restart Level");

        SingletonMonobehaviour<SocialManager>.Instance.EndRecordVideo(SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode, SingletonMonobehaviour<ScoreManager>.Instance.Score, -1.0f);
        
        // The flag is cleared directly before the scene load rather than left to Leave.
        SingletonMonobehaviour<GameManager>.Instance.IsGamePaused = false;

        SingletonMonobehaviour<SceneManager>.Instance.RestartLevel();
    }

    public void GoToMenu()
    {
        SingletonMonobehaviour<AnalyticsManager>.Instance.TrackLevelAborted("Menu");

        SingletonMonobehaviour<SocialManager>.Instance.EndRecordVideo(SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode, SingletonMonobehaviour<ScoreManager>.Instance.Score, -1.0f);
        
        SingletonMonobehaviour<AudioManager>.Instance.StopMusic();

        SingletonMonobehaviour<GameManager>.Instance.IsGamePaused = false;

        SingletonMonobehaviour<SceneManager>.Instance.LoadMenu();
    }

    public void GoToLevelSelect()
    {
        SingletonMonobehaviour<AnalyticsManager>.Instance.TrackLevelAborted("Level Select");

        SingletonMonobehaviour<SocialManager>.Instance.EndRecordVideo(SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode, SingletonMonobehaviour<ScoreManager>.Instance.Score, -1.0f);

        SingletonMonobehaviour<AudioManager>.Instance.StopMusic();

        SingletonMonobehaviour<GameManager>.Instance.IsGamePaused = false;

        SingletonMonobehaviour<SceneManager>.Instance.LoadAdventureMode();
    }
}
