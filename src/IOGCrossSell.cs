using UnityEngine;

/// <summary>
/// The pop-up reports back through four delegates: pop-up shown, cross button, tick button and app
/// installed.
/// </summary>
public interface IOGCrossSell
{
	bool LogEnabled { get; set; }

	/// <summary>
	/// Call this method at the time when you want to initialize.
	/// If the remote config file or the image files is not available locally, we'll download it in the background.
	/// </summary>
	/// <param name="sku">Sku of the game</param>
	/// <param name="serverHost">The host of the server.</param>
	/// <param name="environment">'test' or 'staging' for testing or 'live' for product environment</param>
	/// <param name="downloadConfigOnlyAfterXHours">Only download config if it has not been downloaded for x hours.</param>
	void Init(string sku, string serverHost, string environment, int downloadConfigOnlyAfterXHours, bool isPortrait = true);
	/// <summary>
	/// Shows the ad at the time when you want to show. For example right after user finishes a level.
	/// If (x) button is pressed, we will save the crossSell(normally six) game configs data to local preferences file for the incentized rateUs.
	/// And then show a toast.
	///
	/// There's no need to check connectivity because we do that before we show the pop up ads
	/// </summary>
	/// <returns><c>true</c>, if interval is longer than secondsAfterPreviousShow, <c>false</c> otherwise.</returns>
	/// <param name="secondsAfterPreviousShow">Will only show up to 1 time for each period of this value. e.g. 1 * 60 means only 1 ad for every min.</param>
	bool ShowFullAdIfLongerThan(int secondsAfterPreviousShow);
	/// <summary>
	/// Each callback is a settable property. Assigning with = replaces the current handler, while
	/// += combines with it.
	/// </summary>
	OGCrossSell.OnAdPopupDelegate onAdPopupDelegate { get; set; }
	OGCrossSell.OnCrossButtonClickedDelegate onCrossButtonClickedDelegate { get; set; }
	OGCrossSell.OnTickButtonClickedDelegate onTickButtonClickedDelegate { get; set; }
	OGCrossSell.OnAppInstalledDelegate onAppInstalledDelegate { get; set; }
}
