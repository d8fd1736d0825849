/*
 * Shows how a game wires in the rate-us prompt singleton. Awake initialises the datastore, stats,
 * remote-config and analytics singletons and registers a backdoor menu. OGRoot__Awake passes store
 * identifiers and dialog texts to OGRateUs and subscribes to its callbacks. Tuning values come
 * from the nested mock config singleton, whose coin count is both formatted into the incentive
 * texts and paid out later. When the alert closes, the handler reports analytics and, for an
 * accepted incentive offer, credits coins to the datastore.
 */
using UnityEngine;

public class OGRateUsSampleScript : MonoBehaviour {

	/// <summary>
	/// Stands in for a remote-config source: a singleton whose Config fields hold fixed defaults
	/// that this class reads throughout. Changing a value here changes prompt timing, the prompt
	/// limit and the coin reward together.
	/// </summary>
	public class OGRemote__Mock : Singleton<OGRemote__Mock>
	{
		public Config config = new Config();
		public class Config {
			public int OGRateUsIncentAlertFirstTimeGapInMinutes = 5;
			public int OGRateUsIncentAlertSubsequentGapInMinutes = 15;
			public int OGRateUsMaxNumOfFeedbackPrompt = 1;
			/// <summary>
			/// Threshold that ResultScreen__OnEnter compares the highscore against. With the demo
			/// highscore of 30, the test 30 &gt;= 20 holds, so the prompt check runs.
			/// </summary>
			public int OGRateUsSystemPromptMinimumHighscore = 20;
			/// <summary>
			/// This coin count is used twice: it is formatted into all four incentive texts at
			/// init, and it is added to currency when an incentive offer is accepted. Because of
			/// this, the amount shown and the amount paid stay equal.
			/// </summary>
			public int OGRateUsIncentCoins = 20;
		};
	}

	/// <summary>
	/// Fixed demo values that stand in for a real game's result; together they make
	/// ResultScreen__OnEnter pass its gate.
	/// </summary>
	bool isNewHighscore = true;
	int highscore = 30;

    static class OGConstant
    {
        // ------------------ Replace these constants according to the app -----------------------
        public const string Sku = "samplesku";
        public const string OGServerHostName = "http://config-server.example";
        public const string AppleAppId = "YOUR_APPLE_APP_ID"; // Note: change to yours
        public const string AndroidPackageName = "com.example.sampleapp";
        // ---------------------------------------------------------------------------------------

        public static readonly string AskTitle = "Love This Game?";
        public static readonly string AskMessage = "Rate us 5★, please?  :)";
        public static readonly string ThankTitle = "Greatly Appreciated!";
        public static readonly string ThankMessage = "Thank you for your kind rating!";

        public static readonly string AskTitleIncent = "One Time Offer";
        /// <summary>
        /// The {0} placeholder is filled by string.Format in OGRoot__Awake. Texts without a
        /// placeholder simply ignore the extra argument.
        /// </summary>
        public static readonly string AskMessageIncent = "Rate Us 5★ and get {0} FREE coins instantly!\n\nOffer limited to this prompt only";
        public static readonly string ThankTitleIncent = "{0} Free Coins";
        public static readonly string ThankMessageIncent = "Thank you for your kind rating! We have added {0} free coins for you.";
    }


	/// <summary>
	/// Logging is turned on before Init so that Init's own messages are printed. The incentive
	/// texts are formatted once here, so the strings handed to Init carry the coin count as it was
	/// at this moment.
	/// </summary>
	public void OGRoot__Awake()
	{

		Singleton<OGRateUs>.Instance.LogEnabled = true;
		Singleton<OGRateUs>.Instance.Init (
			OGConstant.Sku, 
			OGConstant.AppleAppId, 
			OGConstant.AndroidPackageName, 
			OGConstant.OGServerHostName,
			Singleton<OGRateUsSampleScript.OGRemote__Mock>.Instance.config.OGRateUsMaxNumOfFeedbackPrompt,
			// ask
			OGConstant.AskTitle, 
			OGConstant.AskMessage, 
			OGConstant.ThankTitle, 
			OGConstant.ThankMessage,
			// ask incent
			string.Format (OGConstant.AskTitleIncent, Singleton<OGRateUsSampleScript.OGRemote__Mock>.Instance.config.OGRateUsIncentCoins),
			string.Format (OGConstant.AskMessageIncent, Singleton<OGRateUsSampleScript.OGRemote__Mock>.Instance.config.OGRateUsIncentCoins), 
			string.Format (OGConstant.ThankTitleIncent, Singleton<OGRateUsSampleScript.OGRemote__Mock>.Instance.config.OGRateUsIncentCoins), 
			string.Format(OGConstant.ThankMessageIncent, Singleton<OGRateUsSampleScript.OGRemote__Mock>.Instance.config.OGRateUsIncentCoins)
		);
		// callback
		Singleton<OGRateUs>.Instance.onRateUsAlertClosedDelegate += OnRateUsAlertClosed;
		Singleton<OGRateUs>.Instance.onRateUsAlertShownDelegate += OnRateUsTutorialShown;
		Singleton<OGRateUs>.Instance.onRateUsTutorialClosedDelegate += OnRateUsTutorialClosed;
	}

