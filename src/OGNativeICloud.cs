/*
 * ExcludeFilePathFromICloudBackup returns false everywhere, in the editor and on device, without
 * touching the file.
 */
using UnityEngine;

public class OGNativeICloud : Singleton<OGNativeICloud>, IOGNativeICloud
{
    #region OGNativeICloudInterface
    public bool ExcludeFilePathFromICloudBackup(string filePath)
    {
        if (Application.isEditor)
        {
        }
        else
        {
            // For IOS only
        }
        return false;
    }
    #endregion
}
