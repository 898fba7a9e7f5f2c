/*
 * Drives the buy and gift buttons for the mission currently selected on the hub missions screen.
 * On showing, it reads CurrentMission, fills the price label and icon through SetPrice, and wires
 * both buy buttons to one shared handler. The buy handler checks MoneyCost, then TokenCost, then
 * CoinCost, and acts on the first that is positive. A money cost goes through a StoreManager
 * purchase whose success callback travels to the mission. A token or coin cost is spent locally
 * and unlocks the mission at once; if the balance is too low, it starts a pack purchase instead.
 */
using UnityEngine;

public class GUIPiece_HubMissionButtons : GUIPiece
{
	public GUITransition CollectOffsetTransition;
	public GUIButton BuyButtonLeft;
	public GUIButton BuyButtonRight;
	public GUIButton GiftButton;

	public UILabel CostLabel;
	public UILabel OrgCostLabel;

	public UISprite ButtonIconSprite;

	public Sound m_BuySound;

	private Mission m_currentMission;
	private GUIScreen_HubMainMissions hubMainMissions;
	
	protected override void Awake()
	{
		base.Awake();
	}

	protected override void OnHidden()
	{
		base.OnHidden();
		// Unsubscribing here mirrors the subscriptions in OnShowing, so handlers do not stack
		// across show and hide cycles.
		BuyButtonLeft.Clicked -= OnBuyButtonClicked;
		BuyButtonRight.Clicked -= OnBuyButtonClicked;
		GiftButton.Clicked -= OnGiftButtonClick;
	}

	protected override void OnShowing()
	{
		base.OnShowing();
		hubMainMissions = GUIScreen.Get<GUIScreen_HubMainMissions>();
		m_currentMission = hubMainMissions.CurrentMission;
		// SetPrice reads m_currentMission, so the mission must be assigned before this call.
		SetPrice();
		BuyButtonLeft.Clicked += OnBuyButtonClicked;
		BuyButtonRight.Clicked += OnBuyButtonClicked;
		GiftButton.Clicked += OnGiftButtonClick;
	}

	private void OnBuyButtonClicked(GUIButton button)
	{
		// Because of this check order, a mission with a positive MoneyCost is bought with money
		// even if a token or coin cost is also set.
		if (m_currentMission.MoneyCost > 0)
		{
			// Both buy buttons share this handler, and the GameObject name picks the pay type; a
			// button with any other name leaves payType as it was.
			if (button.name == "BuyButtonLeft")
			{
				Yodo1SDKManager.payType = Yodo1SDKManager.PayType.Message;
			} else if (button.name == "BuyButtonRight")
			{
				Yodo1SDKManager.payType = Yodo1SDKManager.PayType.Other;
			}

			// Money path: this registers listeners, equips items and buys the mission's product;
			// the success callback travels to the mission.
			Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded += OnPurchaseSuccess;
			Singleton<StoreManager>.Instance.OnPurchaseProductFailed += OnPurechaseFailed;
			ItemManager.Instance.EquipDependentItems(m_currentMission);
			SoundManager.Instance.PlaySound(m_BuySound, SoundGroup.UI);
			Singleton<StoreManager>.Instance.PurchaseProduct(m_currentMission.ProductID);

		} else if (m_currentMission.TokenCost > 0)
		{
			// buy with tokens
			if (SaveGameManager.Tokens >= m_currentMission.TokenCost)
			{
				SaveGameManager.TokenBuyItem(m_currentMission.TokenCost,m_currentMission.name, 1,"");
				SoundManager.Instance.PlaySound(m_BuySound, SoundGroup.UI);
				// Each item set is scanned so that items requiring this mission are flagged as new
				// once the mission is unlocked.
				ItemManager.Instance.itemSets.ForEach(delegate(ItemSet m)
				                                      {
					ItemRequirementMission(m);
				});
				hubMainMissions.UnlockMission();
				CollectOffsetTransition.SetVisible(false);
				Yodo1SDKManager.EventWithSwitchScreenAndType(m_currentMission.name + "MAP", Yodo1SDKManager.EventKind.PURCHASE_SUCCESS);
			} else
			{
				Item_TokenPack token1 = ItemManager.Instance.FindProduct("product_token_1") as Item_TokenPack;
				// Picks the pack: if current tokens plus the cost fit within the first pack's
				// token reward, product_token_1 is bought, otherwise product_token_2; e.g. 20
				// tokens plus a cost of 50 is 70, and a reward of 100 selects the first pack.
				if (SaveGameManager.Tokens + m_currentMission.TokenCost <= token1.Reward.token)
				{
					Singleton<StoreManager>.Instance.PurchaseProduct(token1.ProductID,true,"COIN2_NOT_ENOUGH");
				} else
				{
					Singleton<StoreManager>.Instance.PurchaseProduct("product_token_2",true,"COIN2_NOT_ENOUGH");
				}
				// This short-of-tokens branch logs a CLICK event under the bare mission name, in
				// addition to the MAP-suffixed CLICK event logged at the end.
				Yodo1SDKManager.EventWithSwitchScreenAndType(m_currentMission.name, Yodo1SDKManager.EventKind.CLICK);
			}
		} else if (m_currentMission.CoinCost > 0)
		{
			// buy with coins
			if (SaveGameManager.Coins >= m_currentMission.CoinCost)
			{
				SaveGameManager.CoinBuyItem(m_currentMission.CoinCost,m_currentMission.name, 1,"");
				SoundManager.Instance.PlaySound(m_BuySound, SoundGroup.UI);
				ItemManager.Instance.itemSets.ForEach(delegate(ItemSet m)
				{
					ItemRequirementMission(m);
				});
				hubMainMissions.UnlockMission();
				CollectOffsetTransition.SetVisible(false);
				Yodo1SDKManager.EventWithSwitchScreenAndType(m_currentMission.name + "MAP", Yodo1SDKManager.EventKind.PURCHASE_SUCCESS);
			} else
			{
				Item_CoinPack coinPack1 = ItemManager.Instance.FindProduct("product_coin_1") as Item_CoinPack;
				// Same choice for coins, comparing against what the first pack gives.
				if (m_currentMission.CoinCost + SaveGameManager.Coins <= coinPack1.Reward.coin)
				{
					Singleton<StoreManager>.Instance.PurchaseProduct(coinPack1.ProductID,true,"COIN_NOT_ENOUGH");
				} else
				{
					Singleton<StoreManager>.Instance.PurchaseProduct("product_coin_2",true,"COIN_NOT_ENOUGH");	
				}
			}
		}
		    
		// Runs after every branch, including the money path and a mission with no positive cost.
		Yodo1SDKManager.EventWithSwitchScreenAndType(m_currentMission.name + "MAP", Yodo1SDKManager.EventKind.CLICK);
	}

