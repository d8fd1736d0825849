/*
 * Shows how a game drives OGAnalytics: Awake sets up the datastore, stats and remote-config
 * singletons, and OGRoot__Awake passes the keys, dimension values and resource names to Init.
 * Later handlers send sample tuning, endless, progression, resource, once-only and split events.
 */
using UnityEngine;
using System.Collections.Generic;

public class OGAnalyticsSampleScript : MonoBehaviour
{
	/// <summary>
	/// Holds the analytics singleton in a static field, fetched once when the nested class is first
	/// used.
	/// </summary>
	protected static class OG
	{
		public static OGAnalytics Analytics = Singleton<OGAnalytics>.Instance;
	}
	
	/// <summary>
	/// Inside this script this nested class hides any other OGConstant, so these values are the
	/// ones used here.
	/// </summary>
	protected static class OGConstant
	{
		public const string Sku = "samplesku";
		public const string OGServerHostName = "http://analytics-server.example";

		// Analytics
		public static readonly string OGAnalyticsGameKeyIOS = "YOUR_IOS_GAME_KEY";
		public static readonly string OGAnalyticsSecretKeyIOS = "YOUR_IOS_SECRET_KEY";
		public static readonly string OGAnalyticsGameKeyAndroid = "YOUR_ANDROID_GAME_KEY";
		public static readonly string OGAnalyticsSecretKeyAndroid = "YOUR_ANDROID_SECRET_KEY";
		/// <summary>
		/// Must stay ascending for CalculateLevel.
		/// </summary>
		public static readonly int[] OGAnalyticsEndlessLevelIntervals = new int[]{5,10,15,20,25,30,35,40,45,50,100,150,200};		// Expected to be +- 25% of actual full completion rate for endless mode
		/// <summary>
		/// The resource names sent elsewhere, including the "Minute" and "AppTimeInMins" pair
		/// OGAnalytics sends on pause, appear in these two lists.
		/// </summary>
		public static readonly string[] OGAnalyticsResourceCurrencies = new string[]{"Coin", "Character", "CrossSellApp", "Minute"};
		public static readonly string[] OGAnalyticsResourceItemTypes = new string[]{"CoinEarn", "CoinSpent", "CharacterBuy", "CharacterReward", "AppCrossed", "AppTimeInMins"};
		/// <summary>
		/// EndlessProgressEvent rejects a unit over 15 characters.
		/// </summary>
		public static readonly string OGAnalyticsLevelUnit = "Pole";
		/// <summary>
		/// Minute marks at which OnEveryMinute sends a tuning event.
		/// </summary>
		public static readonly List<int> OGAnalyticsTuningIntervalsInMinutes = new List<int>(new int[]{1,3,5,10,15,20,25,30,60,120,180,240,300,600,1200});
	}
	
	/// <summary>
	/// The values v01 to v20 become the allowed dimension 01 values that remote config can later
	/// select.
	/// </summary>
	public void OGRoot__Awake()
	{
		// Analytics Init
		OG.Analytics.Init(
			OGConstant.OGAnalyticsGameKeyIOS, OGConstant.OGAnalyticsSecretKeyIOS, 
			OGConstant.OGAnalyticsGameKeyAndroid, OGConstant.OGAnalyticsSecretKeyAndroid, 
			new string[]{"v01", "v02", "v03", "v04", "v05", "v06", "v07", "v08", "v09", "v10", "v11", "v12", "v13", "v14", "v15", "v16", "v17", "v18", "v19", "v20"}, 
			null, null, 
			OGConstant.OGAnalyticsResourceCurrencies, OGConstant.OGAnalyticsResourceItemTypes);

		// This handler sits beside the one Init registers, so both run every minute.
		Singleton<OGStats>.Instance.onEveryMinuteDelegate += new OGStats.OnEveryMinuteDelegate(OnEveryMinute);
		
	}

