/*
 * Shows a rate-us native alert in an incentivised or plain variant, records prompt and rating
 * counts with app-time stamps in a persisted OGRateUsDb model, and on acceptance plays the
 * tutorial, whose end calls OpenAppStore. Declining can lead to a feedback alert and then a
 * keyboard; the typed comment is saved and posted to serverHost by SendPendingFeedbackCoroutine.
 * That coroutine runs again from Init and on every app resume until the pending count reaches
 * zero. Init must run first: it loads db, creates the tutorial and sets the alert texts, and most
 * other methods use db without a null check. Host code can observe alert shown, alert closed and
 * tutorial closed through the three delegate properties.
 */
using UnityEngine;
using System.Collections;
using System;

public class OGRateUs : Singleton<OGRateUs>, IOGRateUs
{
	/// <summary>
	/// isYes is true when any button other than index 0 closed the alert; isIncent tells which
	/// variant was shown.
	/// </summary>
	public delegate void OnRateUsAlertClosedDelegate (bool isYes, bool isIncent);

	public delegate void OnRateUsAlertShownDelegate ();

	public delegate void OnRateUsTutorialClosedDelegate ();

	/// <summary>
	/// Schema version the stored model is brought up to by LoadDb.
	/// </summary>
	private const int OGRateUsAppDsVersion = 1;

	private GameObject tutorialPrefab;

	private OGRateUsTutorialController tutorialController;

	/// <summary>
	/// Cap on feedback alerts offered after a declined rating, compared with
	/// db.numOfFeedbackPrompt; Init replaces the default of 1.
	/// </summary>
	private int maxNumOfFeedbackPrompt = 1;

	private string sku;
	private string serverHost;
	private string appleAppId;
	private string androidPackageName;
	private string askTitle, askMessage, thankTitle, thankMessage;
	private string askTitleIncent, askMessageIncent, thankTitleIncent, thankMessageIncent;
	private bool m_logEnabled;
	/// <summary>
	/// Variant of the last alert shown, set in ShowRateUs and read by the dismiss handler and the
	/// thank-you alert; it lives only in memory, so after a restart it reads false.
	/// </summary>
	private bool isIncent;
	/// <summary>
	/// Persisted model returned by LoadDb; null until Init runs.
	/// </summary>
	private OGRateUsDb db;
	/// <summary>
	/// Lets only one SendPendingFeedbackCoroutine post at a time, since Init,
	/// PostFeedbackToOGServer and app resume can all start it.
	/// </summary>
	private bool isPerformingPost = false;


	public OGRateUs ()
	{

	}

	public void Init (string sku, string appleAppId, string androidPackageName, string serverHost, int maxNumOfFeedbackPrompt,
		string askTitle, string askMessage, string thankTitle, string thankMessage,
		string askTitleIncent, string askMessageIncent, string thankTitleIncent, string thankMessageIncent)
	{
		this.sku = sku;
		this.appleAppId = appleAppId;
		this.androidPackageName = androidPackageName;
		this.serverHost = serverHost;
		this.maxNumOfFeedbackPrompt = maxNumOfFeedbackPrompt;
		this.askTitle = askTitle;
		this.askMessage = askMessage;
		this.thankTitle = thankTitle;
		this.thankMessage = thankMessage;
		this.askTitleIncent = askTitleIncent;
		this.askMessageIncent = askMessageIncent;
		this.thankTitleIncent = thankTitleIncent;
		this.thankMessageIncent = thankMessageIncent;

		// Loaded before the post coroutine starts, because that coroutine exits at once while db
		// or serverHost is null.
		db = LoadDb ();

		// OGRateUs Tutorial instantiation
		if (tutorialController == null) {
			tutorialPrefab = Singleton<OGTechMgr>.Instance.InstantiatePrefab ("OGRateUsTutorialPrefab");
			tutorialPrefab.SetActive (true);
			tutorialController = tutorialPrefab.GetComponentInChildren<OGRateUsTutorialController> ();
		}

		if (tutorialController == null) {
			Debug.LogError ($"[OGRateUs] Failed to initialize Tutorial Script. (this.tutorialScript==null)");
		} else if (m_logEnabled) {
			Debug.Log ($"[OGRateUs] Init successful!\n(TutorialScript initialized too)\n\n");
		}

		// Flushes feedback still pending from an earlier session, such as one whose post failed.
		StartCoroutine (SendPendingFeedbackCoroutine ());
	}

