using UnityEngine;

/// <summary>
/// One per level scene: which level of the tree this scene plays, and how.
/// </summary>
public class LevelSettings : SingletonMonobehaviour<LevelSettings>
{
	#region Inspector Variables
	// 1-based path in the level tree, e.g. {2, 1}
	public int[] Index = new int[0];

	public LevelType Type;

	public bool EnergyEnabled = true;

	public bool IsTutorial;

	public LeaderboardId TimeAttackLeaderboard;
	#endregion

	private Level _currentLevel;

	public Level CurrentLevel
	{
		get
		{
			if (_currentLevel == null)
			{
				_currentLevel = SingletonMonobehaviour<LevelSelectManager>.Instance.GetLevel(Index, Type);
			}
			return _currentLevel;
		}
	}
}
