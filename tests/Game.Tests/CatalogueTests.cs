using UnityEngine;
using Xunit;

/// <summary>
/// The shipped catalogue through the start's scene: the items ItemManager holds with their rows of
/// Config/shop_value.txt, bought and worn in the shop, the tutorial's choices, revives, a token gift, the fresh suit
/// with the season's look of its location, and the terms that carry a value.
/// </summary>
public class CatalogueTests
{
	static GUIScreen_HubShop s_shop;

	/// <summary>The title, then the shop through its menu button.</summary>
	static GUIShopItemPedestal OpenShop()
	{
		GameFixture.StartAtTitle();
		Program.Execute("shop_Button");
		s_shop = GUIScreen.Get<GUIScreen_HubShop>();
		Assert.Same(s_shop, GUIScreenManager.CurrentScreen);
		return s_shop.itemPedestal;
	}

	/// <summary>Clicks the item's tile in the shop's lists; returns once the pedestal shows the item.</summary>
	static GUIShopItemPedestal ClickTile(string itemName)
	{
		Item item = ItemManager.Instance.GetItem(itemName);
		GUIElement_ShopItem tile = null;
		s_shop.itemSetList.ForEachElement<GUIElement_ShopItemSet>(e => tile = tile ?? e.FindItemElement(item));
		Assert.NotNull(tile);
		UICamera.Click(tile.button.gameObject);
		EngineLoop.RunFrames(Program.SettleFrames);
		Assert.Equal(item.DisplayName, s_shop.itemPedestal.nameLabel.text);
		return s_shop.itemPedestal;
	}

	static void Click(GUIButton button)
	{
		Assert.True(button.gameObject.activeInHierarchy, button.name + " is not shown");
		UICamera.Click(button.gameObject);
		EngineLoop.RunFrames(Program.SettleFrames);
	}

	/// <summary>The button, with too few tokens, sends the first token pack to billing: unpaid, nothing; paid, its 60 tokens.</summary>
	static void AssertTheTokenPackIsSold(GUIButton button)
	{
		int tokens = SaveGameManager.Tokens;
		Click(button);
		Assert.Equal(tokens, SaveGameManager.Tokens);
		Yodo1U3dPayment.SetTestPurchaseResult(true);
		Click(button);
		Assert.Equal(tokens + 60, SaveGameManager.Tokens);
	}

	static string Equipped(string setName)
	{
		return SaveGameManager.GetString("equipped_" + setName, string.Empty);
	}

	[Fact]
	public void ACostumeBoughtWithCoinsIsWornAndTheNextRunUsesIt()
	{
		GUIShopItemPedestal pedestal = OpenShop();
		SaveGameManager.AddCoins(600);

		ClickTile("Item_Costume_Fresh");
		Assert.Equal("500", pedestal.costLabel.text);
		Click(pedestal.buyButton);
		GameFixture.RunUntil(() => !pedestal.LockUserInput);
		Assert.Equal(100, SaveGameManager.Coins);
		Assert.Equal("Item_Costume_Fresh", Equipped("costume"));
		SaveGameManager.Save();

		// The next launch on the same data: the run's player wears it (its buff, its picture on the dead screen).
		GameFixture.StartAtTitle(GameFixture.DataPath);
		GameFixture.StartRunFromMap();
		GUIScreen_GameDead dead = GameFixture.RunUntilDead();
		Assert.Equal(1.1f, Mission.Instance.ratio_Score, 3);
		Assert.EndsWith("costume_fresh", dead.iconTexture.mainTexture.name);
	}

	[Fact]
	public void TheTutorialsFemaleAndSkisChoicesEquipTheirOwnItems()
	{
		GameFixture.StartAtSetup();
		foreach (string line in new[] { "femaleButton", "SureEditName", "skisButton" })
			Program.Execute(line);

		Assert.Equal("Item_Costume_Female", Equipped("costume"));
		Assert.Equal("Item_Avatar_Female", Equipped("avatar"));
		Assert.Equal("Item_Equipment_Skis_Default", Equipped("equipment"));
		Assert.Equal("ski", ((Item_Equipment)ItemManager.Instance.GetItemSet("equipment").EquippedItem).modelBooleanName);
	}

	[Fact]
	public void AnItemIsBoughtWithTokensAndTooFewTokensSellTheTokenPack()
	{
		GUIShopItemPedestal pedestal = OpenShop();
		SaveGameManager.AddTokens(20);
		Item sled = ItemManager.Instance.GetItem("Item_Vehicle_Sled");
		ClickTile(sled.name);

		// 20 + 30 fit the first token pack.
		AssertTheTokenPackIsSold(pedestal.buyButton);
		Assert.False(sled.Unlocked);

		Click(pedestal.buyButton);
		GameFixture.RunUntil(() => !pedestal.LockUserInput);
		Assert.Equal(50, SaveGameManager.Tokens);
		Assert.Equal(sled.name, Equipped("vehicle"));
	}

