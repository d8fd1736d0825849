/*
 * Checks game rules through the host's test driver. The first test calls OGUtil's number helpers
 * directly; each later test first hands itself to World.Elsewhere, which runs it again in a fresh
 * world and returns true, so only that inner run goes on. The inner run loads a sample or the game
 * scene, drives it by commands, and asserts on the recorded analytics events, transforms, sprites
 * and platform positions.
 */
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests
{
	[Fact]
	public void OrdinalsAndRoundingUpToBuckets()
	{
		// 11, 12 and 13 take "th" even when the number is larger, as in 111, while 21, 22 and 101
		// follow the last digit.
		Assert.Equal(new[] { "1st", "2nd", "3rd", "4th", "11th", "12th", "13th", "21st", "22nd", "101st", "111th" },
			new[] { 1, 2, 3, 4, 11, 12, 13, 21, 22, 101, 111 }.Select(OGUtil.Ordinal).ToArray());
		// Each case expects the smallest bucket at or above the value: 37 gives 40, 60 gives 75,
		// and an exact 30 stays 30.
		Assert.Equal(40, OGUtil.RoundUpToNearestNumber(37, new[] { 5, 10, 20, 30, 40, 50 }));
		Assert.Equal(75, OGUtil.RoundUpToNearestNumber(60, new[] { 0, 10, 25, 50, 75, 100 }));
		Assert.Equal(30, OGUtil.RoundUpToNearestNumber(30, new[] { 5, 10, 20, 30, 40 }));
		// A value past every bucket, here 400, expects the last bucket, 180.
		Assert.Equal(180, OGUtil.RoundUpToNearestNumber(400, new[] { 0, 1, 3, 90, 180 }));
		Assert.Equal("007", OGUtil.PadZero(7, 3));
	}

	[Fact]
	public void UniqueEventKeysAreWholeEntriesAndScoresPastTheLastTargetGetTheLastLevel()
	{
		if (World.Elsewhere(this)) return;
		Play.Sample("OGAnalyticsSampleScript");
		Play.Commands("call OGAnalyticsSampleScript.OGRoot__Awake");
		OGAnalytics analytics = OGAnalytics.Instance;
		// The first argument is the once-only key. The second key is a prefix of the first but
		// still sends its own event, and the third call repeats the first key and sends nothing.
		analytics.DesignEventOnlyOnce("OGCrossSell.InstalledApp.eskimo", "OGCrossSell", "InstalledApp", "eskimo", 1);
		analytics.DesignEventOnlyOnce("OGCrossSell.InstalledApp", "OGCrossSell", "Popup", "InstalledApp", 1);
		analytics.DesignEventOnlyOnce("OGCrossSell.InstalledApp.eskimo", "OGCrossSell", "InstalledApp", "eskimo", 1);
		Assert.Equal(1, GameAnalytics.Events.Count(e => e.StartsWith("design OGCrossSell:InstalledApp (UniqueCount):eskimo")));
		Assert.Equal(1, GameAnalytics.Events.Count(e => e.StartsWith("design OGCrossSell:Popup (UniqueCount):InstalledApp")));

		// The first score, 400, expects Level10 (Stair250) to start and complete; the second, 500,
		// expects Level11 (Stair300) to start and fail.
		analytics.EndlessProgressEvent(400, 250, OGConstant.OGAnalyticsLevelUnit, OGConstant.OGAnalyticsEndlessLevelIntervals);
		analytics.EndlessProgressEvent(500, 400, OGConstant.OGAnalyticsLevelUnit, OGConstant.OGAnalyticsEndlessLevelIntervals);
		Assert.Equal(new[] {
			"progression Start:Endless:Level10 (Stair250) 400", "progression Complete:Endless:Level10 (Stair250) 400",
			"progression Start:Endless:Level11 (Stair300) 500", "progression Fail:Endless:Level11 (Stair300) 500" },
			GameAnalytics.Events.Where(e => e.Contains("Stair")).ToArray());
	}

	[Fact]
	public void CrossSellAdImageGrowsToItsFinalScale()
	{
		if (World.Elsewhere(this)) return;
		Play.Sample("OGCrossSellSample");
		Play.Commands("call OGCrossSellSample.InitCrossSellButtonClicked");
		Play.Find<OGCrossSellPrefabController>("OGCrossSellAdPrefab").ShowAd();
		Driver.Wait(1);
		Assert.Equal(new Vector3(0.9f, 0.9f, 1), Driver.Find("adImage").transform.localScale);
	}

	[Fact]
	public void ShopButtonShowsOnlyTheStateAskedFor()
	{
		if (World.Elsewhere(this)) return;
		Play.Game();
		Play.Commands("tap btn_play", "tap btn_shop");
		ShopButton button = Play.Find<ShopButton>("Char2");
		// Each tuple holds the state, its sprite name, and whether the car, the price text and the
		// candy are shown.
		var looks = new[] { (0, "shop_unlocked", true, false, false), (1, "shop_score", false, true, false), (2, "shop_coins", false, true, true) };
		foreach (var (state, sprite, car, price, candy) in looks)
		{
			button.UpdateButton(state);
			Assert.Equal(sprite, button.GetComponent<Image>().sprite.name);
			Assert.Equal((car, price, candy), (button.m_objectCar.activeSelf, button.m_textCurrency.gameObject.activeSelf, button.m_objectCandy.activeSelf));
		}
		// Read after the last state, 2, so this is the coins price text.
		Assert.Equal("$100", button.m_textCurrency.text);
	}

	[Fact]
	public void LongJumpGapIsCappedAtHighPlatformNumbers()
	{
		if (World.Elsewhere(this)) return;
		Play.Game();
		Play.Commands("tap btn_play");
		// Spawns platforms 2 through 99, one per call.
		for (int platform = 2; platform <= 99; platform++) BLevelManager.instance.SpawnNext();
		Driver.Wait(0.6f);
		float before = Play.Platform("99").transform.localPosition.y;
		BLevelManager.instance.SpawnNext();
		Driver.Wait(0.6f);
		// Platform 100 must sit 8 units above platform 99, to three decimal places.
		Assert.Equal(8f, Play.Platform("100").transform.localPosition.y - before, 3);
	}
}
