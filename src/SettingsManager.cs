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
	public GameMode CurrentGameMode { get; set; }

	public bool IsMusicMuted
	{
		get { return RejectedPrefs.GetInt(KEY_MUSIC_MUTED) == 1; }
		set
		{
			bool changed = value != IsMusicMuted;
			RejectedPrefs.SetInt(KEY_MUSIC_MUTED, value ? 1 : 0);
			if (changed && MusicMutedChanged != null)
			{
				MusicMutedChanged(value);
			}
		}
	}

	public bool IsSoundMuted
	{
		get { return RejectedPrefs.GetInt(KEY_SOUND_MUTED) == 1; }
		set
		{
			bool changed = value != IsSoundMuted;
			RejectedPrefs.SetInt(KEY_SOUND_MUTED, value ? 1 : 0);
			if (changed && SoundMutedChanged != null)
			{
				SoundMutedChanged(value);
			}
		}
	}

	public static bool IsSlowDevice
	{
		get { return SystemInfo.processorCount < 2; }
	}

	public static bool HasOtherGamesSupport
	{
		get { return true; }
	}

	public static bool HasICloudSupport
	{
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
}
