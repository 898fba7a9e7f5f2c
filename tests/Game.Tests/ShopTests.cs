using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop: items on the pedestal bought with coins, tokens or money (through the store and its billing stand-in),
/// then equipped. The scene comes from GameFixture.Start (its tabs, list prefabs and sounds included); the items on
/// sale with their values rows are the test's own.
/// </summary>
public class ShopTests
{
	static GUIScreen_HubShop s_shop;

	static void StartGame()
	{
		Dictionary<Type, Component> scene = GameFixture.Start();
		GameFixture.RunUntil(() => GUIScreen_Launcher.LauncherDone);
		s_shop = (GUIScreen_HubShop)scene[typeof(GUIScreen_HubShop)];
	}

	/// <summary>An item for sale in a set, with its values row loaded and its costs refreshed as the launcher does.</summary>
	static T AddItem<T>(string setName, string itemName, string valueType, int coinCost = 0, int tokenCost = 0, string rewards = "") where T : Item
	{
		ItemSet itemSet = ItemManager.Instance.GetItemSet(setName);
		var itemObject = new GameObject(itemName);
		itemObject.transform.SetParent(itemSet.transform, false);
		T item = itemObject.AddComponent<T>();
		item.model = EngineLoop.CreatePrefab(itemName + "_Model", typeof(GUIModel)).GetComponent<GUIModel>();
		itemSet.itemsList.Add(item);
		ShopValueManager.instance.LoadData(new ShopValueData { Name = itemName, type = valueType, CoinCost = coinCost, TokenCost = tokenCost, Rewards = rewards });
		ItemManager.Instance.RefreshCurrentCosts();
		return item;
	}

	/// <summary>The game's own way into the shop on an item; returns once the pedestal shows it.</summary>
	static GUIShopItemPedestal ShowOnPedestal(string itemName)
	{
		GUIScreen_HubShop.GoToItem(itemName);
		EngineLoop.RunFrames(150);
		Assert.True(s_shop.IsOpen);
		return s_shop.itemPedestal;
	}

	static void Click(GUIButton button)
	{
		Assert.True(button.gameObject.activeInHierarchy, button.name + " is not shown");
		UICamera.Click(button.gameObject);
	}

	[Fact]
	public void TitleMenuOpensTheShopOnItsItemSetsAndTheSelectedItemShowsWithItsPrice()
	{
		GameFixture.StartAtTitle();
		s_shop = GUIScreen.Get<GUIScreen_HubShop>();
		Item costume = AddItem<Item_Costume>("costume", "Item_Costume_CoinTest", "costume", coinCost: 300);

		Program.Execute("shop_Button");
		Assert.Same(s_shop, GUIScreenManager.CurrentScreen);
		var setTitles = new List<string>();
		s_shop.itemSetList.ForEachElement<GUIElement_ShopItemSet>(e => setTitles.Add(e.titleLabel.text));
		Assert.Equal(Array.ConvertAll(s_shop.tabs[0].itemSetNames, n => "ITEMSET_" + n.ToUpper()), setTitles);

		GUIElement_ShopItem costumeElement = null;
		s_shop.itemSetList.ForEachElement<GUIElement_ShopItemSet>(e => costumeElement = costumeElement ?? e.FindItemElement(costume));
		Click(costumeElement.button);
		EngineLoop.RunFrames(Program.SettleFrames);
		Assert.Equal("ITEM_COSTUME_COINTEST", s_shop.itemPedestal.nameLabel.text);
		Assert.Equal("300", s_shop.itemPedestal.costLabel.text);
		Assert.True(s_shop.itemPedestal.buyButton.gameObject.activeInHierarchy);
	}

	[Fact]
	public void RestoreAsksTheStoreAndTheShopShowsItsAnswer()
	{
		// The shop keeps its restore button hidden on every tab; the store's restore is what the button would call.
		StartGame();
		ShowOnPedestal("Item_Product_CoinPack1");
		Assert.False(s_shop.restoreTransactionsButton.gameObject.activeSelf);

		Singleton<StoreManager>.Instance.RestoreTransactions();
		EngineLoop.RunFrames(Program.SettleFrames);

		Assert.Equal("resultCode:False", s_shop.errorLabel.text);
		Assert.True(s_shop.errorTransition.IsShowing);
		Assert.Equal(0, SaveGameManager.Coins);
	}

