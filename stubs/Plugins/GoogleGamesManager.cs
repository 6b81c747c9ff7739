// Stand-in for the Google Play Games plug-in: the events that report sign-in and achievement results.
using System;
using System.Collections.Generic;

public static class GoogleGamesManager
{
	public static event Action OnSignInSucceeded;
	public static event Action OnSignInFailed;
	public static event Action OnSignedOut;
	public static event Action<int, List<GoogleAchievement>> OnAchievementsLoaded;

	/// <summary>
	/// Raised straight from the binding stub's calls, not from native callbacks as in the plug-in.
	/// </summary>
	internal static void RaiseSignIn(bool succeeded)
	{
		Action handler = succeeded ? OnSignInSucceeded : OnSignInFailed;
		if (handler != null) handler();
	}

	internal static void RaiseSignedOut()
	{
		if (OnSignedOut != null) OnSignedOut();
	}

	internal static void RaiseAchievementsLoaded(int status, List<GoogleAchievement> achievements)
	{
		if (OnAchievementsLoaded != null) OnAchievementsLoaded(status, achievements);
	}

	public static void Reset()
	{
		OnSignInSucceeded = null;
		OnSignInFailed = null;
		OnSignedOut = null;
		OnAchievementsLoaded = null;
	}
}
