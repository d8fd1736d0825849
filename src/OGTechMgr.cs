using GameAnalyticsSDK;
using UnityEngine;

/// <summary>
/// The glue between the game and the OG plugins: starts every plugin with OGConstant's values and the
/// remote config, and holds what the game's screens call on the plugins.
/// </summary>
public class OGTechMgr : Singleton<OGTechMgr>
{
	#region Init

	/// <summary>
	/// Called from GameMgr.Awake. The order matters: the datastore first, since the others keep their
	/// models in it, and the remote config before those that read it.
	/// </summary>
	public void InitPlugins()
	{
		Application.targetFrameRate = OGConstant.GameFps;

		OG.Datastore.LogEnabled = GameMgr.LogEnabled;
		OG.Stats.LogEnabled = GameMgr.LogEnabled;
		OG.Remote.LogEnabled = GameMgr.LogEnabled;
		OG.Analytics.LogEnabled = GameMgr.LogEnabled;
		OG.CrossSell.LogEnabled = GameMgr.LogEnabled;
		OG.RateUs.LogEnabled = GameMgr.LogEnabled;
		OG.MmediaAd.LogEnabled = GameMgr.LogEnabled;
		OG.Mat.LogEnabled = GameMgr.LogEnabled;
		OG.Backdoor.LogEnabled = GameMgr.LogEnabled;

		OG.Datastore.Init();
		GameDb.PatchDb();

		OG.Stats.Init();

		OG.Remote.Init(OGConstant.Sku, OGConstant.OGServerHostName);
		RemoteConfig config = OG.Remote.Config;

		OG.Analytics.Init(
			OGConstant.OGAnalyticsGameKeyIOS, OGConstant.OGAnalyticsSecretKeyIOS,
			OGConstant.OGAnalyticsGameKeyAndroid, OGConstant.OGAnalyticsSecretKeyAndroid,
			OGConstant.OGAnalyticsCustomDimension01, null, null,
			OGConstant.OGAnalyticsResourceCurrencies, OGConstant.OGAnalyticsResourceItemTypes);

		OG.CrossSell.Init(OGConstant.Sku, OGConstant.OGServerHostName, OGCrossSell.EnvironmentLive, config.OGCrossSellDownloadConfigOnlyAfterXHours);

		OG.RateUs.Init(
			OGConstant.Sku, OGConstant.AppleAppId, OGConstant.AndroidPackageName, OGConstant.OGServerHostName,
			config.OGRateUsMaxNumOfFeedbackPrompt,
			OGConstant.AskTitle, OGConstant.AskMessage, OGConstant.ThankTitle, OGConstant.ThankMessage,
			string.Format(OGConstant.AskTitleIncent, config.OGRateUsIncentCoins),
			string.Format(OGConstant.AskMessageIncent, config.OGRateUsIncentCoins),
			string.Format(OGConstant.ThankTitleIncent, config.OGRateUsIncentCoins),
			string.Format(OGConstant.ThankMessageIncent, config.OGRateUsIncentCoins));

		OG.MmediaAd.Init(
			OGConstant.MMediaAdIOSBannerApId, OGConstant.MMediaAdIOSRectangleApId, OGConstant.MMediaAdIOSInterstitialApId,
			OGConstant.MMediaAdAndroidBannerApId, OGConstant.MMediaAdAndroidRectangleApId, OGConstant.MMediaAdAndroidInterstitialApId,
			true, OGConstant.MMediaBannerAutoRefreshIntervalInSeconds);

		OG.Mat.Init();
		OG.Mat.SendAppInstallEvent(OGConstant.BundleId,
			config.OGMatAdvertiserIdIOS, config.OGMatConversionKeyIOS,
			config.OGMatAdvertiserIdAndroid, config.OGMatConversionKeyAndroid);

		OG.Backdoor.Init();
	}

	/// <summary>
	/// A new object made from the Resources prefab of that name, named after it and kept across scenes;
	/// null, with an error logged, when there is no such prefab.
	/// </summary>
	public GameObject InstantiatePrefab(string prefabName)
	{
		GameObject prefab = Resources.Load(prefabName) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("[OGTechMgr] InstantiatePrefab() :: Prefab [ " + prefabName + " ] not found in Resources.");
			return null;
		}

		GameObject instance = Instantiate(prefab);
		instance.name = prefabName;
		DontDestroyOnLoad(instance);
		return instance;
	}

	#endregion

	#region Scenes

	public void HomeScene_OnEnable()
	{
		OG.CrossSell.ShowFullAdIfLongerThan(OG.Remote.Config.OGCrossSellFullAdPopupIntervalInSeconds);
		OG.MmediaAd.ShowBannerAd();
	}

	public void LevelScene_OnEnable()
	{
		OG.MmediaAd.HideBannerAd();
	}

	/// <summary>
	/// The about popup is where the backdoor knob shows, in a development build only.
	/// </summary>
	public void OGBackdoor_SettingScene_OnEnable()
	{
		if (Debug.isDebugBuild)
		{
			OG.Backdoor.ShowKnob();
		}
	}

	public void OGBackdoor_SettingScene_OnDisable()
	{
		if (Debug.isDebugBuild)
		{
			OG.Backdoor.HideKnob();
		}
	}

	#endregion

	#region Analytics

	public void OGAnalytics_CharShop_AfterBuyingCharacter(int price, int index)
	{
		string characterName = OGConstant.CharacterNames[index];
		OG.Analytics.ResourceEvent(GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource, "Character", 1, "CharacterBuy", characterName);
		OG.Analytics.DesignEventOnlyOnce("CharacterShop.BuyCharacter." + characterName, "CharacterShop", "BuyCharacter", characterName, OG.Stats.AppTimeInSeconds);
	}

	public void OGAnalytics_OnCoinSpent(int amount, string itemId)
	{
		OG.Analytics.ResourceEvent(GA_Resource.GAResourceFlowType.GAResourceFlowTypeSink, "Coin", amount, "CoinSpent", itemId);
	}

	#endregion
}