	void OnRateUsTutorialShown()
	{
		if (Singleton<OGRateUs>.Instance.LogEnabled) {
			Debug.Log ("<<<<< [CALLBACK] OnRateUsTutorialShown called - Shown");
		}
	}

	void OnRateUsTutorialClosed()
	{
		if (Singleton<OGRateUs>.Instance.LogEnabled) {
			Debug.Log ("<<<<< [CALLBACK] OnRateUsTutorialClosed called - Closed");
		}
	}

	/// <summary>
	/// Runs when the rate-us alert closes. isYes and isIncent choose the analytics labels and
	/// decide whether a reward is paid.
	/// </summary>
	void OnRateUsAlertClosed(bool isYes, bool isIncent)
	{
		if (Singleton<OGRateUs>.Instance.LogEnabled) {
			Debug.Log ("<<<<< [CALLBACK] OnRateUsAlertClosed called - isYes=" + isYes + ", isIncent=" + isIncent);
		}

		// analytics
		string yesNo = isYes ? "Yes" : "No";
		string incentOrNon = isIncent ? "Incent" : "NonIncent";
		// Sent on every close, with app time in seconds as the value. For example, a declined
		// incentive offer is reported with subCategory Incent and outcome No.
		Singleton<OGAnalytics>.Instance.DesignEventSplitNTimes (
			category:"OGRateUs",
			subCategory: incentOrNon, 
			outcome: yesNo, 
			eventValue: Singleton<OGStats>.Instance.AppTimeInSeconds);
		if (isYes) {
			// The unique string is passed as the key for the once-only event, for example
			// OGRateUs.Incent.Yes. Incentive and non-incentive accepts therefore use different
			// keys.
			Singleton<OGAnalytics>.Instance.DesignEventOnlyOnce (
				uniqueString:"OGRateUs."+incentOrNon+".Yes",
				category: "OGRateUs", 
				subCategory: incentOrNon, 
				outcome: yesNo, 
				eventValue: Singleton<OGStats>.Instance.AppTimeInSeconds);
		}

		// reward, for a Yes to the incent offer only, added to the player's coins
		int reward = 0;
		// Only the Yes-plus-incentive case pays. With the default config, reward becomes 20 and
		// currency grows by 20. A decline or a non-incentive close leaves currency unchanged.
		if (isYes && isIncent) {
			reward += Singleton<OGRateUsSampleScript.OGRemote__Mock>.Instance.config.OGRateUsIncentCoins;
			Singleton<OGDatastore>.Instance.db.currency += reward;
		}
	}

    /// <summary>
    /// Fills the backdoor menu each time it opens; the hook is registered in Awake. Four buttons
    /// call OGRateUs methods directly. "Show Incent (with conditions)" instead uses the same
    /// conditional call as the result screen.
    /// </summary>
    void OnShowBackdoor()
    {
		Singleton<OGRateUs>.Instance.LogEnabled = true;
        Singleton<OGBackdoor>.Instance.AddTitle("[ OGRateUs ]");
        Singleton<OGBackdoor>.Instance.AddButton("Show Incent", Singleton<OGRateUs>.Instance._ShowIncentRateUs);
        Singleton<OGBackdoor>.Instance.AddButton("Show Incent (with conditions)", _Mock_ShowIncentRateUsWithConditions);
        Singleton<OGBackdoor>.Instance.AddButton("Show Non-Incent", Singleton<OGRateUs>.Instance._ShowNonincentRateUs);
        Singleton<OGBackdoor>.Instance.AddButton("Feedback", Singleton<OGRateUs>.Instance._ShowFeedback);
        Singleton<OGBackdoor>.Instance.AddSpacing();
        Singleton<OGBackdoor>.Instance.AddButton("Reset Data", Singleton<OGRateUs>.Instance._ClearData);
    }