	public bool LogEnabled {
		get { return m_logEnabled; }
		set { m_logEnabled = value; }
	}

	public OnRateUsAlertShownDelegate onRateUsAlertShownDelegate { get; set; }

	public OnRateUsAlertClosedDelegate onRateUsAlertClosedDelegate { get; set; }

	public OnRateUsTutorialClosedDelegate onRateUsTutorialClosedDelegate { get; set; }

	public void ShowIncentRateUsIfConditions (int firstTimeGapInMinutes, int subsequentTimeGapInMinutes)
	{
		if (UnityEngine.Application.isEditor) {
			Debug.Log ($"[OGRateUs] OGRate Us won't work in Editor. Build to device to test integation.\n");
			return;
		}
		if (Singleton<OGRemote>.Instance.Config.InReview) {
			if (this.m_logEnabled) {
				Debug.Log ($"[OGRateUs] ShowRateUsSystemPrompt :: Not prompting. Reason: [ OGRemote.InReivew=True, no RateUs system prompt allowed at this time. ]");
			}
			return;
		}
		if (db.incentRatedCount > 0) {
			if (this.m_logEnabled) {
				Debug.Log ($"[OGRateUs] ShowRateUsSystemPrompt :: Not prompting. Reason: [ User has received incent reward before. ]");
			}
			return;
		}
		// First incent prompt waits for the first gap measured from app time zero: with a gap of
		// 10 minutes and 420 s of app time, it returns and logs 600 - 420 = 180 s left.
		if (db.incentPromptedCount == 0) {
			if (Singleton<OGStats>.Instance.AppTimeInMinutes < firstTimeGapInMinutes) {
				int diffSeconds = (firstTimeGapInMinutes * 60) - Singleton<OGStats>.Instance.AppTimeInSeconds;
				if (this.m_logEnabled) {
					Debug.LogFormat ("[OGRateUs] ShowRateUsIncenIfConditions (first time) :: Too Early to prompt. Waiting for {0}s... AppTime={1:0.0}s, TargetTime={2:0.0}s ]", diffSeconds, Singleton<OGStats>.Instance.AppTimeInSeconds, (firstTimeGapInMinutes * 60f));
				}
				return;
			}
		} else {
			// Later prompts count from the stored time of the last incent prompt: last prompted at
			// 900 s with a 5-minute gap gives a target of 1200 s.
			int lastPromptedTargetTime = db.incentLastPromptedAppTimeSeconds + (subsequentTimeGapInMinutes * 60);
			if (Singleton<OGStats>.Instance.AppTimeInSeconds < lastPromptedTargetTime) {
				int diffSeconds = lastPromptedTargetTime - Singleton<OGStats>.Instance.AppTimeInSeconds;
				if (this.m_logEnabled) {
					Debug.LogFormat ("[OGRateUs] ShowIncentRateUsIfConditions ({0} time) :: Too Early to prompt. Waiting for {1}s... AppTime={2:0.0}s, TargetTime={3:0.0}s ]", db.incentPromptedCount, diffSeconds, Singleton<OGStats>.Instance.AppTimeInSeconds, lastPromptedTargetTime);
				}
				return;
			}
		}

		ShowRateUs (askTitleIncent, askMessageIncent, true);
	}

	public void ShowNonincentRateUs ()
	{
		if (UnityEngine.Application.isEditor) {
			Debug.Log ($"[OGRateUs] OGRate Us won't work in Editor. Build to device to test integation.\n");
			return;
		}

		// While in review no alert is shown; the store opens directly, which also fires the
		// tutorial-closed callback.
		if (Singleton<OGRemote>.Instance.Config.InReview) {
			OpenAppStore ();
		} else {
			ShowRateUs (askTitle, askMessage, false);
		}
	}

	/// <summary>
	/// Started from the rate-us dismiss handler, so the feedback alert appears 0.2 s after that
	/// handler runs.
	/// </summary>
	IEnumerator ShowAlertToFeedbackCoroutine ()
	{
		yield return new WaitForSeconds (0.2f);
		ShowAlertToFeedback ();
	}

