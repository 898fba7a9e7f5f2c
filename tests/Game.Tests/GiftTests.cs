/*
 * Opens the gift list, gift pack and title gift-bag buttons of a started game. It checks what
 * buying or claiming a gift does to tokens, coins and the saved gift status, including across a
 * restart on the same data folder. Gift looks an item up by name as a gift. OpenGiftList shows the
 * list and lets ten frames pass before entries are read.
 */
using System;
using UnityEngine;
using Xunit;

public class GiftTests
{
	static Item_Product_Gift Gift(string name)
	{
		// The cast throws if the named item is not an Item_Product_Gift.
		return (Item_Product_Gift)ItemManager.Instance.GetItem(name);
	}

	static GUIPiece_GiftList OpenGiftList()
	{
		GUIPiece_GiftList list = GUIPiece.Get<GUIPiece_GiftList>();
		list.Show("test");
		EngineLoop.RunFrames(10);
		return list;
	}

	[Fact]
	public void GiftListOpensAndTokenGiftGrantsOnceWithReveal()
	{
		GameFixture.Start();
		Item_Product_Gift gift = Gift("Item_Gift_WorldCupSoccerGift");
		// Worked example: 25 tokens against a price of 20 leave 5, and the gift adds 2000 coins.
		SaveGameManager.AddTokens(25);
		int coins = SaveGameManager.Coins;

		GUIPiece_GiftList list = OpenGiftList();
		Assert.True(list.IsShowing);
		CostRMBGift entry = list.FindGiftName(gift.name);
		Assert.NotNull(entry);
		Assert.Equal("20", entry.tokenPriceLabel.text);
		Assert.True(entry.BuyTokenButton.gameObject.activeSelf);

		UICamera.Click(entry.BuyTokenButton.gameObject);
		EngineLoop.RunFrames(5);
		Assert.Equal(25 - 20, SaveGameManager.Tokens);
		Assert.Equal(coins + 2000, SaveGameManager.Coins);
		// The purchase is saved as a gift status, which is what keeps it bought after the list
		// reopens.
		Assert.True(SaveGameManager.GetGiftItemStatus(gift.name));
		GUIPiece_BuySucessTip tip = GUIPiece.Get<GUIPiece_BuySucessTip>();
		Assert.Contains("2000", tip.countLabel.text);

		// Bought once: the entry no longer offers it, and reopening the list keeps it bought.
		list.Hide();
		EngineLoop.RunFrames(10);
		list = OpenGiftList();
		Assert.False(list.FindGiftName(gift.name).BuyTokenButton.gameObject.activeSelf);
		Assert.Equal(25 - 20, SaveGameManager.Tokens);
	}

	[Fact]
	public void MoneyGiftGoesToStoreAndUnpaidGrantsNothing()
	{
		GameFixture.Start();
		Item_Product_Gift gift = Gift("Item_Gift_Nobility");
		int tokens = SaveGameManager.Tokens;
		int coins = SaveGameManager.Coins;

		CostRMBGift entry = OpenGiftList().FindGiftName(gift.name);
		// No test payment result is set, so the store stays unpaid after 60 frames and nothing is
		// granted.
		UICamera.Click(entry.BuyButton.gameObject);
		EngineLoop.RunFrames(60);

		Assert.Equal(tokens, SaveGameManager.Tokens);
		Assert.Equal(coins, SaveGameManager.Coins);
		Assert.False(SaveGameManager.GetGiftItemStatus(gift.name));
		// The money button stays offered because the gift was never bought.
		Assert.True(entry.BuyButton.gameObject.activeSelf);
	}

	[Fact]
	public void FreeDailyGiftIsClaimedOnceADayAcrossARestart()
	{
		GameFixture.StartAtTitle();
		int tokens = SaveGameManager.Tokens;
		Program.Execute("button_LuxuryGiftBag");
		Program.Execute("Item_Gift_Welfare/DailyButton");
		// Claiming the daily gift adds 5 tokens and turns the offer off until the next day.
		Assert.Equal(tokens + 5, SaveGameManager.Tokens);
		Assert.False(GiftManager.Instance.DailyGift());

		// Taken just before quitting: a new start the same day no longer offers it.
		Program.Execute("quit");
		// Restarting on the same DataPath keeps the save, so the claim is still remembered.
		GameFixture.StartAtTitle(GameFixture.DataPath);
		Program.Execute("button_LuxuryGiftBag");
		Assert.Null(Program.FindButton("Item_Gift_Welfare/DailyButton"));
		Assert.Equal(tokens + 5, SaveGameManager.Tokens);

		// The next day it is offered again.
		SaveGameManager.GiftTime = DateTime.Now.AddDays(-1).ToString();
		Assert.True(GiftManager.Instance.DailyGift());
	}