	[Fact]
	public void TooFewCoinsOrTokensOffersThePackTheCodePicksAndBuysNothing()
	{
		StartGame();
		Item coinCostume = AddItem<Item_Costume>("costume", "Item_Costume_CoinTest", "costume", coinCost: 300);
		Item tokenCostume = AddItem<Item_Costume>("costume", "Item_Costume_TokenTest", "costume", tokenCost: 80);
		SaveGameManager.AddCoins(100);
		SaveGameManager.AddTokens(10);

		// Unpaid: the store answers no, nothing changes.
		GUIShopItemPedestal pedestal = ShowOnPedestal(coinCostume.name);
		Click(pedestal.buyButton);
		EngineLoop.RunFrames(60);
		Assert.Equal(100, SaveGameManager.Coins);
		Assert.False(coinCostume.Unlocked);

		// Paid: 100 coins + 300 fit the first coin pack (600), which is what the store sells; the costume stays unbought.
		Yodo1U3dPayment.SetTestPurchaseResult(true);
		Click(pedestal.buyButton);
		EngineLoop.RunFrames(60);
		Assert.Equal(700, SaveGameManager.Coins);
		Assert.False(coinCostume.Unlocked);

		// 10 tokens + 80 exceed the first token pack (60): the second (330) is sold.
		Click(ShowOnPedestal(tokenCostume.name).buyButton);
		EngineLoop.RunFrames(60);
		Assert.Equal(340, SaveGameManager.Tokens);
		Assert.False(tokenCostume.Unlocked);
	}

	[Fact]
	public void SelectEquipsAnOwnedItem()
	{
		StartGame();
		Item costume = ItemManager.Instance.GetItem("Item_Costume_Fresh");
		SaveGameManager.AddRewardItem(costume.name, 1);
		Assert.False(ItemManager.Instance.IsItemEquipped(costume));

		Click(ShowOnPedestal(costume.name).selectButton);
		Assert.True(ItemManager.Instance.IsItemEquipped(costume));
		Assert.Equal(costume.name, SaveGameManager.GetString("equipped_costume", string.Empty));
		Assert.Equal(0, SaveGameManager.Coins);
	}

	[Fact]
	public void CollectionBoughtWithCoinsTakesTheCoinsAndGivesItsItems()
	{
		StartGame();
		Item costume = AddItem<Item_Costume>("costume", "Item_Costume_InCollection", "costume", coinCost: 300);
		Item collection = AddItem<Item_Collection>("collection", "Item_Collection_Test", "collection", coinCost: 500,
			rewards: "{\"items\":[{\"itemid\":\"Item_Costume_InCollection\",\"count\":1}],\"packs\":[]}");
		SaveGameManager.AddCoins(1000);

		Click(ShowOnPedestal(collection.name).buyButton);
		GameFixture.RunUntil(() => !s_shop.itemPedestal.LockUserInput);
		Assert.Equal(500, SaveGameManager.Coins);
		Assert.True(costume.Unlocked);
		Assert.True(collection.Unlocked);
	}

	[Fact]
	public void GiftDescriptionShowsItsTokenCount()
	{
		// The game's language source, with the daily gift's term.
		string assets = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(assets, "Localization"));
		Directory.CreateDirectory(Path.Combine(assets, "Config"));
		foreach (string file in Directory.GetFiles(Path.Combine(Application.streamingAssetsPath, "Config")))
			File.Copy(file, Path.Combine(assets, "Config", Path.GetFileName(file)));
		File.WriteAllText(Path.Combine(assets, "Localization", "terms.txt"), "ITEM_GIFT_DAILY_DESC_AND=Tokens: {0}\nITEM_GIFT_DAILY_DESC=Tokens: {0}\n");
		Environment.SetEnvironmentVariable("GAME_STREAMING_ASSETS_PATH", assets);
		try
		{
			StartGame();
			Assert.Equal("Tokens: 20", ShowOnPedestal("Item_Gift_Daily").descriptionLabel.text);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_STREAMING_ASSETS_PATH", null);
		}
	}
}
