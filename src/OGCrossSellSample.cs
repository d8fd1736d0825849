using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// OGCrossSellSample is an example class on how to use OGCrossSell
/// </summary>
public class OGCrossSellSample : MonoBehaviour
{
    protected static class OGConstant
    {
        // Request by CrossSell integration  - string
        public const string Sku = "samplesku"; // Identify game
        public const string OGServerHostName = "http://sample-backend.example";
    }

    public GameObject underneathBtn;
	
    // NOTE - OG (OpenGameVersion2.0), just short formed for writing convenience
    private static class OG
    {
        /// <summary>
        /// Resolved once when OG is first touched, so OGCrossSell becomes a singleton from then on.
        /// </summary>
        public static OGCrossSell CrossSell = Singleton<OGCrossSell>.Instance;
    }
    
    private static int underneathBtnTouchedCount = 0;

    // Before Splash screen - Basic App OG Set up
    public void OGRoot__Awake()
    {
        // IMPORTANT - To allow cross sell on iOS, cross sell init should be called after ogroot init
        OG.CrossSell.LogEnabled = true;
        // Init has to run after OGRemote and OGAnalytics are set up in Awake, because callbacks
        // here read both.
        OG.CrossSell.Init(OGConstant.Sku,
                          OGConstant.OGServerHostName,
                          OGCrossSell.EnvironmentLive,
                          // Trying to fix warning: Enable to download config only after X hours:
                          Debug.isDebugBuild ? 0 : Singleton<OGRemote__Mock>.Instance.config.OGCrossSellDownloadConfigOnlyAfterXHours,
                          true);

        // Callbacks for CrossSell events; each is removed first, so pressing the init button again
        // does not add it twice.
        OG.CrossSell.onAdPopupDelegate -= OnCrossSellAdPopup;
        OG.CrossSell.onAdPopupDelegate += OnCrossSellAdPopup;
        OG.CrossSell.onCrossButtonClickedDelegate -= OnCrossSellCrossButtonClicked;
        OG.CrossSell.onCrossButtonClickedDelegate += OnCrossSellCrossButtonClicked;
        OG.CrossSell.onTickButtonClickedDelegate -= OnCrossSellTickButtonClicked;
        OG.CrossSell.onTickButtonClickedDelegate += OnCrossSellTickButtonClicked;
        OG.CrossSell.onAppInstalledDelegate -= OnCrossSellAppInstalled;
        OG.CrossSell.onAppInstalledDelegate += OnCrossSellAppInstalled;
    }

    // Callback when ads is Popped up
    public void OnCrossSellAdPopup()
    {
        if (OG.CrossSell.LogEnabled == true)
        {
            Debug.Log("<<<<< [CALLBACK] OnCrossSellAdPopup() :: This is the CallBack when ad is open.");
        }
    }
    
    // Callback when Cross Button is Clicked
    public void OnCrossSellCrossButtonClicked()
    {
        if (OG.CrossSell.LogEnabled == true)
        {
            Debug.Log("<<<<< [CALLBACK] OnCrossSellCrossButtonClicked() :: This is the CallBack when user clicked the cross button.");
        }

        // Logged every time, split by the accumulated app time in seconds, not session time.
        Singleton<OGAnalytics>.Instance.DesignEventSplitNTimes("OGCrossSell", "Popup", "No", Singleton<OGStats>.Instance.AppTimeInSeconds);
    }

    // Callback when Tick Button is clicked
    public void OnCrossSellTickButtonClicked()
    {
        if (OG.CrossSell.LogEnabled == true)
        {
            Debug.Log("<<<<< [CALLBACK] OnCrossSellTickButtonClicked() :: This is the CallBack when ad is clicked.\n");
        }

        Singleton<OGAnalytics>.Instance.DesignEventSplitNTimes("OGCrossSell", "Popup", "Yes", Singleton<OGStats>.Instance.AppTimeInSeconds);
        // The first argument is the once-only key; the event is sent a single time for
        // "OGCrossSell.Yes".
        Singleton<OGAnalytics>.Instance.DesignEventOnlyOnce("OGCrossSell.Yes", "OGCrossSell", "Popup", "Yes", Singleton<OGStats>.Instance.AppTimeInSeconds);
    }

    // Callback when App is Installed
    public void OnCrossSellAppInstalled(List<CsApp> newInstalledCsApps)
    {
        if (OG.CrossSell.LogEnabled == true)
        {
            Debug.Log("<<<<< [CALLBACK] OnCrossSellAppInstalled() :: This is the CallBack when there are crossable apps installed.");
        }

		// Can hold several apps found installed in one check; every one gets its own resource and
		// design event.
		foreach (CsApp csApp in newInstalledCsApps)
		{
            if (OG.CrossSell.LogEnabled == true)
            {
			    Debug.LogFormat("CrossSell App installed: [ {0} ({1}) ]\n", csApp.appConfig.appTitle, csApp.appConfig.sku);
            }
			
			// OgAnalytics :: When cross sell app is installed
			Singleton<OGAnalytics>.Instance.ResourceEvent(
					GameAnalyticsSDK.GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource,
					"CrossSellApp",
					1, // Can pass in amount
					"AppCrossed",
					csApp.appConfig.sku
			);
			
			// Only once per app (if user installed the same app)
			Singleton<OGAnalytics>.Instance.DesignEventOnlyOnce("OGCrossSell.InstalledApp." + csApp.appConfig.sku, "OGCrossSell", "InstalledApp", csApp.appConfig.sku, Singleton<OGStats>.Instance.AppTimeInSeconds);
		}

        // This summary event fires once per callback, even when the list holds several apps.
        Singleton<OGAnalytics>.Instance.DesignEventSplitNTimes("OGCrossSell", "Popup", "InstalledApp", Singleton<OGStats>.Instance.AppTimeInSeconds);
        Singleton<OGAnalytics>.Instance.DesignEventOnlyOnce("OGCrossSell.InstalledApp", "OGCrossSell", "Popup", "InstalledApp", Singleton<OGStats>.Instance.AppTimeInSeconds);
    }

