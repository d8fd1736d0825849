using GameAnalyticsSDK;
using UnityEngine;

/// <summary>
/// GameAnalytics for Unity (C#)
/// </summary>
public interface IOGAnalytics
{
	bool LogEnabled { get; set; }
	/// <summary>
	/// Keys come as a game and secret pair for each platform. The currency and item type arrays
	/// should list every value later given to ResourceEvent, since GameAnalytics accepts only
	/// declared ones.
	/// </summary>
	void Init(string gameKeyIOS, string secretKeyIOS, string gameKeyAndroid, string secretKeyAndroid, string[] customDimensions01, string[] customDimensions02, string[] customDimensions03, string[] resourceCurrencies, string[] resourceItemTypes);
	void DesignEvent(string category, string subCategory, string outcome, float eventValue);
	/// <summary>
	/// Takes the same event fields as DesignEvent, plus a leading uniqueString.
	/// </summary>
	void DesignEventOnlyOnce(string uniqueString, string category, string subCategory, string outcome, float eventValue);
	void DesignEventSplitNTimes(string category, string subCategory, string outcome, float eventValue);

	/// <summary>
	/// flowType marks the amount as a Source or a Sink in GameAnalytics.
	/// </summary>
	void ResourceEvent(GA_Resource.GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId);

	/// <summary>
	/// Sends a progress event with no score
	/// </summary>
	/// <param name="progressionStatus">Progression status.</param>
	/// <param name="progression01">Level</param>
	/// <param name="progression02">Stage (Optional)</param>
	/// <param name="progression03">Challenge/Attempt</param>
	void ProgressEvent(GA_Progression.GAProgressionStatus progressionStatus, string progression01, string progression02 = null, string progression03 = null);

	/// <summary>
	/// Sends progress events with score
	/// </summary>
	/// <param name="score">Score.</param>
	/// <param name="progressionStatus">Progression status.</param>
	/// <param name="progression01">Level</param>
	/// <param name="progression02">Stage (Optional)</param>
	/// <param name="progression03">Challenge/Attempt</param>
	void ProgressEvent(int score, GA_Progression.GAProgressionStatus progressionStatus, string progression01, string progression02 = null, string progression03 = null);

	/// <summary>
	/// Call this method after every ProgressEvent call upon level complete
	/// </summary>
	/// <param name="score">Score for current level</param>
	/// <param name="lastHighscore">Highscore of the previous player session (PlayerPrefs)</param>
	/// <param name="unit">Name of score unit, e.g. Score, Stars, etc</param>
	/// <param name="levelTargetScores">Array of first, second & last level score targets</param>
	void EndlessProgressEvent(int score, int lastHighscore, string unit, int[] levelTargetScores);
}
