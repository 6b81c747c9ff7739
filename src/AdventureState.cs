using UnityEngine;

/// <summary>
/// Adventure play: the HUD shows score, highscore and the energy bar with its warnings.
/// </summary>
public class AdventureState : State
{
	private enum EnergyDisplay
	{
		Normal,
		Low,
		Critical,
		Charging
	}

	public AdventureView View;

	public float LowEnergy = 0.3f;
	public float CriticalEnergy = 0.1f;

	private EnergyDisplay _energyDisplay = EnergyDisplay.Normal;

	private int _shownScore;

	public override void Init()
	{
		View.Init();

		base.Init();
	}

	public override void Enter(State oldState)
	{
		View.Open(oldState);

		_shownScore = SingletonMonobehaviour<ScoreManager>.Instance.Score;
		View.SetScoreText(_shownScore.ToString());
		View.SetHighScoreText(SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.Highscore);

		base.Enter(oldState);
	}

	public override void Leave(State newState)
	{
		View.Close(newState);

		base.Leave(newState);
	}

	protected override void OnUpdate()
	{
		// Shown only when it changes, as showing it plays the score animation.
		if (SingletonMonobehaviour<ScoreManager>.Instance.Score != _shownScore)
		{
			_shownScore = SingletonMonobehaviour<ScoreManager>.Instance.Score;
			View.SetScoreText(_shownScore.ToString());
		}

		if (SingletonMonobehaviour<GameManager>.Instance.IsBackButtonDown)
		{
			PauseGame();
		}
	}

	public void PauseGame()
	{
		_fsm.SwitchState<PauseState>();
	}

	public void GoToMenu()
	{
		(FindObjectOfType(typeof(PauseState)) as PauseState).GoToMenu();
	}

	/// <summary>
	/// Energy comes as a share of the full level; the HUD's warnings change only when the band changes.
	/// </summary>
	public void OnEnergyChanged(float oldEnergy, float newEnergy)
	{
		View.SetEnergyLevel(newEnergy);

		EnergyDisplay display = EnergyDisplay.Normal;
		if (newEnergy > oldEnergy)
		{
			display = EnergyDisplay.Charging;
		}
		else if (newEnergy <= CriticalEnergy)
		{
			display = EnergyDisplay.Critical;
		}
		else if (newEnergy <= LowEnergy)
		{
			display = EnergyDisplay.Low;
		}

		if (display == _energyDisplay)
		{
			return;
		}
		_energyDisplay = display;

		switch (display)
		{
		case EnergyDisplay.Charging:
			View.SetEnergyCharging();
			break;
		case EnergyDisplay.Critical:
			View.SetEnergyCritical();
			break;
		case EnergyDisplay.Low:
			View.SetEnergyLow();
			break;
		default:
			View.SetEnergyNormal();
			break;
		}
	}
}
