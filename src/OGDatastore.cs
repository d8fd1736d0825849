using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using Debug = UnityEngine.Debug;

#if PLAYFAB
using PlayFab;
using PlayFab.ClientModels;
using LitJson;
#endif


/// <summary>
/// OGDatastore is a local file based XML datastore hovering on Application.persistentDataPath
/// 
/// To Modify your datastore - do it in the <code>OGDatastoreSample(2.0).cs</code> - add / remove / rename / <b>delete/remove</b> andd
/// these data will be reflected to your datastore instantly
/// </summary>
public class OGDatastore : Singleton<OGDatastore>, IOGDatastore
{    
    public double maxDiskAccessTimeInMs {
        get { return m_maxDiskAccessTimeInMs; }
    }

    public string maxDiskAccessModelName {
        get { return m_maxDiskAccessModelName; }
    }

    private double m_maxDiskAccessTimeInMs;
    private string m_maxDiskAccessModelName;
    private bool m_logEnabled;
    private static readonly string DsDirectory = Application.persistentDataPath + "/Datastores";
    private static readonly string DsFilepathFormat = DsDirectory + "/{0}.xml";
    private Dictionary<string, object> datamodels = new Dictionary<string, object>();
    private bool m_maxDiskAccessIsWrite = true;
    private int m_writeToDiskCount = 0;

	public GameDb db {
        get {
            return GetModel<GameDb>() as GameDb;
        }
    }

    public bool LogEnabled
    {
        get{ return m_logEnabled; }
        set { m_logEnabled = value; }
    }

    public void Init()
    {
        if (m_logEnabled == true) {
            Debug.LogFormat("OGDatastore :: Init() Successful!\n");
        }
    }
    
    // NOTE: <T> must has default constructor (public without param in whatever position, first, mid or last)
    public object GetModel<T>() where T : class, new()
    {
        string key = typeof(T).Name;
        

        // Memory found
        if (datamodels.ContainsKey(key))
        {
            return datamodels[key];
        }


        // Disk file found
        return LoadModelFromDisk<T>();
    }

    private object LoadModelFromDisk<T>() where T : class, new()
    {
        Stopwatch stopWatch = new Stopwatch();
        if (m_logEnabled) { stopWatch.Start(); }
        
        string modelName = typeof(T).Name;
        string filepath = string.Format(DsFilepathFormat, modelName);

