using System.Collections;
using UnityEngine;

/// <summary>
/// Android alert bridge; in the editor every call is a no-op and no dismissal callback ever fires.
/// </summary>
public class OGNativeAlert : Singleton<OGNativeAlert>, IOGNativeAlert
{
    #region Declarations
    public delegate void OnAlertDismissedDelegate(int buttonIndex);

    /// <summary>
    /// Holds one pending callback; a second alert shown before dismissal replaces the first
    /// callback.
    /// </summary>
    private OnAlertDismissedDelegate onAlertDismissedDelegate { get; set; }

    private static AndroidJavaObject jo;
    #endregion

    #region MonoBehavior Cycles
    private void Awake()
    {
        if (Application.isEditor)
            return;
        // The Java object exists only on device; calls in the editor are guarded so this stays
        // null there.
        jo = new AndroidJavaObject("com.rentelor.Alert");
    }
    #endregion MonoBehavior Cycles

    #region OGAlertInterface
    public void ShowAlert(string title, string msg, string otherButtonTitle, OnAlertDismissedDelegate onAlertDismissedDelegate = null)
    {
        if (Application.isEditor)
        {
        }
        else
        {
            this.onAlertDismissedDelegate = onAlertDismissedDelegate;
            jo.Call("CreateAlert", title, msg, otherButtonTitle);
        }
    }

    public void ShowAlert(string title, string msg, string cancelButtonTitle, string otherButtonTitle, OnAlertDismissedDelegate onAlertDismissedDelegate)
    {
        if (Application.isEditor)
        {
        }
        else
        {
            this.onAlertDismissedDelegate = onAlertDismissedDelegate;
            jo.Call("CreateAlert", title, msg, cancelButtonTitle, otherButtonTitle);
        }
    }
    #endregion

    #region Callbacks
    /// <summary>
    /// Called from the native side with the button index as text; a non-numeric value is dropped
    /// and the callback never runs.
    /// </summary>
    public void OnAlertDismissed(string buttonStr)
    {
        int buttonIndex;
        if (int.TryParse(buttonStr, out buttonIndex))
            StartCoroutine(PerformAlertDismissedCallBack(buttonIndex));
    }

    // A callback on Unity main thread will ensure Unity functions will work properly
    private IEnumerator PerformAlertDismissedCallBack(int buttonIndex)
    {
        // The callback is taken and cleared before the wait, so a repeated dismissal message does
        // nothing, and one that the callback sets for a new alert is kept.
        OnAlertDismissedDelegate callback = onAlertDismissedDelegate;
        onAlertDismissedDelegate = null;
        if (callback != null)
        {
            // On some devices, alert dismiss callback comes before even it finishes closing,
            // wait some time to callback would be a simple solution
            yield return new WaitForSeconds(0.2f);
            callback(buttonIndex);
        }
        yield return null;
    }
    #endregion

    #region Player Interface
    public void _ShowAlert()
    {
        ShowAlert("Title", "This is a sample message ★", "No, thanks", "★Let's do it!★", _BackdoorSample_OnAlertDismissed);
    }
    #endregion

    #region Callbacks
    void _BackdoorSample_OnAlertDismissed(int buttonIndex)
    {
        Debug.LogFormat("<<<<< [CALLBACK] OnAlertDismissed callback received\n" +
            "buttonIndex={0}\n\n",
            buttonIndex);
    }
    #endregion
}
