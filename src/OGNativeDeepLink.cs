/*
 * Checks whether another app is installed and launches it by passing its Android package name to a
 * Java helper object created in Awake, so calls must come after Awake. Both methods refuse a null
 * in either argument, although only the package name reaches Java. In the editor, DetectApp
 * reports false and OpenApp only logs.
 */
using UnityEngine;

public class OGNativeDeepLink : Singleton<OGNativeDeepLink>, IOGNativeDeepLink
{
    #region Declarations
    private static AndroidJavaObject jo;
    #endregion

    #region MonoBehavior Cycles
    void Awake()
    {
        if (Application.isEditor)
            return;
        jo = new AndroidJavaObject("com.rentelor.DeepLink");
    }
    #endregion MonoBehavior Cycles

    #region OGNativeDeepLinkInterface
    public bool DetectApp(string iOSDeepLink, string androidPackageName)
    {
        // Left false in the editor, so editor callers always see the app as not installed.
        bool detected = false;

        if (Application.isEditor)
        {
        }
        else
        {
            if (iOSDeepLink == null || androidPackageName == null)
            {
                Debug.Log("[ OGDeepLink ] DetectApp() :: Unable to detect game. iOSDeepLink or androidPackageName is null.");
                return false;
            }

            // The answer comes straight from the helper's DetectGame.
            detected = jo.Call<bool>("DetectGame", androidPackageName);
        }
        return detected;
    }

    public void OpenApp(string iOSDeepLink, string androidPackageName)
    {
        if (Application.isEditor)
        {
            Debug.Log("In OGDeepLink.OpenGame() :: Unable to open game in Unity Editor. Returning False.");
        }
        else
        {
            if (iOSDeepLink == null || androidPackageName == null)
            {
                Debug.Log("[ OGDeepLink ] OpenGame() :: Unable to open game. iOSDeepLink or androidPackageName is null.");
                return;
            }
            jo.Call("OpenGame", androidPackageName);
        }
    }
    #endregion

    #region Player Interface
    public void _DetectAppInstall()
    {
        // The Yes or No result is sent as a status line to the backdoor panel through OGUtil.
        var detected = Singleton<OGNativeDeepLink>.Instance.DetectApp("tough2sd", "com.rentelor.noone");
        var statusLog = string.Format("Tough2 installed: [ {0} ]", detected ? "Yes" : "No");

        OGUtil.SendStatusToBackdoor(statusLog);
    }

    public void _OpenApp()
    {
        Singleton<OGNativeDeepLink>.Instance.OpenApp("tough2sd", "com.rentelor.noone");
    }
    #endregion
}