        object datamodel = null;
        if (File.Exists(filepath))
        {
            string xmlString = File.ReadAllText(filepath);
            XmlSerializer xs = new XmlSerializer(typeof(T));
            XmlReader xr = XmlReader.Create(new StringReader(xmlString));
            datamodel = xs.Deserialize(xr);
        }
        else
        {
            datamodel = new T();

            // To print an error, if data model has cyclic reference
            if (Debug.isDebugBuild == true)
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(datamodel.GetType());
                    StringWriter xmlString = new StringWriter();
                    serializer.Serialize(xmlString, datamodel);
                }
                catch (Exception ex)
                {
                    Debug.LogError("[OGDatastore] LoadModelFromDisk() :: Unable to serialize model [ " + modelName + " ], error=" + ex.Message);
                }
            }
        }


        if (datamodel != null)
        {
            // Set the model back to the dictionary
            string key = typeof(T).Name;
            if (datamodels.ContainsKey(key))
            {
                datamodels[key] = datamodel;
            }
            else
            {
                datamodels.Add(typeof(T).Name, datamodel);
            }
        }
        
        if (m_logEnabled)
        {
            stopWatch.Stop();
            
            double elapsedMs = stopWatch.Elapsed.TotalMilliseconds;
            if (elapsedMs > m_maxDiskAccessTimeInMs) {
                m_maxDiskAccessTimeInMs = elapsedMs;
                m_maxDiskAccessModelName = modelName;
                m_maxDiskAccessIsWrite = false;
            }
        }

        return datamodel;
    }

    private void SaveModelToDisk(object datamodel)
    {
        if (datamodel == null)
        {
            if (m_logEnabled) { Debug.Log("[OGDatastore] SaveDataModelToDisk() - datamodel is null"); }
            return;
        }

        Stopwatch stopWatch = new Stopwatch();
        if (m_logEnabled) { stopWatch.Start(); }

        string modelName = datamodel.GetType().Name;

        if (!Directory.Exists(DsDirectory))
        {
            Directory.CreateDirectory(DsDirectory);
        }
 
        string filepath = string.Format(DsFilepathFormat, modelName);

        // Serialize to XML
        try 
        {
            XmlSerializer serializer = new XmlSerializer(datamodel.GetType());
            StringWriter xmlString = new StringWriter();
            serializer.Serialize(xmlString, datamodel);
            File.WriteAllText(filepath, xmlString.ToString());
            m_writeToDiskCount++;
        }
        catch (Exception ex)
        {
            Debug.LogError("[OGDatastore] SaveModelToDisk() :: Unable to serialize model [ " + modelName + " ], error=" + ex.Message);
        }


        if (m_logEnabled)
        {
            stopWatch.Stop();

            double elapsedMs = stopWatch.Elapsed.TotalMilliseconds;
            if (elapsedMs > m_maxDiskAccessTimeInMs) {
                m_maxDiskAccessTimeInMs = elapsedMs;
                m_maxDiskAccessModelName = modelName;
                m_maxDiskAccessIsWrite = true;
            }
        }
    }

    public void SaveDbToDisk()
    {
        SaveModelToDisk(db);
        SaveModelToDisk<OGStatsDb>();
    }

    public void SaveAllModelsToDisk()
    {
        foreach (string key in datamodels.Keys)
        {
            SaveModelToDisk(datamodels[key]);
        }
    }

    public void SaveModelToDisk<T>()
    {
        foreach (string key in datamodels.Keys)
        {
            if (key.Equals(typeof(T).Name))
            {
                SaveModelToDisk(datamodels[key]);
                break;
            }
        }
    }

    public string ReadModelFromDiskAsXmlString<T>() where T : class
    {
        string filepath = string.Format(DsFilepathFormat, typeof(T).Name);
        if (File.Exists(filepath))
        {
            return File.ReadAllText(filepath);
        }

        return null;
    }

    public string ReadAllModelsFromDiskAsXmlString()
    {
        if (!Directory.Exists(DsDirectory)) {
            return null;
        }

        string [] files = Directory.GetFiles(DsDirectory);

        string result = null;
        if (files != null) {
            foreach (string file in files)
            {
                if (result == null) {
                    result = File.ReadAllText(file);
                }
                else {
                    result = result + "\n\n\n" + File.ReadAllText(file);
                }
            }
        }

        return result;
    }

    public void DeleteAllModelsFromDisk()
    {
        if (Directory.Exists(DsDirectory)) {
            Directory.Delete(DsDirectory, true);  // Deletes all files and directories
        }

        datamodels.Clear();
        PlayerPrefs.DeleteAll();
    }

    public void DeleteModelFromDisk<T>() where T : class
    {
        if (Directory.Exists(DsDirectory)) {
            string filepath = string.Format(DsFilepathFormat, typeof(T).Name);
            if (File.Exists(filepath)) {
                File.Delete(filepath);
            }
        }

        datamodels.Remove(typeof(T).Name);
    }

    public void _PrintAllData()
    {
        Debug.Log("[OGDatastore] All Data on disk:\n\n" + OGDatastore.Instance.ReadAllModelsFromDiskAsXmlString() + "\n\n");
        OGUtil.SendStatusToBackdoor("Data printed on log. See log.");
    }

    public void _DeleteAllData()
    {
        DeleteAllModelsFromDisk();

        OGUtil.SendStatusToBackdoor("[OGDatastore] All data reset. Please restart app.");
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus) { // App pause => Application.Quit()
            SaveAllModelsToDisk();

            if (m_logEnabled)
            {
                Debug.LogFormat("[OGDatastore] Session WriteToDiskCount = [ {0} ] times\n(If this number is too large, write to disk might be called too many times.)\n\n" +
                    "Longest disk Access: Time=[ {1:0}ms ], Model=[ {2} ], Access=[ {3} ]\n",
                    m_writeToDiskCount,  m_maxDiskAccessTimeInMs, m_maxDiskAccessModelName, m_maxDiskAccessIsWrite ? "write" : "read");
                m_writeToDiskCount = 0;
            }
        }
    }
}
