/*
 * Tests of the game's SDK layer, each run against a freshly started scene. Start stores the given
 * key=value online parameters through the fixture, then starts the game. Each test steps the
 * engine loop a few frames at a time and checks coins, tokens, which GUI pieces show, and the
 * analytics events logged. Dispose resets the online-config path variable so no test's settings
 * reach the next one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SdkTests : IDisposable
{
	/// <summary>A fresh start with the given online parameters (key=value lines) in the SDK's settings file.</summary>
	static Dictionary<Type, Component> Start(params string[] onlineParameters)
	{
		// The parameters are stored before the start so that the SDK started here reads them, as
		// the switch tests below rely on.
		GameFixture.OnlineParameters(onlineParameters);
		return GameFixture.Start();
	}

	public void Dispose()
	{
		// xUnit makes a new instance of this class for each test and disposes it afterwards, so
		// this runs after every test.
		Environment.SetEnvironmentVariable(Yodo1U3dUtils.OnlineConfigPathVariable, null);
	}

	/// <summary>
	/// The manager's static instance is re-read on every use, so after a second Start within one
	/// test this is the new manager.
	/// </summary>
	static Yodo1SDKManager Sdk { get { return Yodo1SDKManager.instance; } }

	[Fact]
	public void TheStartWakesTheSdkManagerFirstAndStartsTheSdk()
	{
		// This check runs before any start: the SDK manager must come first in the scene's type
		// order.
		Assert.Equal(typeof(Yodo1SDKManager), Scene.SceneTypes()[0]);
		Dictionary<Type, Component> scene = Start();
		Assert.Same(scene[typeof(Yodo1SDKManager)], Sdk);
		Assert.NotNull(Yodo1U3dSDK.InitConfig);
		Assert.Equal(Yodo1U3dConstants.GameType.OFFLINE, Yodo1U3dSDK.InitConfig.GameType);
	}

	[Fact]
	public void AFreeCoinVideoPaysOnceThenWaitsForTheCoolDownAndStopsAtTheDailyLimit()
	{
		// With a limit of 2 and an interval of 5, the first click pays, the second is refused
		// during the cool-down, the third pays once it ends, and the fourth is refused by the
		// daily limit.
		Start("VideoAdvertRewardCount=2", "VideoAdvertRewardIntervalTime=5");
		GUIPiece_TopVideo topVideo = GUIPiece.Get<GUIPiece_TopVideo>();
		int reward = Sdk.AdRewardCount();
		Assert.True(reward > 0);
		int coins = SaveGameManager.Coins;

		topVideo.OnAdverButtonClicked(null);
		// The reward is checked after a few frames, not at once, so it is paid on a later frame.
		EngineLoop.RunFrames(3);
		Assert.Equal(coins + reward, SaveGameManager.Coins);
		Assert.True(GUIPiece.Get<GUIPiece_VideoReward>().IsShowing);
		Assert.Contains("customEvent VIDEO_WATCH_FINISHED {default=1}", Yodo1U3dAnalytics.LoggedEvents);

		// Cool-down running: refused.
		topVideo.OnAdverButtonClicked(null);
		EngineLoop.RunFrames(3);
		Assert.Equal(coins + reward, SaveGameManager.Coins);
		Assert.True(GUIPiece.Get<GUIPiece_Reward>().IsShowing);

		// The engine runs until the cool-down counter reaches zero or below, within a bound of
		// 600.
		GameFixture.RunUntil(() => Sdk.videoTimeInterval <= 0, 600);
		topVideo.OnAdverButtonClicked(null);
		EngineLoop.RunFrames(3);
		Assert.Equal(coins + 2 * reward, SaveGameManager.Coins);

		// Two views a day.
		GameFixture.RunUntil(() => Sdk.videoTimeInterval <= 0, 600);
		topVideo.OnAdverButtonClicked(null);
		EngineLoop.RunFrames(3);
		Assert.Equal(coins + 2 * reward, SaveGameManager.Coins);
	}

	[Fact]
	public void AnInterstitialShowsAndAFreeCoinOneOnlyWhenAnInterstitialSwitchIsOn()
	{
		Start();
		int coins = SaveGameManager.Coins;
		// With the default settings the free-coin interstitial pays nothing; the same call pays
		// once EndAdvertSwitch is on.
		Yodo1SDKManager.showInterstitialAd(Yodo1SDKManager.VideoStatus.FREETOKEN);
		EngineLoop.RunFrames(3);
		Assert.Equal(coins, SaveGameManager.Coins);

		// The restart within the test turns the switch on; coins are read again from the restarted
		// game.
		Start("EndAdvertSwitch=on");
		coins = SaveGameManager.Coins;
		Yodo1SDKManager.showInterstitialAd(Yodo1SDKManager.VideoStatus.FREETOKEN);
		EngineLoop.RunFrames(3);
		Assert.Equal(coins + Sdk.AdRewardCount(), SaveGameManager.Coins);
		Assert.True(GUIPiece.Get<GUIPiece_VideoReward>().IsShowing);
	}

	[Fact]
	public void AdManagerPicksANetworkForAZoneAndHandsItsRewardsOnOnce()
	{
		GameFixture.StartAtTitle();
		AdManager_Test network = new GameObject("AdManager_Test").AddComponent<AdManager_Test>();
		// Excluding "menu" makes this network refuse that zone, while "hub" is still served.
		network.excludedZoneIds.Add("menu");
		network.testRewards = new[] { new AdManager_Test.TestReward { id = "coins", amount = 300 } };

		Assert.False(AdManager.CanShowAd("menu", AdType.Offer));
		Assert.True(AdManager.CanShowAd("hub", AdType.Offer));
		bool? shown = null;
		AdManager.ShowAd("hub", AdType.Offer, s => shown = s);
		Assert.True(AdManager.IsShowingAd);
		// The result arrives through the callback on a later frame, so the loop runs until it is
		// set.
		GameFixture.RunUntil(() => shown != null, 1000);
		Assert.True(shown.Value);
		Assert.False(AdManager.IsShowingAd);

		GameFixture.RunUntil(AdManager.HasPendingRewards, 100);
		// The single 300-coin reward is handed out here; the next two checks prove a second read
		// gets nothing.
		Reward reward = Assert.Single(AdManager.GetRewards());
		Assert.Equal(300, Assert.IsType<Reward_Coins>(reward).coins);
		Assert.False(AdManager.HasPendingRewards());
		Assert.Empty(AdManager.GetRewards());

		// Rewards that arrive later are given on the gift screen that the shop opens for them.
		AdManager.ShowAd("hub", AdType.Offer, null);
		GameFixture.RunUntil(AdManager.HasPendingRewards, 1000);
		int coins = SaveGameManager.Coins;
		Program.Execute("shop_Button");
		GUIPiece_Gift gift = GUIPiece.Get<GUIPiece_Gift>();
		GameFixture.RunUntil(() => GUIScreen.Get<GUIScreen_HubGift>().IsOpen && gift.giftButton.gameObject.activeInHierarchy, 600);
		UICamera.Click(gift.giftButton.gameObject);
		GameFixture.RunUntil(() => SaveGameManager.Coins > coins, 600);
		Assert.Equal(coins + 300, SaveGameManager.Coins);
		GameFixture.RunUntil(() => gift.continueButton.gameObject.activeInHierarchy, 600);
		UICamera.Click(gift.continueButton.gameObject);
		GameFixture.RunUntil(() => GUIScreenManager.CurrentScreen == GUIScreen.Get<GUIScreen_HubShop>(), 600);
	}

	[Fact]
	public void AnalyticsReachTheScenesBackendAndTheSdk()
	{
		Start();
		Assert.IsType<AnalyticsManager_Unity>(AnalyticsManager.Instance);
		// The Unity backend sends numbers unbucketed.
		Assert.Equal("37", AnalyticsManager.GetBucketValue(37f, 10));

		Yodo1DataAnalytics.TalkingDataOnBegin("mission_1");
		Yodo1SDKManager.EventWithSwitchScreenAndType("VIDEO", Yodo1SDKManager.EventKind.CLICK, "GUIScreen_HubShop");
		Assert.Contains("missionBegin mission_1", Yodo1U3dAnalytics.LoggedEvents);
		Assert.Contains("customEvent VIDEO_CLICKIN_GUIScreen_HubShop {default=1}", Yodo1U3dAnalytics.LoggedEvents);
	}

	[Fact]
	public void OnlineSwitchesComeFromSettingsAndAbsentKeysGiveTheDefaults()
	{
		// "bad" cannot be read as a number, so the interval falls back to 10; the keys that are
		// absent give the defaults checked below.
		Start("BannerAdvertSwitch=on", "VideoAdvertRewardAmount=250", "OnlineMode=on", "PEIAdvertIntervalTime=bad");
		Assert.True(Sdk.IsOpenBannerAdvert);
		Assert.Equal(250, Sdk.VideoAdvertRewardAmount);
		Assert.True(Yodo1SDKManager.IsOnlineMode());
		Assert.Equal(10f, Sdk.PEIAdvertIntervalTime);
		Assert.False(Sdk.IsOpenPauseAdvert);
		Assert.True(Sdk.IsOpenFifaMapDefault);
		Assert.Equal(10, Sdk.VideoAdvertRewardCount);
	}

	[Fact]
	public void ANotificationIsScheduledAndCleared()
	{
		Start();
		Assert.IsType<NotificationManager_Android>(NotificationManager.Instance);
		NotificationManager.ScheduleLocalNotification("daily_gift", 3600, "Gift", "Come back", null, new Hashtable());
		NotificationManager.ScheduleLocalNotification("energy", 600, "Energy", "Full", null, new Hashtable());
		// Each notification is kept under its own id, so there are two entries.
		Assert.Equal(2, EtceteraAndroid.ScheduledNotifications.Count);

		NotificationManager.ClearLocalNotification("daily_gift");
		// Clearing by id removes only "daily_gift"; the energy one is left.
		EtceteraAndroid.Notification left = Assert.Single(EtceteraAndroid.ScheduledNotifications);
		Assert.Equal("Energy", left.title);
		NotificationManager.ClearAllLocalNotifications();
		Assert.Empty(EtceteraAndroid.ScheduledNotifications);
	}

	[Fact]
	public void AFailedLoginLeavesTheLoginPieceOpenAndUsable()
	{
		Start();
		GUIPiece_wechatLogin login = GUIPiece.Get<GUIPiece_wechatLogin>();
		login.Show();
		EngineLoop.RunFrames(10);

		UICamera.Click(login.wechatButton.gameObject);
		// 70 frames give the login attempt time to fail while the piece stays open.
		EngineLoop.RunFrames(70);
		Assert.True(login.IsShowing);
		Assert.False(Sdk.isQQorWechatLogin());

		UICamera.Click(login.guestButton.gameObject);
		EngineLoop.RunFrames(70);
		Assert.True(login.IsShowing);
		// The guest choice is still stored in PlayerPrefs even though the piece stays open and no
		// QQ or WeChat login is recorded.
		Assert.Equal(1, PlayerPrefs.GetInt("guestLogin"));
		Assert.False(Sdk.isQQorWechatLogin());
	}

	[Fact]
	public void ARedeemCodeIsUsedOnce()
	{
		// The reward list "coin_500,token_5" gives 500 coins and 5 tokens, and setting it used
		// hides the redeem offer.
		Start("Redeem_Version_Yodo1=v2", "Redeem_Reward_Yodo1=coin_500,token_5");
		int coins = SaveGameManager.Coins;
		int tokens = SaveGameManager.Tokens;
		Assert.True(Yodo1SDKManager.IfShowRedeem());
		Yodo1SDKManager.AddRedeemReward();
		Yodo1SDKManager.SetRedeemUsed();
		Assert.False(Yodo1SDKManager.IfShowRedeem());
		Assert.Equal(coins + 500, SaveGameManager.Coins);
		Assert.Equal(tokens + 5, SaveGameManager.Tokens);

		int answers = 0;
		// The callback counts answers; after 3 frames exactly one has come.
		Sdk.VerifyActivationCode("ABCD", data => answers++);
		EngineLoop.RunFrames(3);
		Assert.Equal(1, answers);
	}
}
