// Stand-in for the device side of the Mmedia plugin (its Java object) and the ad network behind it: each
// load or show is answered with the plugin's callback, sent to the "MmediaAdAgent" object on a later frame.
// The person holding the phone can tap the banner while it is shown (TapBanner).
using UnityEngine;

namespace com.mmedia.unity
{
	public class MmediaAdPlugin
	{
		const int AdScreenShownFrames = 60;
		static MmediaAdPlugin s_instance;
		string m_bannerApId, m_rectangleApId, m_interstitialApId;
		bool m_interstitialCached, m_bannerLoaded, m_bannerShown;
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
		public void destroyBannerAd() { m_bannerLoaded = false; Driver.Print("Device", "Mmedia banner destroyed"); }

		void LoadBanner(bool hide)
		{
			if (string.IsNullOrEmpty(m_bannerApId)) { Send("onFailedToReceiveAd", "No banner apId set"); return; }
			Driver.Print("Device", "Mmedia banner loaded" + (hide ? " (hidden)" : ""));
			m_bannerLoaded = true;
			m_bannerShown = !hide;
			Send("onReceiveAd", "");
		}

		public void showBannerAd() { m_bannerShown = true; Driver.Print("Device", "Mmedia banner shown"); Send("onAdShown", ""); }
		public void hideBannerAd() { m_bannerShown = false; Driver.Print("Device", "Mmedia banner hidden"); Send("onAdHidden", ""); }

		/// <summary>The player taps the banner: the ad's screen opens and the app is left; the player comes back a second later.</summary>
		public static void TapBanner()
		{
			if (s_instance == null || !s_instance.m_bannerLoaded || !s_instance.m_bannerShown)
			{
				Driver.Print("Device", "No banner ad is shown to tap");
				return;
			}
			Driver.Print("Device", "Mmedia banner tapped");
			Send("onPresentScreen", "");
			Send("onLeaveApplication", "");
			Driver.UnitySendMessage("MmediaAdAgent", "onDismissScreen", "", AdScreenShownFrames);
		}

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
			Driver.UnitySendMessage("MmediaAdAgent", "onDismissScreenInterstitial", "", AdScreenShownFrames);
		}

		static void Send(string method, string message) { Driver.UnitySendMessage("MmediaAdAgent", method, message); }
	}
}
