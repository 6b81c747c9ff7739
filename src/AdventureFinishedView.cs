/*
 * Runs the end-of-level results screen as one timed sequence. Open zeroes the score label, moves
 * the main button when achievements are unsupported, and starts DoScoreCounter. That coroutine
 * hides unavailable orbs and social buttons, shows the finished banner and slides the panel in. It
 * then counts the score up with a repeating tick sound and reveals the highscore badge, orbs and
 * diamonds. Last, it moves the score up, shows the menu and tells State it is done.
 * ShowHighscoreBadge only takes effect if called before the count ends, since the sequence reads
 * HighscoreSprite.enabled at that moment. The click handlers just forward to State.
 */
using System.Collections;
using UnityEngine;

public class AdventureFinishedView : GUIView
{
	/// <summary>
	/// Seconds the score takes to count from 0 up to the final score; Open passes it as the
	/// duration of DoScoreCounter.
	/// </summary>
	public float ScoreCounterDuration = 2;
	
	public UITweener[] ShineTweens;
	public UITweener FinishedLabelTween;
	public UITweener MoveInAnimation;
	public UISprite HighscoreSprite;
	public UITweener HighscoreSpriteAnimation;
	public UITweener MoveScoreUpAnimation;
	public UITweener MenuButtonsAnimation;
	public UILabel Score;
		
	public UICheckbox Orb1;
	public GameObject Orb1BG;
	public UICheckbox Orb2;
	public GameObject Orb2BG;
	public UICheckbox Orb3;
	public GameObject Orb3BG;
	
	public UITweener[] DiamondFades;
	public UILabel DiamondsLabel;
	
	public GameObject ShareScoreSprite;
	public GameObject TwitterButton;
	public GameObject FacebookButton;
	public GameObject VideoButton;
	public GameObject GameCenterButton;
	
	public UIGrid SocialGrid;
	
	public AudioClip Counter;
	public AudioClip OrbSound;
	public AudioClip HighscorePing;
	public AudioClip[] DiamondSounds;
	public AudioClip Woeshj;
	public AudioClip AllOrbsCollected;
	
	public AdventureFinishedState State;
	
	public Transform MainButtonParent;
	public Transform MainButtonGraphic;
	
	/// <summary>
	/// Filled in Init from the three orb checkboxes so the sequence can hide them together when the
	/// level has no orbs; Init must have run before Open.
	/// </summary>
	private GameObject[] orbGOs;
	
	/// <summary>
	/// Elapsed time of the score count; reset to 0 right before each count starts.
	/// </summary>
	private float time;
	
	public override void  Init ()
	{
		base.Init ();
		
		orbGOs = new GameObject[]{ Orb1.gameObject, Orb2.gameObject, Orb3.gameObject };
	}
	
	public override void  Open (State oldState)
	{
		base.Open (oldState);
		
		// Reset so the label reads zero while the intro animations play, before the count begins.
		Score.text = "0";
		

		//reposition the main menu button if there is no arch
		
		if(!SingletonMonobehaviour<AchievementManager>.Instance.IsSupported)
		{
			// Fixed layout used only when the achievement manager reports no support; the
			// GameCenter button is hidden in that case too, in DoScoreCounter.
			MainButtonParent.localPosition = new Vector3(-55.5f,-670,0);
			MainButtonGraphic.localPosition = Vector3.zero;
			MainButtonGraphic.localScale = new Vector3(988,440,1);
		}

		//Start counting up
		StartCoroutine(DoScoreCounter (0, SingletonMonobehaviour<ScoreManager>.Instance.Score, ScoreCounterDuration));
	}
	
	void Update()
	{
	}
	
	
	
	private void  PlayCounter ()
	{
		SingletonMonobehaviour<AudioManager>.Instance.PlayFX(Counter);
	}
	
	
	
