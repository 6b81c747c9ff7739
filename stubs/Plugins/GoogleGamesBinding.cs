// Stand-in for the Google Play Games plug-in: sign-in, achievements and leaderboards, kept here as the service's side.
using System;
using System.Collections.Generic;

public static class GoogleGamesBinding
{
	// Host: whether the next sign-in succeeds.
	public static bool SignInSucceeds = true;
	public static readonly List<(string Id, long Score)> SubmittedScores = new List<(string Id, long Score)>();
	// What was shown: "achievements", "leaderboards" or "leaderboard <id>".
	public static readonly List<string> Shown = new List<string>();

	static readonly List<GoogleAchievement> achievements = new List<GoogleAchievement>();
	static bool signedIn;

	// Host: an achievement on the service, with no steps yet.
	public static void AddAchievement(string id, int totalSteps)
	{
		achievements.Add(new GoogleAchievement(id, 0, totalSteps));
	}

	// Host: the service's steps of id; -1 for an unknown id.
	public static int GetSteps(string id)
	{
		GoogleAchievement a = Find(id);
		return a == null ? -1 : a.GetCurrentSteps();
	}

	public static void DoSignIn()
	{
		signedIn = SignInSucceeds;
		Console.WriteLine("[games] sign-in " + (signedIn ? "succeeded" : "failed"));
		// Sign-in finishes at once, with the result set by SignInSucceeds, and its event fires
		// inside this call; the plug-in runs the sign-in flow and reports later through
		// GoogleGamesManager.
		GoogleGamesManager.RaiseSignIn(signedIn);
	}

	public static void DoSignOut()
	{
		signedIn = false;
		Console.WriteLine("[games] signed out");
		GoogleGamesManager.RaiseSignedOut();
	}

	public static bool GetIsSignedIn()
	{
		return signedIn;
	}

	public static void DoLoadAchievements()
	{
		List<GoogleAchievement> copies = achievements.ConvertAll(a => new GoogleAchievement(a.GetAchievementId(), a.GetCurrentSteps(), a.GetTotalSteps()));
		Console.WriteLine("[games] achievements loaded: " + copies.Count);
		// Status is fixed at 0 and the event fires inside this call, where the plug-in loads from
		// the service and reports later.
		GoogleGamesManager.RaiseAchievementsLoaded(0, copies);
	}

	public static void DoUnlockAchievement(string id)
	{
		GoogleAchievement a = Find(id);
		if (a == null) { Console.WriteLine("[games] unlock of unknown achievement " + id); return; }
		a.SetCurrentSteps(a.GetTotalSteps());
		Console.WriteLine("[games] unlocked " + id);
	}

	public static void DoIncrementAchievement(string id, int steps)
	{
		GoogleAchievement a = Find(id);
		if (a == null) { Console.WriteLine("[games] increment of unknown achievement " + id); return; }
		a.SetCurrentSteps(Math.Min(a.GetTotalSteps(), a.GetCurrentSteps() + steps));
		Console.WriteLine("[games] " + id + " +" + steps + " = " + a.GetCurrentSteps() + "/" + a.GetTotalSteps());
	}

	public static void DoSubmitScore(string id, long score)
	{
		SubmittedScores.Add((id, score));
		Console.WriteLine("[games] score " + score + " to " + id);
	}

	public static void DoShowAllAchievements() { Show("achievements"); }

	public static void DoShowAllLeaderboards() { Show("leaderboards"); }

	public static void DoShowSingleLeaderboard(string id) { Show("leaderboard " + id); }

	static void Show(string what)
	{
		Shown.Add(what);
		Console.WriteLine("[games] showing " + what);
	}

	static GoogleAchievement Find(string id)
	{
		return achievements.Find(a => a.GetAchievementId() == id);
	}

	public static void Reset()
	{
		SignInSucceeds = true;
		signedIn = false;
		achievements.Clear();
		SubmittedScores.Clear();
		Shown.Clear();
	}
}
