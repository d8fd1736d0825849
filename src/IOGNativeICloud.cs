/// <summary>
/// Declares excluding one file path from iCloud backup; the call returns a bool.
/// </summary>
public interface IOGNativeICloud
{
	bool ExcludeFilePathFromICloudBackup(string filePath);
}
