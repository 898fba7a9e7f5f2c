/*
 * Drives the game's start scene through the text commands of Program.Execute and reads the result
 * back from Program.Describe, whose listing ends with the names of the buttons currently on
 * screen. Each test begins from a GameFixture start (title, setup or shop) and then checks which
 * controls the listing offers and hides, how labels and saved values change, and how pieces
 * reopen. The helpers share the game's singletons, so each one expects the fixture's start to have
 * run first.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The start's scene as a user meets it: each control under what the game shows it with, toggles, inputs, pieces and
/// lists, driven through the start's own input lines (Program.Execute).
/// </summary>
public class SceneTests
{
	/// <summary>The names of the buttons the start lists on screen.</summary>
	static string[] Buttons()
	{
		// The button names follow the last "buttons:" in the listing; adding 8, the length of that
		// marker, skips it, and RemoveEmptyEntries drops the gaps left by repeated or trailing
		// spaces.
		string listing = Program.Describe();
		return listing.Substring(listing.LastIndexOf("buttons:") + 8).Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
	}

	/// <summary>
	/// No input is given during the run, so the wait for GameOver, bounded at 5000, covers the
	/// whole run ending by itself; it also waits until no screen transition blocks input, so
	/// buttons can be pressed at once.
	/// </summary>
	static GUIScreen_GameOver RunToGameOver()
	{
		GameFixture.StartRunFromMap();
		GameFixture.RunUntilPlaying();
		var over = GUIScreen.Get<GUIScreen_GameOver>();
		GameFixture.RunUntil(() => over.IsOpen && !GUIScreenManager.IsBlocked, 5000);
		return over;
	}

	static void OpenShop()
	{
		// The shop is entered from the title's button, then 30 more frames pass after it opens so
		// that the listing and labels are read after those frames rather than on the first one.
		GameFixture.StartAtTitle();
		Program.Execute("shop_Button");
		GameFixture.RunUntil(() => GUIScreen.Get<GUIScreen_HubShop>().IsOpen && !GUIScreenManager.IsBlocked);
		EngineLoop.RunFrames(30);
	}

	[Fact]
	public void TheCoinPackOffersOnlyItsMoneyBuyAndUnpaidGivesNothing()
	{
		OpenShop();
		Assert.Equal("ITEM_PRODUCT_COINPACK1_AND", GUIScreen.Get<GUIScreen_HubShop>().itemPedestal.nameLabel.text);
		Assert.Contains("buyProductButton", Buttons());
		Assert.DoesNotContain("buyButton", Buttons());
		Assert.DoesNotContain("collectionButton", Buttons());
		// Execute returns its answer as text, and a button that is not listed answers with "no
		// active button" instead of being pressed.
		Assert.StartsWith("no active button", Program.Execute("buyButton"));

		// Billing is left at its unpaid answer here, so the money buy grants nothing; the
		// coin-counter test sets a paid result and gets 600.
		Program.Execute("buyProductButton");
		EngineLoop.RunFrames(120);
		Assert.Equal(0, SaveGameManager.Coins);
	}

	[Fact]
	public void NoControlListedIsOneTheGameHasHidden()
	{
		GameFixture.StartAtTitle();
		Assert.DoesNotContain(Buttons(), b => b.EndsWith("BuyButton") || b.EndsWith("DailyButton") || b.EndsWith("CloseButton"));

		RunToGameOver();
		string[] beforeSubmit = Buttons();
		Assert.Contains("submitButton", beforeSubmit);
		// Before the score is submitted, only the submit is offered; the reward, next and account
		// buttons appear only after it.
		Assert.DoesNotContain(beforeSubmit, b => b == "rewardButton" || b == "nextButton" || b.EndsWith("onlineAccountButton"));
		Program.Execute("submitButton");
		Assert.DoesNotContain("submitButton", Buttons());
		Assert.DoesNotContain(Buttons(), b => b.EndsWith("onlineAccountButton"));

		// Taking a trick shot gives the album a photo, so its delete button is listed while the
		// save-to-album button stays hidden.
		TrickShotManager.Instance.TakeTrickShot(false);
		Program.Execute("photosButton");
		Assert.IsType<GUIScreen_HubPhotos>(GUIScreenManager.CurrentScreen);
		Assert.Contains("deleteButton", Buttons());
		Assert.DoesNotContain("savePhotoToAlbumButton", Buttons());
	}

	[Fact]
	public void ThePauseTogglesFlipAndAreKeptInThePrefs()
	{
		GameFixture.StartAtTitle();
		GameFixture.StartRunFromMap();
		GameFixture.RunUntilPlaying();
		Program.Execute("back");
		Assert.IsType<GUIScreen_GamePause>(GUIScreenManager.CurrentScreen);

		Program.Execute("musicButton");
		Program.Execute("sfxButton");
		Assert.False(SoundManager.Instance.MusicEnabled);
		Assert.False(SoundManager.Instance.SFXEnabled);

		// Reloading from the same data path checks that the two toggles were written to the prefs
		// as disabled flags, not only held in memory.
		GameFixture.Reload(GameFixture.DataPath);
		Assert.Equal(1, PlayerPrefs.GetInt("MusicDisabled"));
		Assert.Equal(1, PlayerPrefs.GetInt("SFXDisabled"));
	}

	[Fact]
	public void BackLeavesTheAlbumEmptyOrNot()
	{
		GameFixture.StartAtTitle();
		var album = GUIScreen.Get<GUIScreen_HubPhotos>();
		// The first pass opens an empty album and the second pass opens one with a photo, and back
		// must return to the title either way.
		foreach (bool withPhoto in new[] { false, true })
		{
			if (withPhoto)
				TrickShotManager.Instance.TakeTrickShot(false);
			GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(album, "photos");
			GameFixture.RunUntil(() => album.IsOpen && !GUIScreenManager.IsBlocked, 300);
			EngineLoop.RunFrames(30);

			Program.Execute("back");
			Assert.IsType<GUIScreen_Title>(GUIScreenManager.CurrentScreen);
		}
	}

	[Fact]
	public void NamesTypedOnTheTutorialAndOnGameOverAreSavedMaskedOrFallBack()
	{
		GameFixture.StartAtSetup();
		Program.Execute("maleButton");
		// A tap on the overlay closes the avatar picker as well.
		GUIPlayerName setupName = GUIScreen.Get<GUIScreen_Tutorials>().playerName;
		Program.Execute("avatarEditButton");
		Program.Execute("overlayButton");
		Assert.False(setupName.avatarEditTransition.IsShowing);
		Assert.False(setupName.avatarEditButton.IsSelected);
		// The bad word at the front is replaced by one asterisk, so "shitBob" is saved as "*Bob".
		Program.Execute("type nameInput shitBob");
		Program.Execute("SureEditName");
		Assert.Equal("*Bob", SaveGameManager.LocalPlayerName);

		Program.Execute("snowboardButton");
		Program.Execute("easyButton");
		var over = GUIScreen.Get<GUIScreen_GameOver>();
		GameFixture.RunUntil(() => over.IsOpen && !GUIScreenManager.IsBlocked, 5000);
		Program.Execute("nameEditButton");
		Program.Execute("type nameInput Alice");
		Assert.Equal("Alice", SaveGameManager.LocalPlayerName);

		Program.Execute("nameEditButton");
		// An empty name is not saved: the previous name stays and the input is refilled with it.
		Program.Execute("type nameInput ");
		Assert.Equal("Alice", SaveGameManager.LocalPlayerName);
		Assert.Equal("Alice", over.playerName.nameInput.value);
	}

	[Fact]
	public void AHeldTouchInARunScoresABackflipWithItsNameAndPointsOnTheHud()
	{
		GameFixture.StartAtTitle();
		GameFixture.StartRunFromMap();
		GameFixture.RunUntilPlaying();
		GameFixture.RunUntil(() => Player.Instance.Actor.OnGround);

		Program.Execute("hold 20");
		GameFixture.RunUntil(() => StuntManager.Instance.Score > 0, 60);
		EngineLoop.RunFrames(2);

		// The HUD's score is the distance run and the flip's 250 points; the stunt's popup names it.
		Assert.Equal(250, StuntManager.Instance.Score);
		int shown = int.Parse(GUIPiece.Get<GUIPiece_GameScore>().scoreLabel.text, System.Globalization.NumberStyles.AllowThousands);
		// The HUD score is the distance plus the flip's 250 points, with up to 10 of lag allowed;
		// with a distance of 120, the shown score must lie between 360 and 370.
		Assert.InRange(shown - 250, Mission.Instance.CurrentDistance - 10, Mission.Instance.CurrentDistance);
		Assert.Equal("x2", GUIPiece.Get<GUIPiece_GameScore>().comboLabel.text);
		GUIGameScoreStunt stunt = GUIPiece.Get<GUIPiece_GameScore>().GetComponentInChildren<GUIGameScoreStunt>();
		Assert.Equal("BACKFLIP", stunt.nameText.text);
		Assert.Equal("+250", stunt.scoreText.text);
		Assert.True(Program.IsOnScreen(stunt.nameText.gameObject));
	}

	[Fact]
	public void TheGiftListReopenedShowsEachEntryOnce()
	{
		GameFixture.StartAtTitle();
		Program.Execute("button_LuxuryGiftBag");
		string[] entries = GiftEntries();
		Assert.NotEmpty(entries);
		// Equal counts of distinct and all names mean that no entry appears twice.
		Assert.Equal(entries.Distinct().Count(), entries.Length);

		Program.Execute("CloseButton");
		Assert.Empty(GiftEntries());
		Program.Execute("button_LuxuryGiftBag");
		// Reopening must give the same names in the same order, not an added second set.
		Assert.Equal(entries, GiftEntries());
	}

	static string[] GiftEntries()
	{
		// The bare go test skips objects Unity has already destroyed, so closed entries drop out
		// of the list.
		return EngineLoop.AllGameObjects.Where(go => go && go.GetComponent<CostRMBGift>() && Program.IsOnScreen(go)).Select(go => go.name).ToArray();
	}

	[Fact]
	public void TheShopShowsTheCoinCounterWhichMovesOnAPurchase()
	{
		OpenShop();
		GUIPiece_HubCoinCount counter = GUIPiece.Get<GUIPiece_HubCoinCount>();
		Assert.True(Program.IsOnScreen(counter.coinCountLabel.gameObject));
		Assert.Equal("0", counter.coinCountLabel.text);

		Yodo1U3dPayment.SetTestPurchaseResult(true);
		UICamera.Click(Program.FindButton("buyProductButton"));
		GameFixture.RunUntil(() => SaveGameManager.Coins == 600, 120);
		// The label must leave "0" within 10 frames yet not jump straight to 600, because the
		// counter counts up over frames and reaches 600 within 60.
		GameFixture.RunUntil(() => counter.coinCountLabel.text != "0", 10);
		Assert.NotEqual("600", counter.coinCountLabel.text);
		GameFixture.RunUntil(() => counter.coinCountLabel.text == "600", 60);
	}

	[Fact]
	public void AChosenShopTileIsClickedByItsPath()
	{
		OpenShop();
		// Tile buttons are listed by their path under the tile's name, which Execute accepts as a
		// name.
		Assert.Contains("Item_Booster_CoinMagnet/button", Buttons());

		Program.Execute("Item_Booster_CoinMagnet/button");

		Assert.Equal("ITEM_BOOSTER_COINMAGNET", GUIScreen.Get<GUIScreen_HubShop>().itemPedestal.nameLabel.text);
	}

	[Fact]
	public void NoShopTileListsTheLockedMarksTheGameNeverShows()
	{
		OpenShop();
		Assert.DoesNotContain("lockedButton", Buttons());
		// Choosing a locked avatar still lists no locked mark.
		Program.Execute("Item_Avatar_Penguin/button");
		Assert.DoesNotContain("lockedButton", Buttons());
	}

	[Fact]
	public void GiftEntriesOfferTheThirdPayPairOnlyForAMoneyGiftWithThirdPayOn()
	{
		foreach (string thirdPay in new[] { "off", "on" })
		{
			// The third-pay switch is set only inside the using block, so each pass starts the
			// game under its own value.
			using (GameFixture.OnlineParameters("SupportThirdPaySwitch=" + thirdPay))
			{
				GameFixture.StartAtTitle();
				Program.Execute("button_LuxuryGiftBag");
				Assert.Null(Program.FindButton("Item_Gift_Newbie/messageButton"));
				Assert.Null(Program.FindButton("Item_Gift_Welfare/otherButton"));
				Assert.Equal(thirdPay == "on", Program.FindButton("Item_Gift_Nobility/messageButton") != null);
				Assert.Equal(thirdPay == "on", Program.FindButton("Item_Gift_Nobility/otherButton") != null);
			}
		}
	}

	[Fact]
	public void TheRunsChallengeListHidesAfterItsTimeAndADoneChallengeWithoutItsCount()
	{
		GameFixture.StartAtTitle();
		GameFixture.StartRunFromMap();
		GameFixture.RunUntilPlaying();
		GameFixture.RunUntil(() => GUIPiece.Get<GUIPiece_GameChallengeList>().IsShowingList, 60);
		// At the start of the run, the first challenge shows a count of zero out of two.
		Assert.Contains("label countLabel: 0/2", Program.Describe());

		// Two backflips while the list shows do its first challenge.
		for (int flip = 0; flip < 2; flip++)
		{
			GameFixture.RunUntil(() => Player.Instance.Actor.OnGround);
			Program.Execute("hold 20");
			GameFixture.RunUntil(() => Player.Instance.Actor.OnGround, 300);
		}
		Program.Execute("frames 3");
		Assert.True(GUIPiece.Get<GUIPiece_GameChallengeList>().IsShowingList);
		Assert.Contains("CHAL_MIS_MAIN_PENGUINPEAKS_BACKFLIP", Program.Describe());
		// Once done, the challenge keeps its name in the list but drops its count.
		Assert.DoesNotContain("/2", Program.Describe());

		// Three hundred more frames outlast the list's display time, so no challenge text is left.
		Program.Execute("frames 300");
		Assert.DoesNotContain("CHAL_MIS_", Program.Describe());
	}
}