	[Fact]
	public void ABoosterShowsItsMoneyPriceAndCountAndSellsThroughBilling()
	{
		GUIShopItemPedestal pedestal = OpenShop();
		var magnet = (Item_Booster)ItemManager.Instance.GetItem("Item_Booster_CoinMagnet");
		ClickTile(magnet.name);
		Assert.Equal("2", pedestal.buyProductCostLabel.text);
		Assert.Equal("You have: 0", pedestal.descriptionLabel.text);
		Assert.False(pedestal.buyButton.gameObject.activeInHierarchy && pedestal.buyContainer.activeInHierarchy);

		Click(pedestal.buyProductButton);
		Assert.Equal(0, magnet.CurrentCount);
		Yodo1U3dPayment.SetTestPurchaseResult(true);
		Click(pedestal.buyProductButton);
		EngineLoop.RunFrames(300);
		Assert.Equal(1, magnet.CurrentCount);
		Assert.Equal("You have: 1", pedestal.descriptionLabel.text);
	}

	[Fact]
	public void AChallengeStarIsBoughtWithTokensAndCompletesItsChallenge()
	{
		GameFixture.StartAtTitle();
		SaveGameManager.AddTokens(5);
		Program.Execute("shop_Button");
		s_shop = GUIScreen.Get<GUIScreen_HubShop>();
		// The shop gives the star the mission's first challenge still to do.
		Challenge challenge = ((Item_ChallengeStar)ItemManager.Instance.GetItem("Item_ChallengeStar_1")).Challenge;
		Assert.False(challenge.IsComplete);

		GUIShopItemPedestal pedestal = ClickTile("Item_ChallengeStar_1");
		Assert.Equal("5", pedestal.costLabel.text);
		UICamera.Click(pedestal.buyButton.gameObject);

		Assert.True(challenge.IsComplete);
		Assert.Equal(0, SaveGameManager.Tokens);
		GameFixture.RunUntil(() => GUIScreen.Get<GUIScreen_Rank>().IsOpen);
	}

	[Fact]
	public void TheSecondReviveTakesItsTokenPriceAndTooFewSellTheTokenPack()
	{
		// The publisher's online parameters with online mode on: too few tokens go to billing, not to a message.
		using (GameFixture.OnlineParameters("OnlineMode=on"))
		{
			GameFixture.StartAtTitle();
			SaveGameManager.FreeResurge = 1;
			SaveGameManager.AddTokens(3);
			GameFixture.StartRunFromMap();
			GUIScreen_GameDead dead = GameFixture.RunUntilDead();

			// 3 tokens, the revive 10.
			AssertTheTokenPackIsSold(dead.buyButton);
			Assert.True(dead.IsOpen);

			UICamera.Click(dead.buyButton.gameObject);
			Assert.Equal(53, SaveGameManager.Tokens);
			Assert.Equal(1, SaveGameManager.ReliveTokenCount);
		}
	}

	[Fact]
	public void TheTokenBoostersTokenPackIsTheTokenPackProduct()
	{
		GameFixture.StartAtTitle();
		GameFixture.StartRunFromMap();
		GUIScreen_GameDead dead = GameFixture.RunUntilDead();
		Click(dead.tokenBooster.button);
		var getTokens = GUIPiece.Get<GUIPiece_HubGetCoins>();
		Assert.True(getTokens.IsShowing);

		Yodo1U3dPayment.SetTestPurchaseResult(true);
		Click(getTokens.buyButton);
		Assert.Equal(60, SaveGameManager.Tokens);
		Assert.Equal("DES_TOKEN_BUY_SCESS", GUIPiece.Get<GUIPiece_Tip>().desLabel.text);
	}

	[Fact]
	public void TheFreshSuitShowsItsTipReloadsTheLevelsLookAndDoublesARunsCoins()
	{
		GUIShopItemPedestal pedestal = OpenShop();
		SaveGameManager.AddRewardItem("Item_Costume_Fresh", 1);
		SaveGameManager.AddRewardItem("Item_Scarf_Fresh", 1);
		ClickTile("Item_Costume_Fresh");
		Click(pedestal.selectButton);
		Assert.False(GUIPiece.Get<GUIPiece_Tip>().IsShowing);
		Location level = Location.Instance;

		ClickTile("Item_Scarf_Fresh");
		Click(pedestal.selectButton);
		var tip = GUIPiece.Get<GUIPiece_Tip>();
		Assert.True(tip.IsShowing);
		Assert.Equal("SUIT_FreshSuit_TIP_DES", tip.desLabel.text);
		Assert.NotSame(level, Location.Instance);
		var look = Location.Instance.GetComponent<PenguinPeaksEnvironmentModifier>();
		Assert.EndsWith("_default", look.enviromentModifiers[0].material.mainTexture.name);
		Assert.EndsWith("_ice_default", look.iceCubes[0].m_material.GetTexture("_Cube").name);
		Click(tip.doButton);

		Program.Execute("back");
		GameFixture.StartRunFromMap();
		GUIScreen_GameDead dead = GameFixture.RunUntilDead();
		Assert.Equal(1, Mission.Instance.suit_ratio_Coin);
		UICamera.Click(dead.CloseButton.gameObject);
		var over = GUIScreen.Get<GUIScreen_GameOver>();
		GameFixture.RunUntil(() => over.IsOpen && !GUIScreenManager.IsBlocked);
		Assert.True(SaveGameManager.CurrentMissionTotalCoins > 0);
		Assert.Equal(SaveGameManager.CurrentMissionTotalCoins * 2, SaveGameManager.Coins);
		Assert.Contains(" x2", over.new_RewardCoin.text);
	}
}
