/*
 * Keeps a remote configuration object for the app. At Init it loads an XML cache from the
 * persistent data path, or builds defaults when no readable cache exists. Init must run first: it
 * sets the refresh interval and checks the cache file's age. If the cache is old enough, a
 * coroutine downloads XML from the config server, deserialises it, replaces the held config,
 * rewrites the cache and invokes the refreshed delegate. The same age check repeats whenever the
 * app resumes, and underscore-prefixed methods serve a debug backdoor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Xml.Serialization;

public class OGRemote : Singleton<OGRemote>, IOGRemote
{
    /// <summary>
    /// Source tags compared with RemoteConfig.ConfigSource. If the held config is tagged local, any
    /// successful download counts as a new version. The live or staging tag is sent as the
    /// environment query value.
    /// </summary>
    public const string ConfigSourceLocal = "local";
    public const string ConfigSourceStaging = "staging";
    public const string ConfigSourceLive = "live";

    Boolean m_logEnabled = false;

    public Boolean LogEnabled 
    { 
        get { return m_logEnabled; }
        set { m_logEnabled = value; } 
    }
    // =================================================
    //  Members
    // =================================================
    static readonly string PersistentPath = Application.persistentDataPath + "/OGRemote";
    static readonly string ConfigFilePath = PersistentPath + "/RemoteConfig.xml";
    /// <summary>
    /// Prepended to the SKU to build the server key; for example, samplesku becomes cc_samplesku.
    /// </summary>
    static readonly string RemoteConfigKeyPrefix = "cc_";

    /// <summary>
    /// Null until Init runs. It is then replaced by successful downloads, by LoadLocalConfig and by
    /// _ClearData. Anything reading Config before Init gets null.
    /// </summary>
    RemoteConfig m_config = null;

    /// <summary>
    /// Every read sets IOSInReview to false on the held object before returning it, so that field
    /// never reads true through this property.
    /// </summary>
    public RemoteConfig Config { get {
            if (m_config != null) m_config.IOSInReview = false;
            return m_config;
        } }
    string m_sku = null;
    string m_serverHost = null;

    bool m_initCompleted = false;
    /// <summary>
    /// Set while a download coroutine is running, so a second start exits at once instead of
    /// sending a parallel request.
    /// </summary>
    bool m_isDownloading = false;
    /// <summary>
    /// How many hours the cache file may age before a new download is made; it is 4 until Init
    /// replaces it.
    /// </summary>
    int m_downloadConfigOnlyAfterXHours = 4;
    // =================================================
    // Delegates
    // =================================================
    public delegate void OnRemoteConfigRefreshedDelegate(Boolean isNewVersion);
	/// <summary>
	/// Invoked only after a successful download. The argument is true when the new config differs
	/// from the old one by source or version.
	/// </summary>
	public OnRemoteConfigRefreshedDelegate onRemoteConfigRefreshedDelegate { get; set; }

    // =================================================
    // APIs
    // =================================================

    public void Init(string sku, string serverHost) 
    {
        try
        {
            m_sku = sku;
            m_serverHost = serverHost;
            // Cleared first so that if loading throws, the flag stays false and the download entry
            // points refuse to run.
            m_initCompleted = false;

            // loadXmlFromDisk
            m_config = LoadConfigFromDiskOrCreateNew();

            // Debug builds use 0 hours, so every age check triggers a download. Other builds use
            // the interval stored in the loaded config.
            m_downloadConfigOnlyAfterXHours = Debug.isDebugBuild? 0 : m_config.OGRemoteConfigRefreshRateInHours;
            m_initCompleted = true;

            if (m_logEnabled)
            {
                Debug.Log("[OGRemote] :: Init Successful!\nConfig read from disk.\n");
            }

            // download live

            DownloadLiveConfigIfNeeded();
        } 
        catch (Exception e)
        {
            Debug.LogError("[OGRemote] :: Exception caught: " + e.ToString());
        }
    }

    /// <summary>
    /// Returns true when a download coroutine was started, even if that coroutine then exits
    /// because another download is already running. Returns false before Init, when the cache is
    /// still fresh, or on an exception. Called from Init and whenever the app resumes.
    /// </summary>
    public Boolean DownloadLiveConfigIfNeeded()
    {
        try
        {
            if (!m_initCompleted)
            {
                Debug.LogWarning("[OGRemote] :: Please call OGRemote.Instance.init() first before using.");
                return false;
            }
            
            if (IsConfigTooOld())
            {
                StartCoroutine(DownloadAndLoadConfig(true));
                return true;
            }
        }
        catch (Exception e)
        {
            Debug.LogError("[OGRemote] :: Exception caught: " + e.ToString());
        }
        return false;
    }

    public void LoadLocalConfig()
    {
        try
        {
            // Replaces the held config with a fresh default RemoteConfig. The cache file on disk
            // is neither read nor changed.
            m_config = new RemoteConfig ();

            if (m_logEnabled)
            {
                Debug.LogFormat("[OGRemote] :: Local Remote Config loaded from disk: Version: [ {0}-v{1} ]\n",
                    m_config.ConfigSource,
                    m_config.ConfigVersion);
            }

            OGUtil.SendStatusToBackdoor("Config loaded from disk."); 
        } 
        catch (Exception e)
        {
            Debug.LogError("[OGRemote] :: Exception caught: " + e.ToString());
        }
    }
    //======================== Helper functions ======================


    // public to front-end
    public string PrintConfig()
    {
        return OGUtil.ConvertObjectToXmlString<RemoteConfig>(m_config);
    }

    // load or create
    RemoteConfig LoadConfigFromDiskOrCreateNew()
    {
        // Falls back to defaults both when the file is missing and when it fails to parse, so the
        // result is never null. The file on disk is not rewritten here.
        RemoteConfig xmlConfig = null;
        string xmlString = null;
        if(File.Exists(ConfigFilePath))
        {
            xmlString = File.ReadAllText(ConfigFilePath);
            xmlConfig = DeserializeXmlToConfig(xmlString);
        }

        if (xmlConfig == null)
        {
            xmlConfig = new RemoteConfig();
            if (m_logEnabled)
            {
                Debug.LogFormat("[OGRemote] :: Config not downloaded yet.\nSKU: [ {0} ], CONFIG MODEL: [ {1}-v{2} ]\n\n",
                    m_sku,
                    xmlConfig.ConfigSource,
                    xmlConfig.ConfigVersion);
            }
        } 
        else
        {
            if (m_logEnabled)
            {
                Debug.LogFormat("[OGRemote] :: Config file read from disk!\nSKU: [ {0} ], VERSION: [ {1}-v{2} ]\n\n",
                    m_sku,
                    xmlConfig.ConfigSource,
                    xmlConfig.ConfigVersion);
            }
        }

        return xmlConfig;
    }

    RemoteConfig DeserializeXmlToConfig(string xmlStr)
    {
        // Returns null for null input or on any parse error; the error is logged together with the
        // raw XML. Callers treat null as a failure.
        RemoteConfig config = null;
        if (xmlStr != null)
        {
            try 
            {
                XmlSerializer serializer = new XmlSerializer(typeof(RemoteConfig));
                System.IO.StringReader rdr = new System.IO.StringReader(xmlStr);
                System.Xml.XmlReader reader = System.Xml.XmlReader.Create(rdr);
                config = (RemoteConfig)serializer.Deserialize(reader);
            } 
            catch (Exception e)
            {
                Debug.LogError("[OGRemote] :: DeserializeXmlToObject() - exception: " + e.StackTrace + "\n\nFailed to serialize this xml:\n==========\n" + xmlStr + "\n==========\n");
            }      
        }
        return config;     
    }

    IEnumerator DownloadAndLoadConfig(Boolean isLive)
    {
        // Guards against overlapping downloads; the flag is cleared once the response arrives.
        if (m_isDownloading) yield break;
        m_isDownloading = true;

        if (m_serverHost == null && m_logEnabled) 
        {
            Debug.Log("[OGRemote] :: Downloading Config ... FAILED. ServerHost is null.");
        }

        var environment = ConfigSourceLive;
        if (!isLive)
        {
            environment = ConfigSourceStaging;
        }

        // For example, SKU samplesku on live gives
        // /api/get-config?key=cc_samplesku&environment=live after the host.
        var url = m_serverHost + "/api/get-config" +
            "?key=" + RemoteConfigKeyPrefix + m_sku + 
            "&environment=" + environment;

        if (m_logEnabled) 
        {
            Debug.Log("[OGRemote] :: Starting to download config.\nURL=[ " + url + " ]\n");
        }
        var isSuccess = true;
        using (WWW www = new WWW(url))
        {
            // Suspends until the request finishes, so the code after this line runs on a later
            // frame.
            yield return www;
            m_isDownloading = false;
            try
            {
                if (!String.IsNullOrEmpty(www.error))
                {
                    isSuccess = false;
                    if (m_logEnabled) 
                    {
                        Debug.LogWarning("[OGRemote] :: DownloadAndLoadConfig - HTTP www.error = " + www.error);
                    }
                }
                
                // The server can answer without an HTTP error but with a body starting with
                // "Error:". That case is treated as a config not found.
                if (isSuccess && www.text != null && www.text.StartsWith("Error:"))
                {
                    isSuccess = false;
                    Debug.LogWarningFormat("[OGRemote] :: DownloadAndLoadConfig() :: " +
                        "Download Failed :: Remote Config with Sku [ {0} ] not found in OGServer. Error message=[ {1} ]\n\n",
                        m_sku, 
                        www.text);
                    
                }

                var isNewVersion = false;
                if (isSuccess)
                {
                    RemoteConfig tempConfig = DeserializeXmlToConfig(www.text); 
                    if (tempConfig == null)
                    {
                        Debug.LogWarning("[OGRemote] :: DownloadAndLoadConfig() :: " +
                            "Download Failed :: Unable to deserialize remote config: \n\n" +
                            www.text);
                        isSuccess = false;
                    }
                    else
                    // download successful
                    {
                        // If no config is held, isNewVersion stays false even though the download
                        // succeeded.
                        if (m_config != null)
                        {
                            // A held local config makes any download count as new. Otherwise the
                            // version or the source must differ. For example, holding live v3 and
                            // receiving live v4 gives true; receiving live v3 again gives false.
                            if (m_config.ConfigSource == ConfigSourceLocal)
                            {
                                isNewVersion = true;
                            }
                            else if (m_config.ConfigVersion != tempConfig.ConfigVersion)
                            {
                                isNewVersion = true;
                            }
                            else if (m_config.ConfigSource != tempConfig.ConfigSource)
                            {
                                isNewVersion = true;
                            }
                        }

                        m_config = tempConfig;

                        if (!Directory.Exists(PersistentPath))
                        {
                            Directory.CreateDirectory(PersistentPath);
                        }

                        // update cache too
                        File.WriteAllText(ConfigFilePath, www.text);

                        if (m_config != null && m_logEnabled) 
                        {
                            Debug.Log("[OGRemote] :: Download Config from OGServer successful!\n");
                        }
                    }
                }
                
                // call delegate
                if (isSuccess && onRemoteConfigRefreshedDelegate != null)
                {
                    // A failed download never reaches this point, so subscribers only hear about
                    // successes.
                    if (isNewVersion)
                    {
                        if (Singleton<OGRemote>.Instance.LogEnabled)
                        {
                            Debug.LogFormat("<<<<< [CALLBACK OGRemote] OnRemoteConfigRefreshed :: New Version Available:\nOG.remote.configSource=[ {0}-v{1} ], inReview=[ {2} ]\n\n",
                                OG.Remote.Config.ConfigSource,
                                OG.Remote.Config.ConfigVersion,
                                OG.Remote.Config.InReview);
                        }
                    } 
                    else
                    {
                        if (Singleton<OGRemote>.Instance.LogEnabled)
                        {
                            Debug.LogFormat("<<<<< [CALLBACK OGRemote] OnRemoteConfigRefreshed :: No new config version.\n");
                        }
                    }
                    onRemoteConfigRefreshedDelegate.Invoke(isNewVersion);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("[OGRemote] :: Exception caught: " + e.ToString());
            }
        }
        m_isDownloading = false;
        yield return null;
    }

    Boolean IsConfigTooOld()
    {
        // A missing file leaves MinValue, so the check reports the config as too old and forces a
        // download. With 4 hours, a file written 3 hours ago returns false, and one written 4 or
        // more hours ago returns true. With 0 hours, any existing file counts as too old.
        DateTime lastWriteTime = DateTime.MinValue;
        if (File.Exists(ConfigFilePath))
        {
            lastWriteTime = File.GetLastWriteTime(ConfigFilePath);
        }
        if (DateTime.Now >= lastWriteTime.AddHours(m_downloadConfigOnlyAfterXHours))
        {
            return true;
        }
        return false;
    }
    public void _ClearData()
    {
        // Deletes the whole cache folder recursively, then loads defaults. The next age check
        // therefore finds no file and downloads again.
        if (Directory.Exists(PersistentPath))
        {
            Directory.Delete(PersistentPath, true);
        }
        LoadLocalConfig();

        if (m_logEnabled) 
        {
            Debug.Log("[OGRemote] :: ClearData() :: Completed!");
        }
        OGUtil.SendStatusToBackdoor("OGRemote Data Reset!");

    }

    public void _DownloadLiveConfig()
    {
        try
        {
            // Shows a waiting status in the backdoor before the download starts;
            // _DownloadConfigCoroutine posts the finished status.
            OGUtil.SendStatusWaitingToBackdoor();
            _DownloadConfig(true);
        } 
        catch (Exception e)
        {
            Debug.LogError("[OGRemote] :: Exception caught: " + e.ToString());
        }
    }

    public void _DownloadStagingConfig()
    {
        try
        {
            OGUtil.SendStatusWaitingToBackdoor();
            _DownloadConfig(false);
        } 
        catch (Exception e)
        {
            Debug.LogError("[OGRemote] :: Exception caught: " + e.ToString());
        }
    }

    public void _PrintConfig()
    {
        try
        {
            string xmlString = OGUtil.ConvertObjectToXmlString<RemoteConfig>(m_config);
            Debug.LogFormat("[OGRemote] :: OG.remote.configSource=[ {0} ], configVersion=[ {1} ], inReview=[ {2} ]\nCONFIG FROM [ {0} ]:\n{3}",
                Config.ConfigSource,
                Config.ConfigVersion,
                Config.InReview,
                xmlString
            );

            OGUtil.SendStatusToBackdoor("See log for remote config."); 
        }
        catch (Exception e)
        {
            Debug.LogError("[OGRemote] :: Exception caught: " + e.ToString());
        }
    }
    public void _PrintDiskConfig()
    {
        try
        {
            // Serialises a default RemoteConfig rather than the held one, which gives the default
            // XML to paste into the server.
            RemoteConfig newConfig = new RemoteConfig();

            string xmlString = OGUtil.ConvertObjectToXmlString<RemoteConfig>(newConfig);
            Debug.LogFormat("[OGRemote] Copy and Paste following Remote Config XML to OGServer AddConfig:\n==================================\n{0}\n==================================\n\n",
                xmlString
            );

            OGUtil.SendStatusToBackdoor("Copy and Paste to OGServer."); 
        }
        catch (Exception e)
        {
            Debug.LogError("[OGRemote] :: Exception caught: " + e.ToString());
        }
    }

    //======================== Helper Coroutines ======================
    void _DownloadConfig(Boolean isLive)
    {
        // Uses the same Init gate as DownloadLiveConfigIfNeeded but skips the age check, so the
        // download is forced.
        if (!m_initCompleted)
        {
            Debug.LogWarning("[OGRemote] :: Please call OGRemote.Instance.init() first before using.");
            return;
        }

        StartCoroutine(_DownloadConfigCoroutine(isLive));
    }
    IEnumerator _DownloadConfigCoroutine(Boolean isLive)
    {
        // Waits for the download coroutine to finish, then posts the downloaded status whether or
        // not the download succeeded.
        yield return StartCoroutine(DownloadAndLoadConfig(isLive));
        OGUtil.SendStatusToBackdoor("[OGRemote] :: Config downloaded."); 
    }

    //======================== Unity Callbacks ======================
    void OnApplicationPause(bool pauseStatus)
    {
        // Only the resume transition, when pauseStatus is false, repeats the age check. Returning
        // to the app after the interval has passed therefore fetches a new config.
        if (pauseStatus)
        {
            // You become invisible
        } 
        else 
        {
            DownloadLiveConfigIfNeeded();
        }
    }
}
