// Stand-in for the Mmedia ad SDK's agent component (the "MmediaAdAgent" prefab): the plugin's callbacks
// arrive by name, as UnitySendMessage sends them, and raise the matching static events.
using System;
using UnityEngine;

public class MmediaAdAgent : MonoBehaviour
{
#pragma warning disable CS0067 // raised when an interstitial leaves the app or a prestitial shows, which nothing here does
	public static event Action OnReceiveAd, OnPresentScreen, OnDismissScreen, OnLeaveApplication;
	public static event Action OnReceiveAdInterstitial, OnPresentScreenInterstitial, OnDismissScreenInterstitial, OnLeaveApplicationInterstitial;
	public static event Action OnReceiveAdPrestitial, OnPresentScreenPrestitial, OnDismissScreenPrestitial, OnLeaveApplicationPrestitial;
	public static event Action OnAdShown, OnAdHidden;
	public static event Action<string> OnFailedToReceiveAd, OnFailedToReceiveAdInterstitial, OnFailedToReceiveAdPrestitial;
#pragma warning restore CS0067

	void onReceiveAd(string message) { OnReceiveAd?.Invoke(); }
	void onFailedToReceiveAd(string error) { OnFailedToReceiveAd?.Invoke(error); }
	void onPresentScreen(string message) { OnPresentScreen?.Invoke(); }
	void onDismissScreen(string message) { OnDismissScreen?.Invoke(); }
	void onLeaveApplication(string message) { OnLeaveApplication?.Invoke(); }
	void onReceiveAdInterstitial(string message) { OnReceiveAdInterstitial?.Invoke(); }
	void onFailedToReceiveAdInterstitial(string error) { OnFailedToReceiveAdInterstitial?.Invoke(error); }
	void onPresentScreenInterstitial(string message) { OnPresentScreenInterstitial?.Invoke(); }
	void onDismissScreenInterstitial(string message) { OnDismissScreenInterstitial?.Invoke(); }
	void onAdShown(string message) { OnAdShown?.Invoke(); }
	void onAdHidden(string message) { OnAdHidden?.Invoke(); }
}
