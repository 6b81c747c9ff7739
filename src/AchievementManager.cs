/*
 * Counts game events locally, turns them into achievement progress on the Google Play Games
 * service, and wraps sign-in, leaderboard display and score submission. Awake restores the
 * counters from RejectedPrefs and subscribes to the sign-in and achievement events. A successful
 * sign-in requests the achievement list, and that list becomes the cache that incremental updates
 * are measured against. Each public event method raises a counter, scales it to a 0–100 percentage
 * and hands it to UnlockAchievement, which sends only the rise over the cached steps. Counters are
 * written back on destroy, on each scene load and on reset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager : SingletonMonobehaviour<AchievementManager> {
    /// <summary>
    /// Load runs before the handlers are attached, so the restored counters are in place before any
    /// sign-in result can arrive. DontDestroyOnLoad keeps this object, with its counters and
    /// subscriptions, alive across scene changes.
    /// </summary>
    protected override void Awake () {
        base.Awake ();
        DontDestroyOnLoad (transform);

        Load ();

        if (IsSupported) {
            GoogleGamesManager.OnSignInSucceeded += GoogleGamesManager_OnSignInSucceeded;
            GoogleGamesManager.OnSignInFailed += GoogleGamesManager_OnSignInFailed;
            GoogleGamesManager.OnAchievementsLoaded += GoogleGamesManager_OnAchievementsLoaded;
            GoogleGamesManager.OnSignedOut += GoogleGamesManager_OnSignedOut;
        }
    }

    /// <summary>
    /// Detaches the same four handlers so the destroyed object is no longer called by them, then
    /// saves so counter changes since the last scene load are kept.
    /// </summary>
    protected override void OnDestroy () {
        if (IsSupported) {
            GoogleGamesManager.OnSignInSucceeded -= GoogleGamesManager_OnSignInSucceeded;
            GoogleGamesManager.OnSignInFailed -= GoogleGamesManager_OnSignInFailed;
            GoogleGamesManager.OnAchievementsLoaded -= GoogleGamesManager_OnAchievementsLoaded;
            GoogleGamesManager.OnSignedOut -= GoogleGamesManager_OnSignedOut;
        }

        Save ();
        base.OnDestroy ();
    }

    /// <summary>
    /// Unity calls this after each scene load, so a killed app loses only the counter changes made
    /// since the last scene change or reset.
    /// </summary>
    private void OnLevelWasLoaded (int index) {
        Save ();
    }

    /// <summary>
    /// Only starts sign-in; the outcome arrives later through the sign-in handlers and OnLoginDone,
    /// not from this call.
    /// </summary>
    public void Login () {
        if (IsSupported) {
            if (IsLoggedIn == false) {
                GoogleGamesBinding.DoSignIn ();
            }
        }
    }

    public void Logout () {
        if (IsSupported) {
            if (IsLoggedIn) {
                Debug.Log ("Logging out");
                GoogleGamesBinding.DoSignOut ();
            }
        }
    }

    /// <summary>
    /// Returns true unconditionally, so every IsSupported guard in this class passes.
    /// </summary>
    public bool IsSupported {
        get {
            return true;
        }
    }

    /// <summary>
    /// When not signed in, this starts sign-in and does not open the list afterwards; the caller
    /// must call again once OnLoginDone reports true. ShowLeaderboards and ShowLeaderboard follow
    /// the same pattern.
    /// </summary>
    public void ShowAchievements () {
        if (IsSupported) {
            if (!IsLoggedIn) {
                Login ();
            } else {
                GoogleGamesBinding.DoShowAllAchievements ();
            }
        }
    }

    private void GoogleGamesManager_OnSignedOut () {
        Debug.Log ("You are now signed out");
    }

    private void GoogleGamesManager_OnSignInFailed () {
        if (OnLoginDone != null) {
            OnLoginDone (false);
        }
        Debug.Log ("Failed to sign in.");
    }

    /// <summary>
    /// Listeners hear of success before the achievement list is requested. Progress updates made
    /// before OnAchievementsLoaded finds an empty cache are skipped.
    /// </summary>
    private void GoogleGamesManager_OnSignInSucceeded () {
        if (OnLoginDone != null) {
            OnLoginDone (true);
        }

        GoogleGamesBinding.DoLoadAchievements ();
    }

    /// <summary>
    /// Replaces the whole cache with the service's list, so cached step counts match the server
    /// after each load. arg1 is not read.
    /// </summary>
    private void GoogleGamesManager_OnAchievementsLoaded (int arg1, List<GoogleAchievement> ach) {
        achievements.Clear ();
        achievements.AddRange (ach);
        Debug.Log ("Achievements loaded. Got " + ach.Count + " achievements");
    }

    public void ShowLeaderboards () {
        if (IsSupported) {
            if (IsLoggedIn == false) {
                Login ();
            } else {
                GoogleGamesBinding.DoShowAllLeaderboards ();
            }
        }
    }

    public void ShowLeaderboard (LeaderboardId id) {
        if (IsSupported) {
            if (IsLoggedIn == false) {
                Login ();
            } else {
                GoogleGamesBinding.DoShowSingleLeaderboard (GetId (id));
            }
        }
    }

    /// <summary>
    /// Without a sign-in the score is dropped, not queued.
    /// </summary>
    public void SubmitScore (LeaderboardId id, int score) {
        if (IsSupported) {
            if (IsLoggedIn) {
                GoogleGamesBinding.DoSubmitScore (GetId (id), score);
            }
        }
    }

    /// <summary>
    /// Sends time as hundredths of a second, truncated by the int cast: 12.345 seconds submits
    /// 1234.
    /// </summary>
    public void SubmitTime (LeaderboardId id, float seconds) {
        if (IsSupported) {
            if (IsLoggedIn) {
                GoogleGamesBinding.DoSubmitScore (GetId (id), (int) (seconds * 100));
            }
        }
    }

    /// <summary>
    /// Clears only the local counters and crash list; progress already on the service and the
    /// cached list stay as they are.
    /// </summary>
    public void ResetAchievements () {
        if (IsSupported) {
            Reset ();
            Save ();
        }
    }

    /// <summary>
    /// Asked of the binding on every read, not cached.
    /// </summary>
    public bool IsLoggedIn {
        get {
            return GoogleGamesBinding.GetIsSignedIn ();
        }
    }

    #region Private methods

    /// <summary>
    /// For one-shot achievements: without a sign-in the unlock is not sent, and only the next
    /// trigger tries again.
    /// </summary>
    private void UnlockAchievement (string id) {
        if (IsSupported) {
            if (IsLoggedIn) {
                GoogleGamesBinding.DoUnlockAchievement (id);
            }
        }
    }

    /// <summary>
    /// progress is a percentage built by the callers from a fraction or a counter over its target;
    /// values above 100 are capped below.
    /// </summary>
    private void UnlockAchievement (string id, float progress) {
        if (IsSupported) {
            if (IsLoggedIn) {
                // Zero progress returns before the cache is touched, so nothing is sent, played or
                // logged.
                if (Mathf.Approximately (0f, progress)) {
                    return;
                }

                // Rounds to whole steps and caps at 100. A diamond count of 30 gives 300, 30, 3
                // and 0.6 for the four diamond achievements, which become 100, 30, 3 and 1.
                var newProg = Mathf.Clamp (Mathf.RoundToInt (progress), 0, 100);

                // A null result returns nothing to compare against and the whole update is
                // skipped, as before the list has loaded or for an id the service did not return.
                // The local counter that fed it is still kept and saved, so a later call sends the
                // full rise at once.
                var ach = GetAchievement (id);

                if (ach != null) {
                    // Only a rise is sent, never a drop: cached steps 20 and new progress 37 send
                    // an increment of 17, and a second call with 37 sends nothing.
                    var delta = Mathf.Clamp (newProg - ach.GetCurrentSteps (), 0, ach.GetTotalSteps ());

                    // An entry whose cached steps have reached 100 gets no further increments.
                    if (delta > 0 && ach.GetCurrentSteps () < 100) {
                        GoogleGamesBinding.DoIncrementAchievement (id, delta);
                    }

                    // Reads the steps before SetCurrentSteps, so the sound and log fire once, when
                    // the counter first reaches its total.
                    if (ach.GetCurrentSteps () < ach.GetTotalSteps () && newProg >= ach.GetTotalSteps ()) {
                        SingletonMonobehaviour<AudioManager>.Instance.PlayFX (AchievementSound);
                        FlurryAndroid.logEvent (id + " Achievement Unlocked", false);
                    }

                    // The cache only rises, as the service's steps do, so the next call works out
                    // its delta from the steps already sent.
                    ach.SetCurrentSteps (Mathf.Max (newProg, ach.GetCurrentSteps ()));
                }
            }
        }
    }

    /// <summary>
    /// Linear search by id, returning the first match or null.
    /// </summary>
    private GoogleAchievement GetAchievement (string id) {
        foreach (var item in achievements) {
            if (item.GetAchievementId () == id) {
                return item;
            }
        }
        return null;
    }

    #endregion

    #region public methods

    /// <summary>
    /// Fractions from 0 to 1 become percentages here; every method taking a progress argument
    /// scales it the same way.
    /// </summary>
    public void Galaxy_Completed (float progress) {
        UnlockAchievement ("CgkImI35sfEBEAIQEw", progress * 100f);
    }

    public void Skipped_The_Comic () {
        UnlockAchievement ("CgkImI35sfEBEAIQEg");
    }

    public void Watched_The_Credits () {
        UnlockAchievement ("CgkImI35sfEBEAIQAQ");
    }

    public void Turned_Off_The_Music () {
        UnlockAchievement ("CgkImI35sfEBEAIQAg");
    }

    public void All_Levels_Completed (float progress) {
        UnlockAchievement ("CgkImI35sfEBEAIQBQ", progress * 100f);
    }

    /// <summary>
    /// Does nothing on slow devices. Otherwise progress is the share of LevelLock objects in the
    /// loaded scene whose target level is unlocked; for example, 3 of 4 gives 75.
    /// </summary>
    public void All_Locks_Unlocked () {
        if (SettingsManager.IsSlowDevice == false) {
            var allLevelLocks = FindObjectsOfType (typeof (LevelLock)) as LevelLock[];

            int unlocked = 0;
            for (int i = 0; i < allLevelLocks.Length; i++) {
                if (allLevelLocks[i].LevelToUnlock.Level.HasBeenUnlocked) {
                    unlocked++;
                }
            }
            var progress = (float) unlocked / allLevelLocks.Length;

            UnlockAchievement ("CgkImI35sfEBEAIQBg", progress * 100f);
        }
    }

    public void All_Orbs_Found (float progress) {
        UnlockAchievement ("CgkImI35sfEBEAIQBw", progress * 100f);
    }

    public void The_Curious_One () {
        UnlockAchievement ("CgkImI35sfEBEAIQAw");
    }

    /// <summary>
    /// Counts distinct crash types only, so repeating a type adds nothing. Two distinct types give
    /// 2/3 × 100 ≈ 66.7, which becomes 67 steps.
    /// </summary>
    public void Dumb_Ways_To_Die (CrashType type) {
        if (crashCounter.Contains (type) == false) {
            crashCounter.Add (type);
        }

        UnlockAchievement ("CgkImI35sfEBEAIQBA", ((float) crashCounter.Count / 3) * 100);
    }

    /// <summary>
    /// Each call adds 10 percentage points until the clamp in UnlockAchievement holds it at 100.
    /// </summary>
    public void Super_Size_Me () {
        magnetCounter++;

        UnlockAchievement ("CgkImI35sfEBEAIQCA", ((float) magnetCounter / 10) * 100);
    }

    public void Found_All_Bonus_Levels (float progress) {
        UnlockAchievement ("CgkImI35sfEBEAIQCQ", progress * 100f);
    }

    public void Grimms_Friend () {
        deadCounter++;

        // Dividing by 100 and multiplying by 100 leaves the counter itself as the percentage, one
        // step per call.
        UnlockAchievement ("CgkImI35sfEBEAIQCg", ((float) deadCounter / 100) * 100);
    }

    public void Games_Lover () {

    }

    public void Music_Lover () {

    }

    /// <summary>
    /// One counter feeds four achievements with targets 10, 100, 1000 and 5000. On the largest
    /// target a single diamond is 0.02 and rounds to 0 steps, so that one advances only about once
    /// every 50 diamonds.
    /// </summary>
    public void Diamond_Collector () {
        diamondCounter++;

        UnlockAchievement ("CgkImI35sfEBEAIQCw", ((float) diamondCounter / 10) * 100);
        UnlockAchievement ("CgkImI35sfEBEAIQDA", ((float) diamondCounter / 100) * 100);
        UnlockAchievement ("CgkImI35sfEBEAIQDQ", ((float) diamondCounter / 1000) * 100);
        UnlockAchievement ("CgkImI35sfEBEAIQFA", ((float) diamondCounter / 5000) * 100);
    }

    public void Bouncy_Bouncy () {
        bumperCounter++;

        UnlockAchievement ("CgkImI35sfEBEAIQDg", ((float) bumperCounter / 100) * 100);
    }

    public void CannonFodder () {
        cannonCounter++;

        // Each call is half a step, so the sent steps rise about once every two calls.
        UnlockAchievement ("CgkImI35sfEBEAIQDw", ((float) cannonCounter / 200) * 100);
    }

    public void That_Puzzles_Me () {
        puzzleCounter++;

        UnlockAchievement ("CgkImI35sfEBEAIQEA", ((float) puzzleCounter / 50) * 100);
    }

    public void RedBull () {
        redbullCounter++;

        UnlockAchievement ("CgkImI35sfEBEAIQEQ", ((float) redbullCounter / 250) * 100);
    }

    #endregion

    #region data

    /// <summary>
    /// Cache of the service's achievements, filled only by OnAchievementsLoaded and raised in place
    /// as increments are sent.
    /// </summary>
    private List<GoogleAchievement> achievements = new List<GoogleAchievement> ();
    /// <summary>
    /// Distinct crash types seen so far; the count out of 3 drives Dumb_Ways_To_Die.
    /// </summary>
    private List<CrashType> crashCounter = new List<CrashType> (3);
    public AudioClip AchievementSound;
    /// <summary>
    /// Invoked with the sign-in result; when it is null the call is skipped.
    /// </summary>
    public Action<bool> OnLoginDone;

    /// <summary>
    /// Per-event totals, persisted under the matching key constants and cleared only by Reset.
    /// </summary>
    private int magnetCounter;
    private int deadCounter;
    private int diamondCounter;
    private int bumperCounter;
    private int cannonCounter;
    private int puzzleCounter;
    private int redbullCounter;

    /// <summary>
    /// Crash types are stored as their integer values, each followed by a comma; types with values
    /// 2 and 5 become "2,5,".
    /// </summary>
    private void Save () {
        var list = string.Empty;
        for (int i = 0; i < crashCounter.Count; i++) {
            list += (int) crashCounter[i] + ",";
        }

        RejectedPrefs.SetString (crashKey, list);

        RejectedPrefs.SetInt (magnetKey, magnetCounter);
        RejectedPrefs.SetInt (deadKey, deadCounter);
        RejectedPrefs.SetInt (diamondKey, diamondCounter);
        RejectedPrefs.SetInt (bumperKey, bumperCounter);
        RejectedPrefs.SetInt (cannonKey, cannonCounter);
        RejectedPrefs.SetInt (puzzleKey, puzzleCounter);
        RejectedPrefs.SetInt (redbullKey, redbullCounter);
    }

    private void Load () {
        try {
            crashCounter.Clear ();
            var list = RejectedPrefs.GetString (crashKey);
            // RemoveEmptyEntries drops the empty piece after the trailing comma, and an empty
            // stored string yields no entries.
            var types = list.Split (new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < types.Length; i++) {
                crashCounter.Add ((CrashType) int.Parse (types[i]));
            }
        } catch (System.Exception e) {
            Debug.LogError ("Error while loading achievement status for CrashTypes. " + e);
        }

        magnetCounter = RejectedPrefs.GetInt (magnetKey);
        deadCounter = RejectedPrefs.GetInt (deadKey);
        diamondCounter = RejectedPrefs.GetInt (diamondKey);
        bumperCounter = RejectedPrefs.GetInt (bumperKey);
        cannonCounter = RejectedPrefs.GetInt (cannonKey);
        puzzleCounter = RejectedPrefs.GetInt (puzzleKey);
        redbullCounter = RejectedPrefs.GetInt (redbullKey);
    }

    /// <summary>
    /// Saves at the end so the cleared state is persisted at once.
    /// </summary>
    private void Reset () {
        magnetCounter = 0;
        deadCounter = 0;
        diamondCounter = 0;
        bumperCounter = 0;
        cannonCounter = 0;
        puzzleCounter = 0;
        redbullCounter = 0;
        crashCounter.Clear ();

        Save ();
    }

    #endregion

    #region Ids

    /// <summary>
    /// Maps each leaderboard enum value to its service id; a value with no case falls back to its
    /// enum name from ToString.
    /// </summary>
    public static string GetId (LeaderboardId id) {
        var value = id.ToString ();
        switch (id) {

            case LeaderboardId.ATS:
                value = "CgkImI35sfEBEAIQFg";
                break;
            case LeaderboardId.HS1:
                value = "CgkImI35sfEBEAIQFQ";
                break;
            case LeaderboardId.TA1:
                value = "CgkImI35sfEBEAIQFw";
                break;
            case LeaderboardId.TIME1:
                value = "CgkImI35sfEBEAIQGA";
                break;
            case LeaderboardId.TIME2:
                value = "CgkImI35sfEBEAIQGQ";
                break;
            case LeaderboardId.TIME3:
                value = "CgkImI35sfEBEAIQGw";
                break;
            case LeaderboardId.TIME4:
                value = "CgkImI35sfEBEAIQHA";
                break;
            case LeaderboardId.TIME5:
                value = "CgkImI35sfEBEAIQHg";
                break;
            case LeaderboardId.TIME6:
                value = "CgkImI35sfEBEAIQHw";
                break;
            case LeaderboardId.TIME7:
                value = "CgkImI35sfEBEAIQHQ";
                break;
            case LeaderboardId.TIME8:
                value = "CgkImI35sfEBEAIQIA";
                break;
            case LeaderboardId.TIME9:
                value = "CgkImI35sfEBEAIQIQ";
                break;
            case LeaderboardId.TIME10:
                value = "CgkImI35sfEBEAIQIg";
                break;
            case LeaderboardId.TIME11:
                value = "CgkImI35sfEBEAIQIw";
                break;
            case LeaderboardId.TIME12:
                value = "CgkImI35sfEBEAIQJA";
                break;
            case LeaderboardId.TIME13:
                value = "CgkImI35sfEBEAIQJQ";
                break;
            case LeaderboardId.TIME14:
                value = "CgkImI35sfEBEAIQJg";
                break;
            case LeaderboardId.TIME15:
                value = "CgkImI35sfEBEAIQJw";
                break;
            case LeaderboardId.TIME16:
                value = "CgkImI35sfEBEAIQKA";
                break;
            case LeaderboardId.TIME17:
                value = "CgkImI35sfEBEAIQKQ";
                break;
            case LeaderboardId.TIME18:
                value = "CgkImI35sfEBEAIQKg";
                break;
            case LeaderboardId.TIME19:
                value = "CgkImI35sfEBEAIQKw";
                break;
            case LeaderboardId.TIME20:
                value = "CgkImI35sfEBEAIQLA";
                break;
            case LeaderboardId.TIME21:
                value = "CgkImI35sfEBEAIQLg";
                break;
            case LeaderboardId.TIME22:
                value = "CgkImI35sfEBEAIQLQ";
                break;
            case LeaderboardId.TIME23:
                value = "CgkImI35sfEBEAIQLw";
                break;
            case LeaderboardId.TIME24:
                value = "CgkImI35sfEBEAIQMA";
                break;
            case LeaderboardId.TIME25:
                value = "CgkImI35sfEBEAIQMQ";
                break;
            case LeaderboardId.TIME26:
                value = "CgkImI35sfEBEAIQMg";
                break;
            case LeaderboardId.TIME27:
                value = "CgkImI35sfEBEAIQMw";
                break;
            case LeaderboardId.TIME28:
                value = "CgkImI35sfEBEAIQNA";
                break;
            case LeaderboardId.TIME29:
                value = "CgkImI35sfEBEAIQNQ";
                break;
            case LeaderboardId.TIME30:
                value = "CgkImI35sfEBEAIQNg";
                break;
            case LeaderboardId.TIME31:
                value = "CgkImI35sfEBEAIQNw";
                break;
            case LeaderboardId.TIME32:
                value = "CgkImI35sfEBEAIQOA";
                break;
            case LeaderboardId.TIME33:
                value = "CgkImI35sfEBEAIQOQ";
                break;
            case LeaderboardId.TIME34:
                value = "CgkImI35sfEBEAIQOg";
                break;
            case LeaderboardId.TIME35:
                value = "CgkImI35sfEBEAIQOw";
                break;
            case LeaderboardId.TIME36:
                value = "CgkImI35sfEBEAIQPA";
                break;
            case LeaderboardId.TIME37:
                value = "CgkImI35sfEBEAIQPQ";
                break;
            case LeaderboardId.TIME38:
                value = "CgkImI35sfEBEAIQPg";
                break;
            case LeaderboardId.TIME39:
                value = "CgkImI35sfEBEAIQPw";
                break;
            case LeaderboardId.TIME40:
                value = "CgkImI35sfEBEAIQQA";
                break;
            case LeaderboardId.TIME41:
                value = "CgkImI35sfEBEAIQQQ";
                break;
            case LeaderboardId.TIME42:
                value = "CgkImI35sfEBEAIQQg";
                break;
            case LeaderboardId.TIME43:
                value = "CgkImI35sfEBEAIQQw";
                break;
            case LeaderboardId.TIME44:
                value = "CgkImI35sfEBEAIQRA";
                break;
            case LeaderboardId.TIME45:
                value = "CgkImI35sfEBEAIQRQ";
                break;
            case LeaderboardId.TIME46:
                value = "CgkImI35sfEBEAIQRg";
                break;
            case LeaderboardId.TIME47:
                value = "CgkImI35sfEBEAIQRw";
                break;
        }

        return value;
    }

    #endregion

    #region key const

    /// <summary>
    /// Keys shared by Save and Load; renaming one makes Load miss the value saved under the old
    /// name.
    /// </summary>
    private const string crashKey = "crashCounter";
    private const string magnetKey = "magnetCounter";
    private const string deadKey = "deadCounter";
    private const string diamondKey = "diamondCounter";
    private const string bumperKey = "bumperCounter";
    private const string cannonKey = "cannonCounter";
    private const string puzzleKey = "puzzleCounter";
    private const string redbullKey = "redbullCounter";

    #endregion
}
