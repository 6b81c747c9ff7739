using UnityEngine;
using System.Collections.Generic;

public class AnalyticsManager : SingletonMonobehaviour<AnalyticsManager>
{
	#region Flurry Keys
	private const string FlurryIOSKey = "YOUR_FLURRY_IOS_KEY";
	private const string FlurryAndroidKey = "YOUR_FLURRY_ANDROID_KEY";
	#endregion

	#region Unity Events
	private void Start()
	{
		DontDestroyOnLoad(gameObject);
		
		InitFlurry();
	}
	#endregion

	#region Methods
	private bool IsTrackingEnabled
	{
		get { return !SettingsManager.IsSlowDevice; }
	}
	
	private void InitFlurry()
	{
#if UNITY_IPHONE
		FlurryIOS.onStartSession(FlurryIOSKey);
#elif UNITY_ANDROID
		FlurryAndroid.onStartSession(FlurryAndroidKey);
#endif
		TrackGameStart();
	}
	
	private void TrackGameStart()
	{
		if (IsTrackingEnabled)
		{
#if UNITY_ANDROID
			Dictionary<string, string> data = new Dictionary<string, string>();
#if UNITY_ANDROID && !UNITY_EDITOR
			data.Add("Is Legal", Application.genuineCheckAvailable ? Application.genuine.ToString() : "Not available");
#endif
			data.Add("Language", Application.systemLanguage.ToString());
			data.Add("Resolution", Screen.width + "," + Screen.height);
			data.Add("Device Model", SystemInfo.deviceModel);
			data.Add("Device Name", SystemInfo.deviceName);
			data.Add("Graphics Device Name", SystemInfo.graphicsDeviceName);
			data.Add("Processor Count", SystemInfo.processorCount.ToString());
			data.Add("System Memory Size", SystemInfo.systemMemorySize.ToString());
			FlurryAndroid.logEvent("Game Start", data);
#elif UNITY_IPHONE
			FlurryIOS.logEvent("Game Start");
#endif
		}
	}
	
