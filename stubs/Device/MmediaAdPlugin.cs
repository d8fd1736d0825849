// Stand-in for the device side of the Mmedia plugin (its Java object) and the ad network behind it: each
// load or show is answered with the plugin's callback, sent to the "MmediaAdAgent" object on a later frame.
using UnityEngine;

namespace com.mmedia.unity
{
	public class MmediaAdPlugin
	{
		const int InterstitialShownFrames = 60;
		static MmediaAdPlugin s_instance;
		string m_bannerApId, m_rectangleApId, m_interstitialApId;
		bool m_interstitialCached;
		int m_logLevel;

		public static MmediaAdPlugin instance()
		{
			if (s_instance == null) s_instance = new MmediaAdPlugin();
			return s_instance;
		}

		public void init(string bannerApId, string rectangleApId, string interstitialApId)
		{
			m_bannerApId = bannerApId;
			m_rectangleApId = rectangleApId;
			m_interstitialApId = interstitialApId;
		}

		public void setBannerApId(string apId) { m_bannerApId = apId; }
		public void setRectangleApId(string apId) { m_rectangleApId = apId; }
		public void setInterstitialApId(string apId) { m_interstitialApId = apId; }
		public void setSDKLogLevel(int logLevel) { m_logLevel = logLevel; }
		public string getDeviceId() { return "mmedia-device-0001"; }

		public void loadBannerAd(int adType, int layout, int offsetX, int offsetY, bool hide) { LoadBanner(hide); }
		public void loadBannerAd(int adType, int top, int left, bool hide) { LoadBanner(hide); }
		public void refreshBannerAd() { LoadBanner(true); }
		public void repositionBannerAd(int layout, int offsetX, int offsetY) { }
		public void destroyBannerAd() { Driver.Print("Device", "Mmedia banner destroyed"); }

		void LoadBanner(bool hide)
		{
			if (string.IsNullOrEmpty(m_bannerApId)) { Send("onFailedToReceiveAd", "No banner apId set"); return; }
			Driver.Print("Device", "Mmedia banner loaded" + (hide ? " (hidden)" : ""));
			Send("onReceiveAd", "");
		}

		public void showBannerAd() { Driver.Print("Device", "Mmedia banner shown"); Send("onAdShown", ""); }
		public void hideBannerAd() { Driver.Print("Device", "Mmedia banner hidden"); Send("onAdHidden", ""); }

		public void loadInterstitialAd(bool hide)
		{
			if (m_interstitialCached) Send("onFailedToReceiveAdInterstitial", "Interstitial ad already cached");
			else if (string.IsNullOrEmpty(m_interstitialApId)) Send("onFailedToReceiveAdInterstitial", "No interstitial apId set");
			else { m_interstitialCached = true; Send("onReceiveAdInterstitial", ""); }
		}

		/// <summary>The full-page ad is presented, then dismissed a second later.</summary>
		public void showInterstitialAd()
		{
			m_interstitialCached = false;
			Driver.Print("Device", "Mmedia interstitial shown");
			Send("onPresentScreenInterstitial", "");
			Driver.UnitySendMessage("MmediaAdAgent", "onDismissScreenInterstitial", "", InterstitialShownFrames);
		}

		static void Send(string method, string message) { Driver.UnitySendMessage("MmediaAdAgent", method, message); }
	}
}
