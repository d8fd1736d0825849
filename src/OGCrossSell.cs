/*
 * Runs a full-screen ad that promotes other apps, using two sources: per-app records kept in an
 * OGDatastore model (impressions, clicks, install status, cached image) and an XML config. The
 * config comes from a server, is cached on disk, and lists each app's store ids, image URL, image
 * hash and per-sku priority lists. Init loads both and merges them into the ordered
 * crossableCsApps list, then starts OnAppResumeCoroutine. That routine re-downloads a stale
 * config, detects newly installed apps and fetches missing ad images. ShowFullAdIfLongerThan shows
 * the first ready app in priority order and counts impressions against each app's rotation limit;
 * popups, button clicks and new installs reach the game through four delegates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

/// <summary>
/// StartCoroutine and OnApplicationPause below need this to be a MonoBehaviour, which it is through
/// the Singleton base; callers reach the one instance as Singleton&lt;OGCrossSell&gt;.Instance.
/// </summary>
public class OGCrossSell : Singleton<OGCrossSell>, IOGCrossSell
{
    #region Public Settings

    /// <summary>
    /// Sent as the environment query parameter when the config is downloaded; staging also forces a
    /// full config download on every resume run.
    /// </summary>
    public const string EnvironmentStaging = "staging";
    public const string EnvironmentLive = "live";

    /// <summary>
    /// Gates most informational logs only; errors, the empty URL or hash warnings and image
    /// download warnings are logged regardless.
    /// </summary>
    public bool LogEnabled //default to false on init.
    {
        get { return m_logEnabled; }
        set { m_logEnabled = value; }
    }

    #region Local Cache Settings

    /// <summary>
    /// Folder holding the cached config file and the downloaded ad images; the last-write time of
    /// ConfigFilePath is what IsConfigTooOld measures.
    /// </summary>
    private static readonly string CrossSellFolderPath = Application.persistentDataPath + "/CrossSell";
    private static readonly string ConfigFilePath = CrossSellFolderPath + "/OGCrossSellConfig.xml";

    //xml data structure version
    private const int AppCrossSellDsVersion = 1;

    #endregion

    /// <summary>
    ///     Ad service settings
    /// </summary>
    private static readonly string CrossSellConfigKey = "cross_sell";
    /// <summary>
    /// The priority entry keyed by this keyword applies to any sku that has no entry of its own.
    /// </summary>
    private static readonly string DefaultPriorityKeyword = "*";

    #endregion

    #region Private Settings and Variables

    /// <summary>
    /// Set by Init; selects this app's priority entry and keeps this app out of its own ad list.
    /// </summary>
    private string ourSku;
    private string environment = EnvironmentLive;
    /// <summary>
    /// MinValue lets the first ad of a session pass the interval check; the value is not persisted,
    /// so the interval restarts with every launch.
    /// </summary>
    private DateTime lastShowFullAds = DateTime.MinValue;
    private OGCrossSellConfig config;
    /// <summary>
    /// Persisted per-app records loaded through OGDatastore and extended by MergeDbAndConfig when
    /// new skus appear in the priority list.
    /// </summary>
    private OGCrossSellDb db;
    /// <summary>
    /// Ordered as the effective priority list, leaving out this app's sku and any sku without an
    /// app config; null until a config has been merged or when no priority list matches.
    /// </summary>
    private List<CsApp> crossableCsApps;

    /// <summary>
    /// The app whose ad was last loaded for display; TickButtonClicked acts on it and
    /// CrossButtonClicked clears it.
    /// </summary>
    private CsApp selectedCsApp;
    private bool initCompleted = false;

    /// <summary>
    /// Sprite built from the last loaded image, paired with cachedSpriteHash (sku followed by image
    /// hash) so the file is read again only when the chosen app or its image changes.
    /// </summary>
    private Sprite cachedSprite;
    private string cachedSpriteHash;

    private string serverHost;
    private bool m_logEnabled;

    /// <summary>
    /// Created once and kept across Init calls and Reset, together with its controller below.
    /// </summary>
    private GameObject prefab;
    private OGCrossSellPrefabController prefabController;

    /// <summary>
    /// Apps found installed during the latest CheckDeviceInstalledApps pass; rebuilt from null on
    /// each pass and handed to onAppInstalledDelegate.
    /// </summary>
    private List<CsApp> newInstallCsApps;
    /// <summary>
    /// Age in hours after which the cached config file counts as stale; 4 until Init sets the
    /// caller's value.
    /// </summary>
    private int downloadConfigOnlyAfterXHours = 4;

    #endregion

    #region Public Callback Delegates

    public delegate void OnAdPopupDelegate();

    /// <summary>
    /// Receives only the apps whose install was detected in the current check, not installs already
    /// recorded earlier.
    /// </summary>
    public delegate void OnAppInstalledDelegate(List<CsApp> newInstalledCsApps);

    public delegate void OnCrossButtonClickedDelegate();

    public delegate void OnTickButtonClickedDelegate();

    /// <summary>
    /// Each of these delegates is invoked only when non-null and only after the matching state
    /// change has been made.
    /// </summary>
    public OnAdPopupDelegate onAdPopupDelegate { get; set; }

    public OnCrossButtonClickedDelegate onCrossButtonClickedDelegate { get; set; }

    public OnTickButtonClickedDelegate onTickButtonClickedDelegate { get; set; }

    public OnAppInstalledDelegate onAppInstalledDelegate { get; set; }

    #endregion

    ///////////////////////////////////////////////////////////////////////////////
    // Public Methods
    ///////////////////////////////////////////////////////////////////////////////

    #region Initialization and Settings

    private void Reset()
    {
        // Clears runtime state so Init starts fresh; the prefab, sku, server host, environment,
        // download interval, AppResumeCoroutineLock and delegates are left as they are.
        config = null;
        db = null;
        crossableCsApps = null;
        selectedCsApp = null;
        cachedSprite = null;
        cachedSpriteHash = null;
        initCompleted = false;
        lastShowFullAds = DateTime.MinValue;
    }

    /// <summary>
    /// Must run before any ad can show: ShowFullAdIfLongerThan and OnAppResumeCoroutine both wait
    /// for initCompleted, which is set only after the db and config are loaded and merged. Any
    /// exception is logged and leaves initCompleted false.
    /// </summary>
    public void Init(string sku, string serverHost, string environment, int downloadConfigOnlyAfterXHours, bool isPortrait = true)
    {
        try
        {
            Reset();

            this.ourSku = sku;
            this.serverHost = serverHost;
            this.environment = environment;
            this.downloadConfigOnlyAfterXHours = downloadConfigOnlyAfterXHours;

            initCompleted = false;

            // The ad prefab of an earlier Init is kept, so a repeat call does not add another.
            if (prefab == null)
                prefab = Singleton<OGTechMgr>.Instance.InstantiatePrefab("OGCrossSellAdPrefab");
            // The same prefab is reactivated on every Init and its controller looked up again.
            prefab.SetActive(true);

            prefabController = prefab.GetComponentInChildren<OGCrossSellPrefabController>();

            //CLEAN INSTALL 
            if (!Directory.Exists(CrossSellFolderPath))
            {
                // A missing folder marks a first run; it is created and excluded from cloud backup
                // through the native plugin.
                Directory.CreateDirectory(CrossSellFolderPath);
                Singleton<OGNativeICloud>.Instance.ExcludeFilePathFromICloudBackup(CrossSellFolderPath);
            }

            //LOAD
            LoadDb();
            // The db must be loaded before the merge, and the config is read only from the cached
            // file here; with no cached file the crossable list stays null until a download
            // finishes.
            LoadConfig();

            //Then read both files and turn them into our csApps hold in memory
            MergeDbAndConfig();

            // Set only after the merge, so a failure anywhere above leaves ads disabled until Init
            // runs again.
            initCompleted = true;

            if (m_logEnabled)
                Debug.Log("[OGCrossSell] Init Successful!.\n");

            //Fire off CheckInstall, DownloadAsNeccessary Coroutine Loop
            StartCoroutine(OnAppResumeCoroutine());

            // Debug builds also check that this app's own deep link scheme is detectable.
            if (Debug.isDebugBuild)
            {
                _TestThisAppDeepLinkSetup();
            }

            //Start Monitoring
            Singleton<OGRemote>.Instance.onRemoteConfigRefreshedDelegate -= OGCrossSell_OnRemoteConfigRefreshed;
            // Removing before adding keeps a single subscription when Init runs more than once.
            Singleton<OGRemote>.Instance.onRemoteConfigRefreshedDelegate += OGCrossSell_OnRemoteConfigRefreshed;
        }
        catch (Exception e)
        {
            Debug.LogError("[OGCrossSell] Exception caught: " + e.ToString());
        }

    }

    private void OGCrossSell_OnRemoteConfigRefreshed(bool isNewVersion)
    {
        // Only a refresh reporting a new remote version reruns the resume routine; the lock inside
        // that routine keeps it from overlapping a run already in progress.
        if (isNewVersion)
            StartCoroutine(OnAppResumeCoroutine());
    }

    /// <summary>
    /// Getting sample xml string that can be modified and pasted to OGServer Cross Sell Config.
    /// Please follow the comments in the Cross Sell Config to update the above xml string.
    /// </summary>
    public string GenerateSampleCrossSellConfig()
    {
        // Builds a two-app sample with a wildcard priority entry and one sku-specific entry, then
        // serializes it. The sku-specific entry shows two things: listing an app's own sku is
        // harmless because MergeDbAndConfig drops it, and skus with no app config are skipped with
        // a warning.
        var xmlConfig = new OGCrossSellConfig();

        //CSAppConfig 
        xmlConfig.appConfigs = new List<CsAppConfig>();

        var csAppConfig1 = new CsAppConfig();
        csAppConfig1.sku = "eskimo";
        csAppConfig1.appTitle = "Eskimo Must Jump";
        csAppConfig1.shortAppTitle = "Eskimo Jump";
        csAppConfig1.itunesAppId = "YOUR_ITUNES_APP_ID";
        csAppConfig1.androidPackage = "com.rentelor.eskimo";
        csAppConfig1.deepLinkScheme = "com.rentelor.eskimo";
        csAppConfig1.rotationLimit = 5;
        csAppConfig1.fullAdPortraitUrl = "http://rentelorstudio.example/mockserver/OGCrossSell/portrait_eskimo.jpg";
        csAppConfig1.fullAdPortraitHash = "000001";
        csAppConfig1.fullAdLandscapeUrl = "http://rentelorstudio.example/mockserver/OGCrossSell/landscape_eskimo.jpg";
        csAppConfig1.fullAdLandscapeHash = "000001";
        xmlConfig.appConfigs.Add(csAppConfig1);

        var csAppConfig2 = new CsAppConfig();
        csAppConfig2.sku = "riskyrider";
        csAppConfig2.appTitle = "Motor Hero";
        csAppConfig2.shortAppTitle = "Motor Hero";
        csAppConfig2.itunesAppId = "YOUR_ITUNES_APP_ID";
        csAppConfig2.androidPackage = "com.rentelor.riskyrider";
        csAppConfig2.deepLinkScheme = "com.rentelor.riskyrider";
        csAppConfig2.rotationLimit = 5;
        csAppConfig2.fullAdPortraitUrl = "http://rentelorstudio.example/mockserver/OGCrossSell/portrait_absorption.jpg";
        csAppConfig2.fullAdPortraitHash = "000001";
        csAppConfig2.fullAdLandscapeUrl = "http://rentelorstudio.example/mockserver/OGCrossSell/landscape_absorption.jpg";
        csAppConfig2.fullAdLandscapeHash = "000001";
        xmlConfig.appConfigs.Add(csAppConfig2);

        //CS Priorities

        xmlConfig.crossPriorities = new List<string>();

        var csPriority1 = "*: eskimo, riskyrider, unicycle";
        xmlConfig.crossPriorities.Add(csPriority1);

        var csPriority2 = "eskimo: eskimo, riskyrider, eggcar, suila, unicycle";
        xmlConfig.crossPriorities.Add(csPriority2);

        var xmlString = OGUtil.ConvertObjectToXmlString(xmlConfig);
        // Removes the xsi and xsd namespace declarations from the serialized text and rewrites the
        // declared encoding from utf-16 to utf-8, so the text pastes as a plain utf-8 document.
        xmlString = xmlString.Replace(" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"", string.Empty);
        xmlString = xmlString.Replace("utf-16", "utf-8");

        if (m_logEnabled)
            Debug.Log($"[OGCrossSell] :: GenerateSampleCrossSellConfig() :: sample xml:\n{xmlString}\n\n\n");

        return xmlString;
    }

    #endregion

    #region Public Game Utility Methods

    /// <summary>
    /// Returns true only when an ad was actually shown. Checks run in this order: init completed,
    /// remote config not in review, interval elapsed, config and crossable list present, a ready
    /// app found, sprite loaded. Any exception is logged and returns false.
    /// </summary>
    public bool ShowFullAdIfLongerThan(int intervalInSeconds)
    {
        bool showAd = true;
        try
        {
            if (!initCompleted)
            {
                if (m_logEnabled)
                    Debug.Log("[OGCrossSell] :: FullAdShow() :: FAILED :: Please call InitializeCrossSell() with your SKU first.");

                return false;
            }

            //Business Rule 4) Do not ad when inReview is enabled.
            if (Singleton<OGRemote>.Instance.Config.InReview)
            {
                if (m_logEnabled)
                    Debug.Log("[OGCrossSell] :: FullAdShow() :: FAILED :: InReview=True. Cross sell is disabled during review period.");

                return false;
            }

            //Load Next Ad
            selectedCsApp = LoadAdImageFromDisk();

            // Debug builds ignore the caller's interval and use 1 second. Example: interval 60
            // with the last ad 45 seconds ago logs 45 seconds ago and 15 more to wait, then
            // returns false. The next app is picked and its image loaded before this check, so
            // even a refused call reassigns selectedCsApp.
            if (Debug.isDebugBuild) intervalInSeconds = 1;

            //Business Rule 5) Minimum Interval before Ad shows
            if (db != null && DateTime.Now < lastShowFullAds.AddSeconds(intervalInSeconds))
            {
                var actualDiffSeconds = Convert.ToInt32(DateTime.Now.Subtract(lastShowFullAds).TotalSeconds);

                if (m_logEnabled)
                    Debug.LogFormat("[OGCrossSell] :: FullAdShow() :: FAILED :: We have just shown an ad {0} seconds ago. Waiting for {1} seconds before we can show another ad.", actualDiffSeconds, intervalInSeconds - actualDiffSeconds);

                return false;
            }

            // Each failing condition appends its reason, so the debug log lists every reason at
            // once instead of stopping at the first.
            var skipDescription = string.Empty;

            if (config == null)
            {
                skipDescription += "Cross Sell Config not loaded, probably not downloaded yet.";
                showAd = false;
            }

            if (crossableCsApps == null)
            {
                skipDescription += $"No available ad to display. Priority list is empty for [ {ourSku} ].";
                showAd = false;
            }

            if (selectedCsApp == null)
            {
                skipDescription += "No available ad to display. Check Priority List in log.";
                showAd = false;
            }

            // With nothing to show, the resume routine is started so a config or images can be
            // fetched for a later call; its lock stops it stacking with a run already going.
            if (showAd == false)
            {
                if (Debug.isDebugBuild && m_logEnabled)
                    Debug.Log("[OGCrossSell] :: FullAdShow() :: Failed to display ads, reasons:\n" + skipDescription + "\n[ Priority List ]=\n" + GetAppStatusSummary());

                StartCoroutine(OnAppResumeCoroutine());
                return false;
            }

            // LoadAdImageFromDisk returns an app only after building or reusing cachedSprite, so
            // this branch means the sprite was cleared after that call.
            if (cachedSprite == null)
            {
                Debug.LogError("[OGCrossSell] :: FullAdShow() :: FAILED :: Error = this.cachedSprite is null, probably a bug, check code.");
                return false;
            }

            //Everything Checked 

            //Preparation
            selectedCsApp.appData.impressionCount += 1;
            // The impression is counted and the timer restarted before the UI opens. Example:
            // currentRotationLimit 5 and impressionCount 4 become 5, which is LimitReached, so the
            // next call moves on to the next ReadyToServe app in priority order.
            lastShowFullAds = DateTime.Now;

            if (selectedCsApp.appData.impressionCount >= selectedCsApp.appData.currentRotationLimit)
                selectedCsApp.appData.status = CsAppStatus.LimitReached;

            // If this impression used up the last remaining impressions across all non-installed
            // apps, the rotation check raises every limit and returns the app to ReadyToServe at
            // once.
            PerformAdRotationCheck();

            //Update UI

            prefabController.SetAdImageSprite(cachedSprite);
            // The sprite is set before ShowAd so the popup opens with the newly loaded image.
            prefabController.ShowAd();

            //Call Game back with preferred Callback("OnCrossSellAdPopup") method
            if (onAdPopupDelegate != null)
            {
                if (OG.CrossSell.LogEnabled)
                    Debug.Log("<<<<< [CALLBACK OGCrossSell] OnCrossSellAdPopup() :: This is the CallBack when ad is open.");

                onAdPopupDelegate();
            }

            if (m_logEnabled)
                Debug.Log("[OGCrossSell] :: FullAdShow() :: Ad Available. Displaying App [ " + selectedCsApp.appConfig.sku + " ]");
        }
        catch (Exception e)
        {
            Debug.LogError("[OGCrossSell] Exception caught: " + e.ToString());
            showAd = false;
        }

        return showAd;
    }

    public void CrossButtonClicked()
    {
        try
        {
            // Clearing the selection makes a later TickButtonClicked do nothing until another ad
            // is loaded.
            selectedCsApp = null;

            //Call Game back with preferred Callback Delegate.
            if (onCrossButtonClickedDelegate != null)
            {
                if (OG.CrossSell.LogEnabled)
                    Debug.Log("<<<<< [CALLBACK OGCrossSell] OnCrossSellCrossButtonClicked() :: This is the CallBack when user clicked the cross button.");

                onCrossButtonClickedDelegate();
            }
        }
        catch (Exception e)
        {
            Debug.LogError("[OGCrossSell] Exception caught: " + e.ToString());
        }
    }

    public void TickButtonClicked()
    {
        try
        {
            // With no selected app (no ad loaded yet, or cleared by the cross button) the click is
            // ignored: no click is counted, no store opens and no callback fires.
            if (selectedCsApp != null)
            {
                selectedCsApp.appData.clickCount += 1;

                // The store is opened with both the store app id and the Android package taken
                // from the selected app's config.
                Singleton<OGNativeAppStore>.Instance.OpenInAppAppStore(selectedCsApp.appConfig.itunesAppId, selectedCsApp.appConfig.androidPackage);

                //Call Game back with preferred Callback Delegate.
                if (onTickButtonClickedDelegate != null)
                {
                    if (OG.CrossSell.LogEnabled)
                        Debug.Log("<<<<< [CALLBACK OGCrossSell] OnCrossSellTickButtonClicked() :: This is the CallBack when ad is clicked.\n");

                    onTickButtonClickedDelegate();
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("[OGCrossSell] Exception caught: " + e.ToString());
        }
    }

    /// <summary>
    /// This is Optional. Allowing Client Game to fetch details for their analytics system.
    /// </summary>
    public Dictionary<string, string> GetAnalyticsAttributes()
    {
        // Per-ad keys come only from the selected app. Totals sum every stored record, including
        // apps no longer in the priority list. Example: records (3 impressions, 1 click,
        // Installed) and (5, 0, Installed) give 8 impressions, 1 click, 2 installed and 1 clicked
        // and installed. With no selection and no db the dictionary is empty.
        Dictionary<string, string> attributes = new Dictionary<string, string>();

        if (selectedCsApp != null)
        {
            attributes.Add("active ad sku", selectedCsApp.appData.sku);
            attributes.Add("active ad impression", Convert.ToString(selectedCsApp.appData.impressionCount));
            attributes.Add("active ad clicks", Convert.ToString(selectedCsApp.appData.clickCount));
        }

        if (db != null && db.appData != null)
        {
            int actualTotalImpression = 0;
            int actualTotalClick = 0;

            int numberOfInstalled = 0;
            int numberOfClickedAndInstalled = 0;

            foreach (var csAppData in db.appData)
            {
                actualTotalImpression += csAppData.impressionCount;
                actualTotalClick += csAppData.clickCount;

                if (csAppData.status == CsAppStatus.Installed)
                {
                    numberOfInstalled += 1;
                    if (csAppData.clickCount > 0)
                    {
                        numberOfClickedAndInstalled += 1;
                    }
                }
            }

            attributes.Add("total ads impressions", Convert.ToString(actualTotalImpression));
            attributes.Add("total ads clicks", Convert.ToString(actualTotalClick));
            attributes.Add("total apps installed", Convert.ToString(numberOfInstalled));
            attributes.Add("total apps clicked and installed", Convert.ToString(numberOfClickedAndInstalled));
        }

        return attributes;
    }

    #endregion

    #region Config Management

    /// <summary>
    /// Loading for CrossSellDb.xml if found, else will created a new one.
    /// </summary>
    private void LoadDb()
    {
        //OG Datastore Upgrade will be handled by this call.
        db = Singleton<OGDatastore>.Instance.GetModel<OGCrossSellDb>() as OGCrossSellDb;

        // Runs one upgrade step per stored version until it reaches AppCrossSellDsVersion, saving
        // after each step so an interrupted upgrade resumes from the last saved version.
        while (db.dbCrossSellDsVersion < AppCrossSellDsVersion)
        {
            switch (db.dbCrossSellDsVersion)
            {
                case 0:
                    {
                        //upgrade code for initial model
                        break;
                    }
                // An unknown stored version jumps to AppCrossSellDsVersion - 1, so the increment
                // below ends the loop in one pass.
                default:
                    {
                        //unhandled upgrade code
                        db.dbCrossSellDsVersion = AppCrossSellDsVersion - 1;
                        break;
                    }
            }

            db.dbCrossSellDsVersion++;
            Singleton<OGDatastore>.Instance.SaveModelToDisk<OGCrossSellDb>();
        }
    }

    /// <summary>
    /// Loading OGCrossSellConfig for redference and business logic to consume.
    /// </summary>
    private void LoadConfig()
    {
        // Reset has already cleared config, so a missing file or one that fails to deserialize
        // leaves it null until a download succeeds.
        string configXml = null;

        if (File.Exists(ConfigFilePath))
        {
            configXml = File.ReadAllText(ConfigFilePath);
            config = DeserializeXmlToConfig(configXml);
        }

        if (config != null)
        {
            if (m_logEnabled)
                Debug.LogFormat("[OGCrossSell] Config, Version: [ {0}-v{1} ] read from disk successfully!\n\n", config.configSource, config.configVersion);
        }
        else
        {
            if (m_logEnabled)
                Debug.Log("[OGCrossSell] LoadConfig :: Config file not downloaded yet. Waiting for downloading to complete before re-loading.");
        }
    }

    /// <summary>
    /// Rebuilds crossableCsApps in effective priority order, pairing each sku's app config with its
    /// stored record. Needs both config and db; otherwise the previous list is kept. With no
    /// matching priority list the list becomes null. Example: priority "a, b, c", own sku b and no
    /// config for c gives [a], and a record is created for a if none exists.
    /// </summary>
    private void MergeDbAndConfig()
    {
        if (config != null && db != null)
        {
            crossableCsApps = null;

            //Read and Determine Priority
            var skuPriority = DetermineSkuPriorityFromConfig();

            if (skuPriority != null)
            {
                crossableCsApps = new List<CsApp>();

                foreach (var sku in skuPriority)
                {
                    // This app's own sku is dropped so the app never advertises itself.
                    if (sku == ourSku)
                        continue;

                    var csAppConfig = GetAppConfigFromConfig(sku);

                    if (csAppConfig == null)
                    {
                        if (m_logEnabled)
                            Debug.LogWarning("[OGCrossSell] There's a sku [ " + sku + " ] in our priority list but without an AppConfig defined in xml, let's skip this sku.");

                        continue;
                    }

                    var csAppData = GetAppDataFromDb(sku);
                    //If null, new one will be created
                    if (csAppData == null)
                    {
                        // A new sku starts with currentRotationLimit equal to the configured
                        // rotationLimit and is added to the db so it persists. An existing record
                        // only ever has its limit raised to a larger configured value, never
                        // lowered.
                        csAppData = new CsAppData();
                        csAppData.sku = sku;
                        csAppData.currentRotationLimit = csAppConfig.rotationLimit; //This is initial value
                        db.appData.Add(csAppData);
                    }
                    else
                    {
                        //Update current limit when user has configured a higher limit for rotationLimit in config file.
                        if (csAppData.currentRotationLimit < csAppConfig.rotationLimit)
                            csAppData.currentRotationLimit = csAppConfig.rotationLimit;
                    }

                    var csApp = new CsApp(csAppData, csAppConfig);
                    crossableCsApps.Add(csApp);
                }

                // The rotation check runs on the fresh list before saving, so raised limits are
                // written to disk together with any new records.
                PerformAdRotationCheck();
                Singleton<OGDatastore>.Instance.SaveModelToDisk<OGCrossSellDb>();
            }

            if (m_logEnabled)
            {
                if (crossableCsApps != null && crossableCsApps.Count > 0)
                    Debug.Log("[OGCrossSell] Config Loaded. \n[ " + crossableCsApps.Count + " ] crossable apps available!\n\n");
                else
                    Debug.Log("[OGCrossSell] Config Loaded. \nNo available apps for crossing under [ " + ourSku + " ].\n");
            }
        }
    }

    private void CheckDeviceInstalledApps()
    {
        try
        {
            newInstallCsApps = null;
            if (crossableCsApps != null)
            {
                foreach (var csApp in crossableCsApps)
                {
                    if (csApp.appData.status != CsAppStatus.Installed)
                    {
                        if (IsAppInstalled(csApp.appConfig.deepLinkScheme, csApp.appConfig.androidPackage))
                        {
                            // Only apps not yet marked installed are probed. A newly detected
                            // install has its cached image file deleted and its filename and hash
                            // cleared; DownloadAdImagesIfNeeded skips installed apps, so no image
                            // is fetched for it again.
                            csApp.appData.status = CsAppStatus.Installed;
                            
                            //Delete it from CrossSell folder if we already downloaded the banner image for this cross sell app.
                            if (csApp.appData.fullAdFilename != null && File.Exists(Path.Combine(CrossSellFolderPath, csApp.appData.fullAdFilename)))
                            {
                                File.Delete(Path.Combine(CrossSellFolderPath, csApp.appData.fullAdFilename));
                            }

                            csApp.appData.fullAdFilename = null;
                            csApp.appData.fullAdHash = null;

                            if (newInstallCsApps == null)
                                newInstallCsApps = new List<CsApp>();

                            newInstallCsApps.Add(csApp);
                        }
                    }
                }

                // Installed apps drop out of the remaining-impression sum, so an install can leave
                // zero remaining and trigger a limit raise for the others.
                PerformAdRotationCheck();
            }

            // The callback fires only when this pass found at least one new install.
            if (newInstallCsApps != null && newInstallCsApps.Count > 0)
            {
                if (onAppInstalledDelegate != null)
                {
                    if (OG.CrossSell.LogEnabled)
                        Debug.Log("<<<<< [CALLBACK OGCrossSell] OnCrossSellAppInstalled() :: Number of Apps Installed = " + newInstallCsApps.Count);

                    onAppInstalledDelegate(newInstallCsApps);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("[OGCrossSell] Exception caught: " + e.ToString());
        }
    }

    #endregion

    #region Image Loader

    /// <summary>
    /// Walks crossableCsApps in priority order and returns the first ReadyToServe app whose image
    /// can be shown, with cachedSprite set for it. Apps in other statuses are passed over, and null
    /// is returned when none qualifies or the list is null.
    /// </summary>
    private CsApp LoadAdImageFromDisk()
    {
        try
        {
            if (crossableCsApps != null)
            {
                //Each one of the priorities
                foreach (var csApp in crossableCsApps)
                {
                    if (csApp.appData.status == CsAppStatus.ReadyToServe)
                    {
                        // The key is the sku followed by the image hash; for example sku "a" with
                        // hash "h1" gives "ah1". A match reuses the sprite without touching the
                        // file.
                        if (cachedSpriteHash != null && cachedSpriteHash.Equals(csApp.appData.sku + csApp.appData.fullAdHash) && cachedSprite != null)
                        {
                            if (m_logEnabled)
                                Debug.Log("[OGCrossSell] LoadAdImageFromDisk :: Image [ " + csApp.appData.fullAdFilename + " ] texture loaded previously. Returning previous texture.");

                            return csApp;
                        }

                        string filepath = null;
                        if (csApp.appData.fullAdFilename != null)
                        {
                            filepath = Path.Combine(CrossSellFolderPath, csApp.appData.fullAdFilename);
                        }

                        if (filepath == null || !File.Exists(filepath))
                        {
                            if (m_logEnabled)
                                Debug.LogWarningFormat("[OGCrossSell] PrepareFullAd :: [ {0} ] App Status = readyToServe but cannot find file in [ {1} ]. Resetting status to PreparingAd.", csApp.appData.sku, filepath);

                            // A ReadyToServe app whose file is gone drops back to PreparingAd with
                            // its hash and filename cleared. The cleared hash no longer equals the
                            // config hash, so the next DownloadAdImagesIfNeeded fetches the image
                            // again; meanwhile the loop tries the next app.
                            csApp.appData.status = CsAppStatus.PreparingAd;
                            csApp.appData.fullAdHash = null;
                            csApp.appData.fullAdFilename = null;
                        }
                        else
                        {
                            try
                            {
                                var bytes = File.ReadAllBytes(filepath);
                                // The 2x2 size is only a starting size: LoadImage replaces the
                                // texture's size and contents with the decoded image. The sprite
                                // spans the whole texture with its pivot in the centre.
                                Texture2D texture = new Texture2D(2, 2, TextureFormat.RGB24, false);
                                texture.LoadImage(bytes);
                                cachedSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

                                // The key is recorded only once the sprite exists. An exception
                                // while reading or decoding is logged and the loop continues with
                                // the next app.
                                cachedSpriteHash = csApp.appData.sku + csApp.appData.fullAdHash;

                                if (m_logEnabled)
                                    Debug.Log("[OGCrossSell] ProcessCsAppForFullPageAd :: Image [ " + csApp.appData.fullAdFilename + " ] texture loaded successfully!");

                                return csApp;
                            }
                            catch (Exception e)
                            {
                                Debug.LogError("[OGCrossSell] Error during loading of texture [ " + csApp.appData.fullAdFilename + " ] : " + e);
                            }
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("[OGCrossSell] Exception caught: " + e.ToString());
        }

        return null;
    }

    #endregion

    #region Ad Fetcher

    /// <summary>
    /// Bundle all the routines into a single coroutine.
    /// Ordering?
    ///     * Since Preparing and serve image can take a while for first time user to play, we check install first so that no such datas will be download.
    ///     * If config is way too old, we re-download config file again.
    /// </summary>
    private IEnumerator OnAppResumeCoroutine()
    {
        // Skips the whole routine while the remote config reports review mode; a null remote
        // config does not block it.
        if (Singleton<OGRemote>.Instance.Config != null && Singleton<OGRemote>.Instance.Config.InReview)
        {
            Debug.Log("[OGCrossSell] OnAppResumeCoroutine FAILED: OGRemote.Config.InReview = true");
            yield break; //skipping our routine.
        }

        // AppResumeCoroutineLock lets one run proceed at a time; a call arriving during another
        // run, or before Init completes, just ends.
        if (initCompleted && !AppResumeCoroutineLock)
        {
            AppResumeCoroutineLock = true;

            // A stale or missing cached config, or the staging environment, triggers the full
            // download, merge, install check and image pass; otherwise only install detection and
            // image downloads run.
            if (IsConfigTooOld() || environment == EnvironmentStaging) //special case for staging, always download config.
            {
                yield return StartCoroutine(DownloadConfig_MergeConfigAndDb_CheckInstall_DownloadImages());
            }
            else
            {
                yield return StartCoroutine(CheckInstall_DownloadImages());
            }

            // Released only after the nested coroutine has finished, so a second run cannot start
            // while downloads are in progress.
            AppResumeCoroutineLock = false;
        }

        yield return null;
    }

    /// <summary>
    /// Helper function to download Config.xml from OGServer.
    /// </summary>
    public void _DownloadLiveConfig()
    {
        // Debug hook: switches the environment, then runs the full pass directly, bypassing the
        // lock and the staleness check; the chosen environment stays in effect for later resume
        // runs.
        OGUtil.SendStatusWaitingToBackdoor();
        environment = EnvironmentLive;
        StartCoroutine(_DownloadConfigCoroutine());
    }

    /// <summary>
    /// Helper function to download Config.xml from OGServer.
    /// </summary>
    public void _DownloadStagingConfig()
    {
        OGUtil.SendStatusWaitingToBackdoor();
        environment = EnvironmentStaging;
        StartCoroutine(_DownloadConfigCoroutine());
    }

    /// <summary>
    /// Bundle all the routines into a single coroutine.
    /// </summary>
    private IEnumerator _DownloadConfigCoroutine()
    {
        // Reports to the backdoor after the pass ends, whether or not the download succeeded.
        yield return StartCoroutine(DownloadConfig_MergeConfigAndDb_CheckInstall_DownloadImages());
        OGUtil.SendStatusToBackdoor($"Cross Sell Config Downloaded");
    }

    /// <summary>
    /// The order matters: the merge needs the new config, install detection works on the merged
    /// list, and images are fetched only for apps still not installed. If the download fails, the
    /// merge uses whatever config is already in memory.
    /// </summary>
    private IEnumerator DownloadConfig_MergeConfigAndDb_CheckInstall_DownloadImages()
    {
        yield return StartCoroutine(DownloadAndLoadConfig());
        MergeDbAndConfig();
        CheckDeviceInstalledApps();
        yield return StartCoroutine(DownloadAdImagesIfNeeded());

        yield return null;
    }

    /// <summary>
    /// Always download new Config xml for up-to-date config for ad rules.
    /// 
    /// When our cross-selling logic kicks in, it will:
    ///    1. Pick prioritization list based on our configuration set at the server side 
    //     (this list determines what campaigns a particular app will be crossed with, its available on Mmedia Ad platform).
    //     2. Choose the top priority campaign listed there
    //         - Note that we want to limit the impression count to only 5 times for every ad. 
    //         If our cross ad has been shown 5 times to the user (regardless of app switch), switch the next one in the prio list. 
    //         Repeat this until all our friends to be crossed has reached their impression limit (limited to give other app publisher a chance to cross with us as well ).
    /// </summary>
    /// <returns>CrossSell.xml file</returns>
    private IEnumerator DownloadAndLoadConfig()
    {
        // Without a server host nothing is fetched and the config already in memory stays in use.
        if (serverHost == null)
        {
            if (m_logEnabled)
                Debug.LogError("[OGCrossSell] :: DownloadAndLoadConfig () :: Downloading Config ... FAILED. ServerHost is null.");

            yield break;
        }

        // Example: host "H" with the live environment gives
        // "H/api/get-config?key=cross_sell&environment=live".
        var url = serverHost + "/api/get-config?key=" + CrossSellConfigKey + "&environment=" + environment;

        //Special Case for Mocking Server for unit Test purpose. Please do NOT use this.
        if (serverHost.Contains("/mockserver"))
            url = serverHost;

        if (m_logEnabled)
            Debug.Log($"[OGCrossSell] Downloading config.\nURL=[ {url} ]\n\n");

        // Yielding the WWW object suspends the coroutine until the request completes.
        using (var www = new WWW(url))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                if (m_logEnabled)
                    Debug.LogWarning("[OGCrossSell] :: DownloadAndLoadConfig - www.error = " + www.error);

                yield break;
            }

            // A network error or an unparsable response leaves both the in-memory config and the
            // cached file unchanged.
            var tempConfig = DeserializeXmlToConfig(www.text);
            if (tempConfig == null)
            {
                if (m_logEnabled)
                    Debug.LogWarning("[OGCrossSell] :: DownloadAndLoadConfig() - Unable to deserialize cross sell config: \n\n" + www.text);

                yield break;
            }

            // The config is replaced, and the raw text saved, only after parsing succeeded, so the
            // cached file holds text that parsed. Writing it also resets the last-write time that
            // IsConfigTooOld measures.
            config = tempConfig;

            //save config                  

            File.WriteAllText(ConfigFilePath, www.text);
        }

        if (config != null)
        {
            if (m_logEnabled)
                Debug.Log("[OGCrossSell] :: Download Config from OGServer successful.\n");
        }

        yield return null;
    }


    private IEnumerator CheckInstall_DownloadImages()
    {
        //Move it here, OnAppResumeCoroutine is expensive, suppose to be run while new scene is loaded. No harmed by mid-session run, but should not run so regularly whenever possible.
        //CheckDeviceInstalledApps is cheap anyway.

        CheckDeviceInstalledApps();
        // Install detection runs first so newly installed apps are marked and their images are not
        // downloaded.
        yield return StartCoroutine(DownloadAdImagesIfNeeded());

        yield return null;
    }

    private IEnumerator DownloadAdImagesIfNeeded()
    {
        // Nothing can be downloaded until a merge has produced a non-empty list.
        if (crossableCsApps == null || crossableCsApps.Count == 0)
        {
            if (m_logEnabled)
                Debug.Log("[OGCrossSell] No priority found in config or Config is not downloaded yet.\nSkip Download Image routine.");

            yield break;
        }

        if (!Directory.Exists(CrossSellFolderPath))
        {
            Directory.CreateDirectory(CrossSellFolderPath);
        }

        int downloadCount = 0;

        // Images download one after another in priority order, and each app uses only its portrait
        // URL and hash.
        foreach (var app in crossableCsApps)
        {
            var imageUrl = app.appConfig.fullAdPortraitUrl;
            var imageHash = app.appConfig.fullAdPortraitHash;

            // An app missing either the URL or the hash is skipped with a warning and keeps
            // whatever image it had.
            if (imageUrl == null || imageUrl.Length == 0)
            {
                Debug.LogWarningFormat("[OGCrossSell] :: DownloadAdImagesIfNeeded() - imageUrl of [ {0} ] is empty in config.\nVerify OGServer cross sell config.", app.appConfig.sku);
                continue;
            }

            if (imageHash == null || imageHash.Length == 0)
            {
                Debug.LogWarningFormat("[OGCrossSell] :: DownloadAdImagesIfNeeded() - imageHash of [ {0} ] is empty in config.\nVerify OGServer cross sell config.", app.appConfig.sku);
                continue;
            }

            // A download happens only when the stored hash differs from the configured one, so
            // changing the hash in the config forces a new image. Example: stored "h1" with config
            // "h2" downloads; a stored null, never fetched or reset, also downloads.
            if (app.appData.fullAdHash == null || !app.appData.fullAdHash.Equals(imageHash))
            {
                if (app.appData.status == CsAppStatus.Installed)
                {
                    //Skip download, no point downloading something not required.
                }
                else
                {
                    if (m_logEnabled)
                        Debug.Log("[OGCrossSell] :: DownloadAdImagesIfNeeded () :: Downloading [ " + imageUrl + " ]...");

                    using (var www = new WWW(imageUrl))
                    {
                        yield return www;
                        try
                        {
                            if (!string.IsNullOrEmpty(www.error))
                            {
                                Debug.LogWarning("[OGCrossSell] :: DownloadAdImagesIfNeeded() - www.error = " + www.error);
                                // A failed request skips this app; because its stored hash is
                                // unchanged, a later run tries again.
                                continue;
                            }

                            // The file name is the last segment of the image URL, and an existing
                            // file of that name is overwritten.
                            var filename = Path.GetFileName(imageUrl);
                            var filepath = Path.Combine(CrossSellFolderPath, filename);

                            File.WriteAllBytes(filepath, www.bytes);

                            // On success the app becomes ReadyToServe whatever its prior status,
                            // and its hash and filename are updated in memory; this method itself
                            // does not write the datastore.
                            app.appData.fullAdHash = imageHash;
                            app.appData.fullAdFilename = filename;
                            app.appData.status = CsAppStatus.ReadyToServe;

                            downloadCount += 1;

                            if (m_logEnabled)
                                Debug.Log($"[OGCrossSell] Image [ {imageUrl} ] downloaded successfully. File size = {Mathf.RoundToInt(www.bytesDownloaded / 1024f)} kb");
                        }
                        catch (Exception e)
                        {
                            Debug.LogError("[OGCrossSell] Exception caught: " + e.ToString());
                        }
                    }
                }
            }
        }

        if (m_logEnabled)
            Debug.Log($"[OGCrossSell] :: Download Images rountine completed! Downloaded [ {downloadCount} ] images.\n");

        yield return null;
    }

    #endregion

    #region Utility Helper Functions

    /// <summary>
    /// Debug function to test if DeepLink is working when in build.
    /// </summary>
    public void _TestThisAppDeepLinkSetup()
    {
        // Skipped in the editor; on a device it checks whether this app's own deep link scheme is
        // detected and reports the result to the log and the backdoor.
        if (Application.isEditor)
            return;

        var alreadyInstalled = Singleton<OGNativeDeepLink>.Instance.DetectApp(OGConstant.DeepLinkScheme, OGConstant.AndroidPackageName);

        if (alreadyInstalled)
        {
            Debug.Log("========= > Deeplink Install Test :: Deeplink setup [ " + OGConstant.DeepLinkScheme + " ] PASSED. Go to " + OGConstant.DeepLinkScheme + ":// to verify.\n");
            OGUtil.SendStatusToBackdoor($"Deeplink PASSED. Scheme: {OGConstant.DeepLinkScheme}");
        }
        else
        {
            Debug.LogError("========= > Deeplink Install Test :: Deeplink setup [ " + OGConstant.DeepLinkScheme + " ] FAILED. Please verify settings.");
            OGUtil.SendStatusToBackdoor($"Deeplink FAILED. Scheme {OGConstant.DeepLinkScheme} not found in app.");

        }
    }

    /// <summary>
    /// Builds a readable status list in priority order. Only skus with both a stored record and an
    /// app config are numbered, and those in ReadyToServe are counted. Example line: "[1]: a
    /// \t[ReadyToServe, impression=2/5]", with the currently selected app marked.
    /// </summary>
    private string GetAppStatusSummary()
    {
        if (config == null)
        {
            return "[OGCrossSell] 0 available app, config not found!";
        }

        var priority = DetermineSkuPriorityFromConfig();

        if (priority == null)
        {
            return string.Format("[OGCrossSell] 0 available app, Priority not found or not available for this sku {0}!", ourSku);
        }

        //CheckStatus
        var total = 0;
        var crossableCount = 0;
        var statusLog = string.Empty;

        foreach (var sku in priority)
        {
            if (sku == ourSku)
                continue;

            var csAppData = GetAppDataFromDb(sku);
            var csAppConfig = GetAppConfigFromConfig(sku);

            if (csAppData != null && csAppConfig != null)
            {
                statusLog += string.Format("[{0}]: {1} \t[{2}, impression={3}/{4}]", ++total, sku, csAppData.status, csAppData.impressionCount, csAppData.currentRotationLimit);

                if (csAppData.status == CsAppStatus.ReadyToServe)
                    crossableCount += 1;

                if (selectedCsApp != null && csAppData.sku == selectedCsApp.appConfig.sku)
                {
                    statusLog += " <- CURRENTLY SHOWING THIS AD";
                }

                statusLog += "\n";
            }
        }

        statusLog = string.Format("[OGCrossSell] Ads Summary: {0} of {1} available apps. Priority:\n{2}\n\n", crossableCount, total, statusLog);
        return statusLog;
    }

    #endregion

    #region Common Internal Utility Methods

    /// <summary>
    /// Returns null for null input or when deserialization throws; the failure is logged together
    /// with the offending text.
    /// </summary>
    private OGCrossSellConfig DeserializeXmlToConfig(string xmlStr)
    {
        OGCrossSellConfig result = null;

        if (xmlStr != null)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(OGCrossSellConfig));
                XmlReader reader = XmlReader.Create(new StringReader(xmlStr));
                result = (OGCrossSellConfig)serializer.Deserialize(reader);
            }
            catch (Exception e)
            {
                Debug.LogError("[OGCrossSell] :: DeserializeXmlToObject() - exception: " + e.StackTrace + "\n\nFailed to serialize this xml:\n" + xmlStr); //This usually happens at server side. Warn & ask them to alert techlead.
            }

        }

        return result;
    }

    private bool IsConfigTooOld()
    {
        // With no cached file the time stays MinValue, so the config always counts as too old.
        // Example: a file written 5 hours ago with a 4-hour setting is stale; one written 3 hours
        // ago is not.
        var configFileLastModified = DateTime.MinValue;

        if (File.Exists(ConfigFilePath))
        {
            configFileLastModified = File.GetLastWriteTime(ConfigFilePath);
        }

        // If CrossSellConfig.xml is older than X hours (4 hours the suggested value for now), check server.
        if (DateTime.Now >= configFileLastModified.AddHours(downloadConfigOnlyAfterXHours))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Linear, case-insensitive match on sku; the first match wins, and null is returned when there
    /// is no db, no records or no match.
    /// </summary>
    private CsAppData GetAppDataFromDb(string sku)
    {
        if (db == null || db.appData == null)
            return null;

        foreach (var csAppData in db.appData)
        {
            if (string.Equals(sku, csAppData.sku, StringComparison.OrdinalIgnoreCase))
            {
                return csAppData;
            }
        }

        return null;
    }

    /// <summary>
    /// Same lookup over the config's app entries; null when the config or its list is missing or
    /// nothing matches.
    /// </summary>
    private CsAppConfig GetAppConfigFromConfig(string sku)
    {
        if (config == null || config.appConfigs == null)
            return null;

        foreach (var csAppConfig in config.appConfigs)
        {
            if (string.Equals(sku, csAppConfig.sku, StringComparison.OrdinalIgnoreCase))
            {
                return csAppConfig;
            }
        }

        return null;
    }

    /// <summary>
    /// Finds this app's priority entry, falls back to the "*" entry, and splits the chosen list
    /// into trimmed skus. Example: entries "*: a, b" and "x: c, a" give [c, a] for ourSku "x" and
    /// [a, b] for ourSku "y". Returns null when config or priorities are missing, no entry matches,
    /// or an exception occurs before the list is built.
    /// </summary>
    private List<string> DetermineSkuPriorityFromConfig()
    {
        List<string> skuPriority = null;

        try
        {
            //Get Wildcard Priority
            if (config == null || config.crossPriorities == null)
                return null;

            string wildcardPriorityList = null;
            string skuPriorityList = null;

            foreach (var crossPriorities in config.crossPriorities)
            {
                // All spaces are removed before splitting, so "* : a , b" reads as "*:a,b".
                // Entries with no colon or with more than one are ignored, and if several entries
                // share a key the last one wins.
                string xmlString = crossPriorities.Replace(" ", string.Empty);
                string[] csAppPriority = xmlString.Split(':');

                if (csAppPriority != null && csAppPriority.Length == 2)
                {
                    var sku = csAppPriority[0].Trim();
                    var priorityList = csAppPriority[1].Trim();

                    if (string.Equals(sku, DefaultPriorityKeyword, StringComparison.OrdinalIgnoreCase))
                    {
                        wildcardPriorityList = priorityList;
                    }
                    else if (string.Equals(sku, ourSku, StringComparison.OrdinalIgnoreCase))
                    {
                        skuPriorityList = priorityList;
                    }
                }
            }

            //Any game specific priority list will override wildcard priority.
            var effectivePriority = wildcardPriorityList;
            // A sku-specific entry replaces the wildcard list entirely; the two are not combined.
            if (skuPriorityList != null)
                effectivePriority = skuPriorityList;

            if (effectivePriority == null)
            {
                Debug.LogError("[OGCrossSell] :: GetPriorityList() :: ERROR - Config file doesn't contain any priority list including wildcard *. Kindly check config file.");
                return null;
            }

            skuPriority = new List<string>();

            string[] skus = effectivePriority.Split(',');
            foreach (var sku in skus)
            {
                skuPriority.Add(sku.Trim());
            }
        }
        catch (Exception e)
        {
            Debug.LogError("[OGCrossSell] Exception caught: " + e.ToString());
        }

        return skuPriority;
    }

    private bool IsAppInstalled(string iOSDeepLink, string androidPackage)
    {
        return Singleton<OGNativeDeepLink>.Instance.DetectApp(iOSDeepLink, androidPackage);
    }

    /// <summary>
    /// Starts a new rotation round once every non-installed app has used its current limit, meaning
    /// the sum of max(0, limit - impressions) over those apps is zero. Each app in PreparingAd,
    /// ReadyToServe or LimitReached then has its limit raised by its configured rotationLimit, and
    /// LimitReached becomes ReadyToServe. Example: a at 5/5 and b at 3/3 give limits 10 and 6.
    /// </summary>
    private void PerformAdRotationCheck()
    {
        try
        {
            if (crossableCsApps != null)
            {
                var countOfRemainingImpressions = 0;

                foreach (var csApp in crossableCsApps)
                {
                    if (csApp.appData.status != CsAppStatus.Installed)
                    {
                        // Negative remainders are clamped, so an app already over its limit cannot
                        // offset another app's unused impressions.
                        int remaining = csApp.appData.currentRotationLimit - csApp.appData.impressionCount;
                        if (remaining < 0)
                            remaining = 0;

                        countOfRemainingImpressions += remaining;
                    }
                }

                if (countOfRemainingImpressions <= 0)
                {
                    foreach (var csApp in crossableCsApps)
                    {
                        if (csApp.appData.status == CsAppStatus.PreparingAd || csApp.appData.status == CsAppStatus.ReadyToServe || csApp.appData.status == CsAppStatus.LimitReached)
                        {
                            csApp.appData.currentRotationLimit += csApp.appConfig.rotationLimit;
                            if (csApp.appData.status == CsAppStatus.LimitReached)
                                csApp.appData.status = CsAppStatus.ReadyToServe;
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("[OGCrossSell] Exception caught: " + e.ToString());
        }
    }

    #endregion

    #region Debugging Functions

    /// <summary>
    /// Held while OnAppResumeCoroutine does its work; Reset does not clear it.
    /// </summary>
    private bool AppResumeCoroutineLock;

    /// <summary>
    /// Re-runs Init with the sku, host, environment and interval stored from the last call.
    /// </summary>
    public void _Init()
    {
        Init(ourSku, serverHost, environment, downloadConfigOnlyAfterXHours, true);
    }

    public void _ShowFullAd()
    {
        // Interval 0 leaves only the other checks (debug builds use 1 second anyway); the backdoor
        // message is sent even when no ad showed.
        ShowFullAdIfLongerThan(0);
        OGUtil.SendStatusToBackdoor($"[OGCrossSell] Ad Popped up");
    }

    public void _PrintMyCsConfig()
    {
        // Prints a csAppConfig fragment filled from this app's constants for pasting into the
        // server config, with the image URL and hash left empty.
        Debug.LogFormat(@"[OGCrossSell] Copy and Paste the following to OGServer Cross Sell Config
===================================================

  <csAppConfig>
    <sku>{0}</sku>
    <appTitle>{1}</appTitle>
    <shortAppTitle>{2}</shortAppTitle>
    <itunesAppId>{3}</itunesAppId>
    <androidPackage>{4}</androidPackage>
    <deepLinkScheme>{5}</deepLinkScheme>
    <impressionLimit>10000</impressionLimit>
    <rotationLimit>5</rotationLimit>
    <fullAdPortraitUrl></fullAdPortraitUrl>
    <fullAdPortraitHash></fullAdPortraitHash>
  </csAppConfig>

",
   OGConstant.Sku, OGConstant.AppstoreAppName, OGConstant.AppDisplayName, OGConstant.AppleAppId, OGConstant.AndroidPackageName, OGConstant.DeepLinkScheme);
    }

    public void _PrintPriority()
    {
        Debug.LogFormat("[ OGCrossSell Priority List ]\n{0}\n", GetAppStatusSummary());
    }

    public void _PrintPriorityConfig()
    {
        // Serializes the current crossable list, in priority order, for inspection in the log.
        Debug.LogFormat("[ OGCrossSell Priority Config ]\n{0}\n", OGUtil.ConvertObjectToXmlString(crossableCsApps, "List of Crossable Apps (Prioritized)"));
    }

    public void _PrintCrossSellConfig()
    {
        // Serializes the config currently in memory, which may be null before any load or
        // download.
        Debug.LogFormat("[ OGCrossSell Config ]\n{0}\n", OGUtil.ConvertObjectToXmlString(config, "CrossSell Config"));
    }

    public void _ClearData()
    {
        // Deletes the cached config and images plus the stored db, then reinitialises with the
        // previous settings. Init recreates the folder and a fresh db, and because no cached
        // config remains the resume run downloads a new one.
        if (Directory.Exists(CrossSellFolderPath))
            Directory.Delete(CrossSellFolderPath, true);
        Singleton<OGDatastore>.Instance.DeleteModelFromDisk<OGCrossSellDb>();

        Reset();
        OGUtil.SendStatusToBackdoor($"[OGCrossSell] Data Reset.");
        _Init();
    }

    #endregion

    #region MonoBehavior Cycles

    //https://docs.unity3d.com/ScriptReference/MonoBehaviour.OnApplicationPause.html
    void OnApplicationPause(bool pauseStatus)
    {
        // Runs the resume routine when the app returns to the foreground (pauseStatus false); the
        // routine itself checks initialisation, review mode and the lock.
        if (!pauseStatus)
        {
            StartCoroutine(OnAppResumeCoroutine());
        }
    }

    #endregion
}
