using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Screenshot capture and Android sharing; every screenshot is written to the same single file,
/// which is overwritten each time.
/// </summary>
public class OGNativeShare : Singleton<OGNativeShare>, IOGNativeShare
{
    #region Declarations
    private static AndroidJavaObject jo;
    /// <summary>
    /// Shared by the take and share paths, so "last screenshot" means the last file written here.
    /// Read on use, since Unity refuses the data path in a component's field initializer.
    /// </summary>
    private string screenshotFilePath { get { return Application.persistentDataPath + "/Screenshot.png"; } }
    #endregion

    #region MonoBehavior Cycles
    private void Awake()
    {
        if (Application.isEditor)
            return;
        jo = new AndroidJavaObject("com.rentelor.NativeShare");
    }
#endregion MonoBehavior Cycles

    #region OGNativeShareInterface
    public void TakeScreenshot()
    {
        StartCoroutine(TakeScreenshotCoroutine());
    }

    public void ShareWithLastScreenshot(string msg, string link)
    {
        StartCoroutine(ShareWithLastScreenshotCoroutine(msg, link));
    }

    public void TakeScreenshotAndShare(string msg, string link)
    {
        StartCoroutine(TakeScreenshotAndShareCoroutine(msg, link));
    }

    public void ShareCustomImage(string msg, string link, string imageFilePath)
    {
        // The check happens before any coroutine is started, so a missing file or null message
        // stops the share right away.
        if (!File.Exists(imageFilePath))
        {
            Debug.LogError("Image file not found: " + imageFilePath + ", Share Terminated");
            return;
        }
        if (msg == null)
        {
            Debug.LogError("No message found,  Share Terminated");
            return;
        }
        StartCoroutine(ShareCustomImageCoroutine(msg, link, imageFilePath));
    }
    #endregion

    #region Coroutines
    private IEnumerator TakeScreenshotCoroutine()
    {
        // ReadPixels must run after the frame has rendered, or it captures an incomplete screen.
        yield return new WaitForEndOfFrame();
        TakeScreenshotImplement();
    }

    private IEnumerator ShareWithLastScreenshotCoroutine(string msg, string link)
    {
        yield return new WaitForEndOfFrame();
        // Takes a fresh capture only if no earlier screenshot exists; otherwise it reuses the
        // older file.
        if (!File.Exists(screenshotFilePath))
        {
            TakeScreenshotImplement();
        }
        ShareCustomImage(msg, link, screenshotFilePath);
    }

    private IEnumerator TakeScreenshotAndShareCoroutine(string msg, string link)
    {
        yield return new WaitForEndOfFrame();
        // Capture and share happen in the same end-of-frame step, so the file exists when
        // ShareCustomImage checks it.
        TakeScreenshotImplement();
        ShareCustomImage(msg, link, screenshotFilePath);
    }

    /// <summary>
    /// Shares the custom image -- Up to you to handle the image file:
    /// - Take the screenshot AFTER all UIs are rendered in the current frame to Application.persistentDataPath, use WaitForEndOfFrame() to achiave this:
    /// 	- You may take a screenshot of the whole screen and save it to the storage, or you may also save an individual
    /// 	FBO before Application.persistentDataPath, but make sure all UIs are rendered before taking the screenshot.
    /// </summary>

    private IEnumerator ShareCustomImageCoroutine(string msg, string link, string imageFilePath)
    {
        yield return new WaitForEndOfFrame();
        ShareCustomImageImplement(msg, link, imageFilePath);
    }
    #endregion

    #region Implements
    void TakeScreenshotImplement()
    {
        // The screen has now been rendered, so go ahead and capture it.
        Texture2D image = new Texture2D(Screen.width, Screen.height);

        // Read screen contents into the texture
        image.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        // Apply is needed before encoding so the read pixels are committed into the texture.
        image.Apply();

        // Encode texture into PNG
        byte[] bytes = image.EncodeToPNG();
        // The texture is no longer needed once encoded; destroying it releases the screen-sized
        // allocation.
        UnityEngine.Object.Destroy(image); // IMPORTANT to prevent memory leak

        // Write the returned byte array to a file in the project folder
        File.WriteAllBytes(screenshotFilePath, bytes);
        Debug.Log("capture screenshot at path: " + screenshotFilePath);
    }

    void ShareCustomImageImplement(string msg, string link, string imageFilePath)
    {
        if (!Application.isEditor)
        {
            // Message and link are sent as one string separated by a newline; a null link just
            // leaves the line empty.
            string msgAndLink = msg + "\n" + link;
            jo.Call("shareMsgAndPhoto", msgAndLink, imageFilePath);
        }
    }
    #endregion
    #region Player Interface
    public void _TakeScreenshot()
    {
        TakeScreenshot();
        // Runs as soon as the capture is scheduled, before it actually happens at end of frame.
        OGUtil.SendStatusToBackdoor("Screenshot Taken");
    }

    public void _Share()
    {
        ShareWithLastScreenshot("Think you can do better? Download Toughest Game Ever 2! #Games", "https://link.example/share");
        OGUtil.SendStatusToBackdoor("Shared");
    }

    public void _TakeScreenshotAndShare()
    {
        TakeScreenshotAndShare("Think you can do better? Download Toughest Game Ever 2! #Games", "https://link.example/share");
        OGUtil.SendStatusToBackdoor("Screenshot Taken and Shared");
    }
    #endregion
}
