/*
 * Holds the player's saved game values and brings the stored record's version up to the app's
 * version, one step per loop pass, in PatchDb.
 */
using UnityEngine;

public class GameDb
{
	public int dbDsVersion;
	public int bestScore;
	public int currency ;
	public int currentCharSkin;
	public int countRateUs;

	public bool      bgmEnabled = true ;
	/// <summary>
	/// Thirty character slots, and only slot 0 starts unlocked.
	/// </summary>
	public bool[]    gameCharUnlocked = new bool [] { true, false, false, false, false, false, false, false, false, false,
	                                                  false, false, false, false, false, false, false, false, false, false,
	                                                  false, false, false, false, false, false, false, false, false, false } ;

    public static void PatchDb()
    {
        // Works on the shared OG.Datastore.db record, not on this instance. A record already at or
        // above the app version is left as it is.
        while ( OG.Datastore.db.dbDsVersion < OGConstant.OGDatastoreAppDsVersion )
        {
            switch ( OG.Datastore.db.dbDsVersion )
            {
                // Version 0 needs no changes, and the increment below moves it to 1. With app
                // version 3, for example, 0 goes to 1, then the default case sets 2 and the
                // increment makes it 3.
                case 0:
                    {
                        break;
                    }

                default:
                    {
                        // An unknown version jumps to one below the app version; the increment
                        // after it then leaves it at the app version.
                        OG.Datastore.db.dbDsVersion = OGConstant.OGDatastoreAppDsVersion - 1;
                        break;
                    }
            } 

            ++ OG.Datastore.db.dbDsVersion;
        }
    }
}