	public void ShowAlertToFeedback ()
	{
		if (UnityEngine.Application.isEditor) {
			Debug.Log ($"[OGRateUs] OGRate Us won't work in Editor. Build to device to test integation.\n");
			return;
		}
		// Counted and saved before the alert is shown, so a prompt counts against
		// maxNumOfFeedbackPrompt whether or not it is answered.
		db.numOfFeedbackPrompt++;
		Singleton<OGDatastore>.Instance.SaveModelToDisk<OGRateUsDb> ();
		Singleton<OGNativeAlert>.Instance.ShowAlert (
			"Help us improve?", 
			"Is there anything we can do to make this game more fun?", 
			"No", 
			"Yes!", 
			OnFeedbackAlertDismissed
		);
	}

	void ShowRateUs (string alertTitle, string alertMessage, bool isIncent)
	{
		// Kept for OnRateUsAlertDismissed and the thank-you alert, which run later.
		this.isIncent = isIncent;

		// call the SHOWN callback
		if (Singleton<OGRateUs>.Instance.onRateUsAlertShownDelegate != null) {
			// custom log
			if (Singleton<OGRateUs>.Instance.LogEnabled) {
				Debug.Log ($"<<<<< [CALLBACK OGRateUs] OnRateUsTutorialShown called - Shown");
			}

			Singleton<OGRateUs>.Instance.onRateUsAlertShownDelegate ();
		}

		// show then
		Singleton<OGNativeAlert>.Instance.ShowAlert (
			alertTitle, 
			alertMessage, 
			"No", 
			"Rate Us 5★", 
			OnRateUsAlertDismissed
		);

		// record the data
		if (isIncent) {
			db.incentPromptedCount++;
			db.incentLastPromptedAppTimeSeconds = Singleton<OGStats>.Instance.AppTimeInSeconds;
		} else {
			db.nonincentPromptedCount++;
			db.nonincentLastPromptedAppTimeSeconds = Singleton<OGStats>.Instance.AppTimeInSeconds;
		}

		// save to disk
		Singleton<OGDatastore>.Instance.SaveModelToDisk<OGRateUsDb> ();
	}

	public void ShowTutorial ()
	{
		tutorialController.ShowAnimation ();
	}

	/// <summary>
	/// Reached at the end of the tutorial or directly in review mode; the callback fires before the
	/// store opens.
	/// </summary>
	public void OpenAppStore ()
	{
		// call the CLOSED callback
		if (Singleton<OGRateUs>.Instance.onRateUsTutorialClosedDelegate != null) {
			// custom log
			if (Singleton<OGRateUs>.Instance.LogEnabled) {
				Debug.Log ($"<<<<< [CALLBACK OGRateUs] OnRateUsTutorialClosed called - Closed");
			}

			Singleton<OGRateUs>.Instance.onRateUsTutorialClosedDelegate ();
		}
			
		Singleton<OGNativeAppStore>.Instance.OpenDeviceAppStore (appleAppId, androidPackageName);
		if (m_logEnabled)
            Debug.LogFormat ("[OGRateUs] Opening App Store: appleAppId=[ {0} ], androidPackageName=[ {1} ]", appleAppId, androidPackageName);
	}

	void OnRateUsAlertDismissed (int buttonIndex)
	{
		bool isYes = false;
		// Index 0 is treated as declining; every other index as accepting.
		if (buttonIndex == 0) {
			// With the default cap of 1, the first decline offers feedback, and later declines
			// skip it because numOfFeedbackPrompt is already 1; any sent feedback also stops it.
			if (db.numOfFeedbackPrompt < maxNumOfFeedbackPrompt && db.numOfFeedback == 0) {
				StartCoroutine (ShowAlertToFeedbackCoroutine ());
			}
			isYes = false;
		} else {
			ShowTutorial ();
			// Read by the resume coroutine to show the thank-you alert when the user returns from
			// the store.
			db.isPendingThankYou = true;

			// record the data
			if (isIncent) {
				db.incentRatedCount++;
				db.incentLastRatedAppTimeSeconds = Singleton<OGStats>.Instance.AppTimeInSeconds;
			} else {
				db.nonincentRatedCount++;
				db.nonincentLastRatedAppTimeSeconds = Singleton<OGStats>.Instance.AppTimeInSeconds;
			}

			// save to disk
			Singleton<OGDatastore>.Instance.SaveModelToDisk<OGRateUsDb> ();
			isYes = true;
		}

		// call the CLOSED callback
		if (onRateUsAlertClosedDelegate != null) {
			// custom log
			if (Singleton<OGRateUs>.Instance.LogEnabled) {
				Debug.Log ($"<<<<< [CALLBACK OGRateUs] OnRateUsAlertClosed called - isYes=" + isYes + ", isIncent=" + isIncent);
			}

			onRateUsAlertClosedDelegate (isYes, isIncent);
		}
	}

