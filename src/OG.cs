/*
 * Gathers singleton instances behind short static fields, so other code can write OG.Stats instead
 * of Singleton<OGStats>.Instance. Each field reads its Instance once, when this class's static
 * fields are initialized.
 */
using UnityEngine;

public static class OG {
    /// <summary>
    /// These are plain static fields, not readonly, so code can reassign one. They do not follow
    /// later changes to the matching Instance.
    /// </summary>
    public static GameMgr Root                    = Singleton<GameMgr>.Instance;
    public static OGTechMgr Tech                  = Singleton<OGTechMgr>.Instance;
    public static OGDatastore Datastore           = Singleton<OGDatastore>.Instance;
    public static OGStats Stats                   = Singleton<OGStats>.Instance;
    public static OGNativeShare Share             = Singleton<OGNativeShare>.Instance;
    public static OGRemote Remote                 = Singleton<OGRemote>.Instance;
    public static OGBackdoor Backdoor             = Singleton<OGBackdoor>.Instance;
    public static OGAnalytics Analytics           = Singleton<OGAnalytics>.Instance;
    public static OGCrossSell CrossSell           = Singleton<OGCrossSell>.Instance;
    public static OGRateUs RateUs                 = Singleton<OGRateUs>.Instance;
    public static OGMmediaAd MmediaAd             = Singleton<OGMmediaAd>.Instance;
    public static OGMat Mat                       = Singleton<OGMat>.Instance;
}
