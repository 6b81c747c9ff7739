/*
 * Remembers the last played adventure level, the last played time-attack level and the last
 * unlocked level by storing their scene names through RejectedPrefs. Awake resolves the names back
 * by matching them against Level components under this object; a stored name with no match leaves
 * the field null. GetLevel walks the level tree down from Comic along a dotted, one-based path,
 * then can step into a bonus branch.
 */
using UnityEngine;
using System;

public class LevelSelectManager : SingletonMonobehaviour<LevelSelectManager>
{
	#region Constants
	private const string	KEY_LAST_PLAYED_ADVENTURE_LEVEL = "Last_Played_Adventure_Level";
	
	private const string	KEY_LAST_PLAYED_TIMEATTACK_LEVEL = "Last_Played_TimeAttack_Level";
	
	private const string	KEY_LAST_UNLOCKED_LEVEL = "Last_Unlocked_Level";
	#endregion
	
	#region Inspector Variables
	public Level			Comic;
	#endregion

	#region Properties
	public Level LastPlayedAdventureLevel
	{
		get { return _lastPlayedAdventureLevel; }
		set
		{
			_lastPlayedAdventureLevel = value;
			// Assigning null throws here when SceneName is read.
			RejectedPrefs.SetString(KEY_LAST_PLAYED_ADVENTURE_LEVEL, _lastPlayedAdventureLevel.SceneName);
		}
	}
	
	public Level LastPlayedTimeAttackLevel
	{
		get { return _lastPlayedTimeAttackLevel; }
		set
		{
			_lastPlayedTimeAttackLevel = value;
			RejectedPrefs.SetString(KEY_LAST_PLAYED_TIMEATTACK_LEVEL, _lastPlayedTimeAttackLevel.SceneName);
		}
	}
	
	public Level LastUnlockedLevel
	{
		get { return _lastUnlockedLevel; }
		set
		{
			_lastUnlockedLevel = value;
			RejectedPrefs.SetString(KEY_LAST_UNLOCKED_LEVEL, _lastUnlockedLevel.SceneName);
		}
	}
	#endregion

	#region Member Variables
	private Level			_lastPlayedAdventureLevel;
	
	private Level			_lastPlayedTimeAttackLevel;
	
	private Level			_lastUnlockedLevel;
	#endregion

	#region Unity Events
	protected override void Awake()
	{
		base.Awake();
		
		string lastAdventureLevelPlayed = RejectedPrefs.GetString(KEY_LAST_PLAYED_ADVENTURE_LEVEL, string.Empty);
		string lastTimeAttackLevelPlayed = RejectedPrefs.GetString(KEY_LAST_PLAYED_TIMEATTACK_LEVEL, string.Empty);
		string lastUnlockedLevel = RejectedPrefs.GetString(KEY_LAST_UNLOCKED_LEVEL, string.Empty);
		
		bool hasLastAdventureLevelPlayed = !string.IsNullOrEmpty(lastAdventureLevelPlayed);
		bool hasLastTimeAttackLevelPlayed = !string.IsNullOrEmpty(lastTimeAttackLevelPlayed);
		bool hasLastUnlockedLevel = !string.IsNullOrEmpty(lastUnlockedLevel);
		
		// If several children share a scene name, the last one in GetComponentsInChildren order is
		// kept.
		foreach (Level level in GetComponentsInChildren<Level>())
		{
			if (hasLastAdventureLevelPlayed && level.SceneName == lastAdventureLevelPlayed)
			{
				_lastPlayedAdventureLevel = level;
			}
			if (hasLastTimeAttackLevelPlayed && level.SceneName == lastTimeAttackLevelPlayed)
			{
				_lastPlayedTimeAttackLevel = level;
			}
			if (hasLastUnlockedLevel && level.SceneName == lastUnlockedLevel)
			{
				_lastUnlockedLevel = level;
			}
		}
	}
	#endregion

	#region Methods
	/// <summary>
	/// Example: {2, 1} becomes "2.1.", which the string overload reads as the first child of
	/// Comic's second child.
	/// </summary>
	public Level GetLevel( int[] index, LevelType type )
	{
		string sIndex = string.Empty;
		for (int i = 0; i < index.Length; i++)
		{
			sIndex += index[i] + ".";
		}
		return GetLevel(sIndex, type);
	}
	
	public Level GetLevel( string index, LevelType type )
	{
		// The trailing dot makes an empty entry, which RemoveEmptyEntries drops.
		string[] split = index.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
		
		Level parentLevel = Comic;
		
		// fetch the level
		for (int i = 0; i < split.Length; i++)
		{
			// A 0 segment becomes -1 and is skipped, which keeps the current level. An index past
			// the end logs an error and also keeps the current level. A non-numeric segment makes
			// int.Parse throw.
			int tempIndex = int.Parse(split[i]) - 1;
			if (tempIndex > -1)
			{
				if (tempIndex < 0 || tempIndex + 1 > parentLevel.ChildLevels.Length)
				{
					Debug.LogError("Cannot find level " + index);
				}
				else
				{
					parentLevel = parentLevel.ChildLevels[tempIndex];
				}
			}
		}
		
		// The bonus is taken from the level reached by the path and may be null, which the check
		// below logs before returning it.
		switch (type)
		{
		case LevelType.Normal:
			break;
		case LevelType.LeftBonus:
			parentLevel = parentLevel.LeftBonus;
			break;
		case LevelType.RightBonus:
			parentLevel = parentLevel.RightBonus;
			break;
		}
		
		if (parentLevel == null)
		{
			Debug.LogError("Cannot find level for " + index);
		}
		
		return parentLevel;
	}
	#endregion
}
