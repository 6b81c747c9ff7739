using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A level in the level tree: its children and bonus levels sit under it, and its progress is saved
/// by scene name. Completing a level unlocks the next sibling and the first child; bonus levels open
/// only through a LevelLock.
/// </summary>
public class Level : MonoBehaviour
{
	#region Inspector Variables
	public string SceneName;

	public string Name;

	public Level[] ChildLevels = new Level[0];

	public Level LeftBonus;

	public Level RightBonus;

	public bool HasOrbs = true;

	public bool IsLastLevel;

	// diamonds to be found in the level
	public int Diamonds;
	#endregion

	#region Properties
	public Level Parent
	{
		get { return transform.parent != null ? transform.parent.GetComponent<Level>() : null; }
	}

	public Level Previous
	{
		get
		{
			Level parent = Parent;
			int index = parent != null ? Array.IndexOf(parent.ChildLevels, this) : -1;
			return index > 0 ? parent.ChildLevels[index - 1] : null;
		}
	}

	public bool HasBeenUnlocked
	{
		// the root of the tree is open from the start
		get { return Parent == null || RejectedPrefs.GetInt(SceneName + "_Unlocked") == 1; }
		set { RejectedPrefs.SetInt(SceneName + "_Unlocked", value ? 1 : 0); }
	}

	public bool HasBeenCompleted
	{
		get { return RejectedPrefs.GetInt(SceneName + "_Completed") == 1; }
		set
		{
			RejectedPrefs.SetInt(SceneName + "_Completed", value ? 1 : 0);
			if (value)
			{
				Level parent = Parent;
				int index = parent != null ? Array.IndexOf(parent.ChildLevels, this) : -1;
				if (index > -1 && index + 1 < parent.ChildLevels.Length)
				{
					parent.ChildLevels[index + 1].HasBeenUnlocked = true;
				}
				if (ChildLevels.Length > 0)
				{
					ChildLevels[0].HasBeenUnlocked = true;
				}
			}
		}
	}

	public OrbId[] OrbsFound
	{
		get
		{
			string[] orbs = RejectedPrefs.GetString(SceneName + "_Orbs").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			return Array.ConvertAll(orbs, orb => (OrbId)int.Parse(orb));
		}
		set { RejectedPrefs.SetString(SceneName + "_Orbs", string.Join(",", Array.ConvertAll(value, orb => ((int)orb).ToString()))); }
	}

	public float BestTime
	{
		get { return float.Parse(RejectedPrefs.GetString(SceneName + "_BestTime", "0"), CultureInfo.InvariantCulture); }
		set { RejectedPrefs.SetString(SceneName + "_BestTime", value.ToString(CultureInfo.InvariantCulture)); }
	}

	public int Highscore
	{
		get { return RejectedPrefs.GetInt(SceneName + "_Highscore"); }
		set { RejectedPrefs.SetInt(SceneName + "_Highscore", value); }
	}

	public int BestDiamonds
	{
		get { return RejectedPrefs.GetInt(SceneName + "_BestDiamonds"); }
		set { RejectedPrefs.SetInt(SceneName + "_BestDiamonds", value); }
	}
	#endregion

	#region Methods
	public bool HasOrbBeenFound(OrbId orb)
	{
		return Array.IndexOf(OrbsFound, orb) >= 0;
	}
	#endregion
}
