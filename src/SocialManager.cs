using UnityEngine;

/// <summary>
/// Review prompt, sharing, store pages and the recording of each level; lives across scene loads.
/// </summary>
public class SocialManager : SingletonMonobehaviour<SocialManager>
{
	#region Constants
	private const string KEY_VIDEO_RECORDING_DISABLED = "Video_Recording_Disabled";

	private const string KEY_MENU_VISITS = "Menu_Visits";

	private const string KEY_REVIEW_ASKED = "Review_Asked";
	#endregion

	#region Inspector Variables
	public int MenuVisitsBeforeReview = 5;
	#endregion

	#region Properties
	public bool IsVideoRecordingSupported
	{
		get { return ScreenRecorder.IsSupported; }
	}

	public bool IsVideoRecordingEnabled
	{
		get { return RejectedPrefs.GetInt(KEY_VIDEO_RECORDING_DISABLED) == 0; }
		set { RejectedPrefs.SetInt(KEY_VIDEO_RECORDING_DISABLED, value ? 0 : 1); }
	}

	public bool HasFacebookSupport
	{
		get { return true; }
	}

	public bool HasTwitterSupport
	{
		get { return true; }
	}
	#endregion

	#region Unity Events
	protected override void Awake()
	{
		base.Awake();

		DontDestroyOnLoad(gameObject);
	}

	private void OnLevelWasLoaded(int index)
	{
		// every level scene is recorded while recording is on
		if (FindObjectOfType(typeof(LevelSettings)) != null && IsVideoRecordingSupported && IsVideoRecordingEnabled)
		{
			ScreenRecorder.StartRecording();
		}
	}
	#endregion

	#region Methods
	/// <summary>
	/// Counts the visits to the main menu and asks for a review once, at the set visit.
	/// </summary>
	public void AskForReview()
	{
		if (RejectedPrefs.GetInt(KEY_REVIEW_ASKED) == 1)
		{
			return;
		}

		int visits = RejectedPrefs.GetInt(KEY_MENU_VISITS) + 1;
		RejectedPrefs.SetInt(KEY_MENU_VISITS, visits);

		if (visits >= MenuVisitsBeforeReview)
		{
			RejectedPrefs.SetInt(KEY_REVIEW_ASKED, 1);
			EtceteraAndroid.askForReview("Enjoying the game?", "Please take a moment to rate it.");
		}
	}

	/// <summary>
	/// Stops the level's recording with its metadata; a score or time of -1 means none.
	/// </summary>
	public void EndRecordVideo(GameMode mode, int score, float time)
	{
		if (!ScreenRecorder.IsRecording)
		{
			return;
		}

		ScreenRecorder.SetMetadata("mode", mode.ToString());
		ScreenRecorder.SetMetadata("level", Application.loadedLevelName);
		if (score >= 0)
		{
			ScreenRecorder.SetMetadata("score", score);
		}
		if (time >= 0)
		{
			ScreenRecorder.SetMetadata("time", ScoreManager.TimeToText(time));
		}
		ScreenRecorder.StopRecording();
	}

	public void ShowVideosWindow()
	{
		ScreenRecorder.ShowVideos();
	}

	public void ShowLastRecording()
	{
		ScreenRecorder.PlayLastRecording();
	}

	public void ShowFacebookWindow(string text)
	{
		EtceteraAndroid.share("Facebook", text);

		SingletonMonobehaviour<AnalyticsManager>.Instance.TrackPostedToFacebook();
	}

	public void ShowTwitterWindow(string text)
	{
		EtceteraAndroid.share("Twitter", text);

		SingletonMonobehaviour<AnalyticsManager>.Instance.TrackPostedToTwitter();
	}

	public void OpenHyperBreakerTurbo()
	{
		Application.OpenURL("http://store.example/hyper-breaker-turbo");
	}

	public void OpenPushPanic()
	{
		Application.OpenURL("http://store.example/push-panic");
	}
	#endregion
}
