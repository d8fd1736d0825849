using System;
using System.Xml.Serialization;
using System.Linq;

using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.UI;


/// <summary>
/// This script is an example on using OGDatastore and OGStats for game score and data persistent
/// </summary>
public class OGDatastoreSample : MonoBehaviour
{
    // NOTE - OG (OpenGameVersion2.0), just short formed for writing convenience
    static class OG
    {
        public static OGDatastore datastore = Singleton<OGDatastore>.Instance;
    }

    // App constants
    static class OGConstant
    {
        /// <summary>
        /// Raise this when the GameDb layout changes; PatchDb steps through the versions until the
        /// stored one catches up.
        /// </summary>
        public static readonly int AppDsVersion = 1;
    }

    private Sample2ndDsModel sample2ndDsModel;

    // Before Splash screen - Basic App OG Set up
    void OGRoot__Awake()
    {
        // To use OGDatastore, you need to Init OGDatastore first
        OGDatastore.Instance.LogEnabled = true;
        OGDatastore.Instance.Init();
        // Patching has to come right after the datastore starts, before anything else reads db.
        PatchDb();

        // To use OGStats, you need to Init OGStats
        OGStats.Instance.LogEnabled = true;
        // OGStats loads its model through the datastore, so this comes after it.
        OGStats.Instance.Init();
        
        // Callbacks to listen every second and every minute event
        OGStats.Instance.onEverySecondDelegate += OnEverySecond;
        OGStats.Instance.onEveryMinuteDelegate += OnEveryMinute;
    }

    private void PatchDb()
    {
        // Each pass has to raise dbDsVersion, or the loop never ends.
        while (OG.datastore.db.dbDsVersion < OGConstant.AppDsVersion)
        {
            int i = OG.datastore.db.dbDsVersion;

            // A fresh db (version 0) just moves up one step; any other version jumps to the
            // current value with the increment below.
            if (i != 0) { // "from" dbDsVersion
                OG.datastore.db.dbDsVersion = OGConstant.AppDsVersion - 1;
            }

            // Remember to increment for each patch so to avoid infinite loops
            OG.datastore.db.dbDsVersion++;
        }
    }

    private void OnEverySecond(int appTimeInSecond)
    {
    }

    private void OnEveryMinute(int appTimeInMinute)
    {
    }

    private void OnShowBackdoor()
    {
        OG.datastore.LogEnabled = true;

        Singleton<OGBackdoor>.Instance.AddTitle("[ OGDatastore ]");

        Singleton<OGBackdoor>.Instance.AddButton("Print all Data", OG.datastore._PrintAllData);
        Singleton<OGBackdoor>.Instance.AddButton("Print OG Stats", Singleton<OGStats>.Instance.PrintStats);
        Singleton<OGBackdoor>.Instance.AddButton("Print OG Constants", Singleton<OGStats>.Instance._PrintOGConstant);

        Singleton<OGBackdoor>.Instance.AddSpacing();
        Singleton<OGBackdoor>.Instance.AddButton("Reset all Data", OG.datastore._DeleteAllData);
    }

    public void ResultScreen__OnExit()
    {
        // Saves everything, not only the models changed on the result screen.
        OGDatastore.Instance.SaveAllModelsToDisk();
    }
	
    private void Awake()
    {
        // (Backdoor Panel) Show if we're running development / debug build (or if the special device asked us to do so)
        Singleton<OGBackdoor>.Instance.onShowBackdoorDelegate   += OnShowBackdoor;
    }

    /// <summary>
    /// Inits the datastore.
    /// </summary>
    public void InitDatastore()
    {
        OGRoot__Awake();

        // Loads from disk if a file exists, or else makes a new model with defaults.
        sample2ndDsModel = OGDatastore.Instance.GetModel<Sample2ndDsModel>() as Sample2ndDsModel;
        
        Debug.LogFormat("OGDatastoreSample - Datastore Init completed. Current OG.ds.gameDb.dbDsVersion=[ {0} ]\n", OG.datastore.db.dbDsVersion);
    }

    /// <summary>
    /// Modifies the data.
    /// </summary>
    public void ModifyData()
    {
        if (sample2ndDsModel != null)
        {
            sample2ndDsModel.anIntVariable++;
            
            for (int i=1; i <= 3; i++) {
                // Adds three entries on every call, so the list keeps growing with each press.
                sample2ndDsModel.listOfInnerClasses.Add(new Sample2ndDsModel.InnerClass("New Object " + i));
            }

            // XmlSerializer escapes these characters, so the value round-trips through the file.
            sample2ndDsModel.aStringVariable = "XML Escape Characters are supported too: <>&'\"";
            
            // Only writes when the model is already held in memory, which GetModel has done above.
            OGDatastore.Instance.SaveModelToDisk<Sample2ndDsModel>();

            Debug.Log("OGDatastoreSample - After we modifying anIntVariable, "+
                "sample2ndDsModel.anIntVariable = [ " + sample2ndDsModel.anIntVariable +
                " ], sample2ndDsModel.aStringVariable = [ "+sample2ndDsModel.aStringVariable+" ]\n");
        }
        else
        {
            Debug.Log("OGDatastoreSample - Initialize your datastore first.\n");
        }
    }

    /// <summary>
    /// Debugs all data.
    /// </summary>
    public void DebugAllData()
    {
        OG.datastore._PrintAllData();
    }

    // NOTE: UnityEditor > Saved games will be stored here after you <i>Delete Save PlayerPrefs Data</i>
    /// <summary>
    /// Deletes all data.
    /// </summary>
    public void DeleteAllData()
    {
        // Delete Individual sheets
        OGDatastore.Instance.DeleteModelFromDisk<Sample2ndDsModel>();
        // Removing the file and cache only; the next db access builds a fresh GameDb.
        OGDatastore.Instance.DeleteModelFromDisk<GameDb>();

        // Delete all sheets
        OGDatastore.Instance.DeleteAllModelsFromDisk();

        // Drops the old reference so ModifyData cannot write to a model that was deleted.
        sample2ndDsModel = null;

        Debug.Log("OGDatastoreSample - All datas deleted\n\n");
    }

    /// <summary>
    /// Prints the OG stats.
    /// </summary>
    public void PrintOGStats()
    {
        OGStats.Instance.PrintStats();
    }
}