	public void TrackGameModeChoosen( GameMode mode )
	{
		if (IsTrackingEnabled)
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("Game Mode", mode.ToString());
#if UNITY_ANDROID
			FlurryAndroid.logEvent("GameMode Choosen", data, true);
#elif UNITY_IPHONE
			FlurryIOS.logEvent("GameMode Choosen", data, true);
#endif
		}
	}
	
	public void TrackLevelStart( GameMode mode, string levelName )
	{
		if (IsTrackingEnabled)
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("Game Mode", mode.ToString());
			data.Add("Level Name", levelName);
#if UNITY_ANDROID
			FlurryAndroid.logEvent("Level Play", data, true);
#elif UNITY_IPHONE
			FlurryIOS.logEvent("Level Play", data, true);
#endif
		}
	}
	
	public void TrackLevelFinished( float time )
	{
		if (IsTrackingEnabled)
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("Time", time.ToString());
#if UNITY_ANDROID
			FlurryAndroid.endTimedEvent("Level Play");
#elif UNITY_IPHONE
			FlurryIOS.endTimedEvent("Level Play", data);
#endif
		}
	}
	
	public void TrackLevelFinished( int score, OrbId[] orbsFound, int diamondsPickedup )
	{
		if (IsTrackingEnabled)
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("Score", score.ToString());
			List<OrbId> orbs = new List<OrbId>(orbsFound);
			data.Add(OrbId.First.ToString() + " Orb Found", orbs.Contains(OrbId.First).ToString());
			data.Add(OrbId.Second.ToString() + " Orb Found", orbs.Contains(OrbId.Second).ToString());
			data.Add(OrbId.Third.ToString() + " Orb Found", orbs.Contains(OrbId.Third).ToString());
			data.Add("Diamonds Pickedup", diamondsPickedup.ToString());
#if UNITY_ANDROID
			FlurryAndroid.endTimedEvent("Level Play");
#elif UNITY_IPHONE
			FlurryIOS.endTimedEvent("Level Play", data);
#endif
		}
	}
	
	public void TrackLevelFailed( Vector2 position, CrashType crash )
	{
		if (IsTrackingEnabled)
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("Level Failed", crash.ToString());
			data.Add("Crash Position", (int)position.x + "," + (int)position.y);
#if UNITY_ANDROID
			FlurryAndroid.endTimedEvent("Level Play");
#elif UNITY_IPHONE
			FlurryIOS.endTimedEvent("Level Play", data);
#endif
		}
	}
	
	public void TrackLevelAborted( string reason )
	{
		if (IsTrackingEnabled)
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("Level Aborted", reason);
#if UNITY_ANDROID
			FlurryAndroid.endTimedEvent("Level Play");
#elif UNITY_IPHONE
			FlurryIOS.endTimedEvent("Level Play", data);
#endif
		}
	}
	
	public void TrackOtherGamesPageVisited()
	{
		if (IsTrackingEnabled)
		{
#if UNITY_ANDROID
			FlurryAndroid.logEvent("Other Games Section Visited");
#elif UNITY_IPHONE
			FlurryIOS.logEvent("Other Games Section Visited");
#endif
		}
	}
	
	public void TrackOtherGameClicked( string game )
	{
		if (IsTrackingEnabled)
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("Game Name", game);
#if UNITY_ANDROID
			FlurryAndroid.logEvent("Other Game Clicked", data);
#elif UNITY_IPHONE
			FlurryIOS.logEvent("Other Game Clicked", data);
#endif
		}
	}
	
	public void TrackMusicMuted( bool state )
	{
		if (IsTrackingEnabled)
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("Is Music Muted", state.ToString());
#if UNITY_ANDROID
			FlurryAndroid.logEvent("Music Mute Toggle", data);
#elif UNITY_IPHONE
			FlurryIOS.logEvent("Music Mute Toggle", data);
#endif
		}
	}
	
	public void TrackSoundMuted( bool state )
	{
		if (IsTrackingEnabled)
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("Is Sound Muted", state.ToString());
#if UNITY_ANDROID
			FlurryAndroid.logEvent("Sound Mute Toggle", data);
#elif UNITY_IPHONE
			FlurryIOS.logEvent("Sound Mute Toggle", data);
#endif
		}
	}
	
	public void TrackLockOpened( string unlockedLevelName )
	{
		if (IsTrackingEnabled)
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("Unlocked Level", unlockedLevelName);
#if UNITY_ANDROID
			FlurryAndroid.logEvent("Lock Opened", data);
#elif UNITY_IPHONE
			FlurryIOS.logEvent("Lock Opened", data);
#endif
		}
	}
	
	public void TrackComicStarted()
	{
		if (IsTrackingEnabled)
		{
#if UNITY_ANDROID
			FlurryAndroid.logEvent("Comic Play", true);
#elif UNITY_IPHONE
			FlurryIOS.logEvent("Comic Play", true);
#endif
		}
	}
	
	public void TrackComicEnded( bool skipped )
	{
		if (IsTrackingEnabled)
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("Comic Skipped", skipped.ToString());
#if UNITY_ANDROID
			FlurryAndroid.endTimedEvent("Comic Play");
#elif UNITY_IPHONE
			FlurryIOS.endTimedEvent("Comic Play", data);
#endif
		}
	}
	
	public void TrackTwitterClicked( GameMode mode, string levelName, int score, OrbId[] orbsFound, int diamondsPickedup, float time )
	{
		if (IsTrackingEnabled)
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("Game Mode", mode.ToString());
			data.Add("Level Name", levelName);
			if (mode == GameMode.Adventure)
			{
				data.Add("Score", score.ToString());
				List<OrbId> orbs = new List<OrbId>(orbsFound);
				data.Add(OrbId.First.ToString() + " Orb Found", orbs.Contains(OrbId.First).ToString());
				data.Add(OrbId.Second.ToString() + " Orb Found", orbs.Contains(OrbId.Second).ToString());
				data.Add(OrbId.Third.ToString() + " Orb Found", orbs.Contains(OrbId.Third).ToString());
				data.Add("Diamonds Pickedup", diamondsPickedup.ToString());
			}
			else if (mode == GameMode.TimeAttack)
			{
				data.Add("Time", time.ToString());
			}
#if UNITY_ANDROID
			FlurryAndroid.logEvent("Twitter Clicked", data);
#elif UNITY_IPHONE
			FlurryIOS.logEvent("Twitter Clicked", data);
#endif
		}
	}
	
	public void TrackFacebookClicked( GameMode mode, string levelName, int score, OrbId[] orbsFound, int diamondsPickedup, float time )
	{
		if (IsTrackingEnabled)
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("Game Mode", mode.ToString());
			data.Add("Level Name", levelName);
			if (mode == GameMode.Adventure)
			{
				data.Add("Score", score.ToString());
				List<OrbId> orbs = new List<OrbId>(orbsFound);
				data.Add(OrbId.First.ToString() + " Orb Found", orbs.Contains(OrbId.First).ToString());
				data.Add(OrbId.Second.ToString() + " Orb Found", orbs.Contains(OrbId.Second).ToString());
				data.Add(OrbId.Third.ToString() + " Orb Found", orbs.Contains(OrbId.Third).ToString());
				data.Add("Diamonds Pickedup", diamondsPickedup.ToString());
			}
			else if (mode == GameMode.TimeAttack)
			{
				data.Add("Time", time.ToString());
			}
#if UNITY_ANDROID
			FlurryAndroid.logEvent("Facebook Clicked", data);
#elif UNITY_IPHONE
			FlurryIOS.logEvent("Facebook Clicked", data);
#endif
		}
	}
	
	public void TrackPostedToFacebook()
	{
		if (IsTrackingEnabled)
		{
#if UNITY_ANDROID
			FlurryAndroid.logEvent("Posted To Facebook");
#elif UNITY_IPHONE
			FlurryIOS.logEvent("Posted To Facebook");
#endif
		}
	}
	
	public void TrackPostedToTwitter()
	{
		if (IsTrackingEnabled)
		{
#if UNITY_ANDROID
			FlurryAndroid.logEvent("Posted To Twitter");
#elif UNITY_IPHONE
			FlurryIOS.logEvent("Posted To Twitter");
#endif
		}
	}
	
	public void TrackShareVideoClicked( GameMode mode, string levelName, int score, OrbId[] orbsFound, int diamondsPickedup, float time )
	{
		if (IsTrackingEnabled)
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("Game Mode", mode.ToString());
			data.Add("Level Name", levelName);
			if (mode == GameMode.Adventure)
			{
				data.Add("Score", score.ToString());
				List<OrbId> orbs = new List<OrbId>(orbsFound);
				data.Add(OrbId.First.ToString() + " Orb Found", orbs.Contains(OrbId.First).ToString());
				data.Add(OrbId.Second.ToString() + " Orb Found", orbs.Contains(OrbId.Second).ToString());
				data.Add(OrbId.Third.ToString() + " Orb Found", orbs.Contains(OrbId.Third).ToString());
				data.Add("Diamonds Pickedup", diamondsPickedup.ToString());
			}
			else if (mode == GameMode.TimeAttack)
			{
				data.Add("Time", time.ToString());
			}
#if UNITY_ANDROID
			FlurryAndroid.logEvent("Share Video Clicked", data);
#elif UNITY_IPHONE
			FlurryIOS.logEvent("Share Video Clicked", data);
#endif
		}
	}
	
	public void TrackShowVideosWindowClicked()
	{
		if (IsTrackingEnabled)
		{
#if UNITY_ANDROID
			FlurryAndroid.logEvent("Show Videos Window Clicked");
#elif UNITY_IPHONE
			FlurryIOS.logEvent("Show Videos Window Clicked");
#endif
		}
	}
	
	public void TrackGameCenterClicked()
	{
		if (IsTrackingEnabled)
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("In Level", Application.loadedLevelName);
#if UNITY_ANDROID
			FlurryAndroid.logEvent("GameCenter Clicked", data);
#elif UNITY_IPHONE
			FlurryIOS.logEvent("GameCenter Clicked", data);
#endif
		}
	}
	
	public void TrackLastLevelCompleted()
	{
		if (IsTrackingEnabled)
		{
#if UNITY_ANDROID
			FlurryAndroid.logEvent("Last Level Completed");
#elif UNITY_IPHONE
			FlurryIOS.logEvent("Last Level Completed");
#endif
		}
	}
	
	public void TrackCreditsReached()
	{
		if (IsTrackingEnabled)
		{
#if UNITY_ANDROID
			FlurryAndroid.logEvent("Credits Automaticly Opened");
#elif UNITY_IPHONE
			FlurryIOS.logEvent("Credits Automaticly Opened");
#endif
		}
	}

	public void TrackCreditsStarted()
	{
		if (IsTrackingEnabled)
		{
#if UNITY_ANDROID
			FlurryAndroid.logEvent("Credits View Time", true);
#elif UNITY_IPHONE
			FlurryIOS.logEvent("Credits View Time", true);
#endif
		}
	}
	
	public void TrackCreditsEnded()
	{
		if (IsTrackingEnabled)
		{
#if UNITY_ANDROID
			FlurryAndroid.endTimedEvent("Credits View Time");
#elif UNITY_IPHONE
			FlurryIOS.endTimedEvent("Credits View Time");
#endif
		}
	}
	
	public void TrackCreditsClicked()
	{
		if (IsTrackingEnabled)
		{
#if UNITY_ANDROID
			FlurryAndroid.logEvent("Credits Manually Opened");
#elif UNITY_IPHONE
			FlurryIOS.logEvent("Credits Manually Opened");
#endif
		}
	}
	
	public void TrackStatsOpened()
	{
		if (IsTrackingEnabled)
		{
#if UNITY_ANDROID
			FlurryAndroid.logEvent("Stats Window Opened", true);
#elif UNITY_IPHONE
			FlurryIOS.logEvent("Stats Window Opened", true);
#endif
		}
	}
	
	public void TrackStatsClosed()
	{
		if (IsTrackingEnabled)
		{
#if UNITY_ANDROID
			FlurryAndroid.endTimedEvent("Stats Window Opened");
#elif UNITY_IPHONE
			FlurryIOS.endTimedEvent("Stats Window Opened");
#endif
		}
	}
	#endregion
}
