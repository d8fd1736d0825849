using UnityEngine;

// GameMgr script
// This is the script attached to the GameMgr GameObject
// This script can be accessed via GameMgr.Instance
// This is for handling the game functionalities
public class GameMgr : Singleton<GameMgr>
{ 
    // -> VARIABLES

    private static bool m_logEnabled = false;

    public static bool LogEnabled
    {
        get { return m_logEnabled; }
        set { m_logEnabled = value; }
    }

    // -> METHODS

    void Awake()
    { 
        // Turns logging on before plugins start, so their set-up can log.
        LogEnabled = true;

        // Initialize all plugins
        OG.Tech.InitPlugins();
    }

    /// <summary>
    /// Called with true when the app goes to the background and false when it comes back.
    /// </summary>
    void OnApplicationPause (bool pauseStatus)
    {
        if ( pauseStatus )
        {
        }
    }
}
