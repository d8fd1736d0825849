public interface IOGNativeAppStore
{
	/// <summary>
	/// Opens the app's page in the device store; the close callback fires when the app resumes.
	/// </summary>
	void OpenDeviceAppStore(string appleAppId, string androidPackageName);
	/// <summary>
	/// Opens the app's page in the store inside this app.
	/// </summary>
	void OpenInAppAppStore(string appleAppId, string androidPackageName);
}
