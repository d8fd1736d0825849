using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
/* ============================ AdMob ============================ */
#if ADMOB
using GoogleMobileAds.Api;
#endif
/* ============================ MoPub ============================ */
#if MOPUB
using UnityEngine.SceneManagement;
#endif
/* ============================ Playtomic ============================ */
#if PLAYTOMIC
using PlayerIOClient;
using Playtomic;
#endif
/* ============================ MmediaConsole ============================ */
#if MMEDIACONSOLE
using MmediaAdLib;
#endif


public class OGCrossSellConfig
{
    public string configSource = "local";
    public int configVersion = 1;

    [XmlArrayItem("csAppConfig")]
    public List<CsAppConfig> appConfigs = new List<CsAppConfig>();

    public List<string> crossPriorities = new List<string>();
}


// needs to sync with server
public class CsAppConfig
{
	// StoreKit / Android - product id
	public string sku;
	
	// Display
	public string appTitle;
	public string shortAppTitle;
	
	public string itunesAppId;
	public string androidPackage;
	public string deepLinkScheme;
	
	public int rotationLimit;
	
	// Ad file for display
	public string fullAdPortraitUrl;
	public string fullAdPortraitHash;
	
	public string fullAdLandscapeUrl;
	public string fullAdLandscapeHash;
}

public enum CsAppStatus
{
	PreparingAd,
	ReadyToServe,
	LimitReached,
	Installed
}

// need to sync with server - in future
public class OGCrossSellDb
{
    public int dbCrossSellDsVersion = 0;
    public List<CsAppData> appData = new List<CsAppData>();
}

public class CsAppData
{
	public string sku;

	// May reset whenever ad file is updated
	public int impressionCount;  
	public int currentRotationLimit;
	
	// Reset Asap
	public int clickCount;
	
	// Reset when we delete the files
	public CsAppStatus status;
	public string fullAdHash;
	public string fullAdFilename;
}

public class CsApp
{
	public CsAppData appData;
	public CsAppConfig appConfig;
	
	public CsApp()
	{
	}
	
	public CsApp(CsAppData appData, CsAppConfig appConfig)
	{
		this.appData = appData;
		this.appConfig = appConfig;
	}
}
