/*
 * Each call forwards to PlayerPrefs. A missing int reads as 0 and a missing string as empty unless
 * a default is given, so a flag saved as 1 or 0 starts as false.
 */
using UnityEngine;

/// <summary>
/// The game's saved progress and settings, kept in PlayerPrefs.
/// </summary>
public static class RejectedPrefs
{
	private const string KEY_ICLOUD_DISABLED = "iCloud_Disabled";

	public static bool IsICloudDisabled
	{
		// The iCloud opt-out is one such 1/0 key and stays off until it is set.
		get { return GetInt(KEY_ICLOUD_DISABLED) == 1; }
		set { SetInt(KEY_ICLOUD_DISABLED, value ? 1 : 0); }
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static string GetString(string key)
	{
		return GetString(key, string.Empty);
	}

	public static string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	/// <summary>
	/// Wipes every PlayerPrefs key, progress and settings alike.
	/// </summary>
	public static void DeleteAll()
	{
		PlayerPrefs.DeleteAll();
	}
}
