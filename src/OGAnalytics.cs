/*
 * Wraps the GameAnalytics SDK behind one singleton that configures keys, dimensions and resource
 * names, then forwards design, resource and progression events, logging any exception instead of
 * letting it escape. Init must run first: it sets the SDK settings, instantiates the SDK prefab,
 * fires the first-open event and subscribes to remote-config and per-minute callbacks. Once-only
 * and split design events share a comma-separated list of keys kept in PlayerPrefs, so their
 * limits persist across sessions. Played minutes are counted in memory and sent as one resource
 * event when the app pauses.
 */
using UnityEngine;
using System.Text;
using GameAnalyticsSDK;
using SimpleJSON;
using System.Collections.Generic;

public class OGAnalytics : Singleton<OGAnalytics>, IOGAnalytics
{
	/// <summary>
	/// PlayerPrefs entry holding every key already fired by DesignEventOnlyOnce and
	/// DesignEventSplitNTimes, joined by commas.
	/// </summary>
	const string PlayerPrefsKeyUniqueEventStrings = "OGAnalytics_UniqueEventStrings";
	bool m_logEnabled = false;
	/// <summary>
	/// Minute ticks received since the last flush in OnApplicationPause; this counts callbacks, not
	/// the minute value passed in.
	/// </summary>
	int outstandingResourceAppTimeMinute;

	/* ----- Base Class ----- */
	public OGAnalytics() {}

	/// <summary>
	/// The setter also pushes the value into the SDK, and Init copies it again, so it works whether
	/// set before or after Init.
	/// </summary>
	public bool LogEnabled
	{
		get
		{
			return m_logEnabled;
		}
		set
		{
			m_logEnabled = value;
			GameAnalytics.SettingsGA.InfoLogBuild = m_logEnabled;
		}
	}

	/// <summary>
	/// Everything runs inside one try, so an exception stops the remaining steps, including the
	/// delegate subscriptions, and is only logged.
	/// </summary>
	public void Init(string gameKeyIOS, string secretKeyIOS, string gameKeyAndroid, string secretKeyAndroid
		, string[] customDimensions01, string[] customDimensions02, string[] customDimensions03
		, string[] resourceCurrencies, string[] resourceItemTypes)
	{
		try
		{
			// Setting Configurations (platform index 0 = iOS, 1 = Android)
			GameAnalytics.SettingsGA.UpdateGameKey(0, gameKeyIOS);
			GameAnalytics.SettingsGA.UpdateSecretKey(0, secretKeyIOS);
			GameAnalytics.SettingsGA.UpdateGameKey(1, gameKeyAndroid);
			GameAnalytics.SettingsGA.UpdateSecretKey(1, secretKeyAndroid);
			// Both platforms report the same build string.
			GameAnalytics.SettingsGA.Build[0] = OGConstant.AppVersion;
			GameAnalytics.SettingsGA.Build[1] = OGConstant.AppVersion;
			GameAnalytics.SettingsGA.VerboseLogBuild = false;
			GameAnalytics.SettingsGA.SubmitFpsAverage = false;
			GameAnalytics.SettingsGA.SubmitFpsCritical = false;
			GameAnalytics.SettingsGA.InfoLogEditor = false;
			GameAnalytics.SettingsGA.InfoLogBuild = m_logEnabled;

			// A null array leaves the SDK's existing list for that setting untouched, as the
			// sample does for dimensions 02 and 03.
			if (customDimensions01 != null)
			{
				GameAnalytics.SettingsGA.CustomDimensions01 = new List<string>(customDimensions01);
			}
			if (customDimensions02 != null)
			{
				GameAnalytics.SettingsGA.CustomDimensions02 = new List<string>(customDimensions02);
			}
			if (customDimensions03 != null)
			{
				GameAnalytics.SettingsGA.CustomDimensions03 = new List<string>(customDimensions03);
			}
			if (resourceCurrencies != null)
			{
				GameAnalytics.SettingsGA.ResourceCurrencies = new List<string>(resourceCurrencies);
			}
			if (resourceItemTypes != null)
			{
				GameAnalytics.SettingsGA.ResourceItemTypes = new List<string>(resourceItemTypes);
			}

			// Instantiate GameAnalytics SDK (mandatory).
			Singleton<OGTechMgr>.Instance.InstantiatePrefab("GameAnalytics");

			// Fire VirginAppOpen event (mandatory).
			DesignEventOnlyOnce("VirginAppOpen", "VirginAppOpen", null, null, 1.0f);

			// Monitoring Configure
			Singleton<OGRemote>.Instance.onRemoteConfigRefreshedDelegate += new OGRemote.OnRemoteConfigRefreshedDelegate(OnRemoteConfigRefreshed);
			// Each Init call adds another handler, so calling Init twice would count every minute
			// twice.
			Singleton<OGStats>.Instance.onEveryMinuteDelegate += new OGStats.OnEveryMinuteDelegate(OnEveryMinute);

			if (m_logEnabled)
			{
				Debug.Log("[OGAnalytics] Init Successful!\n");
			}
		}
		catch(System.Exception exception)
		{
			Debug.LogError("[OGAnalytics] Exception caught: " + exception.ToString());
		}
	}

