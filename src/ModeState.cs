/*
 * Runs the game-mode choice screen. Init prepares the view and the same persistent star background
 * as the level-select screen, and Enter and Leave open and close the view. Choosing a mode stores
 * it in the settings, reports it to analytics, stops the music and loads that mode's scene. Going
 * back, by button or by the back key, reverses the colour and slide tweens the main menu played
 * forward, then switches to MainState after the slide's full duration.
 */
using System.Collections;
using UnityEngine;

public class ModeState : State
{
    public GUIView View;
    public GameObject BackgroundPrefab;
    private GameObject _background;

    public UITweener MoveToRight;
    public UITweener PlanetColorToModes;
    public UITweener AtmosphereColorToModes;

    public AudioClip SwitchMenu;

	public override void Init()
	{
        View.Init();

		base.Init();

        // keep a background around
        _background = GameObject.Find("GUICameraParticleStars");
        // An earlier instance marked DontDestroyOnLoad may already exist, so a new one is created
        // only when the name lookup fails. The new one is named after the prefab so later lookups
        // can match it.
        if (_background == null)
        {
            _background = Instantiate(BackgroundPrefab) as GameObject;
            _background.name = BackgroundPrefab.name;
            DontDestroyOnLoad(_background);
        }
	}

	public override void Enter(State oldState)
	{
        View.Open(oldState);

		base.Enter(oldState);
	}

	public override void Leave(State newState)
	{
        View.Close(newState);

		base.Leave(newState);
	}

    protected override void OnUpdate()
    {
        if (SingletonMonobehaviour<GameManager>.Instance.IsBackButtonDown)
        {
            BackToMenu();
        }
    }

    public void LoadAdventureMode()
    {
        // The mode is set before the scene loads, so screens reached afterwards, such as level
        // select and pause, read the chosen mode.
        SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode = GameMode.Adventure;

        SingletonMonobehaviour<AnalyticsManager>.Instance.TrackGameModeChoosen(GameMode.Adventure);

        SingletonMonobehaviour<SceneManager>.Instance.LoadAdventureMode();

        SingletonMonobehaviour<AudioManager>.Instance.StopMusic();
    }

    public void LoadTimeAttackMode()
    {
        SingletonMonobehaviour<SettingsManager>.Instance.CurrentGameMode = GameMode.TimeAttack;

        SingletonMonobehaviour<AnalyticsManager>.Instance.TrackGameModeChoosen(GameMode.TimeAttack);

        SingletonMonobehaviour<SceneManager>.Instance.LoadTimeAttackMode();

        SingletonMonobehaviour<AudioManager>.Instance.StopMusic();
    }

    public void BackToMenu()
    {
        PlanetColorToModes.Play(false);
        AtmosphereColorToModes.Play(false);

        StartCoroutine(AnimateMenuAndSwitchTo());
    }

    private IEnumerator AnimateMenuAndSwitchTo()
    {
        SingletonMonobehaviour<AudioManager>.Instance.PlayFX(SwitchMenu);

        MoveToRight.Play(false);

        yield return new WaitForSeconds(MoveToRight.duration);

        _fsm.SwitchState<MainState>();
    }

    private void DestroyBackground()
    {
        if (_background != null)
        {
            Destroy(_background);
        }
    }
}
