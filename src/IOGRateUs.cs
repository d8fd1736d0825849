using UnityEngine;

interface IOGRateUs
{
	bool LogEnabled { get; set; }
	/// <summary>
	/// Ask and thank texts come in two sets: plain ones for the non-incentivized prompt and Incent
	/// ones for the incentivized prompt.
	/// </summary>
	void Init(
		string sku,
		string appleAppId,
		string androidPackageName,
		string serverHost,
		int maxNumOfFeedbackPrompt,
		string askTitle,
		string askMessage,
		string thankTitle,
		string thankMessage,
		string askTitleIncent,
		string askMessageIncent,
		string thankTitleIncent,
		string thankMessageIncent);
	/// <summary>
	/// NonincentRateUs pop up can be shown whenever we need, once every sessin. The UI will change if config event:rate_us = 002, loaded from OGRemote.
	/// </summary>
	void ShowNonincentRateUs();
	/// <summary>
	/// Takes two separate gaps in minutes, one for the first incentivized prompt and one for the
	/// later prompts.
	/// </summary>
	void ShowIncentRateUsIfConditions(int firstTimeGapInMinutes, int subsequentTimeGapInMinutes);
	/// <summary>
	/// Shows an alert to prompt users to leave feedback or not. If true on either, we'll go to the native feedback screen and set userDefault 'rateUsRequestShown' to true.
	/// If false then prompt, ask again later.
	///
	/// At that point you can revert back from fullscreen incentrizeMsg to normal size, if needed.
	/// </summary>
	void ShowAlertToFeedback();
	/// <summary>
	/// All three callbacks are settable, so assigning with = drops any handler already set.
	/// </summary>
	OGRateUs.OnRateUsAlertShownDelegate onRateUsAlertShownDelegate { get; set; }
	OGRateUs.OnRateUsAlertClosedDelegate onRateUsAlertClosedDelegate { get; set; }
	OGRateUs.OnRateUsTutorialClosedDelegate onRateUsTutorialClosedDelegate { get; set; }
}
