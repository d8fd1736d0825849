/*
 * Holds the game's fixed configuration: character prices and names, store identity and links,
 * share text, analytics keys and bucket tables, rate-prompt texts, ad-unit ids and a build-flag
 * string. Several strings are built from fields declared earlier, so declaration order matters.
 */
using UnityEngine;
using System.Collections.Generic;

public static class OGConstant {

    /// <summary>
    /// Holds 26 entries, the same count as CharacterNames, so a shared index gives, for example,
    /// Char1 at 0 and MrGahole at 50.
    /// </summary>
    public static readonly int[] CharacterPrices = 
    {
        0,  10,    25,   50,   100,  150,
        50, 50,    150,  150,  250,  250,
        450,450,   550,  550,  800,  800,
        1000,1000, 1200, 1200, 1600, 1600,
        2000,2000
    };

    public static readonly string[] CharacterNames = 
    {
        "Char1", "Char2", "Char3", "Char4", "Char5", "Char6",
        "MrGahole", "Eagle", "Mallard", "MsOwl", "Sleepy", "Toughest",
        "DerrickBird","JeksBird","Phoenix","Mario","Skipper","Chocobo",
        "Franky","Crossy","Trooper","Ironman","Superman","Batman","Harry","Thor",
    };

    public static readonly string OGServerHostName = "http://game-server.example";
    public static readonly string AppVersion = "1.2";

    public static readonly string Sku = "springup";
    /// <summary>
    /// Static readonly fields initialize in textual order, so Sku must stay above this line. Here
    /// the result is com.rentelor.springup; if Sku were moved below, it would be read as null and
    /// only com.rentelor would remain.
    /// </summary>
    public static readonly string BundleId = "com.rentelor." + Sku;
    public static readonly string AndroidPackageName = BundleId;
    public static readonly string AppleAppId = "YOUR_APPLE_APP_ID";

    public static readonly string AppDisplayName = "Owl can't sleep";
    public static readonly string AppstoreAppName = "Owl can't sleep";
    public static readonly int BuildNumber = 6;
    public static readonly int GameFps = 60;

    /// <summary>
    /// Built the same way, giving comrentelorspringup with no dots.
    /// </summary>
    public static readonly string DeepLinkScheme = "comrentelor" + Sku;
    /// <summary>
    /// Web links use https, while device links use the store schemes itms-apps and market. Each
    /// link embeds AppleAppId or BundleId, which are declared above for the same ordering reason.
    /// </summary>
    public static readonly string ItunesLinkForWeb = "https://itunes.apple.com/us/app/id" + AppleAppId + "?mt=8";
    public static readonly string ItunesLinkForIOSDevice = "itms-apps://itunes.apple.com/us/app/id" + AppleAppId + "?mt=8";
    public static readonly string GooglePlayLinkForWeb = "https://play.google.com/store/apps/details?id=" + BundleId;
    public static readonly string GooglePlayLinkForAndroidDevice = "market://details?id=" + BundleId;

    public static readonly int OGDatastoreAppDsVersion = 1;

    /// <summary>
    /// The {0} item is a composite format slot for the scored points, filled by a
    /// string.Format-style call.
    /// </summary>
    public static readonly string OGNativeShareMessage = "One lucky owl! I just scored {0} points in Owl Can't Sleep!";
    public static readonly string OGNativeShareUrl = "http://share.example/link";

    public static readonly string OGAnalyticsGameKeyIOS = "YOUR_IOS_GAME_KEY";
    public static readonly string OGAnalyticsSecretKeyIOS = "YOUR_IOS_SECRET_KEY";
    public static readonly string OGAnalyticsGameKeyAndroid = "YOUR_ANDROID_GAME_KEY";
    public static readonly string OGAnalyticsSecretKeyAndroid = "YOUR_ANDROID_SECRET_KEY";

    public static readonly string OGAnalyticsLevelUnit = "Stair";

