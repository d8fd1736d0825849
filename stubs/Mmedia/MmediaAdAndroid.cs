// Stand-in for the Mmedia ad SDK's Android bridge: the calls that MmediaAd forwards, each done through the
// native helper that it was given, as the real bridge does, on the plugin's Java object.
public interface IMmediaAdNativeHelper
{
	void CreateInstance(string className, string instanceMethod);
	void Call(string methodName, params object[] args);
	void Call(string methodName, string signature, object arg);
	ReturnType Call<ReturnType>(string methodName, params object[] args);
}

public class MmediaAdAndroid
{
	const string PluginClassName = "com.mmedia.unity.MmediaAdPlugin";
	static MmediaAdAndroid s_instance;
	IMmediaAdNativeHelper m_helper;

	public static MmediaAdAndroid Instance()
	{
		if (s_instance == null) s_instance = new MmediaAdAndroid();
		return s_instance;
	}

	public void SetNativeHelper(IMmediaAdNativeHelper helper)
	{
		m_helper = helper;
		m_helper.CreateInstance(PluginClassName, "instance");
	}

	public void Init(string bannerApId, string rectangleApId, string interstitialApId) { m_helper.Call("init", bannerApId, rectangleApId, interstitialApId); }
	public void SetBannerApId(string apId) { m_helper.Call("setBannerApId", apId); }
	public void SetRectangleApId(string apId) { m_helper.Call("setRectangleApId", apId); }
	public void SetInterstitialApId(string apId) { m_helper.Call("setInterstitialApId", apId); }
	public void LoadBannerAd(int adType, int layout, int offsetX, int offsetY, bool hide) { m_helper.Call("loadBannerAd", adType, layout, offsetX, offsetY, hide); }
	public void LoadBannerAd(int adType, int top, int left, bool hide) { m_helper.Call("loadBannerAd", adType, top, left, hide); }
	public void RefreshBannerAd() { m_helper.Call("refreshBannerAd"); }
	public void ShowBannerAd() { m_helper.Call("showBannerAd"); }
	public void HideBannerAd() { m_helper.Call("hideBannerAd"); }
	public void RepositionBannerAd(int layout, int offsetX, int offsetY) { m_helper.Call("repositionBannerAd", layout, offsetX, offsetY); }
	public void DestroyBannerAd() { m_helper.Call("destroyBannerAd"); }
	public void LoadInterstitialAd(bool hide) { m_helper.Call("loadInterstitialAd", hide); }
	public void ShowInterstitialAd() { m_helper.Call("showInterstitialAd"); }
	public string GetDeviceId() { return m_helper.Call<string>("getDeviceId"); }
	/// <summary>An int alone is ambiguous to the Java side, so this one goes by its JNI signature.</summary>
	public void SetSDKLogLevel(int logLevel) { m_helper.Call("setSDKLogLevel", "(I)V", logLevel); }
}
