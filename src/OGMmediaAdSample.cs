using UnityEngine;
using System;

/// <summary>
/// Sample screen that wires the ad wrapper's callbacks to a pause flag and throttles banner
/// refreshes and full-screen ads by minimum gaps in seconds.
/// </summary>
public class OGMmediaAdSample : MonoBehaviour
{
    #region Constants and Declarations
    private static class OG
    {
        public static OGMmediaAd MmediaAd = Singleton<OGMmediaAd>.Instance;
    }

    /// <summary>
    /// Stands in for remotely supplied settings, so the gaps below can be tuned without touching
    /// the calling code.
    /// </summary>
    public class OGRemote__Mock : Singleton<OGRemote__Mock>
    {
        // Quick interstitial setup instructions (also called fullscreen ads): https://wiki.mmedia.mobi/en/adcenter_support/banner_interstitial#trigger_interstitial
        public Config config = new Config();
        public class Config
        {
            /// <summary>
            /// Minimum seconds between two full-screen ads; passed to
            /// ShowInterstitialAdIfLongerThan on the result screen.
            /// </summary>
            public int MMediaSecondsBeforeNextInterstitial = 60;
            /// <summary>
            /// Minimum seconds between manual banner refreshes; the result screen skips a refresh
            /// if the last one is more recent.
            /// </summary>
            public int MMediaSecondsBeforeNextBannerRefresh = 45;
            // Auto refresh banner setup instructions: https://wiki.mmedia.mobi/en/adcenter_support/banner_interstitial#banner_auto-refresh
            public int MMediaBannerAutoRefreshIntervalInSeconds = 45;
        }
    }

    /// <summary>
    /// Placeholder ad ids; they must be replaced with real ids before Init can serve ads.
    /// </summary>
    protected static class OGConstant
    {
        // MMedia Banner
        public const string MMediaAdIOSBannerApId = "YOUR_IOS_BANNER_APID";
        public const string MMediaAdIOSRectangleApId = "YOUR_IOS_RECTANGLE_APID";
        public const string MMediaAdIOSInterstitialApId = "YOUR_IOS_INTERSTITIAL_APID";

        public const string MMediaAdAndroidBannerApId = "YOUR_ANDROID_BANNER_APID";
        public const string MMediaAdAndroidRectangleApId = "YOUR_ANDROID_RECTANGLE_APID";
        public const string MMediaAdAndroidInterstitialApId = "YOUR_ANDROID_INTERSTITIAL_APID";
    }

    public GameObject title;
    /// <summary>
    /// Counts only unpaused frames, so the title visibly freezes while an ad has the player away.
    /// </summary>
    private long frameCount;
    private bool isPaused;
    #endregion


    #region MonoBehavior Cycles

    #endregion

    /// <summary>
    /// Order matters: logging first, then Init, then handlers, then loading, and showing the banner
    /// only after it has been loaded.
    /// </summary>
    public void OGRoot__Awake()
    {
        // [DEBUG] Turn logging on must come before any function call
        OG.MmediaAd.LogEnabled = true;

        // Initialize and link banner and interstitial ad ids
        OG.MmediaAd.Init(
            OGConstant.MMediaAdIOSBannerApId,
            OGConstant.MMediaAdIOSRectangleApId,
            OGConstant.MMediaAdIOSInterstitialApId,
            OGConstant.MMediaAdAndroidBannerApId,
            OGConstant.MMediaAdAndroidRectangleApId,
            OGConstant.MMediaAdAndroidInterstitialApId,
            false,
            Singleton<OGRemote__Mock>.Instance.config.MMediaBannerAutoRefreshIntervalInSeconds);

        // Add delegates, first 3 are for banner ads, and the last 2 are for interstitial(fullscreen) ads
        MmediaAdAgent.OnLeaveApplication += OnBannerClickedLeavingApp;
        // Opening an ad screen pauses the same way as leaving the app, so both events share one
        // handler.
        MmediaAdAgent.OnPresentScreen += OnBannerClickedLeavingApp;
        // Closing that screen clears the pause flag set by either of the two events above.
        MmediaAdAgent.OnDismissScreen += OnBannerClickedReturningToApp;
        // Full-screen ads pause and resume through their own pair of events, separate from the
        // banner ones.
        MmediaAdAgent.OnPresentScreenInterstitial += OnInterstitialShowFullPageAd;
        MmediaAdAgent.OnDismissScreenInterstitial += OnInterstitialCloseFullPageAd;

        // Load Banner Ad to cache
        OG.MmediaAd.LoadBannerAd(MmediaAd.AdLayout.Bottom_Centered);

        // Load Interstitial Ad to cache
        OG.MmediaAd.LoadInterstitialAd();

        // Show Banner Ad
        OG.MmediaAd.ShowBannerAd();
    }

    #region IOGMmediaAd

    /// <summary>
    /// Sets the pause flag read by Update; stays paused until a dismiss event arrives.
    /// </summary>
    void OnBannerClickedLeavingApp()
    {
        if (OG.MmediaAd.LogEnabled)
            Debug.Log("OGMmediaAdSample. <<<<<<<<-- OnBannerClickedLeavingApp()");
        // Example: Pause game, show applogo...
        isPaused = true;
    }

    void OnBannerClickedReturningToApp()
    {
        if (OG.MmediaAd.LogEnabled)
            Debug.Log("OGMmediaAdSample. <<<<<<<<-- OnBannerClickedReturningToApp()");
        // Example: Resume game, hide applogo...
        isPaused = false;
    }

