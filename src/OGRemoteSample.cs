/*
 * Shows how to start OGRemote. OGRoot__Awake enables logging, calls Init with the sample SKU and
 * host, and subscribes a handler that logs whether a refreshed config is a new version. Awake
 * hooks up a backdoor menu whose buttons, like the public wrapper methods, call OGRemote's debug
 * operations for loading, downloading, printing and clearing config.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

public class OGRemoteSample : MonoBehaviour {

    // OG Shortcut Handles
    static class OG
    {
        /// <summary>
        /// Captures OGRemote.Instance when the nested class is first used; later accesses reuse
        /// that same reference.
        /// </summary>
        public static OGRemote Remote = OGRemote.Instance;
    }

    // ------------------ Replace these constants according to the app -----------------------
    static class OGConstant
    {
        public const string Sku = "samplesku";
        public const string OGServerHostName = "http://config-server.example";
    }
    // ---------------------------------------------------------------------------------------

    public void OGRoot__Awake()
    {
        OGRemoteSample.OG.Remote.LogEnabled = true;
        OGRemoteSample.OG.Remote.Init (OGConstant.Sku, OGConstant.OGServerHostName);
        // Subscribing after Init is still early enough for Init's own download. The delegate is
        // invoked only after the request's yield, which happens on a later frame.
        OGRemoteSample.OG.Remote.onRemoteConfigRefreshedDelegate += OnRemoteConfigRefreshed;
    }

    void OnRemoteConfigRefreshed(Boolean isNewVersion)
    {
        
        // Reads the config through OGRemote's Config property, which already holds the downloaded
        // object by the time this handler runs.
        if (isNewVersion)
        {
			if (Singleton<OGRemote>.Instance.LogEnabled)
			{
            Debug.LogFormat("<<<<< [CALLBACK] OnRemoteConfigRefreshed :: New Version Available:\nOG.remote.configSource=[ {0}-v{1} ], inReview=[ {2} ]\n\n",
                OGRemoteSample.OG.Remote.Config.ConfigSource,
                OGRemoteSample.OG.Remote.Config.ConfigVersion,
                OGRemoteSample.OG.Remote.Config.InReview);
            }
        } 
        else
        {
			if (Singleton<OGRemote>.Instance.LogEnabled)
			{
            Debug.LogFormat("<<<<< [CALLBACK] OnRemoteConfigRefreshed :: No updated version.\n");
            }
        }
    }

#region OGRemote Test Functions
    /// <summary>
    /// Runs when the backdoor opens. Read Local replaces the held config with defaults; it does not
    /// read the cache file.
    /// </summary>
    void OnShowBackdoor()
    {
        Singleton<OGRemote>.Instance.LogEnabled = true;
        Singleton<OGBackdoor>.Instance.AddTitle("[ OGRemoteConfig ]");
		Singleton<OGBackdoor>.Instance.AddButton("Read Local", OG.Remote.LoadLocalConfig);
		Singleton<OGBackdoor>.Instance.AddButton("Download Staging", OG.Remote._DownloadStagingConfig);
		Singleton<OGBackdoor>.Instance.AddButton("Download Live", OG.Remote._DownloadLiveConfig);
        Singleton<OGBackdoor>.Instance.AddSpacing();
        Singleton<OGBackdoor>.Instance.AddButton("Show Content", OG.Remote._PrintConfig);
        Singleton<OGBackdoor>.Instance.AddButton("Reset Data", OG.Remote._ClearData);
    }

    void Awake()
    {
        Singleton<OGBackdoor>.Instance.onShowBackdoorDelegate += OnShowBackdoor;
    }

	/// <summary>
	/// Public wrappers for UI wiring; each one forwards to the matching OGRemote debug method.
	/// </summary>
	public void OGBackdoor_OGRemote_DownloadStaging()
	{
		OGRemote.Instance._DownloadStagingConfig ();
	}

	public void OGBackdoor_OGRemote_DownloadLive()
	{
		OGRemote.Instance._DownloadLiveConfig ();
	}

	public void OGBackdoor_OGRemote_LoadLocal()
	{
		OGRemote.Instance.LoadLocalConfig ();
	}

    public void ReadRemoteParameters ()
    {
        OGRemote.Instance._PrintConfig();
    }

	public void OGBackdoor_OGRemote_ClearData()
	{
		OGRemote.Instance._ClearData ();
	}
#endregion
}