    /// <summary>
    /// Values ascend from 5 to 300 and count the unit named in OGAnalyticsLevelUnit.
    /// </summary>
    public static readonly int[] OGAnalyticsEndlessLevelIntervals = { 5, 10, 25, 50, 75, 100, 125, 150, 200, 250, 300 };

    public static readonly string[] OGAnalyticsResourceCurrencies = { "Coin", "Character", "CrossSellApp", "Minute" };

    /// <summary>
    /// Six item types against four currencies above, so the two lists cannot pair one-to-one by
    /// index.
    /// </summary>
    public static readonly string[] OGAnalyticsResourceItemTypes = {
        "CoinEarn",
        "CoinSpent",
        "CharacterBuy",
        "CharacterReward",
        "AppCrossed",
        "AppTimeInMins",
    };

    /// <summary>
    /// Readonly fixes only the reference; the List itself can still be changed. Values ascend from
    /// 1 minute to 1500, which is 25 hours.
    /// </summary>
    public static readonly List<int> OGAnalyticsTuningIntervalsInMinutes = new List<int>{ 1, 3, 5, 10, 15, 20, 25, 30, 60, 120, 180, 240, 300, 600, 900, 1200, 1500 };

    public static readonly string[] OGAnalyticsCustomDimension01 = {
        "v01", "v02", "v03", "v04", "v05", "v06", "v07", "v08", "v09", "v10",
        "v11", "v12", "v13", "v14", "v15", "v16", "v17", "v18", "v19", "v20"
    };

    public static readonly string AskTitle = "Love This Game?";
    public static readonly string AskMessage = "Rate us 5★, please?  :)";
    public static readonly string ThankTitle = "Appreciated!";
    public static readonly string ThankMessage = "Thank you for your kind rating!";
    public static readonly string AskTitleIncent = "One Time Offer";
    /// <summary>
    /// {0} is the coin amount, and the two newline escapes put a blank line before the offer note.
    /// </summary>
    public static readonly string AskMessageIncent = "Rate Us 5★ and get {0} FREE coins instantly!\n\nOffer limited to this prompt only";
    public static readonly string ThankTitleIncent = "{0} Free Coins";
    public static readonly string ThankMessageIncent = "Thank you for your kind rating! We have added {0} free coins for you.";

    public static readonly string MMediaAdIOSBannerApId = "YOUR_MMEDIA_IOS_BANNER_APID";
    public static readonly string MMediaAdIOSRectangleApId = "YOUR_MMEDIA_IOS_BANNER_APID";
    public static readonly string MMediaAdIOSInterstitialApId = "YOUR_MMEDIA_IOS_INTERSTITIAL_APID";
    public static readonly string MMediaAdAndroidBannerApId = "YOUR_MMEDIA_ANDROID_BANNER_APID";
    public static readonly string MMediaAdAndroidRectangleApId = "YOUR_MMEDIA_ANDROID_BANNER_APID";
    public static readonly string MMediaAdAndroidInterstitialApId = "YOUR_MMEDIA_ANDROID_INTERSTITIAL_APID";
    public static readonly int MMediaBannerAutoRefreshIntervalInSeconds = 45;

    /// <summary>
    /// Unlike most fields above, these two are not readonly and can be reassigned at runtime. {0}
    /// takes the required score.
    /// </summary>
    public static string NotReachedScoreYetTitle = "Character Locked";
    public static string NotReachedScoreYetMessage = "Reach {0} points to unlock this character.";

    /// <summary>
    /// Evaluated on every read. Debug.isDebugBuild is true in the editor and in development builds,
    /// giving IS_DEV_BUILD, and false in release builds, giving no flag.
    /// </summary>
    public static string DefineFlags {
        get {
            if (UnityEngine.Debug.isDebugBuild) {
                return "IS_DEV_BUILD";
            } else {
                return "";
            }
        }
    }
}