    void OnInterstitialShowFullPageAd()
    {
        if (OG.MmediaAd.LogEnabled)
            Debug.Log("OGMmediaAdSample. <<<<<<<<-- OnInterstitialShowFullPageAd()");
        // Example: Pause game, hide applogo...
        isPaused = true;
    }

    void OnInterstitialCloseFullPageAd()
    {
        if (OG.MmediaAd.LogEnabled)
            Debug.Log("OGMmediaAdSample. <<<<<<<<-- OnInterstitialCloseFullPageAd()");
        // Example: Resume game, show applogo...
        isPaused = false;
    }

    #endregion

    #region Backdoor

    /// <summary>
    /// Debug menu entries; these buttons call the wrapper directly, with no minimum gap.
    /// </summary>
    void OnShowBackdoor()
    {
        // [DEBUG] Turn on only for debugging puporses - Logs Activity in console
        OG.MmediaAd.LogEnabled = true;

        Singleton<OGBackdoor>.Instance.AddTitle("[ OGMmedia Ads ]");
        Singleton<OGBackdoor>.Instance.AddButton("Show Banner Ad", OG.MmediaAd.ShowBannerAd);
        Singleton<OGBackdoor>.Instance.AddButton("Hide Banner Ad", OG.MmediaAd.HideBannerAd);
        // Refresh Banner Ad with Interval.
        Singleton<OGBackdoor>.Instance.AddButton("Refresh Banner Ad", OG.MmediaAd._RefreshBannerAd);
        Singleton<OGBackdoor>.Instance.AddSpacing();
        Singleton<OGBackdoor>.Instance.AddButton("Show Interstitial Ad", OG.MmediaAd._ShowInterstitialAd);
    }
    #endregion

    #region MmediaAd App Screens
    // Banner
    // 1. Triggered when game level is in each stage. You may also customize this according to your game's debugging flow.
    public void HomeScreen__OnEnter()
    {
        // Display Banner Ad
        OG.MmediaAd.HideBannerAd();
        // Hiding first and then showing forces the banner to reappear whenever the home screen is
        // entered, even if it was hidden.
        OG.MmediaAd.ShowBannerAd();
    }
    // Fullscreen
    // 2. Triggered when game level is in each stage. You may also customize this according to your game's debugging flow.
    public void ResultScreen__OnEnter()
    {
        // MmediaAd Interstitial Ads (Fullscreen)
        // https://wiki.mmedia.mobi/en/adcenter_support/banner_interstitial#trigger_interstitial

        // Refresh Banner Ad if Last refresh time is greater than 45 seconds ago.
        OG.MmediaAd.RefreshBannerAdIfLongerThan(Singleton<OGRemote__Mock>.Instance.config.MMediaSecondsBeforeNextBannerRefresh);
        // Show Interstitial Ad if last show Interstitial Ad is greater than 60 seconds ago.
        OG.MmediaAd.ShowInterstitialAdIfLongerThan(Singleton<OGRemote__Mock>.Instance.config.MMediaSecondsBeforeNextInterstitial);
    }
    #endregion MmediaAd App Screens


    #region Player Interface
    /// <summary>
    /// Entry point for the scene; the debug menu is set up before OGRoot__Awake so the menu handler
    /// is registered before any ad activity.
    /// </summary>
    public void Init()
    {

        // Show backdoor
        Singleton<OGBackdoor>.Instance.Init(true);
        Singleton<OGBackdoor>.Instance.onShowBackdoorDelegate += OnShowBackdoor;
        OGRoot__Awake();
        // Update skips the title when it is unlinked, so this only logs the problem and does not
        // stop the sample.
        if (title == null)
        {
            Debug.LogError("Game Object (title) is not linked in Unity Editor. Please check sample scene.");
        }
    }

    public void LoadBannerTopAd()
    {
        OG.MmediaAd.LoadBannerAd(MmediaAd.AdLayout.Top_Centered);
    }

    public void LoadBannerBottomAd()
    {
        OG.MmediaAd.LoadBannerAd(MmediaAd.AdLayout.Bottom_Centered);
    }

    public void ShowBannerAd()
    {
        OG.MmediaAd.ShowBannerAd();
    }

    public void HideBannerAd()
    {
        OG.MmediaAd.HideBannerAd();
    }


    public void RefreshBannerAd()
    {
        // Debug builds use a 5 second gap so refreshes can be tested quickly; release builds use
        // the configured value, 45 by default.
        OG.MmediaAd.RefreshBannerAdIfLongerThan(Debug.isDebugBuild ? 5 : Singleton<OGRemote__Mock>.Instance.config.MMediaSecondsBeforeNextBannerRefresh);
    }

    public void LoadInterstitialAd()
    {
        OG.MmediaAd.LoadInterstitialAd();
    }

    public void ShowInterstitialAd()
    {
        // Same debug override as the banner: 5 seconds instead of the configured 60.
        OG.MmediaAd.ShowInterstitialAdIfLongerThan(Debug.isDebugBuild ? 5 : Singleton<OGRemote__Mock>.Instance.config.MMediaSecondsBeforeNextInterstitial);
    }
    #endregion

    #region Frame Counting (you don't need to include this if you're using your own project)
    private void Update()
    {
        if (title != null)
        {
            if (!isPaused)
            {
                // Post-increment shows the current count, then advances it; while paused the count
                // stays fixed.
                title.GetComponent<UnityEngine.UI.Text>().text = "[ OGMmediaAd " + frameCount++ + " ]";
            }
            else
            {
                title.GetComponent<UnityEngine.UI.Text>().text = "[ OGMmediaAd " + frameCount + " - PAUSED ]";
            }
        }
    }
    #endregion
}
