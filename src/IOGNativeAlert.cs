/*
 * Declares native alerts that show a title, a message, buttons and a dismissal delegate.
 */
using System;
using UnityEngine;

public interface IOGNativeAlert
{
	void ShowAlert(String title, String msg, String otherButtonTitle, OGNativeAlert.OnAlertDismissedDelegate onAlertDismissedDelegate = null);
	/// <summary>
	/// This overload adds a cancel button, and its delegate has no default.
	/// </summary>
	void ShowAlert(String title, String msg, String cancelButtonTitle, String otherButtonTitle, OGNativeAlert.OnAlertDismissedDelegate onAlertDismissedDelegate);
}
