/// <summary>
/// Plugin to communicate with MobileAppTracking
/// </summary>
public interface IOGMat
{
	/// <summary>
	/// Init takes no keys. Advertiser IDs and conversion keys are passed per platform to
	/// SendAppInstallEvent instead.
	/// </summary>
	void Init();

	/// <summary>
	/// Convenience method to send MAT an install event. Basically it just adds additional meta info and make the tracking more accurate
	/// </summary>
	void SendAppInstallEvent(string bundleId, string iosAdvertiserId, string iosConversionKey, string androidAdvertiserId, string androidConversionKey);
	bool LogEnabled { get; set; }
}