	/* ----- On RemoteConfig Refreshed ----- */
	void OnRemoteConfigRefreshed(bool isNewVersion)
	{
		// Dimension 01 only changes when the refresh brings a new config version; its value should
		// be one of the strings passed as customDimensions01.
		if (isNewVersion)
		{
			GameAnalytics.SetCustomDimension01(Singleton<OGRemote>.Instance.Config.OGAnalyticsABTestVersion);
		}
	}

	/* ----- Design Event ----- */
	public void DesignEvent(string category, string subCategory, string outcome, float eventValue)
	{
		try
		{
			// Null parts are dropped from the name, so ("Shop", null, "Buy") becomes "Shop:Buy".
			string eventName = CombineEventName(category, subCategory, outcome);
			GA_Design.NewEvent(eventName, eventValue);
		}
		catch(System.Exception exception)
		{
			Debug.LogError("[OGAnalytics] Exception caught: " + exception.ToString());
		}
	}

	/* ----- Design Event (Fire once for first occurrence only across all sessions) ----- */
	public void DesignEventOnlyOnce(string uniqueString, string category, string subCategory, string outcome, float eventValue)
	{
		try
		{
			// The dedup key is uniqueString, not the event name; the name only gains a
			// "(UniqueCount)" marker, e.g. Init's call sends "VirginAppOpen:(UniqueCount)".
			string subCategoryUnique = subCategory == null ? "(UniqueCount)" : subCategory + " (UniqueCount)";
			string eventName = CombineEventName(category, subCategoryUnique, outcome);

			// Fire unique event
			if (IsUniqueEvent(uniqueString))
			{
				// The key is saved only after the send returns, so if the send throws, the event
				// is tried again on a later call.
				GA_Design.NewEvent(eventName, eventValue);
				SaveUniqueEvent(uniqueString);
			}

		}
		catch(System.Exception exception)
		{
			Debug.LogError("[OGAnalytics] Exception caught: " + exception.ToString());
		}
	}

	/* ----- Design Event (Fire once for up to the first 10 occurrences across all sessions) - Good for Ads ----- */
	public void DesignEventSplitNTimes(string category, string subCategory, string outcome, float eventValue)
	{
		try
		{
			bool isSplitEventFired = false;

			// Each call rescans from the first slot, so the n-th call reads PlayerPrefs n times
			// before finding its free slot.
			for (int i = 1; i <= 10; i++)
			{
				string strX = "(" + OGUtil.Ordinal(i) + "Time)";
				string subCategoryXTime = subCategory == null ? strX : subCategory + " " + strX;
				// The key leaves out the outcome, so calls that differ only in outcome share the
				// same ten slots.
				string uniqueString = CombineEventName(category, subCategoryXTime, null);
				string eventName = CombineEventName(category, subCategoryXTime, outcome);

				// Fire event (only the first time that user encounters it during his/her entire usage of the app)
				if (IsUniqueEvent(uniqueString))
				{
					// Fire event
					GA_Design.NewEvent(eventName, eventValue);

					// Save unique event
					SaveUniqueEvent(uniqueString);

					// Break the loop when first event split found.
					isSplitEventFired = true;
					// Only one slot fires per call: three calls with ("OGCrossSell", "Popup",
					// "Yes") fill the first three slots.
					break;
				}
			}

			// Reached once all ten slots are saved; nothing is sent from then on.
			if (!isSplitEventFired && m_logEnabled)
			{
				Debug.LogFormat("[OGAnalytics] FireDesignEventSplitNTimes() : Event [ {0} ] not fired as event fired > 5 times.", CombineEventName(category, subCategory, null));
			}
		}
		catch(System.Exception exception)
		{
			Debug.LogError("[OGAnalytics] Exception caught: " + exception.ToString());
		}
	}

