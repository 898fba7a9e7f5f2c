/*
 * Plays whole runs through GameFixture, which starts the game at the title and advances it with
 * EngineLoop frames. The tests check the shared singletons Mission.Instance, Player.Instance and
 * Threat.Instance against the balances and counts in SaveGameManager. Every test begins with
 * GameFixture.StartAtTitle, then seeds the save or changes a mission before
 * GameFixture.StartRunFromMap. Most runs end with GameFixture.RunUntilDead, which returns the dead
 * screen so the test can click a revive or close button on it. AssertRevived holds the checks that
 * the three revive tests share, and restarts from GameFixture.DataPath check what the save kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The run: the map starts a main mission, GameLoad offers boosters, the player runs until the threat catches them,
/// the dead screen offers revives, then GameOver and Rank, restart or home.
/// </summary>
public class RunTests
{
	// Back on the slope, the threat put back behind, the run going on.
	static void AssertRevived()
	{
		// Two frames let a revive settle first; the checks then require the dead-player body to be
		// gone from Player.Instance and the threat to be at least 20 units behind on x.
		EngineLoop.RunFrames(2);
		Assert.False(GUIScreen.Get<GUIScreen_GameDead>().IsOpen);
		Assert.True(Mission.Instance.IsRunning);
		Assert.NotEqual(Location.Instance.GetDeadPlayerPrefab().name, Player.Instance.name);
		Assert.True(Player.Instance.transform.position.x - Threat.Instance.transform.position.x >= 20f);
		// Distance is sampled and must grow over 60 more frames, which proves the run moves on and
		// does not just sit with the dead screen closed.
		int distance = Mission.Instance.CurrentDistance;
		EngineLoop.RunFrames(60);
		Assert.True(Mission.Instance.CurrentDistance > distance);
		Assert.False(GUIScreen.Get<GUIScreen_GameDead>().IsOpen);
	}

	/// <summary>
	/// Three boosters are granted but only two are offered, PocketRocket first and SuperBlueBoost
	/// second, so CoinMagnet never appears on the load screen; choosing a booster uses up its
	/// single count.
	/// </summary>
	[Fact]
	public void TheMapStartsAMainMissionAndTheLoadScreenOffersTheOwnedBoosters()
	{
		GameFixture.StartAtTitle();
		SaveGameManager.AddRewardItem("Item_Booster_SuperBlueBoost", 1, string.Empty);
		SaveGameManager.AddRewardItem("Item_Booster_CoinMagnet", 1, string.Empty);
		SaveGameManager.AddRewardItem("Item_Booster_PocketRocket", 1, string.Empty);
		// Writes the grants to the save file that the second start, from GameFixture.DataPath,
		// loads again.
		SaveGameManager.Save();

		GameFixture.StartRunFromMap();

		Assert.True(Mission.Instance.IsRunning);
		GUIElementList offered = GUIScreen.Get<GUIScreen_GameLoad>().boosterList;
		Assert.Equal(2, offered.ElementCount);
		Assert.Equal("Item_Booster_PocketRocket", offered.GetElementAt<GUIElement_GameBooster>(0).BoosterItem.name);
		var element = offered.GetElementAt<GUIElement_GameBooster>(1);
		Assert.Equal("Item_Booster_SuperBlueBoost", element.BoosterItem.name);
		// Clicking SuperBlueBoost must set the player's ignition to SuperBlue and bring the
		// booster's count from 1 to 0.
		UICamera.Click(element.button.gameObject);
		GameFixture.RunUntilPlaying();
		EngineLoop.RunFrames(2);
		Assert.Equal(FlamePowerup.Level.SuperBlue, Player.Instance.IgnitionLevel);
		Assert.Equal(0, ((Item_Booster)ItemManager.Instance.GetItem("Item_Booster_SuperBlueBoost")).CurrentCount);

		// The next start: the mount booster is left, and its ride starts the run.
		GameFixture.StartAtTitle(GameFixture.DataPath);
		GameFixture.StartRunFromMap();
		element = GUIScreen.Get<GUIScreen_GameLoad>().boosterList.GetElementAt<GUIElement_GameBooster>(0);
		Assert.Equal("Item_Booster_PocketRocket", element.BoosterItem.name);
		Player mounted = null;
		// The second argument of Mounted is the new player, so capturing it lets the test wait for
		// the ride and then compare it with Player.Instance.
		Player.Mounted += (from, to, source, wasDamageDone) => mounted = to;
		UICamera.Click(element.button.gameObject);
		GameFixture.RunUntilPlaying();
		// The Player converts to bool through Unity's object test, so the wait ends once a live
		// mount has been captured, with 60 as the limit.
		GameFixture.RunUntil(() => mounted, 60);
		Assert.Same(mounted, Player.Instance);
		Assert.Equal(0, ((Item_Booster)ItemManager.Instance.GetItem("Item_Booster_PocketRocket")).CurrentCount);
	}

	/// <summary>
	/// The HUD must show the mission's pending coins, tokens and distance while the saved balances
	/// stay at 0, and giving up must move them into the save.
	/// </summary>
	[Fact]
	public void TheRunCountsCoinsTokensAndDistanceOnTheHudAndCommitsThemAtTheEnd()
	{
		GameFixture.StartAtTitle();
		GameFixture.StartRunFromMap();
		GameFixture.RunUntilPlaying();
		// Both conditions are needed so that the token counter and the distance text hold non-zero
		// values worth comparing; the limit is 4000.
		GameFixture.RunUntil(() => SaveGameManager.CurrentMissionTotalTokens > 0 && Mission.Instance.CurrentDistance > 100, 4000);
		// The HUD reads the distance before the mission moves it on in a frame (and a mount moves after the mission):
		// frames with time stopped show the last.
		Time.timeScale = 0.0f;
		EngineLoop.RunFrames(2);
		// Time is restored so that the rest of the run can reach the threat and end.
		Time.timeScale = 1.0f;

		Mission mission = Mission.Instance;
		// "N0" adds group separators, so 1234 reads "1,234" in an English culture; both sides use
		// the same format.
		Assert.Equal(mission.CurrentDistance.ToString("N0"), GUIPiece.Get<GUIPiece_GameDistance>().distanceText.text);
		// During the run coins are only pending on the mission, and the saved balances are still
		// 0.
		Assert.True(mission.PendingCoinCount > 0);
		Assert.Equal(0, SaveGameManager.Coins);
		Assert.Equal(0, SaveGameManager.Tokens);
		var counter = GUIPiece.Get<GUIPiece_GameCoinCount>();
		Assert.Equal(mission.PendingCoinCount.ToString("N0"), counter.coinCountText.text);
		Assert.Equal(mission.PendingTokenCount.ToString("N0"), counter.tokenCountText.text);

		// The close button on the dead screen gives the run up and leads to GameOver.
		UICamera.Click(GameFixture.RunUntilDead().CloseButton.gameObject);
		var over = GUIScreen.Get<GUIScreen_GameOver>();
		// The wait also needs the screen manager to be unblocked, so GameOver's open transition
		// has finished before its labels are read.
		GameFixture.RunUntil(() => over.IsOpen && !GUIScreenManager.IsBlocked);
		Assert.Contains("Better than [ff5353]", over.new_BestHighScoreLabel.text);
		Assert.EndsWith("%[-] of players", over.new_BestHighScoreLabel.text);
		// Coins need only reach the run's total, while tokens must equal it exactly; after the
		// commit nothing is left pending on the mission.
		Assert.True(SaveGameManager.Coins >= SaveGameManager.CurrentMissionTotalCoins && SaveGameManager.Coins > 0);
		Assert.Equal(SaveGameManager.CurrentMissionTotalTokens, SaveGameManager.Tokens);
		Assert.Equal(0, mission.PendingCoinCount);
	}

	/// <summary>
	/// The threat runs until it reaches the player, and the player is then swapped for the
	/// location's dead-player body.
	/// </summary>
	[Fact]
	public void ThePlayerDiesWhenTheThreatReachesIt()
	{
		GameFixture.StartAtTitle();
		// The location's body for the caught player is an asset: no player runs at the title.
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<Player>());
		GameFixture.StartRunFromMap();
		GameFixture.RunUntilPlaying();
		// At the start of play the player is outside the threat, so the catch comes from the
		// threat advancing.
		Assert.False(Threat.Instance.Contains(Player.Instance.transform.position));

		GameFixture.RunUntilDead();

		// At the catch the threat is at most 1 unit behind the player on x.
		Assert.True(Threat.Instance.transform.position.x >= Player.Instance.transform.position.x - 1f);
		Assert.Equal(Location.Instance.GetDeadPlayerPrefab().name, Player.Instance.name);
		// The body cannot be caught again and is the only Player in the scene; the mission keeps
		// running while the dead screen is shown.
		Assert.False(Player.Instance.CanDieByAvalanche());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<Player>());
		Assert.True(Mission.Instance.IsRunning);
	}

	/// <summary>
	/// With no setup the dead screen's buy button revives for free, and that free revive is counted
	/// in the save.
	/// </summary>
	[Fact]
	public void TheDeadScreenRevivesForFreeOnce()
	{
		GameFixture.StartAtTitle();
		GameFixture.StartRunFromMap();
		GUIScreen_GameDead dead = GameFixture.RunUntilDead();

		UICamera.Click(dead.buyButton.gameObject);

		// FreeResurge counts the free revive: after the click it is 1.
		Assert.Equal(1, SaveGameManager.FreeResurge);
		AssertRevived();
		// One revive a run: the next catch ends the run.
		GameFixture.RunUntil(() => GUIScreen.Get<GUIScreen_GameOver>().IsOpen, 5000);
	}

	/// <summary>
	/// A free revive is marked as already used, so the same buy button charges the relive product's
	/// token cost instead.
	/// </summary>
	[Fact]
	public void TheDeadScreenRevivesForTokensSpentThroughTheLedger()
	{
		GameFixture.StartAtTitle();
		SaveGameManager.FreeResurge = 1;
		SaveGameManager.AddTokensToCurrentDevice(100);
		// The cost comes from the item's data; with a cost of 40, the 100 tokens drop to 60.
		int cost = ItemManager.Instance.GetItem("Item_Product_Func_relive_2").TokenCost;
		GameFixture.StartRunFromMap();
		GUIScreen_GameDead dead = GameFixture.RunUntilDead();

		UICamera.Click(dead.buyButton.gameObject);

		Assert.Equal(100 - cost, SaveGameManager.Tokens);
		Assert.Equal(1, SaveGameManager.ReliveTokenCount);
		AssertRevived();
	}

	/// <summary>
	/// The video button revives once the ad flow closes the dead screen, which has a limit of 300
	/// to happen.
	/// </summary>
	[Fact]
	public void TheDeadScreenRevivesAfterAVideo()
	{
		GameFixture.StartAtTitle();
		GameFixture.StartRunFromMap();
		GUIScreen_GameDead dead = GameFixture.RunUntilDead();

		UICamera.Click(dead.adBooster.button.gameObject);
		GameFixture.RunUntil(() => !dead.IsOpen, 300);

		// The mission records that its video revive has been used.
		Assert.True(Mission.Instance.HasUsedAdvertRevice);
		AssertRevived();
	}

	/// <summary>
	/// With the free revive used, no tokens and LimitScore set to 0, the buy click revives no one
	/// in 30 frames: no IAP relive is counted, no SuperBlueBoost is granted, and the player is
	/// still the dead body.
	/// </summary>
	[Fact]
	public void APaidReliveStaysUnpaid()
	{
		GameFixture.StartAtTitle();
		SaveGameManager.FreeResurge = 1;
		GameFixture.StartRunFromMap();
		GUIScreen_GameDead dead = GameFixture.RunUntilDead();
		// LimitScore is set on the open dead screen after the catch.
		dead.LimitScore = 0;

		UICamera.Click(dead.buyButton.gameObject);
		EngineLoop.RunFrames(30);

		Assert.Equal(0, SaveGameManager.ReliveIAPCount);
		Assert.Equal(0, ((Item_Booster)ItemManager.Instance.GetItem("Item_Booster_SuperBlueBoost")).CurrentCount);
		Assert.True(dead.IsOpen);
		Assert.Equal(Location.Instance.GetDeadPlayerPrefab().name, Player.Instance.name);
	}

	/// <summary>
	/// Giving up leads to GameOver with the score and rewards, then submit and next lead to Rank,
	/// and home tears the run down back to the title.
	/// </summary>
	[Fact]
	public void GivingUpShowsGameOverThenRankAndHomeReturnsToTheTitle()
	{
		GameFixture.StartAtTitle();
		GameFixture.StartRunFromMap();
		UICamera.Click(GameFixture.RunUntilDead().CloseButton.gameObject);
		var over = GUIScreen.Get<GUIScreen_GameOver>();
		GameFixture.RunUntil(() => over.IsOpen && !GUIScreenManager.IsBlocked);

		int score = Mission.Instance.Score;
		Assert.True(score > 0);
		Assert.Equal(score.ToString("N0"), over.scoreLabel.text);
		Assert.Contains(score.ToString("N0"), over.new_BestHighScoreLabel.text);
		// The reward label uses plain ToString, while the score label uses "N0".
		Assert.Equal(SaveGameManager.CurrentMissionTotalCoins.ToString(), over.new_RewardCoin.text);

		// Submit records the score at once as entry 0 of this mission's leaderboard.
		UICamera.Click(over.submitButton.gameObject);
		Assert.Equal(score, SaveGameManager.GetLeaderboard(Mission.Instance.MissionId).GetEntry(0).Score);
		EngineLoop.RunFrames(30);
		UICamera.Click(over.nextButton.gameObject);
		var rank = GUIScreen.Get<GUIScreen_Rank>();
		GameFixture.RunUntil(() => rank.IsOpen && rank.homeButtonTransition.IsShown && !GUIScreenManager.IsBlocked);
		Assert.Equal("1", rank.rankNumberLabel.text);
		// Rank shows one star element for each star that the current rank needs, and the rank
		// number is 1 on a fresh save.
		Assert.Equal(RankManager.Instance.CurrentRankDescriptor.starsToComplete, rank.currentStarsList.ElementCount);
		Assert.True(rank.objectivesWindowTransition.IsShowing);

		UICamera.Click(rank.homeButton.gameObject);
		GameFixture.RunUntil(() => GUIScreen.Get<GUIScreen_Title>().IsOpen);
		Assert.False(Mission.Instance.IsRunningOrStopped);
		// Assert.False on a Unity object passes when Player.Instance is null or destroyed.
		Assert.False(Player.Instance);
	}

	/// <summary>
	/// Escape and Mission.Pause both open the pause screen; resume, restart and home then act from
	/// it, and restart and home each need the Tip piece's confirm.
	/// </summary>
	[Fact]
	public void PauseResumesRestartsAndGoesHome()
	{
		GameFixture.StartAtTitle();
		GameFixture.StartRunFromMap();
		GameFixture.RunUntilPlaying();
		var pause = GUIScreen.Get<GUIScreen_GamePause>();

		Input.SimulateKeyDown(KeyCode.Escape);
		GameFixture.RunUntil(() => pause.IsOpen && !GUIScreenManager.IsBlocked);
		int distance = Mission.Instance.CurrentDistance;
		EngineLoop.RunFrames(60);
		// While the game is paused the distance does not change over 60 frames.
		Assert.Equal(distance, Mission.Instance.CurrentDistance);
		UICamera.Click(pause.resumeButton.gameObject);
		GameFixture.RunUntil(() => GUIScreen.Get<GUIScreen_Game>().IsOpen && !GUIScreenManager.IsBlocked);
		EngineLoop.RunFrames(60);
		Assert.True(Mission.Instance.CurrentDistance > distance);

		Mission.Instance.Pause();
		GameFixture.RunUntil(() => pause.IsOpen && !GUIScreenManager.IsBlocked);
		UICamera.Click(pause.restartButton.gameObject);
		// Restart opens a confirmation, and its SureButton carries the restart out.
		UICamera.Click(GUIPiece.Get<GUIPiece_Tip>().SureButton.gameObject);
		GameFixture.RunUntil(() => GUIScreen.Get<GUIScreen_Game>().IsOpen && Player.Instance && !GUIScreenManager.IsBlocked);
		// A fresh run is back near the start, below 5 in distance.
		Assert.True(Mission.Instance.CurrentDistance < 5);
		Assert.True(Mission.Instance.IsRunning);

		Mission.Instance.Pause();
		GameFixture.RunUntil(() => pause.IsOpen && !GUIScreenManager.IsBlocked);
		UICamera.Click(pause.homeButton.gameObject);
		UICamera.Click(GUIPiece.Get<GUIPiece_Tip>().SureButton.gameObject);
		GameFixture.RunUntil(() => GUIScreen.Get<GUIScreen_Title>().IsOpen);
		Assert.False(Mission.Instance.IsRunningOrStopped);
	}

	/// <summary>
	/// Play counts and trial plays are written by the run and must survive a save and a restart.
	/// </summary>
	[Fact]
	public void RunCountsAndMapTrialPlaysAreKeptInTheSave()
	{
		GameFixture.StartAtTitle();
		Mission locked = MissionManager.Instance.mainMissions[1];
		string lockedName = locked.name;
		// The second main mission gets a token cost of 100 and two trial plays.
		locked.TokenCost = 100;
		SaveGameManager.SetTryMapCount(lockedName, 2);
		GUIScreen.Get<GUIScreen_HubMainMissions>().SelectMission(locked);
		GameFixture.StartRunFromMap();
		Assert.Equal(lockedName, Mission.Instance.name);
		// Starting that mission uses one trial play, so the count goes from 2 to 1.
		Assert.Equal(1, SaveGameManager.GetTryMapCount(lockedName));
		UICamera.Click(GameFixture.RunUntilDead().CloseButton.gameObject);
		GameFixture.RunUntil(() => GUIScreen.Get<GUIScreen_GameOver>().IsOpen);
		int plays = SaveGameManager.PlayGameCount;
		Assert.True(plays > 0);
		Assert.Equal(1, Mission.OverallRunCount);
		SaveGameManager.Save();

		// Starting from DataPath reloads the save written just above, and the three counts must
		// come back unchanged.
		GameFixture.Start(GameFixture.DataPath);

		Assert.Equal(plays, SaveGameManager.PlayGameCount);
		Assert.Equal(1, Mission.OverallRunCount);
		Assert.Equal(1, SaveGameManager.GetTryMapCount(lockedName));
	}

	/// <summary>
	/// The using block turns the lucky view on and restores the online parameters when it is
	/// disposed, whether the test passes or fails.
	/// </summary>
	[Fact]
	public void TheLuckyViewsBoughtCoinBuffMultipliesTheRunsCoinsOnGameOver()
	{
		using (GameFixture.OnlineParameters("LuckyViewSwitch=on"))
		{
			GameFixture.StartAtTitle();
			// 110 coins and 15 tokens pay exactly for the four buys, so both balances end at 0.
			SaveGameManager.AddCoinsToCurrentDevice(110);
			SaveGameManager.AddTokensToCurrentDevice(15);
			var lucky = GUIPiece.Get<GUIPiece_Yodo1Video>();
			GUIScreen.Get<GUIScreen_Title>().OnPress(false);
			GameFixture.RunUntil(() => lucky.IsShowing && !GUIScreenManager.IsBlocked, 300);
			// Four buys (30 and 80 coins, 5 and 10 tokens) draw all four buffs, the coin buff among them.
			for (int buy = 0; buy < 4; buy++)
				UICamera.Click(lucky.m_AndroidGoinButton.gameObject);
			Assert.Equal(0, SaveGameManager.Coins);
			Assert.Equal(0, SaveGameManager.Tokens);
			UICamera.Click(lucky.m_GOButton.gameObject);

			UICamera.Click(GameFixture.RunUntilDead().CloseButton.gameObject);
			var over = GUIScreen.Get<GUIScreen_GameOver>();
			GameFixture.RunUntil(() => over.IsOpen && !GUIScreenManager.IsBlocked);

			Assert.True(SaveGameManager.CurrentMissionTotalCoins > 0);
			// Coins were 0 before the run, so the balance must be exactly double the run's total;
			// a total of 45 gives 90, and the label shows " x2".
			Assert.Equal(SaveGameManager.CurrentMissionTotalCoins * 2, SaveGameManager.Coins);
			Assert.Contains(" x2", over.new_RewardCoin.text);
		}
	}
}
