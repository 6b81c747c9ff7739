/*
 * Drives the level-select screen as one state of the shared state machine. Init prepares the view
 * and makes sure a persistent star background exists, Enter opens the view and starts music at an
 * offset, and Leave closes the view. Picking a level records it for the current game mode, closes
 * the view, stops the music, loads the level's scene and destroys the background. Backing out
 * loads the menu scene and keeps the background.
 */
using UnityEngine;

public class LevelSelectState : State
{
    public LevelSelectView View;
    public GameObject BackgroundPrefab;
    public AudioClip LevelSelectMusic;
    public int StartPlayAtSeconds;

    private GameObject _background;

	public override void Init()
	{
		base.Init();

        View.Init();

        // keep a background around
        _background = GameObject.Find("GUICameraParticleStars");
        // A search comes first because an earlier instance marked DontDestroyOnLoad may already
        // exist. A new instance is renamed after the prefab, so a later Find only matches it if
        // the prefab is named GUICameraParticleStars.
        if (_background == null)
        {
            _background = Instantiate(BackgroundPrefab) as GameObject;
            _background.name = BackgroundPrefab.name;
            DontDestroyOnLoad(_background);
        }
	}

	public override void Enter(State oldState)
	{
		base.Enter(oldState);

        View.Open(oldState);

        SingletonMonobehaviour<AudioManager>.Instance.PlayMusic(LevelSelectMusic, StartPlayAtSeconds);
	}

	public override void Leave(State newState)
	{
		base.Leave(newState);

        View.Close(newState);
	}

    protected override void OnUpdate()
    {
        if (SingletonMonobehaviour<GameManager>.Instance.IsBackButtonDown)
        {
            OnBackClicked();
        }
    }

    public void LoadLevel(Level l)
    {
        switch (SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode)
        {
        // Any mode other than TimeAttack falls through default into the Adventure branch, so its
        // level is stored as the last adventure level.
        default:
        case GameMode.Adventure:
            SingletonMonobehaviour<LevelSelectManager>.Instance.LastPlayedAdventureLevel = l;
            break;
        case GameMode.TimeAttack:
            SingletonMonobehaviour<LevelSelectManager>.Instance.LastPlayedTimeAttackLevel = l;
            break;
        }

        // No state switch happens here, so the current state, this one, is passed as the state
        // being moved to.
        View.Close(_fsm.CurrentState);

        SingletonMonobehaviour<AudioManager>.Instance.StopMusic();

        SingletonMonobehaviour<SceneManager>.Instance.LoadLevel(l.SceneName);

        // The background survived earlier scene loads, so it is removed here when a level starts;
        // OnBackClicked leaves it in place.
        DestroyBackground();
    }

    public void OnBackClicked()
    {
        View.Close(_fsm.CurrentState);

        SingletonMonobehaviour<SceneManager>.Instance.LoadMenu();

        SingletonMonobehaviour<AudioManager>.Instance.StopMusic();
    }

    public void OpenStatsWindow()
    {
        SingletonMonobehaviour<AnalyticsManager>.Instance.TrackStatsOpened();
    }

    public void CloseStatsWindow()
    {
        SingletonMonobehaviour<AnalyticsManager>.Instance.TrackStatsClosed();
    }

    private void DestroyBackground()
    {
        if (_background != null)
        {
            Destroy(_background);
        }
    }
}