	/// <summary>
	/// A null category becomes empty, so (null, "B", null) gives ":B".
	/// </summary>
	string CombineEventName(string category, string subCategory, string outcome)
	{
		string result = category;
		if (result == null)
		{
			result = string.Empty;
		}
		if (subCategory != null)
		{
			result += ":" + subCategory;
		}
		if (outcome != null)
		{
			result += ":" + outcome;
		}
		return result;
	}

	bool IsUniqueEvent(string eventUniqueString)
	{
		// A missing entry reads as empty, so every key counts as unique until saved.
		string eventUniqueStrings = PlayerPrefs.GetString(PlayerPrefsKeyUniqueEventStrings, string.Empty);
		// Whole entries of the saved list are compared, so a key inside a longer saved key is not seen.
		if (System.Array.IndexOf(eventUniqueStrings.Split(','), eventUniqueString) >= 0) { return false; }
		return true;
	}

	void SaveUniqueEvent(string eventUniqueString)
	{
		string eventUniqueStrings = PlayerPrefs.GetString(PlayerPrefsKeyUniqueEventStrings, string.Empty);

		if (System.Array.IndexOf(eventUniqueStrings.Split(','), eventUniqueString) >= 0) { return; }

		// Appending always adds a leading comma, so the first save stores "," followed by the key.
		PlayerPrefs.SetString(PlayerPrefsKeyUniqueEventStrings, eventUniqueStrings + "," + eventUniqueString);
		PlayerPrefs.Save();
	}

