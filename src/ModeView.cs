using UnityEngine;

public class ModeView : GUIView
{	
	public float AnimateProgressDuration = 1.2f;
	public AnimationCurve ProgressCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

	public ModeState State;
	
	public UISlider GalaxyProgressSlider;
	public UILabel GalaxyProgressLabel;

	
	public UITweener VideoButtonTween;
	public Collider VideoButtonCollider;
	
	private UITweener[] Tweeners;
		
	private void Start()
	{
		
	}
	
	public override void  Init ()
	{
		//turn off all tweens on start and reset video button
		Tweeners = GetComponentsInChildren<UITweener>(true);
		
		// All child tweens start disabled so nothing plays until Open plays them.
		for(int i=0; i<Tweeners.Length; i++)
		{
			Tweeners[i].enabled = false;
		}
		
		// Runs after the loop, so the video button tween is the only one left running after Init.
		VideoButtonTween.Reset();
		VideoButtonTween.Play();
		
		base.Init ();
	}
	
	public override void Open (State oldState)
	{
		// Coming from the main menu, the video button slides out and stops taking taps. Close
		// restores it when going back to MainState.
		if(oldState is MainState)
		{
			VideoButtonTween.Play(false);
			VideoButtonCollider.enabled = false;
		}
		
		base.Open (oldState);
	}
	
	public override void Close (State newState)
	{
		if(newState is MainState)
		{
			VideoButtonTween.Play();
			VideoButtonCollider.enabled = true;
		}
		
		base.Close (newState);
	}
	
	public override void Open()
	{
		base.Open ();

		//move everything in
		for(int i=0; i<Tweeners.Length; i++)
		{
			Tweeners[i].Play();
		}
		
		
		//show correct progress - it is still handled by the ScoreManager
		
		//Calculate progress - this is done by counting percentage of diamonds and medals and then take the averate from that
		
		int diamondsCollected, diamondsAvailable, medalsCollected, medalsAvailable, completedLevels, levelsUnlocked, levelsAvailable, highscore;
		float progress;
		
		SingletonMonobehaviour<ScoreManager>.Instance.GetGameProgress(out diamondsCollected, out diamondsAvailable, out medalsCollected, out medalsAvailable, out completedLevels, out levelsUnlocked, out levelsAvailable, out progress, out highscore);
		
		float diamondPercent = (float)diamondsCollected/diamondsAvailable;	//Percentallly how many of the available diamonds has been collected
		
		float medalPercent = (float)medalsCollected/medalsAvailable;	//Percentage of the available medals that has been collected
		
		// Same average as in LevelSelectView, e.g. 0.75 and 0.25 give 50%.
		float progessPercentage = (diamondPercent + medalPercent) / 2;
		
		GalaxyProgressSlider.sliderValue = progessPercentage;
		GalaxyProgressLabel.text = (int)(progessPercentage * 100) + "%";
	}
	
	public override void Close()
	{
		//make sure that all the tweeners are off when we close
		for(int i=0; i<Tweeners.Length; i++)
		{
			// Reset here so the next Open plays every tween from its start.
			Tweeners[i].Reset();
		}
		
		base.Close ();
	}
	
	public void AdventureClicked()
	{
		State.LoadAdventureMode();
	}
	
	public void TimeAttackClicked()
	{
		State.LoadTimeAttackMode();
	}
	
	public void BackClicked()
	{
		State.BackToMenu();
	}
}