	/* ----- OnEveryMinute ----- */
	void OnEveryMinute(int appTimeInMinute)
	{
		// Firing Tuning Event For Statistics
		if (OGConstant.OGAnalyticsTuningIntervalsInMinutes.Contains(appTimeInMinute))
		{
			// Fires only when the reported minute equals a listed mark, giving at most one event
			// per mark.
			OG.Analytics.DesignEvent("AfterMin" + OGUtil.PadZero(appTimeInMinute, 3), "Character", "TotalCharactersBuy", 3);
		}
	}

	/* ----- ResultScreen__OnEnter ----- */
	public void ResultScreen__OnEnter()
	{
		// Endless Event
		OG.Analytics.EndlessProgressEvent(3 , 0, OGConstant.OGAnalyticsLevelUnit, OGConstant.OGAnalyticsEndlessLevelIntervals);
		// Sends Start and Complete for level 1, since score 8 reaches level 2 from highscore level
		// 1.
		OG.Analytics.EndlessProgressEvent(8 , 3, OGConstant.OGAnalyticsLevelUnit, OGConstant.OGAnalyticsEndlessLevelIntervals);
		OG.Analytics.EndlessProgressEvent(4 , 8, OGConstant.OGAnalyticsLevelUnit, OGConstant.OGAnalyticsEndlessLevelIntervals);
		// Climbs from level 2 to level 7, sending Start and Complete for levels 2 through 6.
		OG.Analytics.EndlessProgressEvent(32, 8, OGConstant.OGAnalyticsLevelUnit, OGConstant.OGAnalyticsEndlessLevelIntervals);

		// Progress Event
		OG.Analytics.ProgressEvent(GameAnalyticsSDK.GA_Progression.GAProgressionStatus.GAProgressionStatusStart, "Stage01");
		// The score overload sends the score with the event, while the plain overload sends none.
		OG.Analytics.ProgressEvent(12, GameAnalyticsSDK.GA_Progression.GAProgressionStatus.GAProgressionStatusComplete, "Stage01");
		OG.Analytics.ProgressEvent( 2, GameAnalyticsSDK.GA_Progression.GAProgressionStatus.GAProgressionStatusFail, "Stage01");

		// Resource Event
		OG.Analytics.ResourceEvent(GameAnalyticsSDK.GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource, "Coin", 20, "CoinEarn", "InGame");
	}

	/* ----- ShopScreen__OnBuyCharacter ----- */
	public void ShopScreen__OnBuyCharacter()
	{
		// Design event only once, useful for showing first time user usage stats, e.g. first time user buys character at Shop screen
		Singleton<OGAnalytics>.Instance.DesignEventOnlyOnce("CharacterShop.BuyCharacter.Tiger", "CharacterShop", "BuyCharacter", "Tiger", Singleton<OGStats>.Instance.AppTimeInSeconds);
	}

	/* ----- OGCrossSell__OnFullAdClicked ----- */
	public void OGCrossSell__OnFullAdClicked()
	{
		// Design event for at most X times per user, useful for showing user behaviour after seeing X times Cross-Sell full screen ad popups.
		for (int i = 0; i < 3; i++)
		{
			// On a fresh install these three calls fill split slots one, two and three; after ten
			// slots nothing more is sent.
			Singleton<OGAnalytics>.Instance.DesignEventSplitNTimes("OGCrossSell", "Popup", "Yes", Singleton<OGStats>.Instance.AppTimeInSeconds);
		}
	}

	/// <summary>
	/// Sets up OGDatastore, OGStats and OGRemote, the singletons whose delegates OGAnalytics.Init
	/// subscribes to.
	/// </summary>
	void Awake()
	{
		Singleton<OGDatastore>.Instance.Init();
		
		Singleton<OGStats>.Instance.Init();
		
		Singleton<OGRemote>.Instance.Init(OGConstant.Sku, OGConstant.OGServerHostName);
	}
}
