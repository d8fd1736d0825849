/*
 * Wraps the Android ad bridge in a lazily created singleton that forwards banner, interstitial,
 * device-id and log-level requests to MmediaAdAndroid, casting enum arguments to their int values
 * on the way. Creating the singleton also gives MmediaAdAndroid a nested helper, which gets a Java
 * object from a static factory method and calls methods on it through AndroidJavaObject or raw
 * JNI. The shorter LoadBannerAd and RepositionBannerAd overloads pass zero offsets and a false
 * hide flag before delegating. Every public method goes through Instance(), so the helper is
 * always registered before any forwarded call made through this class.
 */
using UnityEngine;

public class MmediaAd
{
	/// <summary>
	/// Runs once, on the first Instance() call, and hands MmediaAdAndroid the helper it will use to
	/// reach the Java side.
	/// </summary>
	private MmediaAd()
	{
        MmediaAdAndroid.Instance().SetNativeHelper(new MmediaAdNativeHelper());
	}

	private static MmediaAd _instance = null;

	public static MmediaAd Instance()
	{
		// Created on first use. Later calls return the same object, so the helper is registered
		// only once.
		if (_instance == null)
		{
			_instance = new MmediaAd();
        }

		return _instance;
	}

	public void Init(string bannerApId, string rectangleApId, string interstitialApId)
	{
        MmediaAdAndroid.Instance().Init(bannerApId, rectangleApId, interstitialApId);
	}

	public void SetBannerApId(string apId)
	{
		MmediaAdAndroid.Instance().SetBannerApId(apId);
    }

	public void SetRectangleApId(string apId)
	{
		MmediaAdAndroid.Instance().SetRectangleApId(apId);
    }

	public void SetInterstitialApId(string apId)
	{
        MmediaAdAndroid.Instance().SetInterstitialApId(apId);
    }

    public void LoadBannerAd(BannerAdType adType, AdLayout layout)
    {
        LoadBannerAd(adType, layout, 0, 0, false);
    }

    public void LoadBannerAd(BannerAdType adType, AdLayout layout, bool hide)
    {
        LoadBannerAd(adType, layout, 0, 0, hide);
    }

	/// <summary>
	/// Enums travel as their declaration index. For example, Universal_Banner_320x50 with
	/// Bottom_Centered sends 1 and 3.
	/// </summary>
	public void LoadBannerAd(BannerAdType adType, AdLayout layout, int offsetX, int offsetY, bool hide)
	{
        MmediaAdAndroid.Instance().LoadBannerAd((int)adType, (int)layout, offsetX, offsetY, hide);
    }

	public void LoadBannerAd(BannerAdType adType, int top, int left)
	{
		LoadBannerAd(adType, top, left, false);
    }

	/// <summary>
	/// Sends top and left as plain ints with no enum cast. It uses the four-argument
	/// MmediaAdAndroid overload instead of the layout-based five-argument one.
	/// </summary>
	public void LoadBannerAd(BannerAdType adType, int top, int left, bool hide)
	{
        MmediaAdAndroid.Instance().LoadBannerAd((int)adType, top, left, hide);
    }

	public void RefreshBannerAd()
	{
        MmediaAdAndroid.Instance().RefreshBannerAd();
    }

	public void ShowBannerAd()
	{
        MmediaAdAndroid.Instance().ShowBannerAd();
    }

	public void HideBannerAd()
	{
        MmediaAdAndroid.Instance().HideBannerAd();
    }

	public void RepositionBannerAd(AdLayout layout)
	{
        RepositionBannerAd(layout, 0, 0);
    }

	public void RepositionBannerAd(AdLayout layout, int offsetX, int offsetY)
	{
        MmediaAdAndroid.Instance().RepositionBannerAd((int)layout, offsetX, offsetY);
    }

	public void DestroyBannerAd()
	{
        MmediaAdAndroid.Instance().DestroyBannerAd();
    }

	public void LoadInterstitialAd()
	{
		LoadInterstitialAd(false);
   }

	public void LoadInterstitialAd(bool hide)
	{
        MmediaAdAndroid.Instance().LoadInterstitialAd(hide);
    }

    public void ShowInterstitialAd()
    {
        MmediaAdAndroid.Instance().ShowInterstitialAd();
    }

	public string GetDeviceId()
	{
		return MmediaAdAndroid.Instance().GetDeviceId();
	}

	public void SetSDKLogLevel(SDKLogLevel logLevel)
	{
        // For example, LOG_LEVEL_VERBOSE is sent as 2 and LOG_LEVEL_NORMAL as 0.
        MmediaAdAndroid.Instance().SetSDKLogLevel((int)logLevel);
    }
		
	/// <summary>
	/// Values are numbered from 0 in declaration order and sent as ints, so reordering or inserting
	/// members changes what the Java side receives.
	/// </summary>
	public enum BannerAdType
	{
		Universal_SmartBanner,
		Universal_Banner_320x50,
		Tablets_IAB_MRect_300x250,
		Tablets_IAB_Banner_468x60,
		Tablets_IAB_LeaderBoard_728x90,
		Tablets_IAB_SkyScraper_120x600
	};
	
	public enum AdLayout
	{
		Top_Centered,
		Top_Left,
		Top_Right,
		Bottom_Centered,
		Bottom_Left,
		Bottom_Right,
		Middle_Centered,
		Middle_Left,
		Middle_Right
	};
	
	public enum SDKLogLevel
	{
		LOG_LEVEL_NORMAL,
		LOG_LEVEL_DEBUG,
		LOG_LEVEL_VERBOSE
    };

    private class MmediaAdNativeHelper : IMmediaAdNativeHelper
    {
        /// <summary>
        /// Stays null until CreateInstance runs. Every Call overload dereferences it directly.
        /// </summary>
        private AndroidJavaObject _plugin;

        public MmediaAdNativeHelper()
        {
            
        }

        /// <summary>
        /// Calls the static method named instanceMethod on the Java class className with no
        /// arguments and keeps the returned object.
        /// </summary>
        public void CreateInstance(string className, string instanceMethod)
        {
            AndroidJavaClass jc = new AndroidJavaClass(className);

            _plugin = jc.CallStatic<AndroidJavaObject>(instanceMethod);
        }

        public void Call(string methodName, params object[] args)
        {
            _plugin.Call(methodName, args);
        }

        /// <summary>
        /// Looks up the method by its explicit JNI signature and invokes it with exactly one
        /// argument through CallObjectMethod. Any returned object is discarded.
        /// </summary>
        public void Call(string methodName, string signature, object arg)
        {
            System.IntPtr methodID = AndroidJNI.GetMethodID(_plugin.GetRawClass(), methodName, signature);
            AndroidJNI.CallObjectMethod(_plugin.GetRawObject(), methodID, AndroidJNIHelper.CreateJNIArgArray(new object[] { arg }));
        }

        /// <summary>
        /// Same as the void overload, but converts the Java return value to ReturnType.
        /// </summary>
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return _plugin.Call<ReturnType>(methodName, args);
        }
    }
}
