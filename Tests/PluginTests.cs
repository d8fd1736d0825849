/*
 * Runs each plugin's sample script in its own sample scene and drives it with call, tap, wait,
 * pause, resume, alert, install and type commands. Checks cover the log, files under
 * persistentDataPath, the plugin singletons and the GameAnalytics event list. DataFile builds
 * paths under persistentDataPath, where tests seed files before a sample starts and later read
 * what the plugins wrote. World.ServerData is the server's data folder: tests copy configs from it
 * and read posted feedback back from it. Each test returns at once when World.Elsewhere says it
 * belongs elsewhere.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PluginTests
{
	/// <summary>
	/// Prepends persistentDataPath to the given parts, so DataFile("Datastores", "OGStatsDb.xml")
	/// is that file inside the Datastores folder.
	/// </summary>
	static string DataFile(params string[] path) { return Path.Combine(new[] { Application.persistentDataPath }.Concat(path).ToArray()); }

	[Fact]
	public void DatastoreSavesModelsThatSurviveARestartAndRefusesUnitialisedChanges()
	{
		if (World.Elsewhere(this, starts: 2)) return;
		Play.Sample("OGDatastoreSample");
		// ModifyData before InitDatastore must be refused with a log message.
		Play.Commands("call OGDatastoreSample.ModifyData");
		Assert.Contains("OGDatastoreSample - Initialize your datastore first.", Play.Log());

		Play.Commands("call OGDatastoreSample.InitDatastore", "call OGDatastoreSample.ModifyData");
		Assert.Contains("OGDatastoreSample - Datastore Init completed. Current OG.ds.gameDb.dbDsVersion=[ 1 ]", Play.Log());
		Sample2ndDsModel model = (Sample2ndDsModel)OGDatastore.Instance.GetModel<Sample2ndDsModel>();
		// Each launch's ModifyData adds 1 to anIntVariable and three inner classes. After launch 1
		// the test expects 1 and 3; after launch 2 it expects 2 and 6.
		Assert.Equal(World.Start, model.anIntVariable);
		Assert.Equal(3 * World.Start, model.listOfInnerClasses.Count);
		if (World.Start == 1)
		{
			Play.Commands("call OGDatastoreSample.DebugAllData");
			// The debug dump shows the XML-escaped form of the special characters stored in the
			// model.
			Assert.Contains("supported too: &lt;&gt;&amp;'\"", Play.Log());
			return;
		}

		Play.Commands("call OGDatastoreSample.DeleteAllData", "call OGDatastoreSample.ModifyData");
		// The refusal at this launch's start plus the one after deletion make two, and the
		// Datastores folder is gone.
		Assert.Equal(2, Play.Count("Initialize your datastore first."));
		Assert.False(Directory.Exists(DataFile("Datastores")));
	}

	[Fact]
	public void StatsCountAppAndSessionTimeStopWhilePausedAndCountDays()
	{
		if (World.Elsewhere(this)) return;
		// Today's date is taken in UTC to match the UTC timestamps seeded below.
		string today = DateTime.UtcNow.Date.ToString("yyyy-MM-dd");
		Directory.CreateDirectory(DataFile("Datastores"));
		// Seeds first-active as three days ago, last-active as yesterday and two active days.
		// After init the test expects three days installed, three days active and today as last
		// active.
		File.WriteAllText(DataFile("Datastores", "OGStatsDb.xml"), "<OGStatsDb><dateTimeFirstActive>" + DateTime.UtcNow.Date.AddDays(-3).ToString("yyyy-MM-dd") +
			"T00:00:00Z</dateTimeFirstActive><dateTimeLastActive>" + DateTime.UtcNow.Date.AddDays(-1).ToString("yyyy-MM-dd") + "T00:00:00Z</dateTimeLastActive><numOfDaysActive>2</numOfDaysActive></OGStatsDb>");
		Play.Sample("OGDatastoreSample");
		Play.Commands("call OGDatastoreSample.InitDatastore");
		Assert.Equal(3, OGStats.Instance.db.numOfDaysInstalled);
		Assert.Equal(3, OGStats.Instance.db.numOfDaysActive);
		Assert.StartsWith(today, OGStats.Instance.db.dateTimeLastActive.ToString("yyyy-MM-dd"));

		// 61 seconds of frames make one whole app minute, and the minute callback is saved to
		// disk.
		Play.Commands("wait 61");
		Assert.Equal(1, OGStats.Instance.AppTimeInMinutes);
		Assert.Contains("OnEveryMinute: [ 1 minutes ].", Play.Log());
		Assert.Contains("<lastCallbackMinute>1</lastCallbackMinute>", File.ReadAllText(DataFile("Datastores", "OGStatsDb.xml")));

		// Ten paused seconds must not count, so app time stays at 61. Two seconds after resuming
		// give session time 2 and app time 63, so the session restarts on resume.
		Play.Commands("pause", "wait 10");
		Assert.Equal(61, OGStats.Instance.AppTimeInSeconds);
		Play.Commands("resume", "wait 2");
		Assert.Equal(2, OGStats.Instance.SessionTimeInSeconds);
		Assert.Equal(63, OGStats.Instance.AppTimeInSeconds);

		Play.Commands("call OGDatastoreSample.PrintOGStats");
		Assert.Contains("numOfDaysInstalled=[ 3 days ]", Play.Log());
		Assert.Contains("accumAppTimeInMinutes=[ 1 minutes ]", Play.Log());
		Play.Commands("call OGStats._PrintOGConstant");
		Assert.Contains("CharacterPrices=[ 0, 10, 25, 50", Play.Log());
		Assert.Contains("OGNativeShareUrl=[ http://share.example/link ]", Play.Log());
	}

	[Fact]
	public void RemoteConfigDownloadsLiveKeepsItOnAStagingErrorAndResets()
	{
		if (World.Elsewhere(this)) return;
		Play.Sample("OGRemoteSample");
		// The first live download brings config version 2, which is written to RemoteConfig.xml.
		Play.Commands("call OGRemoteSample.OGRoot__Awake");
		Assert.Contains("<<<<< [CALLBACK] OnRemoteConfigRefreshed :: New Version Available:\nOG.remote.configSource=[ live-v2 ]", Play.Log());
		Assert.True(File.Exists(DataFile("OGRemote", "RemoteConfig.xml")));

		// A staging request that errors keeps the live config at version 2.
		Play.Commands("call OGRemoteSample.OGBackdoor_OGRemote_DownloadStaging", "wait 1");
		Assert.Contains("Error message=[ Error: no config [ cc_samplesku ] in environment [ staging ]. ]", Play.Log());
		Assert.Equal("live", OGRemote.Instance.Config.ConfigSource);
		Assert.Equal(2, OGRemote.Instance.Config.ConfigVersion);

		Play.Commands("call OGRemoteSample.OGBackdoor_OGRemote_DownloadLive", "wait 1");
		Assert.Contains("OnRemoteConfigRefreshed :: No updated version.", Play.Log());

		// Clearing removes the OGRemote folder and falls back to the local config.
		Play.Commands("call OGRemoteSample.OGBackdoor_OGRemote_ClearData");
		Assert.False(Directory.Exists(DataFile("OGRemote")));
		Assert.Equal("local", OGRemote.Instance.Config.ConfigSource);
	}

	[Fact]
	public void AnalyticsSendsTheSampleEventsSplitsTenTimesAndFlushesMinutesOnPause()
	{
		if (World.Elsewhere(this)) return;
		Play.Sample("OGAnalyticsSampleScript");
		Play.Commands("call OGAnalyticsSampleScript.OGRoot__Awake", "call OGAnalyticsSampleScript.ResultScreen__OnEnter");
		// Only events containing Endless are compared, in order: each level's Start followed by
		// its Fail or Complete, with the counts shown.
		string[] events = GameAnalyticsSDK.GameAnalytics.Events.Where(e => e.Contains("Endless")).ToArray();
		Assert.Equal(new[] {
			"progression Start:Endless:Level01 (Pole5) 3", "progression Fail:Endless:Level01 (Pole5) 3",
			"progression Start:Endless:Level01 (Pole5) 8", "progression Complete:Endless:Level01 (Pole5) 8",
			"progression Start:Endless:Level02 (Pole10) 4", "progression Fail:Endless:Level02 (Pole10) 4",
			"progression Start:Endless:Level02 (Pole10) 32", "progression Complete:Endless:Level02 (Pole10) 32",
			"progression Start:Endless:Level03 (Pole15) 32", "progression Complete:Endless:Level03 (Pole15) 32",
			"progression Start:Endless:Level04 (Pole20) 32", "progression Complete:Endless:Level04 (Pole20) 32",
			"progression Start:Endless:Level05 (Pole25) 32", "progression Complete:Endless:Level05 (Pole25) 32",
			"progression Start:Endless:Level06 (Pole30) 32", "progression Complete:Endless:Level06 (Pole30) 32" }, events);
		Assert.Contains("resource Source:Coin:CoinEarn:InGame 20", GameAnalyticsSDK.GameAnalytics.Events);

		OGAnalytics.Instance.LogEnabled = true;
		// Four calls must produce ten popup design events, including one 10thTime event, and two
		// not-fired messages, with logging turned on.
		for (int i = 0; i < 4; i++) Play.Commands("call OGAnalyticsSampleScript.OGCrossSell__OnFullAdClicked");
		Assert.Equal(10, GameAnalyticsSDK.GameAnalytics.Events.Count(e => e.StartsWith("design OGCrossSell:Popup (")));
		Assert.Contains("design OGCrossSell:Popup (10thTime):Yes", string.Join("\n", GameAnalyticsSDK.GameAnalytics.Events));
		Assert.Equal(2, Play.Count("Event [ OGCrossSell:Popup ] not fired"));

		// A currency named Gem is rejected with a log line and never reaches the event list.
		OGAnalytics.Instance.ResourceEvent(GameAnalyticsSDK.GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource, "Gem", 5, "CoinEarn", "InGame");
		Assert.Contains("Resource event rejected: currency [ Gem ]", Play.Log());
		Assert.DoesNotContain(GameAnalyticsSDK.GameAnalytics.Events, e => e.Contains("Gem"));

		// After 61 seconds the per-minute design event is expected, and pausing flushes the
		// accumulated minutes as a resource event.
		Play.Commands("wait 61");
		Assert.Contains("design AfterMin001:Character:TotalCharactersBuy 3", GameAnalyticsSDK.GameAnalytics.Events);
		Play.Commands("pause");
		Assert.Contains("resource Source:Minute:AppTimeInMins:Accumulative 1", GameAnalyticsSDK.GameAnalytics.Events);
	}

	[Fact]
	public void CrossSellShowsByPriorityRotatesRefillsAndReportsAnInstallOnce()
	{
		if (World.Elsewhere(this)) return;
		Play.Sample("OGCrossSellSample");
		// Init is called twice, and one second later three portrait images are on disk.
		Play.Commands("call OGCrossSellSample.InitCrossSellButtonClicked", "call OGCrossSellSample.InitCrossSellButtonClicked", "wait 1");
		Assert.Equal(3, Directory.GetFiles(DataFile("CrossSell"), "*.png").Length);

		// Two shows back to back give one popup; the second is refused as coming 0 seconds after
		// the first.
		Play.Commands("call OGCrossSellSample.ShowAdButtonClicked", "call OGCrossSellSample.ShowAdButtonClicked");
		Assert.Contains("Displaying App [ riskyrider ]", Play.Log());
		Assert.Equal(1, Play.Count("<<<<< [CALLBACK] OnCrossSellAdPopup()"));
		Assert.Contains("We have just shown an ad 0 seconds ago.", Play.Log());

		// The open button opens the store page, fires the tick callback and saves a click count of
		// 1.
		Play.Commands("tap openBtn", "wait 1");
		Assert.Contains("In-app store page opened: com.rentelor.riskyrider", Play.Log());
		Assert.Contains("<<<<< [CALLBACK] OnCrossSellTickButtonClicked()", Play.Log());
		Assert.Contains("<clickCount>1</clickCount>", OGUtil.ConvertObjectToXmlString(OGDatastore.Instance.GetModel<OGCrossSellDb>()));

		// mark starts at the current log length, so the earlier riskyrider line cannot satisfy the
		// display checks below, which read the log through mark.
		int mark = Driver.Log.Count;
		foreach (string app in new[] { "riskyrider", "eskimo" })
		{
			// Sleeps just over a second of wall-clock time, not frames, before each show.
			Thread.Sleep(1050);
			Play.Commands("call OGCrossSellSample.ShowAdButtonClicked");
			Assert.Contains("Displaying App [ " + app + " ]", Play.Log(ref mark));
		}
		Play.Commands("tap closeBtn");
		Assert.Contains("<<<<< [CALLBACK] OnCrossSellCrossButtonClicked()", Play.Log());

		// Installing eskimo and then backgrounding twice must report the install, remove its image
		// and send each install event only once.
		Play.Commands("install com.rentelor.eskimo", "pause", "resume", "wait 1", "pause", "resume", "wait 1");
		Assert.Equal(1, Play.Count("CrossSell App installed: [ Eskimo Must Jump (eskimo) ]"));
		Assert.False(File.Exists(DataFile("CrossSell", "portrait_eskimo.png")));
		Assert.Equal(1, GameAnalyticsSDK.GameAnalytics.Events.Count(e => e == "resource Source:CrossSellApp:AppCrossed:eskimo 1"));
		Assert.Equal(1, GameAnalyticsSDK.GameAnalytics.Events.Count(e => e.StartsWith("design OGCrossSell:InstalledApp (UniqueCount):eskimo")));
		Assert.Equal(1, GameAnalyticsSDK.GameAnalytics.Events.Count(e => e.StartsWith("design OGCrossSell:Popup (UniqueCount):InstalledApp")));

		// With eskimo installed, the rotation shows only unicycle and riskyrider.
		foreach (string app in new[] { "unicycle", "unicycle", "riskyrider" })
		{
			Thread.Sleep(1050);
			Play.Commands("call OGCrossSellSample.ShowAdButtonClicked");
			Assert.Contains("Displaying App [ " + app + " ]", Play.Log(ref mark));
		}

		Play.Commands("call OGCrossSell.GenerateSampleCrossSellConfig");
		Assert.Contains("sample xml:\n<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<OGCrossSellConfig>", Play.Log());
	}

	[Fact]
	public void CrossSellReleaseStartDownloadsTheImagesPastAnAppWithoutOne()
	{
		if (World.Elsewhere(this)) return;
		Play.Sample("OGCrossSellSample");
		Driver.DevelopmentBuild = false;
		Directory.CreateDirectory(DataFile("CrossSell"));
		// Copies the server's live cross-sell config into the cache with riskyrider's image
		// address blanked out.
		File.WriteAllText(DataFile("CrossSell", "OGCrossSellConfig.xml"), File.ReadAllText(Path.Combine(World.ServerData, "live", "cross_sell.xml"))
			.Replace("http://cdn.example/OGCrossSell/portrait_riskyrider.png", ""));
		// In a release build the cached config is read at init. The test expects only eskimo's and
		// unicycle's images, sorted by name.
		Play.Commands("call OGCrossSellSample.InitCrossSellButtonClicked", "wait 1");
		Assert.Equal(new[] { "portrait_eskimo.png", "portrait_unicycle.png" },
			Directory.GetFiles(DataFile("CrossSell"), "*.png").Select(Path.GetFileName).OrderBy(f => f).ToArray());
	}

	[Fact]
	public void CrossSellShowsNoAdWhileTheRemoteConfigIsNotLoaded()
	{
		if (World.Elsewhere(this)) return;
		Play.Sample("OGDatastoreSample");
		Play.Commands("call OGDatastoreSample.InitDatastore");
		// Only the datastore has been initialised here, not the remote config, so showing any ad
		// must return false.
		OGCrossSell.Instance.Init("samplesku", "http://sample-backend.example", OGCrossSell.EnvironmentLive, 0);
		Assert.False(OGCrossSell.Instance.ShowFullAdIfLongerThan(0));
	}

	[Fact]
	public void RateUsPlaysTheTutorialThanksOnReturnAndPostsTypedFeedbackOnce()
	{
		if (World.Elsewhere(this)) return;
		Play.Sample("OGRateUsSampleScript");
		Play.Commands("call OGRateUsSampleScript.OGRoot__Awake", "call OGRateUsSampleScript.RateUsButton__OnClicked");
		Assert.Contains("Alert: Love This Game?", Play.Log());

		// Choosing button 1 starts the tutorial with its finger. Eight more seconds open the store
		// page, and returning from the background shows the thanks alert.
		Play.Commands("alert 1", "wait 3");
		Assert.NotNull(Driver.Find("finger"));
		Play.Commands("wait 8");
		Assert.Contains("OpenURL market://details?id=com.example.sampleapp", Play.Log());
		Play.Commands("pause", "resume", "wait 1");
		Assert.Contains("Alert: Greatly Appreciated!", Play.Log());

		// Dismissing and rating again with button 0 leads to the feedback prompt. Button 1 then
		// sends typed text, which lands in the server's feedback.txt.
		Play.Commands("alert 0", "call OGRateUsSampleScript.RateUsButton__OnClicked", "alert 0", "wait 1");
		Assert.Contains("Alert: Help us improve?", Play.Log());
		Play.Commands("alert 1", "wait 1", "type more levels please", "wait 1");
		Assert.Contains("Alert: Feedback Sent!", Play.Log());
		Assert.Contains("sku=[ samplesku ], comment=[ more levels please ]", File.ReadAllText(Path.Combine(World.ServerData, "feedback.txt")));

		Play.Commands("alert 0", "call OGRateUsSampleScript.RateUsButton__OnClicked", "alert 0", "wait 1");
		// The feedback prompt is not offered again after feedback has been sent.
		Assert.Equal(1, Play.Count("Alert: Help us improve?"));

		// Run trims the whole line, so "type" followed by spaces has no argument and types an
		// empty string. The sent-feedback count must stay at 1.
		Play.Commands("call OGRateUsSampleScript.FeedbackButton__OnClicked", "alert 1", "wait 1", "type    ", "wait 1");
		Assert.Equal(1, Play.Count("Alert: Feedback Sent!"));
	}

	[Fact]
	public void IncentRateUsWaitsForTheFirstThenTheLaterGapAndNeverFollowsAnIncentRating()
	{
		if (World.Elsewhere(this)) return;
		Play.Sample("OGRateUsSampleScript");
		Play.Commands("call OGRateUsSampleScript.OGRoot__Awake", "call OGRateUsSampleScript.ResultScreen__OnEnter");
		// The first result screen comes too early for the incent prompt.
		Assert.Contains("(first time) :: Too Early to prompt.", Play.Log());

		// After 300 seconds the incent offer appears. Declining with button 0 makes the next
		// result screen too early again, and no coins are given.
		Play.Commands("wait 300", "call OGRateUsSampleScript.ResultScreen__OnEnter");
		Assert.Contains("Rate Us 5★ and get 20 FREE coins instantly!", Play.Log());
		Play.Commands("alert 0", "call OGRateUsSampleScript.ResultScreen__OnEnter");
		Assert.Contains("(1 time) :: Too Early to prompt.", Play.Log());
		Assert.Equal(0, OGDatastore.Instance.db.currency);

		// After 900 more seconds the offer is accepted with button 1, giving 20 coins. The next
		// result screen refuses because the reward was already received.
		Play.Commands("wait 900", "call OGRateUsSampleScript.ResultScreen__OnEnter", "alert 1", "wait 1", "call OGRateUsSampleScript.ResultScreen__OnEnter");
		Assert.Equal(2, Play.Count("Alert: One Time Offer"));
		Assert.Contains("Reason: [ User has received incent reward before. ]", Play.Log());
		Assert.Equal(20, OGDatastore.Instance.db.currency);
	}

	[Fact]
	public void AdsShowTheBannerOnReceivePauseOnItsTapOneInterstitialPerIntervalAndRetryAfterAFailure()
	{
		if (World.Elsewhere(this)) return;
		Play.Sample("OGMmediaAdSample");
		Play.Commands("call OGMmediaAdSample.Init", "wait 1");
		string log = Play.Log();
		// The banner must load hidden, then the receive callback must arrive, then the banner must
		// show, in that order.
		Assert.True(log.IndexOf("Mmedia banner loaded (hidden)") < log.IndexOf("OnReceiveAd() callback Received.")
			&& log.IndexOf("OnReceiveAd() callback Received.") < log.IndexOf("Mmedia banner shown"));

		// Tapping the banner pauses the sample title until the return callback 1.5 seconds later.
		// Once the banner is hidden, a tap triggers neither callback.
		Play.Commands("banner");
		Assert.Equal(2, Play.Count("OGMmediaAdSample. <<<<<<<<-- OnBannerClickedLeavingApp()"));
		Assert.EndsWith("- PAUSED ]", Play.Find<Text>("title").text);
		Play.Commands("wait 1.5");
		Assert.Contains("OGMmediaAdSample. <<<<<<<<-- OnBannerClickedReturningToApp()", Play.Log());
		Assert.DoesNotContain("PAUSED", Play.Find<Text>("title").text);
		Play.Commands("call OGMmediaAdSample.HideBannerAd", "banner", "wait 1.5");
		Assert.Equal(2, Play.Count("OGMmediaAdSample. <<<<<<<<-- OnBannerClickedLeavingApp()"));
		Assert.Equal(1, Play.Count("OGMmediaAdSample. <<<<<<<<-- OnBannerClickedReturningToApp()"));

		// A second interstitial within the interval is refused with a five-second wait message.
		// The one shown pauses the title until its close callback.
		Play.Commands("call OGMmediaAdSample.ShowInterstitialAd", "call OGMmediaAdSample.ShowInterstitialAd");
		Assert.Equal(1, Play.Count("Mmedia interstitial shown"));
		Assert.Contains("You will have to wait for 5 seconds before you can call for next ShowInterstitialAd.", Play.Log());
		Assert.Contains("OGMmediaAdSample. <<<<<<<<-- OnInterstitialShowFullPageAd()", Play.Log());
		Assert.EndsWith("- PAUSED ]", Play.Find<Text>("title").text);
		Play.Commands("wait 1.5");
		Assert.Contains("OGMmediaAdSample. <<<<<<<<-- OnInterstitialCloseFullPageAd()", Play.Log());
		Assert.DoesNotContain("PAUSED", Play.Find<Text>("title").text);

		// A second refresh within the interval is refused the same way.
		Play.Commands("call OGMmediaAdSample.RefreshBannerAd", "call OGMmediaAdSample.RefreshBannerAd");
		Assert.Contains("You will have to wait for 5 seconds before you can call for next ad refresh.", Play.Log());

		// With an empty interstitial id the show fails. After 40 seconds exactly one more load
		// attempt is expected.
		MmediaAd.Instance().SetInterstitialApId("");
		OGMmediaAd.Instance._ShowInterstitialAd();
		Play.Commands("wait 1");
		Assert.Contains("[ No interstitial apId set ]", Play.Log());
		int loads = Play.Count("LoadInterstitialAd() called.");
		Play.Commands("wait 40");
		Assert.Equal(loads + 1, Play.Count("LoadInterstitialAd() called."));
	}

	[Fact]
	public void NativeHelpersAnswerAlertsDetectAppsShareTypeAndCloseTheStoreOnce()
	{
		if (World.Elsewhere(this)) return;
		Play.Sample("OGNativeHelperSample");
		// alert x is not a valid index, so only the first alert's answer must reach the dismissal
		// callback.
		Play.Commands("call OGNativeHelperSample.ShowAlertButtonClicked", "alert 1", "wait 1", "call OGNativeHelperSample.ShowAlertButtonClicked", "alert x", "wait 1");
		Assert.Equal(1, Play.Count("OnAlertDismissed callback received"));
		Assert.Contains("buttonIndex=1", Play.Log());
		int second = -1;
		// The second alert is opened from inside the first alert's callback; answering both with 0
		// must deliver 0 to the inner callback.
		OGNativeAlert.Instance.ShowAlert("First", "msg", "OK", i => OGNativeAlert.Instance.ShowAlert("Second", "msg", "OK", j => second = j));
		Play.Commands("alert 0", "wait 0.5", "alert 0", "wait 0.5");
		Assert.Equal(0, second);

		Play.Commands("call OGNativeHelperSample.DetectAppButtonClicked");
		Assert.Equal("Game Detected: [ No ]", Play.Find<Text>("detectAppButton").text);
		// Detection reads No before the install and Yes after it, and the opened app is logged.
		Play.Commands("install com.rentelor.noone", "call OGNativeHelperSample.DetectAppButtonClicked", "call OGNativeHelperSample.OpenAppButtonClicked");
		Assert.Equal("Game Detected: [ Yes ]", Play.Find<Text>("detectAppButton").text);
		Assert.Contains("Opened app com.rentelor.noone", Play.Log());

		Play.Commands("call OGNativeHelperSample.TakeScreenshotAndShareButtonClicked", "wait 1");
		// Compares bytes 16 to 23 of the saved screenshot with the same fixed sequence as the
		// game's share test.
		Assert.Equal(new byte[] { 0, 0, 2, 208, 0, 0, 5, 0 }, File.ReadAllBytes(DataFile("Screenshot.png"))[16..24]);
		Assert.Contains("Share sheet: \"Think you can do better? Download Toughest Game Ever 2! #Games\nhttps://link.example/share\"", Play.Log());

		Play.Commands("call OGNativeHelperSample.ShowKeyboardButtonClicked", "type hello", "wait 1");
		Assert.Contains("OnKeyboardDone callback received\nText=[hello]", Play.Log());

		// Two background and return cycles after opening the store page must each deliver the
		// close callback only once.
		Play.Commands("call OGNativeHelperSample.OpenInAppAppStoreButtonClicked", "pause", "resume", "pause", "resume");
		Assert.Equal(1, Play.Count("In OGNativeAppStoreSample.OnInAppAppStoreClosed() called received"));
		Assert.Equal(1, Play.Count("OGNativeAppStore.OnInAppAppStoreClosed() called received"));
		Assert.False(OGNativeICloud.Instance.ExcludeFilePathFromICloudBackup(Application.persistentDataPath));
	}

	[Fact]
	public void ShareCustomImageStopsOnAMissingFileOrMessage()
	{
		if (World.Elsewhere(this)) return;
		Play.Sample("OGNativeHelperSample");
		// A missing image file and a null message must each stop the share with their own log
		// line, so no share sheet appears.
		OGNativeShare.Instance.ShareCustomImage("msg", "link", DataFile("none.png"));
		File.WriteAllBytes(DataFile("image.png"), new byte[1]);
		OGNativeShare.Instance.ShareCustomImage(null, "link", DataFile("image.png"));
		Driver.Wait(1);

		Assert.Contains("Image file not found: " + DataFile("none.png") + ", Share Terminated", Play.Log());
		Assert.Contains("No message found,  Share Terminated", Play.Log());
		Assert.Equal(0, Play.Count("Share sheet"));
	}

	[Fact]
	public void BackdoorListsTheSubscribersRowsOnceEachOpenAndARowRunsItsMethod()
	{
		if (World.Elsewhere(this)) return;
		Play.Sample("OGRemoteSample");
		Play.Commands("call OGRemoteSample.OGRoot__Awake");
		string[] rows = { "[ OGRemoteConfig ]", "Read Local", "Download Staging", "Download Live", "Spacing", "Show Content", "Reset Data" };
		// The panel is opened and closed twice, and the same seven rows must appear each time with
		// none added twice.
		for (int open = 0; open < 2; open++)
		{
			Play.Commands("tap OGBackdoorKnob");
			Assert.Equal(rows, Driver.Find("Content").transform.Cast<Transform>().Select(t => t.name).ToArray());
			Play.Commands("tap BackdoorClose");
			Assert.Null(Driver.Find("OGBackdoorPanel"));
		}

		// Tapping the Show Content row must log the live config source and set the status text.
		Play.Commands("tap OGBackdoorKnob", "tap Show Content");
		Assert.Contains("[OGRemote] :: OG.remote.configSource=[ live ]", Play.Log());
		Assert.Equal("See log for remote config.", Play.Find<Text>("Status").text);
	}
}
