using System;
using UnityEngine;

/// <summary>
/// The run's score, time, diamonds and orbs (reset on every scene load) and the saved diamond wallet;
/// lives across scene loads.
/// </summary>
public class ScoreManager : SingletonMonobehaviour<ScoreManager>
{
	#region Constants
	private const string KEY_DIAMONDS_IN_WALLET = "Diamonds_In_Wallet";
	#endregion

	#region Events
	public event Action<int, int> WalletChanged;
	#endregion

	#region Properties
	public int Score { get; set; }

	public float CurrentTime { get; set; }

	public int DiamondsFoundInLevel { get; set; }

	public OrbId[] FoundOrbs { get; set; }

	public int DiamondsInWallet
	{
		get { return RejectedPrefs.GetInt(KEY_DIAMONDS_IN_WALLET); }
	}
	#endregion

	#region Unity Events
	protected override void Awake()
	{
		base.Awake();

		DontDestroyOnLoad(gameObject);
		ResetRun();
	}

	private void OnLevelWasLoaded(int index)
	{
		ResetRun();
	}
	#endregion

	#region Methods
	public bool HasOrbBeenFound(OrbId orb)
	{
		return Array.IndexOf(FoundOrbs, orb) >= 0;
	}

	public void AddDiamondsToWallet(int amount)
	{
		SetWallet(DiamondsInWallet + amount);
	}

	/// <summary>
	/// Pays from the wallet; false, and nothing taken, when it holds too few.
	/// </summary>
	public bool RemoveDiamondsFromWallet(int amount)
	{
		if (amount > DiamondsInWallet)
		{
			return false;
		}
		SetWallet(DiamondsInWallet - amount);
		return true;
	}

	/// <summary>
	/// Sums every level's saved results; progress is the total of the best times.
	/// </summary>
	public void GetGameProgress(out int diamondsCollected, out int diamondsAvailable, out int medalsCollected, out int medalsAvailable, out int completedLevels, out int levelsUnlocked, out int levelsAvailable, out float progress, out int highscore)
	{
		diamondsCollected = diamondsAvailable = medalsCollected = medalsAvailable = completedLevels = levelsUnlocked = highscore = 0;
		progress = 0;

		Level[] levels = FindObjectsOfType(typeof(Level)) as Level[];
		levelsAvailable = levels.Length;
		foreach (Level level in levels)
		{
			diamondsCollected += level.BestDiamonds;
			diamondsAvailable += level.Diamonds;
			medalsCollected += level.OrbsFound.Length;
			medalsAvailable += level.HasOrbs ? 3 : 0;
			completedLevels += level.HasBeenCompleted ? 1 : 0;
			levelsUnlocked += level.HasBeenUnlocked ? 1 : 0;
			progress += level.BestTime;
			highscore += level.Highscore;
		}
	}

	/// <summary>
	/// Minutes, seconds and hundredths, e.g. 83.456 gives "1:23.45".
	/// </summary>
	public static string TimeToText(float seconds)
	{
		int hundredths = (int)(seconds * 100);
		return string.Format("{0}:{1:00}.{2:00}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
	}

	private void ResetRun()
	{
		Score = 0;
		CurrentTime = 0;
		DiamondsFoundInLevel = 0;
		FoundOrbs = new OrbId[0];
	}

	private void SetWallet(int diamonds)
	{
		int oldDiamonds = DiamondsInWallet;
		RejectedPrefs.SetInt(KEY_DIAMONDS_IN_WALLET, diamonds);
		if (WalletChanged != null)
		{
			WalletChanged(oldDiamonds, diamonds);
		}
	}
	#endregion
}
