/*
 * Tests the daily login rewards by starting again on the same data folder, sometimes after moving
 * the saved login date back one day so the start counts as a new day. The tests check the panel's
 * tiles, the coins paid out by the gift, the login counter and the thirty-day token reward.
 */
using System;
using UnityEngine;
using Xunit;

public class LoginRewardTests
{
	/// <summary>A start on the data folder (a fresh one when null), run until the title is open.</summary>
	static GUIPiece_NoviceAward StartAtTitle(string dataPath)
	{
		GameFixture.StartAtTitle(dataPath);
		return GUIPiece.Get<GUIPiece_NoviceAward>();
	}

	/// <summary>The save's login date becomes yesterday, as when the last start was a day ago.</summary>
	static void MoveLoginDateBack()
	{
		DateTime yesterday = DateTime.Now.AddDays(-1);
		// The date is stored as one number of the form year, month, day; 5 March 2024 becomes
		// 2024*10000 + 3*100 + 5 = 20240305.
		SaveGameManager.CurrentSaveGame.CurrentLogin = yesterday.Year * 10000 + yesterday.Month * 100 + yesterday.Day;
		SaveGameManager.Save();
	}

	static GUIElement_NoviceAwardItem Tile(GUIPiece_NoviceAward panel, int day)
	{
		// Days count from 1, while list elements count from 0.
		return panel.itemList.GetElementAt<GUIElement_NoviceAwardItem>(day - 1);
	}

	[Fact]
	public void EachNewDaysFirstStartSelectsItsTileWhichATapClaimsOnce()
	{
		GUIPiece_NoviceAward panel = StartAtTitle(null);
		Assert.True(panel.IsShowing);
		GUIElement_NoviceAwardItem day1 = Tile(panel, 1);
		Assert.True(day1.get.gameObject.activeSelf);
		Assert.Equal(GameTools.GetColor(255, 255, 153), day1.name.color);
		Assert.False(Tile(panel, 2).get.gameObject.activeSelf);

		int coins = SaveGameManager.Coins;
		UICamera.Click(day1.gameObject);
		// A second click on the same tile must not claim it twice; one payout of 300 and one
		// analytics event are asserted.
		UICamera.Click(day1.gameObject);
		EngineLoop.RunFrames(30);
		UICamera.Click(GUIPiece.Get<GUIPiece_Gift>().giftButton.gameObject);
		GameFixture.RunUntil(() => SaveGameManager.Coins > coins, 600);
		Assert.Equal(coins + 300, SaveGameManager.Coins);
		Assert.Equal((coins + 300).ToString(), GUIWorldHub.Instance.coinCountLabel.text);
		Assert.Single(Yodo1U3dAnalytics.LoggedEvents, e => e.Contains("FRESH_LOGIN_REWARD"));

		// Another start the same day: the login stays on day 1, nothing left to claim.
		panel = StartAtTitle(GameFixture.DataPath);
		Assert.False(panel.IsShowing);
		Assert.Equal(1, SaveGameManager.CurrentSaveGame.LoginSuccess);

		MoveLoginDateBack();
		panel = StartAtTitle(GameFixture.DataPath);
		Assert.True(panel.IsShowing);
		// After a day passes, the claimed first tile is greyed out and the get marker moves to day
		// 2.
		Assert.Equal(GameTools.GetColor(168f, 168f, 168f), Tile(panel, 1).bg.color);
		Assert.False(Tile(panel, 1).get.gameObject.activeSelf);
		Assert.True(Tile(panel, 2).get.gameObject.activeSelf);
	}

	[Fact]
	public void TheThirtyDayRewardArrivesOnceOnItsDay()
	{
		StartAtTitle(null);
		// Setting the count to 29 means the next new-day start is day 30, which pays 30 tokens; a
		// second start the same day pays nothing more.
		SaveGameManager.CurrentSaveGame.ThirtyDay = 29;
		MoveLoginDateBack();
		int tokens = SaveGameManager.Tokens;

		StartAtTitle(GameFixture.DataPath);
		Assert.Equal(30, SaveGameManager.CurrentSaveGame.ThirtyDay);
		Assert.Equal(tokens + 30, SaveGameManager.Tokens);

		StartAtTitle(GameFixture.DataPath);
		Assert.Equal(tokens + 30, SaveGameManager.Tokens);
	}
}