	private void OnPurchaseSuccess(string value, string transitionId)
	{
		Yodo1SDKManager.EventWithJson("BUY_MAP",value);
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= OnPurchaseSuccess;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= OnPurechaseFailed;
		GUIScreen.Get<GUIScreen_HubMainMissions>().TravelToCurrentMission();
		// The mission's own purchase handling runs after the travel request and receives the
		// transaction id.
		m_currentMission.OnPurchase(transitionId);
	}

	private void OnPurechaseFailed(string value)
	{
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= OnPurchaseSuccess;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= OnPurechaseFailed;
		GameTools.PopWindows("GIFT_FAIL","GIFT_FAIL_DES",null);
	}

	/// <summary>
	/// Flags as new every item in the set whose required item is the current mission; the Unity
	/// object checks skip entries that are null or destroyed.
	/// </summary>
	private void ItemRequirementMission(ItemSet m)
	{
		Item item = null;
		for (int i = 0; i < m.itemsList.Count; i++)
		{
			item = m.itemsList[i];
			if (item && item.requirements.item && item.requirements.item == m_currentMission)
			{
				item.IsNew = true;
			}
		}
	}
	
	private void OnGiftButtonClick( GUIButton button )
	{
		GUIPiece.Get<GUIPiece_GiftList>().Show();     
		Yodo1SDKManager.EventWithJson("CLICK_MAP_GIFTBUTTON","");
	}

	private void SetPrice()
	{
		// The type string becomes the icon sprite name; it stays "coin" when no cost is positive.
		string type = "coin";
		if (m_currentMission.MoneyCost > 0)
		{
			// Only the money branch writes the original price, so for token or coin missions
			// OrgCostLabel keeps whatever text it had before.
			CostLabel.text = m_currentMission.MoneyCost.ToString() + " 元";
			OrgCostLabel.text = m_currentMission.OrgPrice.ToString() + "元";
			type = "$";
		} else if (m_currentMission.TokenCost > 0)
		{
			CostLabel.text = m_currentMission.TokenCost.ToString();
			type = "gui_icon_token";
		} else if (m_currentMission.CoinCost > 0)
		{
			CostLabel.text = m_currentMission.CoinCost.ToString();
			type = "gui_icon_coin";
		}
		ButtonIconSprite.spriteName = type;
		// The price setup always ends in the two-button layout, with the left button at x 0 and
		// the right button at x 710.
		Set2Button();
	}

	private void Set1Button()
	{
		BuyButtonLeft.transform.localPosition = new Vector3(355,0,0);
		BuyButtonRight.gameObject.SetActive(false);
	}
	
	private void Set2Button()
	{
		BuyButtonLeft.transform.localPosition = new Vector3(0,0,0);
		BuyButtonRight.transform.localPosition = new Vector3(710,0,0);
	}

	private void GoToTokenItem()
	{
		GUIScreen_HubShop.GoToItem("Item_Product_TokenPack1");
	}
	
	private void CancelTokenItem()
	{
	}
	
	private void GoToCoinsItem()
	{
		GUIScreen_HubShop.GoToItem("Item_Product_CoinPack2");
	}
	
	private void CancelCoinsItem()
	{
		GUIPiece.Get<GUIPiece_HubCoinCount>().ShowOutOfCoins();
	}
}