	/// <summary>
	/// Passes the mock's gaps, 5 minutes for the first prompt and 15 for later ones, to the
	/// conditional incentive prompt.
	/// </summary>
	void _Mock_ShowIncentRateUsWithConditions ()
	{
		Singleton<OGRateUs>.Instance.ShowIncentRateUsIfConditions (
			firstTimeGapInMinutes: Singleton<OGRateUsSampleScript.OGRemote__Mock>.Instance.config.OGRateUsIncentAlertFirstTimeGapInMinutes,
			subsequentTimeGapInMinutes: Singleton<OGRateUsSampleScript.OGRemote__Mock>.Instance.config.OGRateUsIncentAlertSubsequentGapInMinutes);
	}

    public void ResultScreen__OnEnter()
    {
		// Needs both a new highscore and a score at or above the threshold. A repeated score, or a
		// score of 19 against a threshold of 20, shows nothing. If the gate passes, OGRateUs
		// applies its own time gaps.
		if (isNewHighscore && highscore >= Singleton<OGRateUsSampleScript.OGRemote__Mock>.Instance.config.OGRateUsSystemPromptMinimumHighscore) {
			Singleton<OGRateUs>.Instance.ShowIncentRateUsIfConditions (
				firstTimeGapInMinutes: Singleton<OGRateUsSampleScript.OGRemote__Mock>.Instance.config.OGRateUsIncentAlertFirstTimeGapInMinutes,
				subsequentTimeGapInMinutes: Singleton<OGRateUsSampleScript.OGRemote__Mock>.Instance.config.OGRateUsIncentAlertSubsequentGapInMinutes);			
		}
    }

    /// <summary>
    /// Button handlers show their alerts directly, with no highscore gate.
    /// </summary>
    public void RateUsButton__OnClicked()
    {
        Singleton<OGRateUs>.Instance.ShowNonincentRateUs();
    }

    public void FeedbackButton__OnClicked()
    {
        Singleton<OGRateUs>.Instance.ShowAlertToFeedback();
    }

    //------ These codes is just to demo OGRateUs -------------------

    void Awake()
    {
        // Singletons are initialised in order: the datastore and stats come first, before remote
        // config and analytics. The alert-closed handler later writes currency to the datastore
        // and reads app time from stats.
        Application.targetFrameRate = 60;

        // datastore
        Singleton<OGDatastore>.Instance.Init();

        // init OGStats
        Singleton<OGStats>.Instance.Init();

        // Init OGRemote
        Singleton<OGRemote>.Instance.Init(OGConstant.Sku, OGConstant.OGServerHostName);
        // Set to false for the demo. The OGRemote Config getter also resets this flag on every
        // read.
        Singleton<OGRemote>.Instance.Config.IOSInReview = false; 

        // Set GA keys
        Singleton<OGAnalytics>.Instance.Init(
		  "YOUR_GA_GAME_KEY",
		  "YOUR_GA_SECRET_KEY",
		  "YOUR_FABRIC_API_KEY",
		  "YOUR_FABRIC_BUILD_SECRET",

            // [Design] delegate dimensions
            new string[] { 
                "v01",
                "v02",
                "v03",
                "v04",
                "v05",
                "v06",
                "v07",
                "v08",
                "v09",
                "v10",
                "v11",
                "v12",
                "v13",
                "v14",
                "v15",
                "v16",
                "v17",
                "v18",
                "v19",
                "v20"
            }, // up to 20 elements 
            null,

            // [Design] split dimensions
            null, // up to 20 elements 

            // [Design] custom quantities
            new string[] { 
			"Coin",
			"Character",
			"CrossSellApp",
			"Minute"
		    }, // must be less than 130 elements

            // [Design] tag names for custom quantities (NOT CODED)
            new string[] { 
			"CoinEarn",
			"CoinSpent",
			"CharacterBuy",
			"CharacterReward",
			"AppCrossed",
			"AppTimeInMins"
		    }// must be the same number of elements as above         
            );

        // Backdoor menu
		Singleton<OGBackdoor>.Instance.onShowBackdoorDelegate += OnShowBackdoor;
    }

    /// <summary>
    /// Clears rate-us state first, then removes the datastore models from disk.
    /// </summary>
    public void ClearDataButtonClicked()
    {
        Singleton<OGRateUs>.Instance._ClearData();
        Singleton<OGDatastore>.Instance.DeleteAllModelsFromDisk();

        Debug.Log("ClearDataButtonClicked :: Data cleared!");
    }
}
