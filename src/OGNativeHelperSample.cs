/*
 * Button handlers for a sample scene that forward each press to the app store, deep link, share,
 * alert and keyboard singletons, taking every argument from OGConstant. Awake subscribes to the
 * store-close delegate, so OnInAppAppStoreClosed logs after the player returns from a store opened
 * by either store button. The alert and keyboard callbacks only log what they receive.
 */
using UnityEngine;

public class OGNativeHelperSample : MonoBehaviour
{
    #region Constants and Declarations
    protected static class OGConstant
    {
        // Info:
        public const string Sku = "noone";
        public const string BundleId = "com.rentelor.noone";
        public const string AndroidPackageName = "com.rentelor.noone";
        public const string AppleAppId = "YOUR_APPLE_APP_ID";
        public const string AppDisplayName = "Tough 2";
        public const string AppstoreAppName = "Toughest Game Ever 2";
        public const string AppVersion = "1.0";
        public const int BuildNumber = 1;

        // Common
        // Prompt text for social sharing
        public const string SocialShareMsg = "Think you can do better? Download Toughest Game Ever 2! #Games";
        public const string SocialShareLink = "https://link.example/share";

        // Deeplinks
        public static readonly string DeepLinkScheme = "tough2sd";
    }

    public GameObject detectAppButton;
    #endregion


    #region MonoBehavior Cycles
    void Awake()
    {
        OGRoot_Awake();
    }
    #endregion

    public void OGRoot_Awake()
    {
        // Uses +=, so a second call adds a second subscription and the close log then prints
        // twice.
        Singleton<OGNativeAppStore>.Instance.onAppStoreCloseDelegate += OnInAppAppStoreClosed;
    }

    #region Player Interface
    public void OpenInAppAppStoreButtonClicked()
    {
        Singleton<OGNativeAppStore>.Instance.OpenInAppAppStore(OGConstant.AppleAppId, OGConstant.AndroidPackageName);
    }

    public void OpenDeviceAppStoreButtonClicked()
    {
        Singleton<OGNativeAppStore>.Instance.OpenDeviceAppStore(OGConstant.AppleAppId, OGConstant.AndroidPackageName);
    }
    #endregion

    #region Callbacks
    void OnInAppAppStoreClosed()
    {
        Debug.Log("In OGNativeAppStoreSample.OnInAppAppStoreClosed() called received");
    }
    #endregion Callbacks

    #region DeepLink
    public void DetectAppButtonClicked()
    {
        // DeepLinkScheme only has to be non-null here; detection itself uses the package name.
        bool detected = Singleton<OGNativeDeepLink>.Instance.DetectApp(OGConstant.DeepLinkScheme, OGConstant.AndroidPackageName);
        // Needs detectAppButton linked in the editor with a Text among its children, or this line
        // throws.
        detectAppButton.GetComponentInChildren<UnityEngine.UI.Text>().text = string.Format("Game Detected: [ {0} ]", detected ? "Yes" : "No");
    }

    public void OpenAppButtonClicked()
    {
        Singleton<OGNativeDeepLink>.Instance.OpenApp(OGConstant.DeepLinkScheme, OGConstant.AndroidPackageName);
    }
    #endregion

    #region Native share
    public void TakeScreenshotButtonClicked()
    {
        Debug.Log("1: TakeScreenshot clicked");
        Singleton<OGNativeShare>.Instance.TakeScreenshot();
    }

    public void ShareButtonClicked()
    {
        Debug.Log("2: Share clicked");
        // A screenshot is taken first only when none exists at the share path, so pressing this
        // before TakeScreenshot still shares an image.
        Singleton<OGNativeShare>.Instance.ShareWithLastScreenshot(OGConstant.SocialShareMsg, OGConstant.SocialShareLink);
    }

    public void TakeScreenshotAndShareButtonClicked()
    {
        Debug.Log("Take Screenshot And Share clicked");
        // Captures a fresh screenshot, replacing the last one, then shares that file.
        Singleton<OGNativeShare>.Instance.TakeScreenshotAndShare(OGConstant.SocialShareMsg, OGConstant.SocialShareLink);
    }
    #endregion

    #region Native Alert
    public void ShowAlertButtonClicked()
    {
        // buttonIndex arrives parsed from the Java message, about 0.2 seconds after dismissal; a
        // non-numeric message means no callback.
        Singleton<OGNativeAlert>.Instance.ShowAlert("Title", "This is a sample message ★", "No, thanks", "★Let's do it!★", OnAlertDismissed);
    }

    void OnAlertDismissed(int buttonIndex)
    {
        Debug.LogFormat("\n" +
            "OGNativeHelperSample :: OnAlertDismissed callback received\n" +
            "buttonIndex={0}\n\n",
            buttonIndex);
    }
    #endregion

    #region Native Keyboard
    public void ShowKeyboardButtonClicked()
    {
        // In the editor no keyboard opens, so OnKeyboardDone never runs; on a device it runs once,
        // from OGNativeKeyboard.Update, when the keyboard reports done.
        Singleton<OGNativeKeyboard>.Instance.OpenKeyboard("Prefilled Text", OnKeyboardDone);
    }

    void OnKeyboardDone(string text)
    {
        Debug.LogFormat("\n" +
            "OGNativeHelperSample :: OnKeyboardDone callback received\n" +
            "Text=[{0}]\n\n",
            text);
    }
    #endregion
}
