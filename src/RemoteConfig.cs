using UnityEngine;

/// <summary>
/// Every new instance starts from these defaults. The units differ by field: hours, minutes or
/// seconds, as each name states.
/// </summary>
public class RemoteConfig
{
    public int ConfigVersion;
    /// <summary>
    /// Copied from OGConstant.Sku when the instance is created.
    /// </summary>
    public string Sku = OGConstant.Sku;
    public string ConfigSource = OGRemote.ConfigSourceLocal;
    // determines whether the app should be in review mode.
    public bool InReview
    {
        // Always false. The IOSInReview field below has no effect on this value.
        get { return false; }
    }
    public bool IOSInReview = true;
    public int OGRemoteConfigRefreshRateInHours = 4;
    public string OGAnalyticsABTestVersion = "v01";

    public int OGCrossSellShowFirstFullAdAfterXSeconds = 60;
    public int OGCrossSellFullAdPopupIntervalInSeconds = 120;
    public int OGCrossSellDownloadConfigOnlyAfterXHours = 4;

    public int OGRateUsIncentAlertFirstTimeGapInMinutes = 5;
    public int OGRateUsIncentAlertSubsequentGapInMinutes = 20;
    public int OGRateUsMaxNumOfFeedbackPrompt = 2;
    public int OGRateUsIncentPromptMinimumHighscore = 10;
    public int OGRateUsIncentCoins = 50;

    /// <summary>
    /// A fraction, not a percentage: 0.75f stands for 75 percent.
    /// </summary>
    public float OGRateUsIncentPromptMinimumHighScorePercent = 0.75f;
	// determines the time the banner stays without auto refresh
	public int MMediaSecondsBeforeNextBannerRefresh = 45;

	// determines the interval where banner auto refresh every xx seconds
	public int MMediaBannerAutoRefreshIntervalInSeconds = 45;
	public int OGMMediaShowFirstBannerAfterXSeconds = 0;

	// determines when showing first interstitial after xx
	public int OGMMediaShowFirstInterstitialAfterXSeconds = 180;

	// determines how long before the next interstitial
	public int MMediaSecondsBeforeNextInterstitial = 90;

    public string OGMatAdvertiserIdIOS = "YOUR_MAT_ADVERTISER_ID";
    public string OGMatConversionKeyIOS = "YOUR_MAT_CONVERSION_KEY";

    public string OGMatAdvertiserIdAndroid = "YOUR_MAT_ADVERTISER_ID";
    public string OGMatConversionKeyAndroid = "YOUR_MAT_CONVERSION_KEY";
	
}
