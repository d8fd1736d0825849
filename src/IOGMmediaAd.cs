using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The banner ad persists across scenes and is only moved on or off screen. The interstitial is
/// destroyed on every scene unload, so it has to be loaded again in each scene. Call LoadBannerAd
/// before ShowBannerAd, because showing an ad that is not fully loaded leaves a white box. With the
/// defaults the banner refreshes every 45 seconds. ShowInterstitialAdIfLongerThan(60) shows at most
/// one interstitial per minute and returns false otherwise.
/// </summary>
public interface IOGMmediaAd
{
	/// <summary>
	/// Set the apId and optionally enable auto refresh banner ad. You can also just do this with the unity editor
	/// </summary>
	/// <param name="iOSBannerApId">iOS bannerApId for both Phone and Tablet</param>
	/// <param name="iOSRectangleApId">iOS rectangleApId for both Phone and Tablet</param>
	/// <param name="iOSInterstitialApId">iOS interstitialApId for both Phone and Tablet</param>
	/// <param name="androidBannerApId">Android bannerApId for both Phone and Tablet</param>
	/// <param name="androidRectangleApId">Android rectangleApId for Phone and Tablet</param>
	/// <param name="androidInterstitialApId">Android interstitialApId for Phone and Tablet</param>
	/// <param name="enableAutoRefresh">By default banner ad is auto refreshed every 45 secs</param>
	/// <param name="autoRefreshRateInSecs">If enableAutoRefresh then this is the rate to refresh the ad</param>
	void Init(string iOSBannerApId, string iOSRectangleApId, string iOSInterstitialApId, string androidBannerApId, string androidRectangleApId, string androidInterstitialApId, bool enableAutoRefresh = true, int autoRefreshRateInSecs = 45);

	/// <summary>
	/// Loads the banner ad. Banner ad lives longer than scene lifecycle because we never destroy it once it's initiated, instead it can be moved on and off the screen when we need it.
	/// We purposely just call MmediaSDK.NativeAPI.LoadAd, and NOT MmediaSDK.NativeAPI.ShowAd here.
	/// Because the ad might not be completely loaded, in which case a white box will be shown on the screen
	/// </summary>
	void LoadBannerAd(MmediaAd.AdLayout adLayout);

	/// <summary>
	/// Shows the banner ad. Shows the banner ad with the info passed in in LoadBannerAd
	/// </summary>
	void ShowBannerAd();

	/// <summary>
	/// Hides the banner ad
	/// </summary>
	void HideBannerAd();

	/// <summary>
	/// We need to call this often, otherwise the ad will be gone from the backend server
	/// </summary>
	/// <param name="intervalInSeconds">Interval in seconds.</param>
	void RefreshBannerAdIfLongerThan(int intervalInSeconds = 0);

	/// <summary>
	/// Loads the interstitial ad. Just calling the plugin method, no need for coroutine because we don't auto show the ad once it's loaded.
	/// Interstitial ad is destroyed each time a scene is unloaded.
	/// </summary>
	void LoadInterstitialAd();

	/// <summary>
	/// Shows the interstitial ad if interval is longer than x, otherwise ignore.
	/// </summary>
	/// <returns>True if interval is longer than the param. False otherwise </returns>
	/// <param name="intervalInSeconds">Interval in seconds.</param>
	bool ShowInterstitialAdIfLongerThan(int intervalInSeconds = 0);

	bool LogEnabled { get; set; }
}
