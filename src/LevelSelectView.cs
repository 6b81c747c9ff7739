/*
 * Runs the level-select screen. Open subscribes to the ScoreManager's wallet changes, hides the
 * popup and the text around the level button, and fills progress, highscore and diamond count from
 * GetGameProgress. Close unsubscribes, so each Open must be matched by a Close. Selecting a level
 * moves the FocusOnLastLevel object, shows the popup and places the text around the button, and
 * entering a level asks State to load it. Wallet changes animate the diamond label, and
 * OnResetClicked wipes saved preferences but keeps sound, music, video and iCloud settings before
 * reloading.
 */
using System.Collections;
using UnityEngine;

public class LevelSelectView : GUIView
{	
	public float AnimateProgressDuration = 1.2f;
	public AnimationCurve ProgressCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
	
	public float DiamondCounterDuration = 0.8f;
	
	public LevelSelectState State;
	
	public LevelPopup Popup;
	
	public Transform TextAroundLevelButton;
	public UITweener TextAroundLevelTween;
	
	public UISlider GalaxyProgressSlider;
	public UILabel GalaxyProgressLabel;
	private UILevelButton[] levelButtons;
	
	public UILabel TotalDiamondCountLabel;
	public AudioClip DiamondCountSound;
	
	public GameObject GameCenterButton;
	
	public UILabel TotalHighscore;
	
	public StatsWindow StatsWin;
	private bool _isStatsWindowOpen;
	
	FocusOnLastLevel focus = null;
	
	public override void Init ()
	{
		// base.Init is not called here; this sets _localGO itself and looks up a FocusOnLastLevel
		// in the scene, which OnLevelSelect depends on.
		_localGO = gameObject;
		
		focus = FindObjectOfType(typeof(FocusOnLastLevel)) as FocusOnLastLevel;
	}
	
	
	public override void Open()
	{
		base.Open ();

		// Added here and removed in Close, so the handler runs only while the view is open.
		SingletonMonobehaviour<ScoreManager>.Instance.WalletChanged += OnDiamondsInWalletChanged;
		
		Popup.Hide();
		HideTextAroundButton();
		
		
		//show correct progress - it is still handled by the ScoreManager
		
		//Calculate progress - this is done by counting percentage of diamonds and medals and then take the averate from that
		
		int diamondsCollected, diamondsAvailable, medalsCollected, medalsAvailable, completedLevels, levelsUnlocked, levelsAvailable, highscore;
		float progress;
		
		SingletonMonobehaviour<ScoreManager>.Instance.GetGameProgress(out diamondsCollected, out diamondsAvailable, out medalsCollected, out medalsAvailable, out completedLevels, out levelsUnlocked, out levelsAvailable, out progress, out highscore);
		
		float medalPercent = (float)medalsCollected/medalsAvailable;	//Percentage of the available medals that has been collected
		
		float diamondPercent = (float)diamondsCollected/diamondsAvailable;	//Percentallly how many of the available diamonds has been collected
		
		// Progress is the mean of the two ratios. For example, 10 of 40 medals (0.25) and 30 of 60
		// diamonds (0.5) give 0.375, which the label shows as 37% after truncation.
		float progessPercentage = (medalPercent + diamondPercent) / 2;
		
		GalaxyProgressSlider.sliderValue = progessPercentage;
		GalaxyProgressLabel.text = (int)(progessPercentage * 100) + "%";
		
		TotalHighscore.text = highscore+string.Empty;
		
		//show correct number of diamonds
		TotalDiamondCountLabel.text ="x "+ SingletonMonobehaviour<ScoreManager>.Instance.DiamondsInWallet + string.Empty;
	}
	
	public override void Close ()
	{
		SingletonMonobehaviour<ScoreManager>.Instance.WalletChanged -= OnDiamondsInWalletChanged;
		
		base.Close();
	}
	
	public void OnLevelSelect(UILevelButton levelButton)
	{
		focus.MoveTo(levelButton.transform.position);
		
		// Hides any popup already showing before showing it for the newly selected button.
		Popup.Hide();
		Popup.ShowFor(levelButton);
		ShowTextAround(levelButton);
	}
	
	public void OnLevelEnter(UILevelButton levelButton)
	{
		State.LoadLevel(levelButton.Level);
	}
	
	public void OnDeselectAllLevels(UILevelButton levelButton)
	{
		Popup.Hide();
		HideTextAroundButton();
	}
	
	public void OnBackClicked()
	{
		State.OnBackClicked();
	}
	
	public void OnGCClicked()
	{
		SingletonMonobehaviour<AchievementManager>.Instance.ShowAchievements();
	}

	
	public void OnStatsClicked()
	{
		// Flips on each click, and the flag alone decides whether the window is opened or closed.
		_isStatsWindowOpen = !_isStatsWindowOpen;
		
		if(_isStatsWindowOpen)
		{
			StatsWin.Open();
		}
		else
		{
			StatsWin.Close();
		}
	}

	private void ShowTextAround(UILevelButton button)
	{
		TextAroundLevelButton.position = button.transform.position;
		
		TextAroundLevelTween.Play();
	}
	
	private void HideTextAroundButton()
	{
		TextAroundLevelTween.Play(false);
	}
	
	
	
	void OnDiamondsInWalletChanged (int oldDiamondCount, int newDiamondCount)
	{
		StartCoroutine(DoChangeDiamondCount(oldDiamondCount, newDiamondCount, DiamondCounterDuration));
	}
	
	IEnumerator DoChangeDiamondCount (int from, int to, float duration)
	{
		float time = 0;
		
		// Counts the label from the old total to the new one; for example, 20 to 30 over 0.8 s
		// shows 25 at 0.4 s. The pass in which time reaches the duration has t >= 1, which Lerp
		// clamps, so the label ends on exactly `to`.
		while (time < duration)
		{
			time += Time.deltaTime;

			TotalDiamondCountLabel.text = "x "+ Mathf.CeilToInt (Mathf.Lerp (from, to, time / duration)).ToString ();
			
			yield return null;
		}
	}
	
	#region Settings
	public void OnResetClicked()
	{
		// Read before DeleteAll and written back after it, so the reset keeps these player
		// settings.
		bool isSoundMuted = SingletonMonobehaviour<SettingsManager>.Instance.IsSoundMuted;
		bool isMusicMuted = SingletonMonobehaviour<SettingsManager>.Instance.IsMusicMuted;
		bool videoRecordingEnabled = SingletonMonobehaviour<SocialManager>.Instance.IsVideoRecordingEnabled;
		bool icloudDisabled = RejectedPrefs.IsICloudDisabled;
		
		
		
		RejectedPrefs.DeleteAll();
		
		RejectedPrefs.IsICloudDisabled = icloudDisabled;
		

		SingletonMonobehaviour<SettingsManager>.Instance.IsSoundMuted = isSoundMuted;
		SingletonMonobehaviour<SettingsManager>.Instance.IsMusicMuted = isMusicMuted;
		SingletonMonobehaviour<SocialManager>.Instance.IsVideoRecordingEnabled = videoRecordingEnabled;
		
		
		//destroy the scoremanager so it will reset correctly
		Destroy(SingletonMonobehaviour<ScoreManager>.Instance.gameObject);
		
		
		// Achievements are reset along with the saved data, and then music stops and the adventure
		// scene is loaded again.
		SingletonMonobehaviour<AchievementManager>.Instance.ResetAchievements();
		
		SingletonMonobehaviour<AudioManager>.Instance.StopMusic();
		SingletonMonobehaviour<SceneManager>.Instance.LoadAdventureMode();
	}
	#endregion
}
