/*
 * Adds game-level ad behaviour on top of the MmediaAd facade: banner show/hide state, time-gated
 * banner refresh and interstitial display, and automatic interstitial reloading. Init sets up the
 * native side with the Android IDs, can start an endless banner-refresh coroutine, creates the
 * listener prefab, and subscribes to three agent events that drive the rest. Banners are always
 * loaded hidden, and a received ad is shown only while canShowBannerAd is set by ShowBannerAd and
 * cleared by HideBannerAd. Each interstitial show immediately requests the next one, and failures
 * other than three known benign messages schedule a single delayed reload. Most public methods
 * catch and log exceptions instead of throwing.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Wrapper class for Mmedia API
/// 
/// Usage:
/// 1st Do Init()
/// 2nd LoadBannerAd
/// 3rd      ShowBannerAd()
/// 4th LoadInterstitialAd -> ShowInterstitialAd() for popup ad
/// 
/// Version: 1.5 
/// 1.1		add adLayout when LoadBannerAd 
/// 1.2 	add RefreshBannerAd(), AutoRefreshBannerAd()
/// 1.3		Add ShowInterstitialAdIfLonger Than for Android; ShowInterstitialAd will call LoadInterstitialAd() after that.
/// 1.4		Add automagically load Interstitial Ads after failed.
/// 1.5 	convert to singleton
/// </summary>

public class OGMmediaAd : Singleton<OGMmediaAd>, IOGMmediaAd
{
    /// <summary>
    /// Delay used by OnFailedToReceiveAdInterstitial before retrying an interstitial load.
    /// </summary>
    const int InterstitialFailReloadTimeIntervalInSecs = 40;

    bool m_logEnabled;
    
    #region Init & Global Settings
    /// <summary>
    /// Only the Android IDs reach the native side; the iOS IDs appear only in the log. Calling Init
    /// again would create another listener prefab and add every subscription a second time.
    /// </summary>
    public void Init(string iOSBannerApId, string iOSRectangleApId, string iOSInterstitialApId
        , string androidBannerApId, string androidRectangleApId, string androidInterstitialApId
        , bool enableAutoRefresh = true
        , int autoRefreshRateInSecs = 45)
    {
        try
        {
            MmediaAdAndroid.Instance().Init(
                androidBannerApId, androidRectangleApId, androidInterstitialApId);

            if (enableAutoRefresh)
            {
                // The coroutine calls RefreshBannerAd directly, so it bypasses the
                // lastRefreshBannerDT gate used by RefreshBannerAdIfLongerThan.
                StartCoroutine(AutoRefreshBannerAdCoroutine(autoRefreshRateInSecs));
            }

			Singleton<OGTechMgr>.Instance.InstantiatePrefab("MmediaAdAgent").GetComponent<MmediaAdListener>().Enable();

            // These three handlers carry the banner and interstitial state logic. The listener
            // enabled above only logs.
            MmediaAdAgent.OnReceiveAd += OnReceiveAd;
            MmediaAdAgent.OnPresentScreenInterstitial+= OnPresentScreenInterstitial;

			MmediaAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReceiveAdInterstitial;

            // The flag is read at this moment, so LogEnabled must be set before Init for this
            // summary to appear.
            if (m_logEnabled)
            {
                Debug.LogFormat("[OGMmedia] Init Successful!\n\niOSBannerApId=[ {0} ]\niOSInterstitialApId=[ {1} ]\nandroidBannerApId=[ {2} ]\nandroidInterstitialApId=[ {3} ]\nenableAutoRefresh=[ {4} ]\nScreen=[ {5} x {6} ]px", 
                    iOSBannerApId, iOSInterstitialApId, androidBannerApId, androidInterstitialApId, enableAutoRefresh, Screen.width, Screen.height);
                
            }
        }
        catch (Exception e)
        {
            Debug.LogError("[OGMmedia] Exception caught: " + e.ToString());
        }
    }


    /// <summary>
    /// The setter also pushes the SDK log level: true sends VERBOSE and false sends NORMAL. The
    /// getter touches nothing native.
    /// </summary>
    public bool LogEnabled
    {
        get
        {
            return m_logEnabled;
        }
        set
        {
            m_logEnabled = value;
            if (m_logEnabled)
            {
                MmediaAd.Instance().SetSDKLogLevel(MmediaAd.SDKLogLevel.LOG_LEVEL_VERBOSE);
            }
            else
            {
                MmediaAd.Instance().SetSDKLogLevel(MmediaAd.SDKLogLevel.LOG_LEVEL_NORMAL);
            }
        }
    }
    #endregion

    #region Banner Ads functions
    /// <summary>
    /// Defaults to Top_Centered, the first enum value, until LoadBannerAd stores a layout. A
    /// ShowBannerAd before any load therefore loads at the top centre.
    /// </summary>
    MmediaAd.AdLayout bannerAdLayout;

    public void LoadBannerAd(MmediaAd.AdLayout adLayout)
    {
        try
        {
            // Always requests a 320x50 banner with hide set to true. The banner becomes visible
            // only through the ShowBannerAd path.
            MmediaAd.Instance().LoadBannerAd(MmediaAd.BannerAdType.Universal_Banner_320x50, adLayout, true);
            
            // Stored after the native call, so a load that throws leaves the previous layout in
            // place.
            bannerAdLayout = adLayout;

            if (m_logEnabled)
            {
                Debug.Log("[OGMmedia] LoadBannerAd() called\n");
            }
        }
        catch (Exception e)
        {
            Debug.LogError("[OGMmedia] Exception caught: " + e.ToString());
        }
    }

    /// <summary>
    /// Set by the first OnReceiveAd and never reset. canShowBannerAd records whether the game last
    /// asked to show (true) or hide (false).
    /// </summary>
    bool loadBannerSuccessAtLeastOnce = false;
    bool canShowBannerAd;
    /// <summary>
    /// Fires after every load, including refreshes. While canShowBannerAd is true, each refreshed
    /// banner is shown again through ShowBannerAd.
    /// </summary>
    void OnReceiveAd()
    {
        loadBannerSuccessAtLeastOnce = true;

        if (canShowBannerAd)
        {
            ShowBannerAd();
        }
    }

    public void ShowBannerAd()
    {
        try
        {
            if (m_logEnabled)
            {
                Debug.Log("[OGMmedia] ShowBannerAd() called.\n");
            }

            canShowBannerAd = true;

            // Worked trace: the first ShowBannerAd, before any ad has arrived, only loads. When
            // OnReceiveAd fires, canShowBannerAd is already true, so ShowBannerAd runs again and
            // this time takes the delayed-show branch.
            if (loadBannerSuccessAtLeastOnce)
            {
                StartCoroutine(ShowBannerAdLater());
            }
            else
            {
                LoadBannerAd(bannerAdLayout);
            }

            OGUtil.SendStatusToBackdoor("ShowBannerAd() called.");
        }
        catch (Exception e)
        {
            Debug.LogError("[OGMmedia] Exception caught: " + e.ToString());
        }
    }

    IEnumerator ShowBannerAdLater()
    {
        // Waits half a second before the native show call.
        yield return new WaitForSeconds(0.5f);

        MmediaAd.Instance().ShowBannerAd();
    }

    /// <summary>
    /// Starting at MinValue makes the first refresh pass the interval check.
    /// </summary>
    System.DateTime lastRefreshBannerDT = System.DateTime.MinValue;
    public void _RefreshBannerAd()
    {
        try
        {
            RefreshBannerAdIfLongerThan(0);

            OGUtil.SendStatusToBackdoor("[OGMmedia] Banner Ad Refreshed");
        }
        catch (Exception e)
        {
            Debug.LogError("[OGMmedia] Exception caught: " + e.ToString());
        }
    }

    public void RefreshBannerAdIfLongerThan(int intervalInSeconds = 0)
    {
        try
        {
            // Example: with an interval of 45 and the last refresh 30 seconds ago, now is before
            // last+45, so the method logs a 15-second wait and returns.
            if (System.DateTime.Now < lastRefreshBannerDT.AddSeconds(intervalInSeconds))
            {
                // Convert.ToInt32 on a double rounds to the nearest whole number, so the reported
                // wait can be off by one second.
                Int32 deltaInSecs = Convert.ToInt32(System.DateTime.Now.Subtract(lastRefreshBannerDT).TotalSeconds);
                
                if (m_logEnabled)
                {
                    Debug.LogFormat("[OGMmedia] RefreshBannerAdIfLongerThan() :: You will have to wait for {0} seconds before you can call for next ad refresh.", intervalInSeconds - deltaInSecs);
                }

                return;
            }
            else
            {
                // The timestamp is updated before refreshing, so a refresh that throws still
                // starts a new waiting window.
                lastRefreshBannerDT = System.DateTime.Now;

                RefreshBannerAd();
            }
        }
        catch (Exception e)
        {
            Debug.LogError("[OGMmedia] Exception caught: " + e.ToString());
        }
    }

    /// <summary>
    /// Never exits on its own. It stops only when the coroutine is stopped, or when the GameObject
    /// is deactivated or destroyed.
    /// </summary>
    IEnumerator AutoRefreshBannerAdCoroutine(int intervalInSeconds)
    {
        while (true)
        {
            yield return new WaitForSeconds(intervalInSeconds);
            
            RefreshBannerAd();
        }
    }
    /// <summary>
    /// Refreshing means reloading with the stored layout. Because loads are hidden, visibility then
    /// depends on OnReceiveAd and canShowBannerAd.
    /// </summary>
    void RefreshBannerAd()
    {
        LoadBannerAd(bannerAdLayout);

        if (m_logEnabled)
        {
            Debug.Log("[OGMmedia] RefreshBannerAd() called.\n"); 
        }
    }

	public void HideBannerAd()
	{
		try
		{
			MmediaAd.Instance().HideBannerAd();

			// Clearing the flag stops later OnReceiveAd callbacks from refreshes from showing the
			// banner again.
			canShowBannerAd = false;

			if (m_logEnabled)
			{
				Debug.Log("[OGMmedia] HideBannerAd() called.\n");
			}

			OGUtil.SendStatusToBackdoor("[OGMmedia] HideBannerAd() called.");
		}
		catch (Exception e)
		{
			Debug.LogError("[OGMmedia] Exception caught: " + e.ToString());
		}
	}
    #endregion

    #region Interstitial Ads functions
    public void LoadInterstitialAd()
    {
        try
        {
            // Loads with hide set to true. The ad is displayed only by ShowInterstitialAd.
            MmediaAd.Instance().LoadInterstitialAd(true);

            if (m_logEnabled)
            {
                Debug.Log("[OGMmedia] LoadInterstitialAd() called.\n");
            }
        }
        catch (Exception e)
        {
            Debug.LogError("[OGMmedia] Exception caught: " + e.ToString());
        }
    }

	/// <summary>
	/// An interval of 0 leaves only the connectivity check. The status message is sent whether or
	/// not an ad was shown.
	/// </summary>
	public void _ShowInterstitialAd()
	{
		ShowInterstitialAdIfLongerThan (0);

		OGUtil.SendStatusToBackdoor("[OGMmedia] Interstitial Ad shown");
	}

	System.DateTime lastShowInterstitialDT = System.DateTime.MinValue;
    public bool ShowInterstitialAdIfLongerThan(int intervalInSeconds = 0)
	{
        try
        {
            // Returns false when offline, before the timestamp is touched, so the waiting window
            // is not restarted.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (m_logEnabled)
                {
                    Debug.Log("[OGMmedia] ShowInterstitialAdIfLongerThan() :: No internet connection available.");
                }

                return false;
            }


            // Example: with an interval of 60 and the last show 50 seconds ago, the method logs a
            // 10-second wait and returns false without showing.
            if (System.DateTime.Now < lastShowInterstitialDT.AddSeconds(intervalInSeconds))
            {
                Int32 deltaInSecs = Convert.ToInt32(System.DateTime.Now.Subtract(lastShowInterstitialDT).TotalSeconds);

                if (m_logEnabled)
                {
                    Debug.LogFormat("[OGMmedia] ShowInterstitialAdIfLongerThan()\n  You will have to wait for {0} seconds before you can call for next ShowInterstitialAd.", intervalInSeconds - deltaInSecs);
                }

                return false;
            }
            else
            {
                lastShowInterstitialDT = System.DateTime.Now;

                ShowInterstitialAd();

                return true;
            }
        }
        catch (Exception e)
        {
            Debug.LogError("[OGMmedia] Exception caught: " + e.ToString());
        }

        // Reached only after an exception was caught, and still returns true.
        return true;
	}

    void ShowInterstitialAd()
    {
        if (m_logEnabled)
        {
            Debug.LogFormat("[OGMmedia] ShowInterstitialAd() called.\n");
        }

        // Shows the current interstitial, then immediately requests the next one.
        MmediaAd.Instance().ShowInterstitialAd();
        LoadInterstitialAd();
    }

    void OnFailedToReceiveAdInterstitial(string err)
    {
        // Case-sensitive substring checks. These three messages mean an ad is already available or
        // on its way, so no retry is scheduled.
        if (err.Contains("Interstitial ad already cached")
            || err.Contains("Currently fetching an ad")
            || err.Contains("Previously fetched ad exists in the playback queue"))
        {
            // not a problem
            // do nothing
        }
        else
        {
            StartCoroutine(LoadInterstitialAdAfter(InterstitialFailReloadTimeIntervalInSecs));
        }
    }

    /// <summary>
    /// Ensures at most one delayed reload is pending. Failures that arrive during the 40-second
    /// wait start no additional reload.
    /// </summary>
    bool isWaiting = false;
    IEnumerator LoadInterstitialAdAfter(int waitTimeInSeconds)
    {
        if (isWaiting) yield break;

        isWaiting = true;
        yield return new WaitForSeconds(waitTimeInSeconds);

        LoadInterstitialAd();
        isWaiting = false;
    }

    /// <summary>
    /// Presenting also triggers a load. One show can therefore issue two load requests, and failure
    /// messages such as "Currently fetching an ad" do not schedule a retry.
    /// </summary>
    void OnPresentScreenInterstitial()
    {
        LoadInterstitialAd();
   }
    #endregion

    #region Tools
    public string GetDeviceId()
    {
        return MmediaAd.Instance().GetDeviceId();
    }
    #endregion
}
