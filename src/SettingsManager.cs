/*
 * The mute flags sit in saved prefs, so they outlast the app, while the game mode lives only on
 * this object, which DontDestroyOnLoad keeps across scene loads. Setting a mute flag raises its
 * event only when the saved value flips.
 */
using System;
using UnityEngine;

/// <summary>
/// The chosen game mode and the saved mute settings; lives across scene loads.
/// </summary>
public class SettingsManager : SingletonMonobehaviour<SettingsManager>
{
	#region Constants
	private const string KEY_MUSIC_MUTED = "Music_Muted";

	private const string KEY_SOUND_MUTED = "Sound_Muted";
	#endregion

	#region Events
	public event Action<bool> MusicMutedChanged;

	public event Action<bool> SoundMutedChanged;
	#endregion

	#region Properties
	/// <summary>
	/// Not saved: it starts as Adventure, the enum's first value, on each launch.
	/// </summary>
	public GameMode CurrentGameMode { get; set; }

	public bool IsMusicMuted
	{
		get { return RejectedPrefs.GetInt(KEY_MUSIC_MUTED) == 1; }
		set { SetMuted(KEY_MUSIC_MUTED, value, MusicMutedChanged); }
	}

	public bool IsSoundMuted
	{
		get { return RejectedPrefs.GetInt(KEY_SOUND_MUTED) == 1; }
		set { SetMuted(KEY_SOUND_MUTED, value, SoundMutedChanged); }
	}

	public static bool IsSlowDevice
	{
		// A device with a single core counts as slow.
		get { return SystemInfo.processorCount < 2; }
	}

	public static bool HasOtherGamesSupport
	{
		get { return true; }
	}

	public static bool HasICloudSupport
	{
		// iCloud is offered only on the iPhone player.
		get { return Application.platform == RuntimePlatform.IPhonePlayer; }
	}
	#endregion

	#region Unity Events
	protected override void Awake()
	{
		base.Awake();

		DontDestroyOnLoad(gameObject);
	}
	#endregion

	#region Methods
	// Saves a mute setting and tells the listeners when it changed.
	private static void SetMuted(string key, bool muted, Action<bool> changed)
	{
		// The old value is read before saving, so setting true over true raises no event.
		bool isChange = (RejectedPrefs.GetInt(key) == 1) != muted;
		RejectedPrefs.SetInt(key, muted ? 1 : 0);
		if (isChange && changed != null)
		{
			changed(muted);
		}
	}
	#endregion
}
