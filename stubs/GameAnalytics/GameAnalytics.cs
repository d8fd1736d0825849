// Stand-in for the GameAnalytics SDK (an analytics service is not rebuilt): it keeps the settings that
// OGAnalytics writes, rejects a resource event whose currency or item type was not declared at Init, as
// the service does, and prints every event that it accepts, keeping the events of the run for the tests.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public class Settings
	{
		readonly string[] m_gameKeys = new string[2], m_secretKeys = new string[2];
		public List<string> Build = new List<string> { "0.1", "0.1" };
		public bool VerboseLogBuild, SubmitFpsAverage, SubmitFpsCritical, InfoLogEditor, InfoLogBuild;
		public List<string> CustomDimensions01 = new List<string>(), CustomDimensions02 = new List<string>(), CustomDimensions03 = new List<string>();
		public List<string> ResourceCurrencies = new List<string>(), ResourceItemTypes = new List<string>();

		public void UpdateGameKey(int index, string value) { m_gameKeys[index] = value; }
		public void UpdateSecretKey(int index, string value) { m_secretKeys[index] = value; }
	}

	/// <summary>The component of the "GameAnalytics" prefab, and the SDK's static calls.</summary>
	public class GameAnalytics : MonoBehaviour
	{
		public static Settings SettingsGA = new Settings();
		public static readonly List<string> Events = new List<string>();

		/// <summary>
		/// Any dimension value is accepted and recorded here, unlike the SDK, which drops a value
		/// that is not in the custom dimension list declared in its settings.
		/// </summary>
		public static void SetCustomDimension01(string customDimension) { Accept("dimension01 " + customDimension); }

		public static void NewProgressionEvent(GA_Progression.GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
		{
			GA_Progression.NewEvent(progressionStatus, progression01, progression02, score);
		}

		/// <summary>
		/// Accepted events are only stored in Events and logged; none are queued or sent to the
		/// GameAnalytics servers, as the SDK does.
		/// </summary>
		internal static void Accept(string gaEvent)
		{
			Events.Add(gaEvent);
			Debug.Log("[GameAnalytics] " + gaEvent);
		}
	}

	public static class GA_Design
	{
		public static void NewEvent(string eventName, float eventValue) { GameAnalytics.Accept("design " + eventName + " " + eventValue); }
	}

	public static class GA_Resource
	{
		public enum GAResourceFlowType { GAResourceFlowTypeSource, GAResourceFlowTypeSink }

		public static void NewEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
		{
			Settings settings = GameAnalytics.SettingsGA;
			if (!settings.ResourceCurrencies.Contains(currency) || !settings.ResourceItemTypes.Contains(itemType))
			{
				Debug.LogError("[GameAnalytics] Resource event rejected: currency [ " + currency + " ] or item type [ " + itemType + " ] was not declared.");
				return;
			}
			GameAnalytics.Accept("resource " + flowType.ToString().Substring(18) + ":" + currency + ":" + itemType + ":" + itemId + " " + amount);
		}
	}

	public static class GA_Progression
	{
		public enum GAProgressionStatus { GAProgressionStatusStart, GAProgressionStatusComplete, GAProgressionStatusFail }

		public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
		{
			GameAnalytics.Accept("progression " + Name(progressionStatus, progression01, progression02, progression03));
		}

		public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
		{
			NewEvent(progressionStatus, progression01, progression02, null, score);
		}

		public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
		{
			GameAnalytics.Accept("progression " + Name(progressionStatus, progression01, progression02, progression03) + " " + score);
		}

		static string Name(GAProgressionStatus status, params string[] progressions)
		{
			string name = status.ToString().Substring(19);
			foreach (string progression in progressions) if (progression != null) name += ":" + progression;
			return name;
		}
	}
}
