// Stand-in for the Chartboost plug-in: caches and shows interstitial ads by location.
using System;
using System.Collections.Generic;

public static class ChartBoostAndroid
{
	public static string AppId;
	public static readonly List<string> Cached = new List<string>();
	public static readonly List<string> ShownAds = new List<string>();

	public static void init(string appId, string appSignature)
	{
		AppId = appId;
		Console.WriteLine("[ads] init " + appId);
	}

	public static void onStart()
	{
		Console.WriteLine("[ads] session started");
	}

	public static void cacheInterstitial(string location)
	{
		if (!Cached.Contains(location)) Cached.Add(location);
		Console.WriteLine("[ads] cached interstitial " + location);
	}

	// Only a cached ad can show; showing uses it up.
	public static void showInterstitial(string location)
	{
		if (!Cached.Remove(location))
		{
			Console.WriteLine("[ads] interstitial " + location + " not cached");
			return;
		}
		ShownAds.Add(location);
		Console.WriteLine("[ads] showing interstitial " + location);
		// The show event fires at once, inside this call; on a device the plug-in reports it later
		// from the native side.
		ChartBoostAndroidManager.RaiseDidShowInterstitial(location);
	}

	public static void onBackPressed()
	{
		Console.WriteLine("[ads] back pressed");
	}

	public static void Reset()
	{
		AppId = null;
		Cached.Clear();
		ShownAds.Clear();
	}
}
