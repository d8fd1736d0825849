// Stand-ins for the device side of the app's Android plugin (the Java classes com.rentelor.*), reached
// through the engine stand-in's AndroidJavaObject: the native alert, the in-app store page, the apps
// installed on the device and the share sheet. The device itself is not rebuilt; each prints what it shows.
using System.Collections.Generic;
using UnityEngine;

namespace com.rentelor
{
	public class Alert
	{
		static bool s_open;

		public void CreateAlert(string title, string message, string button) { Show(title, message, button); }
		public void CreateAlert(string title, string message, string cancelButton, string otherButton) { Show(title, message, cancelButton, otherButton); }

		static void Show(string title, string message, params string[] buttons)
		{
			string text = "Alert: " + title + "\n" + message;
			for (int i = 0; i < buttons.Length; i++) text += "\n  [" + i + "] " + buttons[i];
			Driver.Print("Device", text);
			s_open = true;
		}

		/// <summary>The player's answer: the alert closes and the Java side sends the button's text.</summary>
		public static void Answer(string button)
		{
			if (!s_open) { Driver.Print("Device", "No alert is open."); return; }
			s_open = false;
			Driver.UnitySendMessage("OGNativeAlert", "OnAlertDismissed", button);
		}
	}

	public class InAppAppStore
	{
		public void OpenInAppStore(string packageName) { Driver.Print("Device", "In-app store page opened: " + packageName); }
	}

	public class DeepLink
	{
		static readonly HashSet<string> s_installed = new HashSet<string> { OGConstant.AndroidPackageName };

		public static void Install(string packageName)
		{
			s_installed.Add(packageName);
			Driver.Print("Device", "Installed " + packageName);
		}

		public bool DetectGame(string packageName) { return s_installed.Contains(packageName); }

		public void OpenGame(string packageName)
		{
			Driver.Print("Device", s_installed.Contains(packageName) ? "Opened app " + packageName : "App not installed: " + packageName);
		}
	}

	public class NativeShare
	{
		public void shareMsgAndPhoto(string text, string imagePath) { Driver.Print("Device", "Share sheet: \"" + text + "\" with image " + imagePath); }
	}
}
