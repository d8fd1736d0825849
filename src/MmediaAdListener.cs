/*
 * Keeps a persistent component that, once Enable is called, attaches a logging handler to each of
 * the 17 static MmediaAdAgent events, covering banner, interstitial, prestitial and generic
 * shown/hidden callbacks. Each handler writes a message only while the OGMmediaAd singleton
 * reports logging as on, and changes no ad state. Awake creates the MmediaAd facade early, so the
 * native helper is registered as soon as the object exists. Enable and Disable are meant to be
 * paired, because the events are static and outlive any single call.
 */
using UnityEngine;

public class MmediaAdListener : MonoBehaviour
{
	/// <summary>
	/// Read live from the OGMmediaAd singleton on every callback, so toggling OGMmediaAd.LogEnabled
	/// takes effect at once without re-subscribing.
	/// </summary>
	public bool LogEnabled
	{
		get {
			return Singleton<OGMmediaAd>.Instance.LogEnabled;
		}
	}

	void Awake()
	{
		// Keeps this object, and therefore its subscriptions on the static events, alive across
		// scene loads.
		DontDestroyOnLoad(this);
        // Only the side effect matters here. Creating the facade registers the native helper with
        // MmediaAdAndroid.
        MmediaAd.Instance();
    }

	/// <summary>
	/// C# delegates accept the same handler more than once, so calling Enable twice without Disable
	/// makes every callback log twice.
	/// </summary>
	public void Enable()
	{
		MmediaAdAgent.OnReceiveAd 							+= OnReceiveAd;
		MmediaAdAgent.OnFailedToReceiveAd 					+= OnFailedToReceiveAd;
		MmediaAdAgent.OnPresentScreen 						+= OnPresentScreen;
		MmediaAdAgent.OnDismissScreen 						+= OnDismissScreen;
		MmediaAdAgent.OnLeaveApplication 					+= OnLeaveApplication;

		MmediaAdAgent.OnReceiveAdInterstitial 				+= OnReceiveAdInterstitial;
		MmediaAdAgent.OnFailedToReceiveAdInterstitial 		+= OnFailedToReceiveAdInterstitial;
		MmediaAdAgent.OnPresentScreenInterstitial 			+= OnPresentScreenInterstitial;
		MmediaAdAgent.OnDismissScreenInterstitial 			+= OnDismissScreenInterstitial;
		MmediaAdAgent.OnLeaveApplicationInterstitial 		+= OnLeaveApplicationInterstitial;

		MmediaAdAgent.OnReceiveAdPrestitial 				+= OnReceiveAdPrestitial;
		MmediaAdAgent.OnFailedToReceiveAdPrestitial 		+= OnFailedToReceiveAdPrestitial;
		MmediaAdAgent.OnPresentScreenPrestitial 			+= OnPresentScreenPrestitial;
		MmediaAdAgent.OnDismissScreenPrestitial 			+= OnDismissScreenPrestitial;
		MmediaAdAgent.OnLeaveApplicationPrestitial 			+= OnLeaveApplicationPrestitial;

		MmediaAdAgent.OnAdShown 							+= OnAdShown;
		MmediaAdAgent.OnAdHidden 							+= OnAdHidden;
	}

	/// <summary>
	/// Removes one subscription per event. Removing a handler that was never added does nothing, so
	/// calling Disable without Enable is harmless.
	/// </summary>
	public void Disable()
	{
		MmediaAdAgent.OnReceiveAd 						-= OnReceiveAd;
		MmediaAdAgent.OnFailedToReceiveAd 				-= OnFailedToReceiveAd;
		MmediaAdAgent.OnPresentScreen 					-= OnPresentScreen;
		MmediaAdAgent.OnDismissScreen 					-= OnDismissScreen;
		MmediaAdAgent.OnLeaveApplication 				-= OnLeaveApplication;

		MmediaAdAgent.OnReceiveAdInterstitial 			-= OnReceiveAdInterstitial;
		MmediaAdAgent.OnFailedToReceiveAdInterstitial 	-= OnFailedToReceiveAdInterstitial;
		MmediaAdAgent.OnPresentScreenInterstitial 		-= OnPresentScreenInterstitial;
		MmediaAdAgent.OnDismissScreenInterstitial 		-= OnDismissScreenInterstitial;
		MmediaAdAgent.OnLeaveApplicationInterstitial 	-= OnLeaveApplicationInterstitial;

		MmediaAdAgent.OnReceiveAdPrestitial 			-= OnReceiveAdPrestitial;
		MmediaAdAgent.OnFailedToReceiveAdPrestitial 	-= OnFailedToReceiveAdPrestitial;
		MmediaAdAgent.OnPresentScreenPrestitial 		-= OnPresentScreenPrestitial;
		MmediaAdAgent.OnDismissScreenPrestitial 		-= OnDismissScreenPrestitial;
		MmediaAdAgent.OnLeaveApplicationPrestitial 		-= OnLeaveApplicationPrestitial;

		MmediaAdAgent.OnAdShown 						-= OnAdShown;
		MmediaAdAgent.OnAdHidden 						-= OnAdHidden;
	}