	/* ----- Resource Event ----- */
	public void ResourceEvent(GA_Resource.GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
	{
		try
		{
			// The currency and item type should appear in the lists given to Init.
			GA_Resource.NewEvent(flowType, currency, amount, itemType, itemId);
		}
		catch(System.Exception exception)
		{
			Debug.LogError("[OGAnalytics] Exception caught: " + exception.ToString());
		}
	}

	/* ----- Progress Event ----- */
	public void ProgressEvent(GA_Progression.GAProgressionStatus progressionStatus, string progression01, string progression02 = null, string progression03 = null)
	{
		try
		{
			GA_Progression.NewEvent(progressionStatus, progression01, progression02, progression03);
		}
		catch(System.Exception exception)
		{
			Debug.LogError("[OGAnalytics] Exception caught: " + exception.ToString());
		}
	}

	/* ----- Progress Event ----- */
	public void ProgressEvent(int score, GA_Progression.GAProgressionStatus progressionStatus, string progression01, string progression02 = null, string progression03 = null)
	{
		try
		{
			// Same as the overload above, with the score passed as the SDK's extra value.
			GA_Progression.NewEvent(progressionStatus, progression01, progression02, progression03, score);
		}
		catch(System.Exception exception)
		{
			Debug.LogError("[OGAnalytics] Exception caught: " + exception.ToString());
		}
	}

	/* ----- EndlessLevel Event ----- */
	public void EndlessProgressEvent(int score, int lastHighscore, string unit, int[] levelTargetScores)
	{
		try
		{
			// Checked before any event is sent, so an overlong unit sends nothing; a null unit
			// throws here and is logged.
			if (unit.Length > 15)
			{
				Debug.LogErrorFormat("[OGAnalytics] Unit string cannot be longer than 15 character. unit=" + unit);
				return;
			}

			bool isStartFired = false;
			// Levels come from CalculateLevel; with the sample targets, score 8 is level 2 and
			// last highscore 3 is level 1.
			int currentLevel = CalculateLevel(score, levelTargetScores);
			int lastHighscoreLevel = CalculateLevel(lastHighscore, levelTargetScores);

			// Start - (i). Start : Progress to next level from last highscore.
			GameAnalytics.NewProgressionEvent(GA_Progression.GAProgressionStatus.GAProgressionStatusStart, "Endless", string.Format("Level{0:00} ({1}{2})", lastHighscoreLevel, unit, levelTargetScores[lastHighscoreLevel-1]), score);
			// The first Start already covers the highscore level, so the loop below skips Start on
			// its first pass.
			isStartFired = true;

			// Fail - (ii). Fail : Die before reaching next level.
			if (lastHighscoreLevel >= currentLevel)
			{
				// Covers a run that ends at or below the highscore level, e.g. score 4 after
				// highscore 8 fails "Level02 (Pole10)".
				GA_Progression.NewEvent(GA_Progression.GAProgressionStatus.GAProgressionStatusFail, "Endless", string.Format("Level{0:00} ({1}{2})", lastHighscoreLevel, unit, levelTargetScores[lastHighscoreLevel-1]), score);
			}
			// Complete - (iii). Complete : Complete next level(s) from last highscore (could be more than 1 level).
			else
			{
				// Score 32 after highscore 8 goes from level 2 to level 7, sending Start and
				// Complete for levels 2 through 6, but no Start for level 7.
				while (lastHighscoreLevel < currentLevel)
				{
					// Start
					if (!isStartFired)
					{
						GameAnalytics.NewProgressionEvent(GA_Progression.GAProgressionStatus.GAProgressionStatusStart, "Endless", string.Format("Level{0:00} ({1}{2})", lastHighscoreLevel, unit, levelTargetScores[lastHighscoreLevel-1]), score);
						isStartFired = true;
					}

					// Complete
					GameAnalytics.NewProgressionEvent(GA_Progression.GAProgressionStatus.GAProgressionStatusComplete, "Endless", string.Format("Level{0:00} ({1}{2})", lastHighscoreLevel, unit, levelTargetScores[lastHighscoreLevel-1]), score);

					// Clearing the flag makes the next level send its own Start before its
					// Complete.
					lastHighscoreLevel++;
					isStartFired = false;
				}
			}
		}
		catch(System.Exception exception)
		{
			Debug.LogError("[OGAnalytics] Exception caught: " + exception.ToString());
		}
	}

	/// <summary>
	/// Returns the 1-based index of the first target the score does not exceed, so targets must be
	/// ascending. A score equal to a target stays on that level, and a score above every target
	/// gets the last level.
	/// </summary>
	int CalculateLevel(int score, int[] levelTargetScores)
	{
		if (levelTargetScores == null) { return 1; }
		for (int levelIndex=0; levelIndex<levelTargetScores.Length; levelIndex++)
		{
			// With targets {5,10,...}, score 10 is not above 10 and stays level 2, while 11 moves
			// on.
			if (score > levelTargetScores[levelIndex]) { continue; }
			return levelIndex + 1;
		}
		// Scores above every target stay on the last level, e.g. 300 with the sample's 13 targets
		// gives 13.
		return levelTargetScores.Length;
	}

	void OnEveryMinute(int appTimeInMinute)
	{
		// Incremented per callback; OnApplicationPause reads and resets it.
		outstandingResourceAppTimeMinute++;
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Only the pausing side flushes; a minute count of zero sends nothing, and the counter
		// restarts after each send.
		if (pauseStatus)
		{
			// Fire outstanding resource App Time event
			if (outstandingResourceAppTimeMinute > 0)
			{
				ResourceEvent(GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource, "Minute", outstandingResourceAppTimeMinute, "AppTimeInMins", "Accumulative");
				outstandingResourceAppTimeMinute = 0;
			}
		}
	}
}
