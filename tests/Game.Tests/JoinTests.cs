using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Joins between the first commit's code and the added code: back over a piece, the title's image button on GameOver,
/// the run's booster bar and HUD counter, an early give-up, the save upload, the stunt popup and the engine's seed.
/// </summary>
public class JoinTests
{
	static GUIScreen_GameOver GiveUp()
	{
		UICamera.Click(GameFixture.RunUntilDead().CloseButton.gameObject);
		var over = GUIScreen.Get<GUIScreen_GameOver>();
		GameFixture.RunUntil(() => over.IsOpen && !GUIScreenManager.IsBlocked);
		// A first run's score is a new best: its submit comes first, then the screen's buttons show.
		Program.Execute("submitButton");
		return over;
	}

	[Fact]
	public void BackClosesTheHelpOverTheTitleThenGoesToTheTitle()
	{
		GameFixture.StartAtTitle();
		Program.Execute("about_Button");
		GUIPiece_Yodo1Help help = GUIPiece.Get<GUIPiece_Yodo1Help>();
		Assert.True(help.IsShowing);

		Program.Execute("back");

		Assert.False(help.IsShowing);
		Assert.IsType<GUIScreen_Title>(GUIScreenManager.CurrentScreen);
		Assert.False(EngineLoop.QuitRequested);
		// No piece takes it now: the title's back asks the SDK's exit dialog, which confirms.
		Program.Execute("back");
		Assert.True(EngineLoop.QuitRequested);
	}

	[Fact]
	public void GameOversGiftBagButtonOpensTheGiftList()
	{
		GameFixture.StartAtTitle();
		GameFixture.StartRunFromMap();
		GiveUp();

		Program.Execute("button_LuxuryGiftBag");

		Assert.True(GUIPiece.Get<GUIPiece_GiftList>().IsShowing);
	}

	[Fact]
	public void TheRunsBoosterBarOffersTheBuyUnpaidAndUsesAnOwnedBooster()
	{
		GameFixture.StartAtTitle();
		GameFixture.StartRunFromMap();
		GameFixture.RunUntilPlaying();
		var bar = GUIPiece.Get<GUIPiece_GameProp>();
		Assert.True(bar.IsShowing);
		// One entry a booster: the second is the super blue boost.
		var element = bar.boosterList.GetElementAt<GUIElement_GameBooster>(1);
		var booster = element.BoosterItem;
		Assert.Equal("Item_Booster_SuperBlueBoost", booster.name);
		Assert.Equal(0, booster.CurrentCount);

		// None left: the buy pauses the run; billing answers unpaid and the run goes on without it.
		UICamera.Click(element.button.gameObject);
		var buy = GUIPiece.Get<GUIPiece_BuyProp>();
		Assert.True(buy.IsShowing);
		Assert.Equal(0f, Time.timeScale);
		UICamera.Click(buy.Buy.gameObject);
		EngineLoop.RunFrames(30);
		Assert.False(buy.IsShowing);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, booster.CurrentCount);

		SaveGameManager.AddRewardItem(booster.name, 1, string.Empty);
		UICamera.Click(element.button.gameObject);
		EngineLoop.RunFrames(2);
		Assert.Equal(0, booster.CurrentCount);
		Assert.Equal(FlamePowerup.Level.SuperBlue, Player.Instance.IgnitionLevel);
	}

	[Fact]
	public void TheHudCountsStayRightAcrossPauseResumeAndATokenRevive()
	{
		GameFixture.StartAtTitle();
		SaveGameManager.AddCoinsToCurrentDevice(300);
		SaveGameManager.AddTokensToCurrentDevice(13);
		GameFixture.StartRunFromMap();
		GameFixture.RunUntilPlaying();
		GameFixture.RunUntil(() => Mission.Instance.PendingCoinCount > 0);
		var counter = GUIPiece.Get<GUIPiece_GameCoinCount>();
		Func<string> coins = () => (SaveGameManager.Coins + Mission.Instance.PendingCoinCount).ToString("N0");
		Func<string> tokens = () => (SaveGameManager.Tokens + Mission.Instance.PendingTokenCount).ToString("N0");

		Program.Execute("back");
		var pause = GUIScreen.Get<GUIScreen_GamePause>();
		Assert.True(pause.IsOpen);
		UICamera.Click(pause.resumeButton.gameObject);
		Assert.True(counter.IsShowing);
		Assert.Equal(coins(), counter.coinCountText.text);

		UICamera.Click(GameFixture.RunUntilDead().tokenBooster.button.gameObject);
		Assert.Equal(3, SaveGameManager.Tokens);
		Assert.Equal(tokens(), counter.tokenCountText.text);
		Assert.Equal(coins(), counter.coinCountText.text);
	}

	[Fact]
	public void GivingUpAsTheDeadScreenOpensShowsGameOver()
	{
		GameFixture.StartAtTitle();
		GameFixture.StartRunFromMap();
		GUIScreen_GameDead dead = GameFixture.RunUntilDead(false);
		Assert.True(GUIScreenManager.IsBlocked);

		UICamera.Click(dead.CloseButton.gameObject);

		GameFixture.RunUntil(() => GUIScreen.Get<GUIScreen_GameOver>().IsOpen, 120);
	}

	[Fact]
	public void AStartAndARunPutTheSaveOnTheServer()
	{
		GameFixture.AgainstServer(server =>
		{
			GameFixture.StartAtTitle();
			OnlineTests.Wait(() => OnlineManager.Instance.IsLoggedIn);
			GameFixture.StartRunFromMap();
			UICamera.Click(GiveUp().nextButton.gameObject);
			var rank = GUIScreen.Get<GUIScreen_Rank>();
			GameFixture.RunUntil(() => rank.IsOpen && rank.homeButtonTransition.IsShown && !GUIScreenManager.IsBlocked);
			UICamera.Click(rank.homeButton.gameObject);
			GameFixture.RunUntil(() => GUIScreen.Get<GUIScreen_Title>().IsOpen);

			OnlineTests.Wait(() => OnlineManager.Instance.FindTask<OnlineTask_UploadSaveGame>(t => true) == null);
			string token = PlayerPrefs.GetString("OnlineSaveGameToken", string.Empty);
			Assert.NotNull(server.GetSaveGame(token));
			Assert.Equal(SaveGameManager.CurrentSaveGame.CompressedBytes, server.GetSaveGame(token));
		});
	}

	[Fact]
	public void TwoFreshInstallsMakeDifferentTransactionIds()
	{
		GameFixture.Start(engineSeed: true);
		string first = SaveGameManager.GenerateUniqueTransactionId(string.Empty);
		GameFixture.Start(engineSeed: true);
		string second = SaveGameManager.GenerateUniqueTransactionId(string.Empty);

		Assert.NotEqual(first, second);
	}
}
