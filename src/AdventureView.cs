/*
 * Drives the in-game HUD: score and best-score labels, the energy slider with its low, critical
 * and charging tweens, multiplier icons and collected orbs. Open sets up orbs, multipliers and the
 * energy bar only when entering from AdventureStartState, so returning from any other state leaves
 * the HUD as it was. AddOrb starts MoveOrb, which flies an orb animation to its HUD slot and then
 * shows it. movingOrb and isHUDOrbMoving let Close reveal an orb whose flight was cut short. The
 * other methods update the display for the game state or forward button clicks to State.
 */
using UnityEngine;
using System.Collections;

public class AdventureView : GUIView
{
	public AdventureState State;
	
	public UISlider EnergyLevel;
	
	public UILabel ScoreLabel;
	public Animation ScoreChangeAnimation;
	
	public UILabel BestScoreLabel;
	
	public UITweener[] MoveInAnimations;
	
	public UICodeCheckbox[] HUDOrbs;
	
	public UITable PowerUpTable;
	
	public GameObject Multiplier2x;
	public GameObject Multiplier4x;
	public GameObject Multiplier6x;
	public GameObject Multiplier8x;
	
	public UISprite EnergyChargingBackground;
	public UITweener EnergyChargingTween;
	
	public UISprite EnergyLowBackground;
	public UITweener EnergyLowTween;
	
	public GameObject EnergyBar;
	
	public GameObject AllScoresParent;

	public OrbCollectedAnimation[] OrbAnimation;
	
	public AnimationCurve OrbMoveCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
	public float OrbMoveDduration = 1.5f;
	public AudioClip OrbCollected;
	
	public Transform PauseButton;
	
	/// <summary>
	/// True while a MoveOrb flight runs; together with movingOrb it records which orb Close must
	/// reveal if the view closes before the flight ends.
	/// </summary>
	private bool isHUDOrbMoving;
	private OrbId movingOrb;

	public override void Open (State oldState)
	{	
		base.Open (oldState);
		
		
		//Setup orbs and multipliers
		if(oldState is AdventureStartState)
		{
			if(SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.HasOrbs)
			{
				for(int i=0; i<HUDOrbs.Length; i++)
				{
					ShowOrb(i, false);
				}
				
				// Orbs already recorded for the level are shown at half alpha; each OrbId value is
				// cast straight to its HUDOrbs index.
				for(int i=0; i<SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.OrbsFound.Length; i++)
				{
					OrbId orb = SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.OrbsFound[i];
					ShowOrb((int)orb, true);
					
					HUDOrbs[(int)orb].FilledSprite.alpha = 0.5f;
				}
			}
			else
			{
				for(int i=0; i<HUDOrbs.Length; i++)
				{
					HUDOrbs[i].gameObject.SetActive(false);
				}
			}
			
			Multiplier2x.SetActive(false);
			Multiplier4x.SetActive(false);
			Multiplier6x.SetActive(false);
			Multiplier8x.SetActive(false);
			
			EnergyBar.SetActive(SingletonMonobehaviour<LevelSettings>.Instance.EnergyEnabled);
		}
		
		
		
		//not for tutorial!
		if(!SingletonMonobehaviour<LevelSettings>.Instance.EnergyEnabled)
		{
			// With energy disabled the pause button moves to a fixed local x and y; z is kept.
			Vector3 pos = PauseButton.transform.localPosition;
			pos.x = 150;
			pos.y = -163;
			
			PauseButton.transform.localPosition = pos;
		}
		
		//if this is the tutorial, skip the intro animations
		if(!SingletonMonobehaviour<LevelSettings>.Instance.IsTutorial)
		{
			for(int i=0; i<MoveInAnimations.Length; i++)
			{
				MoveInAnimations[i].Play();
			}
		}
	}
	