	void OnFeedbackAlertDismissed (int buttonIndex)
	{
		// Only index 1 opens the keyboard; any other index ends the feedback flow.
		if (buttonIndex == 1) {
			Singleton<OGNativeKeyboard>.Instance.OpenKeyboard (
				"This game should've ...", 
				OnKeyboardDone, 
				TouchScreenKeyboardType.Default, 
				true, 
				true, 
				false, 
				false);
		}
	}

	void OnKeyboardDone (string comment)
	{
		// Whitespace-only input shows no thank-you and saves or posts nothing.
		if (comment.Trim ().Length == 0) {
			return;
		}

		Singleton<OGNativeAlert>.Instance.ShowAlert (
			"Feedback Sent!", 
			"Thank you for your kind feedbacks! We will work on these suggestions as soon as we can!", 
			"OK");
		
		PostFeedbackToOGServer (comment);
	}

	void SayThankYouOnAppResume ()
	{
		StartCoroutine (SayThankYouOnAppResumeCoroutine ());
	}

	IEnumerator SayThankYouOnAppResumeCoroutine ()
	{
		// Waits 0.5 s after resume before checking the flag.
		if (serverHost == null || db == null) {
			yield break;
		}

		yield return new WaitForSeconds(0.5f);

		if (db.isPendingThankYou) { 
			// Cleared before the alert, so a later resume in the same run does not repeat it.
			db.isPendingThankYou = false;
			if (isIncent) {
				Singleton<OGNativeAlert>.Instance.ShowAlert (thankTitleIncent, thankMessageIncent, "Got it!");
			} else {
				Singleton<OGNativeAlert>.Instance.ShowAlert (thankTitle, thankMessage, "Got it!");
			}
		}
	}

	OGRateUsDb LoadDb ()
	{
	    OGRateUsDb rateUsDb = Singleton<OGDatastore>.Instance.GetModel<OGRateUsDb>() as OGRateUsDb;
        // Steps the stored version up to OGRateUsAppDsVersion: a stored 0 hits case 0 and becomes
        // 1 after the increment; a negative value is set to 0 by default and then becomes 1; a
        // value already 1 or more is left as is.
        for (; rateUsDb.OGRateUsDbDsVersion < OGRateUsAppDsVersion; rateUsDb.OGRateUsDbDsVersion++)
        {
            switch (rateUsDb.OGRateUsDbDsVersion)
            {
                case 0:
                    break;
                default:
                    rateUsDb.OGRateUsDbDsVersion = OGRateUsAppDsVersion - 1;
                    break;
            }
        }
        // Save model to disk at the end
        Singleton<OGDatastore>.Instance.SaveModelToDisk<OGRateUsDb>();
        if (m_logEnabled)
            OGUtil.ConvertObjectToXmlString(rateUsDb, "OGRateUs Db", true);
        return rateUsDb;
	}

	public void PostFeedbackToOGServer (string comment)
	{
		// db.comments keeps only this latest text; the model is saved before posting so the
		// pending count survives a failed post.
		db.numOfFeedback++;
		db.comments = comment;
		db.numOfPendingFeedbacksToServer++;
		Singleton<OGDatastore>.Instance.SaveModelToDisk<OGRateUsDb> ();
		StartCoroutine (SendPendingFeedbackCoroutine ());
	}

