public interface IOGNativeDeepLink
{
	/// <summary>
	/// Whether the app is installed on the device; both arguments must be given.
	/// </summary>
	bool DetectApp(string iOSDeepLink, string androidPackageName);
	void OpenApp(string iOSDeepLink, string androidPackageName);
}
