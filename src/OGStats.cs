/*
 * Tracks app and session play time plus installed and active day counts in an OGStatsDb model
 * loaded through OGDatastore. Init must run first, because Update does nothing while the model is
 * null. Each unpaused frame adds unscaled frame time to both totals. It fires the per-second and
 * per-minute delegates when the floored app time passes lastCallbackSecond or lastCallbackMinute,
 * read through OG.Stats.db. On each new minute it saves every datastore model. Pausing stops the
 * counting, and resuming resets the session timer.
 */
using System;
using System.Xml.Serialization;
using UnityEngine.SceneManagement;
using UnityEngine;


/// <summary>
/// OGStats is where shared game stats can be found
/// Call <code>OGStats.instance.SessionTimeInSeconds</code> to get session time in seconds
/// Call <code>OGStats.instance.SessionTimeInMinutes</code> to get session time in minutes
/// Add OGStatsSample prefab to Scene in Sample folder to try it out.
/// </summary>
public class OGStats : Singleton<OGStats>, IOGStats
{
    // Called on every second
    public OnEverySecondDelegate onEverySecondDelegate { get; set; }

    // Called on every minute
    public OnEveryMinuteDelegate onEveryMinuteDelegate { get; set; }

    private bool m_logEnabled;
    private OGStatsDb _db;
    private float sessionTimeInSeconds = 0f;

    // To know whether app is paused. If app is paused, we won't count this second.
    bool isAppPaused = false;

    #region Properties

    public bool LogEnabled
    {
        get{ return m_logEnabled; }
        set { m_logEnabled = value; }
    }

    public OGStatsDb db
    {
        get { return _db; }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Inits this instance.
    /// </summary>
    public void Init()
    {
		_db = Singleton<OGDatastore>.Instance.GetModel<OGStatsDb>() as OGStatsDb;

		// Counts whole UTC calendar days since first activity: first active on the 1st and now the
		// 4th gives 3. Clamps to 0 when the stored first date is in the future.
		_db.numOfDaysInstalled = (DateTime.UtcNow.Date - _db.dateTimeFirstActive.Date).Days;
		if (_db.numOfDaysInstalled < 0) {
			_db.numOfDaysInstalled = 0;
		}
		
		// Counts a day as active at most once. Only the first Init on a later UTC date than the
		// stored one increments the count and stores today's date.
		if (DateTime.UtcNow.Date > _db.dateTimeLastActive.Date) {
			_db.numOfDaysActive++;
			_db.dateTimeLastActive = DateTime.UtcNow.Date;
		}
        if (m_logEnabled == true) {
            Debug.LogFormat("OGStats :: Init Successful!\n");
        }
    }

    #endregion

    #region Private Methods

    // Extension backdoor
    public void _PrintOGConstant()
    {
        Debug.Log(OGConstantUtil.PrintOGConstant());
        
        OGUtil.SendStatusToBackdoor("OG Constants printed on log. See log.");
    }
    
    public void PrintStats()
    {
        Debug.LogFormat(
            "Printing OGStats...\n\n" +
            "========== OGSTATS - APP STATS ==========\n\n" +
            "accumAppTimeInSeconds=[ " + Mathf.FloorToInt(_db.accumAppTimeInSeconds) + " seconds ]\n" +
            "accumAppTimeInMinutes=[ " + _db.accumAppTimeInMinutes + " minutes ]\n" +
            "numOfDaysInstalled=[ " + _db.numOfDaysInstalled + " days ]\n" +
            "numOfDaysActive=[ " + _db.numOfDaysActive + " days ]\n\n" +
            "========== OGSTATS - Game Stats ========== \n\n" +
            OGUtil.ConvertObjectToXmlString<OGStatsDb>(_db) + "\n\n\n"
            );
        OGUtil.SendStatusToBackdoor("OGStats printed on log. See log.");
    }

    public int SessionTimeInSeconds
    {
        get { return Mathf.FloorToInt(sessionTimeInSeconds); }
    }

    public int AppTimeInSeconds
    {
        get { return Mathf.FloorToInt(_db.accumAppTimeInSeconds); }
    }

    public int AppTimeInMinutes
    {
        get { return Mathf.FloorToInt(_db.accumAppTimeInSeconds/60f); }
    }
    
    public int SessionTimeInMinutes
    {
        get { return Mathf.FloorToInt(sessionTimeInSeconds/60f); }
    }

    #endregion

    #region Pause and focus event - App Level

    void OnApplicationPause(bool pauseStatus)
    {
        isAppPaused = pauseStatus;

        // Resuming starts a new session, so the session properties count from zero again while the
        // accumulated app time is kept.
        if (isAppPaused == false) {
            sessionTimeInSeconds = 0;
        }
    }

    #endregion

    private void Update()
    {
	    // Unscaled delta time keeps counting even when Time.timeScale is set to 0.
	    if (isAppPaused == false && _db != null)
        {
            // App Second
            _db.accumAppTimeInSeconds += Time.unscaledDeltaTime;
            
            // Session Second
            this.sessionTimeInSeconds += Time.unscaledDeltaTime;


            // App OnEverySecond
            if (this.AppTimeInSeconds > OG.Stats.db.lastCallbackSecond) {
                // Stores the floored second, so a long frame jumping from 9.8 to 11.2 seconds
                // fires the delegate once with 11, not for both 10 and 11.
                OG.Stats.db.lastCallbackSecond = this.AppTimeInSeconds;
                
                if (onEverySecondDelegate != null) {
                    onEverySecondDelegate(this.AppTimeInSeconds);
                }
            }


            // App OnEveryMinute
            if (this.AppTimeInMinutes > OG.Stats.db.lastCallbackMinute) {
                // Minutes are floor(seconds/60): 119.9 s is minute 1 and 120.0 s is minute 2,
                // which fires once. The save below runs even without a minute listener.
                OG.Stats.db.lastCallbackMinute = this.AppTimeInMinutes;
                
                if (onEveryMinuteDelegate != null) {
                    if (m_logEnabled == true) {
                            Debug.Log("OnEveryMinute: [ " + this.AppTimeInMinutes + " minutes ].\n");
                    }
                    onEveryMinuteDelegate(this.AppTimeInMinutes);
                }

                // Save datamodel to disk
                OG.Datastore.SaveAllModelsToDisk();
            }
        }
    }

    #region Delegates

    public delegate void OnEveryMinuteDelegate(int appTimeInMinute);
    public delegate void OnEverySecondDelegate(int appTimeInSecond);

    #endregion

}