	public override void Close ()
	{
		//if an orb is still moving, show it
		if(isHUDOrbMoving)
		{
			ShowOrb((int)movingOrb, true);
			OrbAnimation[(int)movingOrb].Reset();
		}
		
		base.Close ();
	}
	
	
	public void SetScoreText(string score)
	{
		// The score bump animation is skipped on slow devices, but the label is updated either
		// way.
		if(!SettingsManager.IsSlowDevice)
		{
			ScoreChangeAnimation.Play();
		}
		ScoreLabel.text = score;
	}
	
	public void AddMultiplier(int multiplier)
	{
		switch(multiplier)
		{
		// Any value other than 4, 6 or 8 lights the 2x icon, so AddMultiplier(3) or
		// AddMultiplier(5) both show 2x.
		case 2:
		case 3:
		default:
			Multiplier2x.SetActive(true);
			break;
		case 4:
			Multiplier4x.SetActive(true);
			break;
		case 6:
			Multiplier6x.SetActive(true);
			break;
		case 8:
			Multiplier8x.SetActive(true);
			break;
		}
		
		// Repositions the table so the visible power-up icons close up after the change.
		PowerUpTable.Reposition();
	}
	
	
	public void RemoveMultiplier(int multiplier)
	{
		// Uses the same mapping as AddMultiplier, so a remove call hides the icon that the same
		// value showed.
		switch(multiplier)
		{
		case 2:
		case 3:
		default:
			Multiplier2x.SetActive(false);
			break;
		case 4:
			Multiplier4x.SetActive(false);
			break;
		case 6:
			Multiplier6x.SetActive(false);
			break;
		case 8:
			Multiplier8x.SetActive(false);
			break;
		}
		
		PowerUpTable.Reposition();
	}
	
	public void AddOrb(OrbId orb, Vector2 nguiPos)
	{
		StartCoroutine(MoveOrb(orb, nguiPos));
	}
	
	IEnumerator MoveOrb(OrbId orb, Vector2 from)
	{
		movingOrb = orb;
		isHUDOrbMoving = true;
		
		int index = (int)orb;
		// The target is the HUD slot's world position, reduced to x and y.
		Vector2 to = HUDOrbs[index].transform.position;
		
		yield return StartCoroutine(OrbAnimation[index].Move(from, to));
		
		// Cleared only if no later orb has started flying since; if another MoveOrb replaced
		// movingOrb meanwhile, the flag stays true for that flight.
		isHUDOrbMoving = movingOrb != orb;
		
		ShowOrb(index, true);
		SingletonMonobehaviour<AudioManager>.Instance.PlayFX(OrbCollected);
	}
	
	
	void ShowOrb(int index, bool state)
	{
		HUDOrbs[index].SetState(state);
	}
	
	public void SetEnergyLevel(float level)
	{
		EnergyLevel.sliderValue = level;
	}
	
	public void SetEnergyLow()
	{
		// Once plays the low-energy tween a single time, while SetEnergyCritical uses PingPong so
		// it keeps pulsing.
		EnergyLowTween.style = UITweener.Style.Once;
		EnergyLowTween.Play();
	}
	
	public void SetEnergyCritical()
	{
		EnergyLowTween.style = UITweener.Style.PingPong;
		EnergyLowTween.Play();
	}
	
	public void SetEnergyCharging()
	{
		// Clears any low-energy state before the charging pulse starts.
		SetEnergyNormal();
		
		EnergyChargingTween.style = UITweener.Style.PingPong;
		EnergyChargingTween.Play();
	}
	
	public void SetEnergyNormal()
	{
		EnergyLowTween.style = UITweener.Style.Once;
		// Both tweens play in reverse with style Once, so they return to their start and stop.
		EnergyLowTween.Play(false);
		
		EnergyChargingTween.style = UITweener.Style.Once;
		EnergyChargingTween.Play(false);
	}
	
	public void SetHighScoreText(float highscore)
	{
		BestScoreLabel.text = highscore+string.Empty;
	}
	
	public void OnPauseClicked()
	{
		State.PauseGame();
	}
	
	public void OnMenuClicked()
	{
		State.GoToMenu();
	}
}