	[Fact]
	public void SpecialProductAppliesItsEffectWhenPaid()
	{
		GameFixture.Start();
		Singleton<StoreManager>.Instance.PurchaseProduct(Item_Product_Func.PRODUCT_FUNC_UNLOCKALLMAP);
		EngineLoop.RunFrames(60);
		// Without a test result set, the first purchase leaves all maps locked.
		Assert.False(SaveGameManager.UnlockAllMission);

		Yodo1U3dPayment.SetTestPurchaseResult(true);
		Singleton<StoreManager>.Instance.PurchaseProduct(Item_Product_Func.PRODUCT_FUNC_UNLOCKALLMAP);
		GameFixture.RunUntil(() => SaveGameManager.UnlockAllMission, 600);

		// The result is still true, so this second product is paid too.
		Singleton<StoreManager>.Instance.PurchaseProduct(Item_Product_Func.PRODUCT_FUNC_COMPLETECHALLENGES);
		GameFixture.RunUntil(() => SaveGameManager.CompleteChallenges, 600);
	}

	[Fact]
	public void GiftBagButtonsOnTheTitleOpenTheirOffers()
	{
		GameFixture.StartAtTitle();
		GUIPiece_GiftBagButton bag = GUIPiece.Get<GUIPiece_GiftBagButton>();
		// Without the 369 gift or video adverts: the newcomer's bag and the luxury bag, laid out in a column.
		Assert.Equal(new[] { GUIPiece_GiftBag.GiftType.QGiftBag, GUIPiece_GiftBag.GiftType.LuxuryGiftBag }, bag.ButtonList.Keys);
		// The luxury bag sits at (58, -10, 0), the second slot of the column.
		Assert.Equal(new Vector3(58, -10, 0), bag.GetButton(GUIPiece_GiftBag.GiftType.LuxuryGiftBag).transform.localPosition);
		// The hub's shop hides them (no 369 gift); back on the title they show again.
		GameObject qGiftBag = bag.GetButton(GUIPiece_GiftBag.GiftType.QGiftBag).gameObject;
		Program.Execute("shop_Button");
		GameFixture.RunUntil(() => GUIScreen.Get<GUIScreen_HubShop>().IsOpen && !GUIScreenManager.IsBlocked);
		Assert.False(qGiftBag.activeSelf);
		Program.Execute("back");
		GameFixture.RunUntil(() => GUIScreenManager.CurrentScreen is GUIScreen_Title && !GUIScreenManager.IsBlocked);
		Assert.True(qGiftBag.activeSelf);

		Assert.True(bag.IsShowing);
		Title_Button luxury = bag.GetButton(GUIPiece_GiftBag.GiftType.LuxuryGiftBag);
		Assert.True(luxury.headIcon.activeSelf);
		UICamera.Click(luxury.gameObject);
		EngineLoop.RunFrames(10);
		Assert.True(GUIPiece.Get<GUIPiece_GiftList>().IsShowing);
		// Opening the luxury offer clears its head icon.
		Assert.False(luxury.headIcon.activeSelf);

		// The newcomer's bag opens the gift pack with the fresh gift's contents.
		UICamera.Click(bag.GetButton(GUIPiece_GiftBag.GiftType.QGiftBag).gameObject);
		EngineLoop.RunFrames(10);
		GUIPiece_GiftPack pack = GUIPiece.Get<GUIPiece_GiftPack>();
		Assert.True(pack.IsShowing);
		Assert.Equal("ITEM_GIFT_FRESH_AND", pack.titleLable.text);
		Assert.Equal("Now 1元, was 6元", pack.desLable.text);
		// The fresh gift's pack lists two items in its grid.
		Assert.Equal(2, pack.grid.GetComponentsInChildren<GUIElement_GiftPackItem>().Length);

		// Back closes it as its close button does, the preview model with it.
		Assert.NotEmpty(pack.Bigsize_giftPack.model.GetComponentsInChildren<GUIModel>(true));
		Program.Execute("back");
		EngineLoop.RunFrames(2);
		Assert.False(pack.IsShowing);
		// Closing removes the preview models that were built under the pack's model.
		Assert.Empty(pack.Bigsize_giftPack.model.GetComponentsInChildren<GUIModel>(true));
	}
}
