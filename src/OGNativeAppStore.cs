/*
 * Opens the Android store page for a package, either through a market URI handed to
 * Application.OpenURL or through a Java helper object, and tells the game when the player comes
 * back through onAppStoreCloseDelegate. Both open methods set isAppStoreOpened; OnAppStoreClose,
 * reached when the app resumes, runs the delegate only while that flag is set and clears it first,
 * so each open gives at most one close notification. In the editor nothing opens and the Java
 * object is never created.
 */
using UnityEngine;

public class OGNativeAppStore : Singleton<OGNativeAppStore>, IOGNativeAppStore
{
    #region Declarations
    public delegate void OnAppStoreCloseDelegate();
    public OnAppStoreCloseDelegate onAppStoreCloseDelegate;

    /// <summary>
    /// Cleared by OnAppStoreClose, so resumes that did not follow an open never reach the delegate.
    /// </summary>
    private bool isAppStoreOpened;

    /// <summary>
    /// Created in Awake only off the editor; OpenInAppAppStore calls it, so it must run after
    /// Awake.
    /// </summary>
    private static AndroidJavaObject jo;
    #endregion

    #region MonoBehavior Cycles
    private void Awake()
    {
        if (Application.isEditor)
            return;
        jo = new AndroidJavaObject("com.rentelor.InAppAppStore");
    }
    #endregion MonoBehavior Cycles

    #region OGNativeAppStoreInterface
    public void OpenDeviceAppStore(string appleAppId, string androidPackageName)
    {
        if (Application.isEditor)
            return;
        isAppStoreOpened = true;
        Application.OpenURL(string.Format("market://details?id={0}", androidPackageName));
    }


    public void OpenInAppAppStore(string appleAppId, string androidPackageName)
    {
        if (Application.isEditor)
            return;
        isAppStoreOpened = true;
        jo.Call("OpenInAppStore", androidPackageName);
    }
    #endregion

    #region Callbacks
    /// <summary>
    /// message is not read; OnApplicationPause passes null.
    /// </summary>
    public void OnAppStoreClose(string message)
    {
        if (isAppStoreOpened)
        {
            Debug.Log("<<<<< [CALLBACK] OGNativeAppStore.OnInAppAppStoreClosed() called received");
            isAppStoreOpened = false;
            if (onAppStoreCloseDelegate != null)
            {
                onAppStoreCloseDelegate();
            }
        }
    }
    #endregion

    #region Player Interface
    public void _OpenInAppAppStore()
    {
        Singleton<OGNativeAppStore>.Instance.OpenInAppAppStore("YOUR_APPLE_APP_ID", "com.rentelor.noone");
    }
    public void _OpenDeviceAppStore()
    {
        Singleton<OGNativeAppStore>.Instance.OpenDeviceAppStore("YOUR_APPLE_APP_ID", "com.rentelor.noone");
    }
    #endregion

    #region MonoBehavior Cycles
    void OnApplicationPause(bool pauseStatus)
    {
        if (Application.isEditor)
            return;
        // pauseStatus false means the app is resuming, which is taken as the store having closed.
        if (!pauseStatus)
            OnAppStoreClose(null);
    }
    #endregion MonoBehavior Cycles
}
