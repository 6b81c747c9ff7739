/*
 * Shows Chartboost interstitials at three locations: the main-menu ad on each request, the
 * level-play ad every third level played and the restart ad every fifth restart. Showing any ad
 * resets both counters. Each shown ad triggers caching of a fresh one for the same location. Start
 * and every resume re-initialise the SDK and cache all three locations.
 */
using UnityEngine;

public class AdsManager : SingletonMonobehaviour<AdsManager>
{
    private const string ChartBoostAppId = "YOUR_CHARTBOOST_APP_ID";
    private const string ChartBoostAppSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";
    private int NumberOfLevelsPlayed = 0;
    private int NumberOfLevelsRestarted = 0;
    private string CurrentAdLocation = AD_LOCATION_MAINMENU;
    private const string         FIRST_SESSION = "FIRST_SESSION";
    
    public const string          AD_LOCATION_LEVELPLAY = "LevelPlay";
    public const string          AD_LOCATION_LEVELRESTART = "LevelRestart";
    public const string          AD_LOCATION_MAINMENU = "MainMenu";

	private void Start() 
	{
        init();
        DontDestroyOnLoad(this.gameObject);
	}

    private void Update()
    {
        if (AreAdsSupported)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // Escape is the Android back key; each release is passed to the ad library.
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    ChartBoostAndroid.onBackPressed();
                }
            }
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if (AreAdsSupported)
        {
            // Only resuming, not pausing, re-runs init.
            if (pause == false)
            {
                init();
            }
        }
    }

    private void OnEnable()
    {
        if (AreAdsSupported)
        {
            // A new ad is cached for the same location as soon as one appears.
            ChartBoostAndroidManager.didShowInterstitialEvent += didShowInterstitialEvent;
        }
    }

    private void didShowInterstitialEvent(string obj)
    {
        // ShowAd sets CurrentAdLocation before the show call, so this refills the location just
        // shown.
        ChartBoostAndroid.cacheInterstitial(CurrentAdLocation);
    }

    private void OnDisable()
    {
        if (AreAdsSupported)
        {
            ChartBoostAndroidManager.didShowInterstitialEvent -= didShowInterstitialEvent;
        }
    }

    public void ShowLevelPlayAd()
    {
        NumberOfLevelsPlayed++;
        // Plays 1 and 2 show nothing, and play 3 calls ShowAd, which sets the count back to 0.
        if(NumberOfLevelsPlayed % 3 == 0)
        {
            ShowAd(AD_LOCATION_LEVELPLAY);
        }
    }

    public void ShowLevelRestartAd()
    {
        NumberOfLevelsRestarted++;
        if (NumberOfLevelsRestarted % 5 == 0)
        {
            ShowAd(AD_LOCATION_LEVELRESTART);
        }
    }

    public void ShowMainMenuAd()
    {
        ShowAd(AD_LOCATION_MAINMENU);
    }

    private void ShowAd(string location)
    {
        if (AreAdsSupported)
        {
            // Any ad restarts both counts, so a restart ad also delays the next level-play ad.
            NumberOfLevelsPlayed = 0;
            NumberOfLevelsRestarted = 0;
            CurrentAdLocation = location;
            
            if (Debug.isDebugBuild)
            {
                Debug.Log("Showing interstitial at: " + location);
            }

            ChartBoostAndroid.showInterstitial(location);
        }
    }

	#region Ad init
    private void init()
	{
        if (AreAdsSupported)
        {
            ChartBoostAndroid.init(ChartBoostAppId, ChartBoostAppSignature);
            ChartBoostAndroid.onStart();

            ChartBoostAndroid.cacheInterstitial(AD_LOCATION_MAINMENU);
            ChartBoostAndroid.cacheInterstitial(AD_LOCATION_LEVELPLAY);
            ChartBoostAndroid.cacheInterstitial(AD_LOCATION_LEVELRESTART);
        }
    }

    #endregion

    public bool AreAdsSupported
    {
        get
        {
            return true;
        }
    }

}