    /// <summary>
    /// Debug panel entries; opening the panel also switches cross-sell logging on.
    /// </summary>
    private void OnShowBackdoor()
    {
        OG.CrossSell.LogEnabled = true;

        Singleton<OGBackdoor>.Instance.AddTitle("[ OGCrossSell ]");

        Singleton<OGBackdoor>.Instance.AddButton("Download Staging Config", OG.CrossSell._DownloadStagingConfig);
        Singleton<OGBackdoor>.Instance.AddButton("Download Live Config", OG.CrossSell._DownloadLiveConfig);

        // TEST ONLY - To pop up the ad whenever you need to
        Singleton<OGBackdoor>.Instance.AddButton("Popup Ad", OG.CrossSell._ShowFullAd);
        Singleton<OGBackdoor>.Instance.AddSpacing();

        Singleton<OGBackdoor>.Instance.AddButton("Test Deep Link", OG.CrossSell._TestThisAppDeepLinkSetup);  // Testing only
        Singleton<OGBackdoor>.Instance.AddButton("Reset Data", OG.CrossSell._ClearData);
    }

    // Home Screen Script / Controller
    public void HomeScreen__OnEnter()
    {
        // Debug builds need only 3 seconds of running time; release builds use the remote
        // 120-second default.
        OG.CrossSell.ShowFullAdIfLongerThan(Debug.isDebugBuild ? 3 : Singleton<OGRemote__Mock>.Instance.config.OGCrossSellFullAdPopupIntervalInSeconds);
    }

    private void Start()
    {
    }
    
    public void InitCrossSellButtonClicked()
    {
        OGRoot__Awake();
    }

    public void ShowAdButtonClicked()
    {
        HomeScreen__OnEnter();
    }

    public void ClearDataButtonClicked()
    {
        OG.CrossSell._ClearData();
        Debug.Log("ClearDataButtonClicked :: Data cleared!");
    }

    private void Awake()
    {
        // Fixes the frame rate so the ad tweens play smoothly in the sample.
        Application.targetFrameRate = 60;

        // To mock OGRemote and OGStats
        Singleton<OGDatastore>.Instance.Init();
        // OGStats reads its model from OGDatastore, so the datastore has to be set up first.
        Singleton<OGStats>.Instance.Init();
        Singleton<OGRemote>.Instance.LogEnabled = true;
        // OGRemote needs the same Sku and host that cross-sell is given later.
        Singleton<OGRemote>.Instance.Init(OGConstant.Sku, OGConstant.OGServerHostName);
        Singleton<OGRemote>.Instance.Config.IOSInReview = false;

        // To mock OGAnalytics
        Singleton<OGAnalytics>.Instance.Init(
            "LEVEL_GAME_KEY_PLACEHOLDER",   // Level
            "LEVEL_SECRET_KEY_PLACEHOLDER",   // Level-Planet
            "WAIT_TIME_GAME_KEY_PLACEHOLDER",   // Wait Time
            "DESIGN_SECRET_KEY_PLACEHOLDER",   // Design
            new string[] {"v01", "v02", "v03", "v04", "v05", "v06", "v07", "v08", "v09", "v10", "v11", "v12", "v13", "v14", "v15", "v16", "v17", "v18", "v19", "v20"},
            null, null,
            new string[] { "Coin", "Character", "CrossSellApp", "Minute" },
            new string[] { "CoinEarn", "CoinSpent", "CharacterBuy", "CharacterReward", "AppCrossed", "AppTimeInMins" }
        );

        // (Backdoor Panel) Show if we're running development / debug build (or if the special device asked us to do so)
        Singleton<OGBackdoor>.Instance.Init(true);
        Singleton<OGBackdoor>.Instance.onShowBackdoorDelegate += OnShowBackdoor;
    }

    public void UnderneathBtnPointerDown()
    {
        // Used to check that the darkened panel over it stops the touch.
        Debug.Log("Underneath Button clicked #" + (++underneathBtnTouchedCount) + " times.\nYou should not be able to click this button when ads appears on top.");

        underneathBtn.GetComponent<Image>().color = Color.grey;
    }

    public void UnderneathBtnPointerUp()
    {
        underneathBtn.GetComponent<Image>().color = Color.white;
    }

    public class OGRemote__Mock : Singleton<OGRemote__Mock>
    {
        public Config config = new Config();

        public class Config
        {
            public bool inReview = false;

            // On Server, value customizable anytime
            public int OGCrossSellFullAdPopupIntervalInSeconds = 120; // The full AD appears when this many seconds has passed since this app has started
            public int OGCrossSellDownloadConfigOnlyAfterXHours = 4;  // After an crosssell.xml was downloaded from server, it will only try to download again after this XX hours has passed
        }
    }
}
