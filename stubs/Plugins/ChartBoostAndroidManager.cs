// Stand-in for the Chartboost plug-in: the event that reports a shown interstitial.
using System;

public static class ChartBoostAndroidManager
{
	public static event Action<string> didShowInterstitialEvent;

	internal static void RaiseDidShowInterstitial(string location)
	{
		if (didShowInterstitialEvent != null) didShowInterstitialEvent(location);
	}

	public static void Reset()
	{
		didShowInterstitialEvent = null;
	}
}
