public interface IOGNativeShare
{
	void TakeScreenshot();
	/// <summary>
	/// Shares the last screenshot, taking one first if there is none.
	/// </summary>
	void ShareWithLastScreenshot(string msg, string link);
	void TakeScreenshotAndShare(string msg, string link);
	/// <summary>
	/// A missing image file or a null message stops the share.
	/// </summary>
	void ShareCustomImage(string msg, string link, string imageFilePath);
}