	IEnumerator SendPendingFeedbackCoroutine ()
	{
		if (isPerformingPost) {
			yield break;
		}

		// Check object and url
		if (serverHost == null || db == null) {
			yield break;
		}
		isPerformingPost = true;

		while (db.numOfPendingFeedbacksToServer>0) {
			// Prepare data
			if (m_logEnabled) {
				Debug.Log ($"[OGRateUs] PostFeedbackToOGServer () :: Post feedback to OGSERVER ... [ START ]");
			}
			// Snapshot of the count this pass will clear once the post succeeds.
			int numOfFeedbacks = db.numOfPendingFeedbacksToServer;

			string url = serverHost + $"/api/post-rateus-feedback";

			string comment = db.comments;
			// Keeps only the last 32760 characters: a 40000-character comment is cut with
			// Substring(7240).
			if (comment.Length > 32760) {
				comment = comment.Substring (comment.Length - 32760);
			}
			comment = System.Uri.EscapeDataString (comment);

			WWWForm form = new WWWForm();
			form.AddField ("sku", sku);
			if (comment == null) {
				comment = "No Comment";
			}
			form.AddField ("comment", comment);

			if (m_logEnabled) {
				Debug.Log (string.Format ("[OGRateUs] Posting to url=[ {0} ], sku=[ {1} ], comment=[ {2} ]", url, sku, comment));
			}

			// Post it
			form.headers [ "Content-Type" ] = "text/plain; charset=utf-8" ;
			using (WWW www = new WWW (url, form.data, form.headers)) {
				yield return www;

				// On error the guard is released and the pending count is left as is, so the next
				// Init or resume retries.
				if (! string.IsNullOrEmpty (www.error)) {
					Debug.LogWarning ("[OGRateUs] SendPendingFeedbackCoroutine - www.error = " + www.error);
					isPerformingPost = false;
					yield break;
				}

				// Subtracts the snapshot, not the whole count: if one feedback was pending at the
				// start and another arrived during the request, 2 - 1 leaves 1 and the loop posts
				// again with the then-current db.comments.
				db.numOfPendingFeedbacksToServer -= numOfFeedbacks;
				Singleton<OGDatastore>.Instance.SaveModelToDisk<OGRateUsDb> ();

				if (m_logEnabled) {
					Debug.Log ("[OGRateUs] PostFeedbackToOGServer () :: Post feedback to OGSERVER ... SUCCESS [ DONE ], Server Response: [" + www.text + "]");
				}
			}
		}
		yield return null;
		isPerformingPost = false;
	}


	// ======================
	// Backdoor functionality
	// ======================

	public void _ShowIncentRateUs ()
	{
		ShowRateUs (askTitleIncent, askMessageIncent, true);
	}

	public void _ShowNonincentRateUs ()
	{
		ShowNonincentRateUs ();
	}

	public void _ShowFeedback ()
	{
		ShowAlertToFeedback ();
	}

	public void _ShowTutorial ()
	{
		ShowTutorial ();
	}

	public void _ShowIncentRateUsWithConditions ()
	{
		ShowIncentRateUsIfConditions (
			OG.Remote.Config.OGRateUsIncentAlertFirstTimeGapInMinutes,
			OG.Remote.Config.OGRateUsIncentAlertSubsequentGapInMinutes
		);
	}

	/// <summary>
	/// Only the stored model is deleted; the db field in memory keeps its values until LoadDb runs
	/// again.
	/// </summary>
	public void _ClearData ()
	{
		Singleton<OGDatastore>.Instance.DeleteModelFromDisk<OGRateUsDb> ();

		if (m_logEnabled) {
			Debug.Log ($"[OGRateUs] ClearData() :: Completed!");
		}

		OGUtil.SendStatusToBackdoor ($"[OGRateUs] Data Cleared!");
	}


	/// <summary>
	/// Pausing does nothing; resuming retries pending posts and shows any pending thank-you.
	/// </summary>
	void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus) {
			// App going to pause
			// Do nothing ...
			return;
		} else {
			StartCoroutine (SendPendingFeedbackCoroutine ());
			SayThankYouOnAppResume ();
		}
	}

}

/// <summary>
/// Persisted state: per-variant prompt and rating counts with app-time stamps in seconds, feedback
/// counters, the pending thank-you flag and the latest comment.
/// </summary>
public class OGRateUsDb
{

    public int OGRateUsDbDsVersion = 0;
	public int incentPromptedCount = 0;
	public int incentLastPromptedAppTimeSeconds = 0;
	public int incentRatedCount = 0;
	public int incentLastRatedAppTimeSeconds = 0;
	public int nonincentPromptedCount = 0;
	public int nonincentLastPromptedAppTimeSeconds = 0;
	public int nonincentRatedCount = 0;
	public int nonincentLastRatedAppTimeSeconds = 0;
	public int numOfFeedback = 0;
	/// <summary>
	/// Counts feedback alerts shown, while numOfFeedback counts comments actually submitted.
	/// </summary>
	public int numOfFeedbackPrompt = 0;
	public bool isPendingThankYou = false;
	public string comments;
	public int numOfPendingFeedbacksToServer = 0;	// post all feedbacks until 0

}
