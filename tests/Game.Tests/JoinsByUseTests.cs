/*
 * Checks links between screens and saved state that come to light through ordinary use: challenge
 * stars are counted again after a restart, and the world hub updates after a shop purchase. It
 * also checks that the novice panel follows the title and that the grade award button opens the
 * gift. Each test starts at the title and drives it with console commands.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Joins found by use: the stars after a restart, the world hub's counts on the title, the novice panel with the
/// title, the title's grade award button.
/// </summary>
public class JoinsByUseTests
{
	[Fact]
	public void ANewStartCountsTheStarsOfTheBankedChallenges()
	{
		GameFixture.StartAtTitle();
		Challenge challenge = MissionManager.Instance.mainMissions[0].challenges[0];
		int stars = challenge.RewardStars;
		challenge.IsFinalised = true;
		// The finalised challenge is saved before the restart, so the total can only come from the
		// stars read back from the save.
		SaveGameManager.Save();

		GameFixture.Start(GameFixture.DataPath);

		Assert.Equal(stars, ChallengeManager.Instance.TotalCurrentStars);
	}

	[Fact]
	public void TheTitlesWorldHubShowsTheCoinsAndDifficultyAfterAShopPurchase()
	{
		GameFixture.StartAtTitle();
		SaveGameManager.AddCoinsToCurrentDevice(350);
		RankManager.Instance.CurrentDifficulty = Difficulty.Hard;

		// The commands open the shop, buy the scarf, run 100 frames and go back; 350 coins minus
		// the scarf leaves the "50" that is checked.
		foreach (string line in new[] { "shop_Button", "Item_Scarf_Fresh/button", "buyButton", "frames 100", "back" })
			Program.Execute(line);

		Assert.IsType<GUIScreen_Title>(GUIScreenManager.CurrentScreen);
		Assert.Equal("50", GUIWorldHub.Instance.coinCountLabel.text);
		Assert.True(GUIWorldHub.Instance.hardDifficultyObject.activeSelf);
	}

	[Fact]
	public void TheNovicePanelHidesWithTheTitleAndShowsAgainWhileUnclaimed()
	{
		GameFixture.StartAtTitle();
		GUIPiece_NoviceAward panel = GUIPiece.Get<GUIPiece_NoviceAward>();
		Assert.True(panel.IsShowing);

		// Leaving the title hides the panel and going back shows it again, because its award is
		// still unclaimed.
		Program.Execute("shop_Button");
		Assert.False(panel.IsShowing);
		Program.Execute("back");
		Assert.True(panel.IsShowing);
	}

	[Fact]
	public void TheGradeAwardButtonOpensTheSuperGift()
	{
		GameFixture.StartAtTitle();
		GUIPiece_SuperGift gift = GUIPiece.Get<GUIPiece_SuperGift>();

		Program.Execute("GradeAwardButton");
		Assert.True(gift.IsShowing);
		UICamera.Click(gift.closeButton.gameObject);
		Assert.False(gift.IsShowing);
	}
}
