/*
 * Plays the whole game scene as a user would, using Play's launch and command helpers and the
 * Driver frame loop. Assertions check logs, saved data, scene objects and the printed scene. Every
 * test first asks World.Elsewhere whether to run here and returns at once if not. Tests passing
 * starts: 2 run as two launches and branch on World.Start: they act in the first launch and check
 * what was kept in the second. StartRun, WaitForAnEdge and Hop chain together to climb one
 * platform per hop, each followed by a wait long enough to land.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Returns the text of the named Text component found through Play.Find.
	/// </summary>
	static string Text(string name) { return Play.Find<Text>(name).text; }

	/// <summary>From the tutorial of a fresh install to the first platform of a run.</summary>
	static void StartRun()
	{
		// The first tap hits the tutorial's btn_play and opens home; the second hits the home
		// popup's btn_play. The 1.5 seconds let the run reach its first platform, where the climb
		// test expects score 1 and state IDLE.
		Play.Commands("tap btn_play", "tap btn_play", "wait 1.5");
	}

	/// <summary>Runs frames until the moving obstacle heads out past x 1.5 or -1.5, where a hop clears it.</summary>
	static void WaitForAnEdge()
	{
		ObstacleMover obstacle = Play.Find<ObstacleMover>("Obstacle");
		// Keeps running frames while the obstacle is within 1.5 of the centre or heading back
		// toward it. At x 1.6 with direction 1 the loop stops; at x 1.6 with direction -1 it goes
		// on. There is no frame limit.
		while (Math.Abs(obstacle.transform.localPosition.x) < 1.5f || Math.Sign(obstacle.transform.localPosition.x) != obstacle.m_currentDirection)
			Driver.Frame();
	}

	static void Hop()
	{
		WaitForAnEdge();
		// One tap, then the 1.5 seconds the tests allow for a hop to land.
		Play.Commands("tap", "wait 1.5");
	}

	[Fact]
	public void LaunchStartsEveryPluginInOrderThenTheTutorial()
	{
		if (World.Elsewhere(this)) return;
		Play.Game();

		string log = Play.Log();
		int at = 0;
		foreach (string init in new[] { "OGDatastore :: Init() Successful!", "OGStats :: Init Successful!", "[OGRemote] :: Init Successful!",
			"[OGAnalytics] Init Successful!", "[OGCrossSell] Init Successful!", "[OGRateUs] Init successful!", "[OGMmedia] Init Successful!",
			"[MAT] Install measured: package=[ com.rentelor.springup ]", "[OGBackdoor] Init Successful!" })
		{
			// Each message is searched for from where the previous one was found, so the test
			// fails unless all of them appear in this order.
			at = log.IndexOf(init, at);
			Assert.True(at >= 0, init);
		}
		Assert.Equal(1, OG.Datastore.db.dbDsVersion);
		Assert.NotNull(Driver.Find("OGCrossSellAdPrefab"));
		Assert.Equal(1, Play.Count("design VirginAppOpen:(UniqueCount) 1"));
		Assert.NotNull(Driver.Find("STutorialPopup"));
		Assert.Null(Driver.Find("SHomePopup"));
		// Time stands still while the tutorial is showing.
		Assert.Equal(0, Time.timeScale);

		// One second of frames lets the remote config, the analytics dimension and the cross-sell
		// image arrive.
		Driver.Wait(1);
		Assert.Contains("OnRemoteConfigRefreshed :: New Version Available", Play.Log());
		Assert.Equal(1, Play.Count("[GameAnalytics] dimension01 v02"));
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "CrossSell", "portrait_unicycle.png")));
	}

	[Fact]
	public void SecondReleaseLaunchReadsTheCachedConfigAndSendsItsAndroidIds()
	{
		if (World.Elsewhere(this, starts: 2)) return;
		Play.Game();
		Driver.Wait(1);
		// The first launch stops here after one second, leaving the downloaded config on disk for
		// the second launch to read.
		if (World.Start == 1) return;

		Assert.Contains("[OGRemote] :: Config file read from disk!", Play.Log());
		Assert.Equal(0, Play.Count("Starting to download config"));
		Assert.Contains("[MAT] Install measured: package=[ com.rentelor.springup ], advertiserId=[ springup-android-advertiser ], conversionKey=[ springup-android-conversion-key ]", Play.Log());
	}

	[Fact]
	public void TutorialPlayRestoresTimeAndGoesHomeWhereTheBannerRefreshes()
	{
		if (World.Elsewhere(this)) return;
		Play.Game();
		Play.Commands("tap btn_play");

		Assert.Equal(1, Time.timeScale);
		Assert.NotNull(Driver.Find("SHomePopup"));
		Assert.Null(Driver.Find("STutorialPopup"));
		Assert.Equal(SGAME_STATE.HOME, SCharacter.instance.m_eState);
		// Counted before the 46-second wait, so exactly one more banner refresh is expected.
		int refreshes = Play.Count("[OGMmedia] RefreshBannerAd() called.");
		Play.Commands("wait 46");
		Assert.Equal(refreshes + 1, Play.Count("[OGMmedia] RefreshBannerAd() called."));
	}

	[Fact]
	public void ClimbScoresEachLandingNumbersTheNextPlatformAndCandyAddsCoins()
	{
		if (World.Elsewhere(this)) return;
		Play.Game();
		StartRun();
		Assert.Contains("[OGMmedia] HideBannerAd() called.", Play.Log());
		Assert.Equal(1, SCharacter.instance.m_currentScore);
		Assert.Equal(SGAME_STATE.IDLE, SCharacter.instance.m_eState);

		WaitForAnEdge();
		// Two taps are followed by one wait. The single Hop that follows takes the score from 1 to
		// 3, so the double tap is expected to count as one landing.
		Play.Commands("tap", "tap", "wait 1.5");
		Hop();
		Assert.Equal(3, SCharacter.instance.m_currentScore);
		Assert.True(Play.Platform("3").m_hasLanded);
		Assert.False(Play.Platform("4").m_hasLanded);
		// By platform 3 some candy has been collected, and the coins label, saved currency and
		// lifetime coins earned must all agree.
		Assert.True(OG.Datastore.db.currency > 0);
		Assert.Equal(OG.Datastore.db.currency.ToString(), Text("Coins"));
		Assert.Equal(OG.Datastore.db.currency, OG.Stats.db.totalCoinsEarned);
	}

	[Fact]
	public void LandingOnPlatformTenUnlocksChar2There()
	{
		if (World.Elsewhere(this)) return;
		Play.Game();
		StartRun();
		// Eight hops from platform 1 reach platform 9, where platform 10 shows UNLOCK. The ninth
		// hop lands on it and unlocks character index 1.
		for (int i = 0; i < 8; i++) Hop();
		Assert.Equal("UNLOCK", Play.Platform("10").m_textmeshLabel.text);
		Assert.False(OG.Datastore.db.gameCharUnlocked[1]);

		Hop();
		Assert.Equal(10, SCharacter.instance.m_currentScore);
		Assert.True(OG.Datastore.db.gameCharUnlocked[1]);
		Assert.Equal(1, OG.Stats.db.totalCharactersRewarded);
		Assert.Equal(1, OG.Stats.db.lastCharacterIndexRewarded);
	}

	[Fact]
	public void TouchingTheMovingObstacleEndsTheRun()
	{
		if (World.Elsewhere(this)) return;
		Play.Game();
		StartRun();
		while (Math.Abs(Driver.Find("Obstacle").transform.localPosition.x) > 0.2f) Driver.Frame();
		// Runs frames until the obstacle is within 0.2 of the centre, then hops straight into it.
		Play.Commands("tap", "wait 1");

		Assert.Equal(SGAME_STATE.DIE, SCharacter.instance.m_eState);
		// The die sprite's name shows the default skin Char1 is in use.
		Assert.Equal("Char1_die", Play.Find<SpriteRenderer>("Character").sprite.name);
		Assert.NotNull(Driver.Find("SResultsPopup"));
	}

	[Fact]
	public void SinkingEndsTheRunWithResultsThenShareAndReplayKeepTheBest()
	{
		if (World.Elsewhere(this)) return;
		Play.Game();
		StartRun();
		Hop();
		// With no taps for 25 seconds, the test expects the character to sink and the results
		// screen to show a score of 2.
		Play.Commands("wait 25");

		Assert.NotNull(Driver.Find("SResultsPopup"));
		Assert.Equal("2", Text("Score"));
		Assert.Equal("UNLOCK AT 10 PTS", Text("UnlockText"));
		Assert.Equal(2, OG.Datastore.db.bestScore);
		Assert.Equal(2, OG.Stats.db.highscore);

		Play.Commands("tap btn_share", "wait 1");
		byte[] png = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "Screenshot.png"));
		// Compares bytes 16 to 23 of the saved screenshot against a fixed sequence.
		Assert.Equal(new byte[] { 0, 0, 2, 208, 0, 0, 5, 0 }, png[16..24]);
		Assert.Contains("Share sheet: \"" + string.Format(OGConstant.OGNativeShareMessage, 2) + "\n" + OGConstant.OGNativeShareUrl + "\"", Play.Log());

		// Replay returns home with the home images at full alpha and one retry counted. Starting
		// again hides those images and marks platform 2 as the best score.
		Play.Commands("tap btn_replay", "wait 1");
		Assert.NotNull(Driver.Find("SHomePopup"));
		Assert.Equal(1, OG.Stats.db.numOfRetries);
		Assert.Equal(SGAME_STATE.HOME, SCharacter.instance.m_eState);
		Assert.All(Play.Find<SHomePopup>("SHomePopup").m_listImages, image => Assert.Equal(1, image.color.a));
		Play.Commands("tap btn_play", "wait 1.5");
		Assert.Equal("BEST SCORE", Play.Platform("2").m_textmeshLabel.text);
		Assert.All(Play.Find<SHomePopup>("SHomePopup").m_listImages, image => Assert.Equal(0, image.color.a));
	}

	[Fact]
	public void ShopBuysWithCoinsRefusesTooFewAndLockedAndSelectsUnlocked()
	{
		if (World.Elsewhere(this)) return;
		// Saved data is seeded before launch with best score 5 and 60 coins. That is enough for
		// the 50-coin MrGahole but short of the 25 points Char3 needs.
		Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Datastores"));
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "Datastores", "GameDb.xml"),
			"<GameDb><dbDsVersion>1</dbDsVersion><bestScore>5</bestScore><currency>60</currency></GameDb>");
		Play.Game();
		Play.Commands("tap btn_shop");
		Assert.Equal("50", Play.Find<ShopButton>("MrGahole").m_textCurrency.text);
		Assert.Equal("25 pts", Play.Find<ShopButton>("Char3").m_textCurrency.text);

		Play.Commands("tap MrGahole");
		// 60 minus 50 leaves 10, and the new total is already written to GameDb.xml.
		Assert.Equal(10, OG.Datastore.db.currency);
		Assert.True(OG.Datastore.db.gameCharUnlocked[6]);
		Assert.Equal("10", Text("Coins"));
		Assert.Contains("<currency>10</currency>", File.ReadAllText(Path.Combine(Application.persistentDataPath, "Datastores", "GameDb.xml")));
		Assert.Contains("[GameAnalytics] resource Source:Character:CharacterBuy:MrGahole 1", Play.Log());
		Assert.Contains("[GameAnalytics] design CharacterShop:BuyCharacter (UniqueCount):MrGahole", Play.Log());
		Assert.Contains("[GameAnalytics] resource Sink:Coin:CoinSpent:MrGahole 50", Play.Log());

		Vector3 coins = Driver.Find("Coins").transform.position;
		// Eagle is tapped through Driver directly so the very next frame can be checked. By then
		// the Coins label has moved and the alert clip is playing; one second later the label is
		// back in place.
		Driver.Tap("Eagle");
		Driver.Frame();
		Assert.NotEqual(coins, Driver.Find("Coins").transform.position);
		Assert.Contains("audio=alert", Driver.PrintScene());
		Assert.False(OG.Datastore.db.gameCharUnlocked[7]);
		Play.Commands("wait 1");
		Assert.Equal(coins, Driver.Find("Coins").transform.position);

		Play.Commands("tap Char3");
		Assert.Contains("Reach 25 points to unlock this character.", Play.Log());

		// Tapping a character already owned selects it, saves index 6 and returns home with its
		// idle sprite.
		Play.Commands("tap MrGahole");
		Assert.NotNull(Driver.Find("SHomePopup"));
		Assert.Equal(6, OG.Datastore.db.currentCharSkin);
		Assert.Equal("MrGahole_idle", Play.Find<SpriteRenderer>("Character").sprite.name);
	}

	[Fact]
	public void HomeAboutShowsTheKnobInADevelopmentBuildAndSoundOffOutlastsARestart()
	{
		if (World.Elsewhere(this, starts: 2)) return;
		// Runs as two launches in a development build; the second launch only checks that
		// music-off survived.
		Play.Game(developmentBuild: true);
		if (World.Start == 2)
		{
			Assert.False(OG.Datastore.db.bgmEnabled);
			Assert.DoesNotContain("audio=bgm playing", Driver.PrintScene());
			return;
		}

		Play.Commands("tap btn_play", "tap btn_about");
		// The knob is expected only while the about popup is open and to be gone once it closes.
		Assert.NotNull(Driver.Find("OGBackdoorKnob"));
		Play.Commands("tap btn_play");
		Assert.Null(Driver.Find("OGBackdoorKnob"));

		Play.Commands("tap btn_rate");
		Assert.Contains("Alert: Love This Game?", Play.Log());

		Assert.Contains("audio=bgm playing", Driver.PrintScene());
		Play.Commands("tap btn_bgm");
		Assert.Contains("audio=bgm stopped", Driver.PrintScene());
		Assert.Equal("sfx_off", Play.Find<Image>("btn_bgm").overrideSprite.name);
		// Sends the app to the background, as the host does when input ends, before the second
		// launch.
		Driver.Pause(true);
	}

	[Fact]
	public void SceneryMovesWithTheFramesAndTheColourChangersFadeOrSnap()
	{
		if (World.Elsewhere(this)) return;
		Play.Game();
		Play.Commands("tap btn_play");
		string before = Driver.PrintScene();
		Play.Commands("wait 1.3");
		string after = Driver.PrintScene();
		// Each named object's line in the printed scene must differ after 1.3 seconds. Line
		// returns null for a name it cannot find, and two nulls compare as unchanged.
		foreach (string name in new[] { "Owl", "Bird", "Telbetor", "Star", "Cloud", "Obstacle" })
			Assert.NotEqual(Line(before, name), Line(after, name));
		Assert.Contains("audio=turn", after);
		Assert.Contains(" fps, lowest: ", after);
		Assert.Equal(62, EventSystem.current.pixelDragThreshold);

		FJGradualColorChanger background = Play.Find<FJGradualColorChanger>("Background");
		// A fade to black over 1 second, given 2 seconds, should bring red to 0 within three
		// decimals. Reset then sets the colour with no frame in between.
		background.ChangeColor(new Color(0, 0, 0, 1), 1);
		Driver.Wait(2);
		Color faded = Play.Find<SpriteRenderer>("Background").color;
		Assert.Equal(0f, faded.r, 3);
		background.Reset(new Color(0, 0, 1, 1));
		Assert.Equal(new Color(0, 0, 1, 1), Play.Find<SpriteRenderer>("Background").color);

		FJGradualColorCameraChanger sky = Play.Find<FJGradualColorCameraChanger>("Main Camera");
		// The camera changer is checked the same way on backgroundColor, fading over 2 seconds and
		// then snapping on Reset.
		sky.ChangeColor(new Color(1, 1, 1, 1), 2);
		Driver.Wait(2);
		Assert.Equal(1f, Play.Find<Camera>("Main Camera").backgroundColor.g, 3);
		sky.Reset(new Color(0, 0, 0, 1));
		Assert.Equal(new Color(0, 0, 0, 1), Play.Find<Camera>("Main Camera").backgroundColor);
	}

	static string Line(string scene, string name)
	{
		// Matches the first line whose trimmed text starts with the name plus a space, so Star
		// does not match the Stars line.
		foreach (string line in scene.Split('\n')) if (line.TrimStart().StartsWith(name + " ")) return line;
		return null;
	}
}