	IEnumerator DoScoreCounter (int from, int to, float duration)
	{
		// Waits one frame, so the setup below runs after Open has returned.
		yield return null;
		
		//hide irrelevant orbs
		if(!SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.HasOrbs)
		{
			for(int i=0; i<orbGOs.Length; i++)
			{
				orbGOs[i].SetActive(false);
			}
		}
		
		
		//Hide social buttons that are not available
		if(!SingletonMonobehaviour<SocialManager>.Instance.HasFacebookSupport)
		{
			FacebookButton.SetActive(false);
		}
		if(!SingletonMonobehaviour<SocialManager>.Instance.HasTwitterSupport)
		{
			TwitterButton.SetActive(false);
		}
		
		// The share sprite is hidden only when neither Twitter nor Facebook is available.
		if(!SingletonMonobehaviour<SocialManager>.Instance.HasTwitterSupport && !SingletonMonobehaviour<SocialManager>.Instance.HasFacebookSupport)
		{
			ShareScoreSprite.SetActive(false);
		}
		
		if(!SingletonMonobehaviour<SocialManager>.Instance.IsVideoRecordingSupported || !SingletonMonobehaviour<SocialManager>.Instance.IsVideoRecordingEnabled)
		{
			VideoButton.SetActive(false);
		}
		
		// Called after hiding buttons so the remaining ones close up the gaps.
		SocialGrid.Reposition();
		
		// Set in both directions, so the button shows only when the player is logged in and
		// achievements are supported.
		GameCenterButton.SetActive(SingletonMonobehaviour<AchievementManager>.Instance.IsLoggedIn && SingletonMonobehaviour<AchievementManager>.Instance.IsSupported);
		
		//Display that the player has finished the level
		for(int i=0; i<ShineTweens.Length; i++)
		{
			ShineTweens[i].Play(true);
		}
		
		FinishedLabelTween.Play(true);
		
		// The label is held for its tween duration plus 0.3 s, then played in reverse, and the
		// sequence waits one more duration for it to vanish.
		yield return new WaitForSeconds(FinishedLabelTween.duration);
		yield return new WaitForSeconds(0.3f);
		
		FinishedLabelTween.Play(false);
		
		yield return new WaitForSeconds(FinishedLabelTween.duration);
		
		MoveInAnimation.Play();
		
		SingletonMonobehaviour<AudioManager>.Instance.PlayFX(Woeshj);
		
		yield return new WaitForSeconds(MoveInAnimation.duration);
		
		//Count up the score
		InvokeRepeating("PlayCounter", 0, 0.1f);
		
		// Counts from `from` to `to` over `duration` while PlayCounter ticks every 0.1 s. For
		// example, with to = 500 and duration = 2, the label shows CeilToInt(125) = 125 after 0.5
		// s. The loop runs while time <= duration, so the last pass has t >= 1, which Lerp clamps,
		// and the label ends on exactly `to`.
		time = 0;
		while (time <= duration)
		{
			time += Time.deltaTime;

			Score.text = Mathf.CeilToInt (Mathf.Lerp (from, to, time / duration)).ToString ();
			
			yield return null;
		}
		
		// Stops the tick started by InvokeRepeating; the string must match the method name
		// PlayCounter.
		CancelInvoke("PlayCounter");
		
		//Display that the players score was a new highscore
		if(HighscoreSprite.enabled)
		{
			// Runs only if ShowHighscoreBadge(true) enabled the sprite before this point.
			HighscoreSpriteAnimation.Play();
			SingletonMonobehaviour<AudioManager>.Instance.PlayFX(HighscorePing);
			
			yield return new WaitForSeconds(0.5f);
		}

        // Each orb the level has recorded gets checked. The ScoreManager test separates orbs found
        // in this run, which play OrbSound and pause 0.45 s, from orbs found earlier, which get a
        // half-alpha check sprite and a background faded to clear.
        if (SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.HasOrbs)
        {
            //Display the found orbs
            if (SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.HasOrbBeenFound(OrbId.First))
            {
                Orb1.isChecked = true;

                //if the orb was already found then decrease the alpha so it shows up empty
                if (!SingletonMonobehaviour<ScoreManager>.Instance.HasOrbBeenFound(OrbId.First))
                {
                    Orb1.checkSprite.GetComponent<TweenAlpha>().to = 0.5f;
                    TweenColor.Begin(Orb1BG, 0.2f, Color.clear);
                }
                else
                {
                    SingletonMonobehaviour<AudioManager>.Instance.PlayFX(OrbSound);
                    yield return new WaitForSeconds(0.45f);
                }
            }

            if (SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.HasOrbBeenFound(OrbId.Second))
            {
                Orb2.isChecked = true;

                if (!SingletonMonobehaviour<ScoreManager>.Instance.HasOrbBeenFound(OrbId.Second))
                {
                    Orb2.checkSprite.GetComponent<TweenAlpha>().to = 0.5f;
                    TweenColor.Begin(Orb2BG, 0.2f, Color.clear);
                }
                else
                {
                    SingletonMonobehaviour<AudioManager>.Instance.PlayFX(OrbSound);
                    yield return new WaitForSeconds(0.45f);
                }
            }

            if (SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.HasOrbBeenFound(OrbId.Third))
            {
                Orb3.isChecked = true;

                if (!SingletonMonobehaviour<ScoreManager>.Instance.HasOrbBeenFound(OrbId.Third))
                {
                    Orb3.checkSprite.GetComponent<TweenAlpha>().to = 0.5f;
                    TweenColor.Begin(Orb3BG, 0.2f, Color.clear);
                }
                else
                {
                    SingletonMonobehaviour<AudioManager>.Instance.PlayFX(OrbSound);
                    yield return new WaitForSeconds(0.45f);
                }
            }

            //if we found all three, then play a special sound
            if (SingletonMonobehaviour<LevelSettings>.Instance.CurrentLevel.OrbsFound.Length == 3)
            {
                SingletonMonobehaviour<AudioManager>.Instance.PlayFX(AllOrbsCollected);
            }

            yield return new WaitForSeconds(0.1f);
        }
		
		
		//Display the diamonds
		DiamondsLabel.text = SingletonMonobehaviour<ScoreManager>.Instance.DiamondsFoundInLevel + string.Empty;
		
		// All diamond fades start together. Each diamond sound then plays 0.1 s apart, so n sounds
		// add n × 0.1 s to the sequence.
		for(int i=0; i<DiamondFades.Length; i++)
		{
			DiamondFades[i].Play(true);
		}
		
		for(int i=0; i<DiamondSounds.Length; i++)
		{
			SingletonMonobehaviour<AudioManager>.Instance.PlayFX(DiamondSounds[i]);
			yield return new WaitForSeconds(0.1f);
		}
		
		for(int i=0; i<ShineTweens.Length; i++)
		{
			// Reparented under the score-up tween's transform so the shine effects move up
			// together with the score.
			ShineTweens[i].transform.parent = MoveScoreUpAnimation.transform;
		}
		
		//move things up
		yield return new WaitForSeconds(0.5f);

		SingletonMonobehaviour<AudioManager>.Instance.PlayFX(Woeshj);
		MoveScoreUpAnimation.Play();
		
		//Show the menu
		MenuButtonsAnimation.Play();
		
		// Reached only when the coroutine runs to the end; it tells the state the whole sequence
		// has finished.
		State.OnViewAnimationDone();
	}
	
	public override void  Close (State newState)
	{
		
		base.Close (newState);
	}
	
	/// <summary>
	/// Turns on or off the badge that DoScoreCounter checks once the count is over.
	/// </summary>
	public void ShowHighscoreBadge(bool state)
	{
		HighscoreSprite.enabled = state;
	}
	
	public void OnResumeClicked()
	{
		State.ResumeGame();
	}
	
	public void OnMenuClicked()
	{
		State.GoToMenu();
	}
	
	public void OnRestartClicked()
	{
		State.RestartGame();
	}
	
	
	public void OnGameCenterClicked()
	{
		State.OpenGameCenter();
	}
	
	public void OnFacebookClicked()
	{
		State.OpenFacebook();
	}
	
	public void OnTwitterClicked()
	{
		State.OpenTwitter();
	}
	
	public void OnVideoClicked()
	{
		State.OpenShareVideo();
	}
}