	#region Banner AD
	/// <summary>
	/// Banner callbacks. Only logging happens here; OGMmediaAd subscribes its own handler to
	/// OnReceiveAd to drive banner display.
	/// </summary>
	void OnReceiveAd()
	{
		if (LogEnabled)
			Debug.Log(GetType() + "<<<<< [CALLBACK OGMmediaAd] OnReceiveAd() callback Received.");
	}

	/// <summary>
	/// The error text is concatenated as received. A null err shows as empty because string
	/// concatenation treats null as empty.
	/// </summary>
	void OnFailedToReceiveAd(string err)
	{
		if (LogEnabled)
			Debug.Log(GetType() + "<<<<< [CALLBACK OGMmediaAd] OnFailedToReceiveAd() callback Received.\n\n######### !!! Error returned from mmedia server: [ " + err + " ] !!! #########\n\n");
	}

	void OnPresentScreen()
	{
		if (LogEnabled)
			Debug.Log(GetType() + "<<<<< [CALLBACK OGMmediaAd] OnPresentScreen() callback Received.");
	}

	void OnDismissScreen()
	{
		if (LogEnabled)
			Debug.Log(GetType() + "<<<<< [CALLBACK OGMmediaAd] OnDismissScreen() callback Received.");
	}

	void OnLeaveApplication()
	{
		if (LogEnabled)
			Debug.Log(GetType() + "<<<<< [CALLBACK OGMmediaAd] OnLeaveApplication() callback Received.");
	}
	#endregion

	#region Interstitial AD
	/// <summary>
	/// Interstitial callbacks. OGMmediaAd separately reacts to the failure and present events to
	/// reload ads; these handlers only log.
	/// </summary>
	void OnReceiveAdInterstitial()
	{
		if (LogEnabled)
			Debug.Log(GetType() + "<<<<< [CALLBACK OGMmediaAd] OnReceiveAdInterstitial() callback Received.");
	}

	void OnFailedToReceiveAdInterstitial(string err)
	{
		if (LogEnabled)
			Debug.Log(GetType() + "<<<<< [CALLBACK OGMmediaAd] OnFailedToReceiveAdInterstitial() callback Received.\n\n######### !!! Error returned from mmedia server: [ " + err + " ] !!! #########\n\n");
	}

	void OnPresentScreenInterstitial()
	{
		if (LogEnabled)
			Debug.Log(GetType() + "<<<<< [CALLBACK OGMmediaAd] OnPresentScreenInterstitial() callback Received.");
	}

	void OnDismissScreenInterstitial()
	{
		if (LogEnabled)
			Debug.Log(GetType() + "<<<<< [CALLBACK OGMmediaAd] OnDismissScreenInterstitial() callback Received.");
	}

	void OnLeaveApplicationInterstitial()
	{
		if (LogEnabled)
			Debug.Log(GetType() + "<<<<< [CALLBACK OGMmediaAd] OnLeaveApplicationInterstitial() callback Received.");
	}
	#endregion

	#region Prestitial AD
	/// <summary>
	/// Prestitial callbacks. Only this listener subscribes to them, so they are logged and
	/// otherwise ignored.
	/// </summary>
	void OnReceiveAdPrestitial()
	{
		if (LogEnabled)
			Debug.Log(GetType() + "<<<<< [CALLBACK OGMmediaAd] OnReceiveAdPrestitial() callback Received.");
	}

	void OnFailedToReceiveAdPrestitial(string err)
	{
		if (LogEnabled)
			Debug.Log(GetType() + "<<<<< [CALLBACK OGMmediaAd] OnFailedToReceiveAdPrestitial() callback Received. Error:\n\n######### !!! Error from mmedia server: [ " + err + " ] !!! #########\n\n");
	}

	void OnPresentScreenPrestitial()
	{
		if (LogEnabled)
			Debug.Log(GetType() + "<<<<< [CALLBACK OGMmediaAd] OnPresentScreenPrestitial() callback Received.");
	}

	void OnDismissScreenPrestitial()
	{
		if (LogEnabled)
			Debug.Log(GetType() + "<<<<< [CALLBACK OGMmediaAd] OnDismissScreenPrestitial() callback Received.");
	}

	void OnLeaveApplicationPrestitial()
	{
		if (LogEnabled)
			Debug.Log(GetType() + "<<<<< [CALLBACK OGMmediaAd] OnLeaveApplicationPrestitial() callback Received.");
	}
	#endregion

	#region Other callback
	/// <summary>
	/// Format-independent shown/hidden notifications, logged like the rest.
	/// </summary>
	void OnAdShown()
	{
		if (LogEnabled)
			Debug.Log(GetType() + "<<<<< [CALLBACK OGMmediaAd] OnAdShown() callback Received.");
	}

	void OnAdHidden()
	{
		if (LogEnabled)
			Debug.Log(GetType() + "<<<<< [CALLBACK OGMmediaAd] OnAdHidden() callback Received.");
	}
	#endregion
}
