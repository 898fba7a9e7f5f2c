/*
 * Shows the buy, trial and gift buttons for the mission selected on the hub missions screen. On
 * showing, it wires the button handlers, reads the current mission from GUIScreen_HubMainMissions
 * and looks up the map-trial item. It then reads the mission's saved try count to choose between
 * the trial-buy button and the select button. The left button buys the mission's own product and
 * the right button buys the trial product. When third-party pay is open, both go through
 * GUIPiece_BuyMap; otherwise they call StoreManager directly behind a loading overlay. Store
 * listeners are added on each click and removed again in the result callbacks.
 */
using UnityEngine;

public class GUIPiece_HubMissionAndroidButtons : GUIPiece
{
	/// <summary>
	/// Shown as the remaining trial count in the label right after a trial purchase succeeds; the
	/// saved count itself is not written from this value here.
	/// </summary>
	public static int maxCount = 5;
	
	private Mission m_currentMission;
	private GUIScreen_HubMainMissions hubMainMissions;

	public UILabel missionGiftName;
	public UISprite missionIcon;
	public GUIButton missionGiftButton;

	public GUIButton BuyButtonLeft;
	public GUIButton BuyButtonRight;
	public GUIButton SelectButton;

	public UILabel missionPrice;
	public UILabel missionTrialPrice;
	/// <summary>
	/// Set in OnShowing; its MoneyCost fills the trial price label, so the select handler and
	/// trial-success handler rely on OnShowing having run first.
	/// </summary>
	private Item mapTryItem;
	
	public GUITransition hideObject;
	
	protected override void Awake()
	{
		base.Awake();
	}

	protected override void OnHidden()
	{
		base.OnHidden();
		hideObject.Hide();
		// Removing the handlers here pairs with adding them in OnShowing, so repeated show and
		// hide cycles do not stack handlers and fire one click several times.
		BuyButtonLeft.Clicked -= OnLeftButtonClicked;
		BuyButtonRight.Clicked -= OnRightButtonClicked;
		SelectButton.Clicked -= SelectButtonClicked;
		missionGiftButton.Clicked -= OnMissionGiftClicked;
	}

	protected override void OnShowing()
	{
		base.OnShowing();
		BuyButtonLeft.Clicked += OnLeftButtonClicked;
		BuyButtonRight.Clicked += OnRightButtonClicked;
		missionGiftButton.Clicked += OnMissionGiftClicked;
		SelectButton.Clicked += SelectButtonClicked;
		hubMainMissions = GUIScreen.Get<GUIScreen_HubMainMissions>();
		m_currentMission = hubMainMissions.CurrentMission;
		mapTryItem = ItemManager.Instance.GetItem("Item_Product_Func_maptry");
		// A count of zero or less means no trials remain, so the trial-buy button is shown; e.g. a
		// count of 3 shows the select button instead, with the label formatted from the item's
		// cost and 3.
		int count = SaveGameManager.GetTryMapCount(m_currentMission.name);
		if(count <= 0)
		{
			BuyButtonRight.gameObject.SetActive(true);
			SelectButton.gameObject.SetActive(false);
		}
		else
		{
			BuyButtonRight.gameObject.SetActive(false);
			SelectButton.gameObject.SetActive(true);
			missionTrialPrice.text = string.Format(GUIUtils.GetTermTranslation("TITLE_MAP_TRYPRICE"), mapTryItem.MoneyCost, count);
		}
	}

	private void OnLeftButtonClicked(GUIButton button)
	{
		// Listeners are attached before the purchase starts so the result reaches this piece; each
		// result callback detaches them again.
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded += OnPurchaseSuccess;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed += OnPurechaseFailed;
		if(Yodo1SDKManager.instance.IsOpenThirdPay)
		{
			GUIPiece_BuyMap pieceBuyMap = GUIPiece.Get<GUIPiece_BuyMap>();
			if(pieceBuyMap != null)
			{
				pieceBuyMap.SetInfo(m_currentMission.ProductID);
				pieceBuyMap.Show("");	
			}
		}
		else
		{
			GUIPiece.Get<GUIPiece_Yodo1Loading>().Show();
			// The pay type is set to Message before the store call is made.
			Yodo1SDKManager.payType = Yodo1SDKManager.PayType.Message;
			Singleton<StoreManager>.Instance.PurchaseProduct(m_currentMission.ProductID);
		}
	}

	private void OnRightButtonClicked(GUIButton button)
	{
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded += OnTryPurchaseSuccess;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed += OnPurechaseFailed;
		if(Yodo1SDKManager.instance.IsOpenThirdPay)
		{
			GUIPiece_BuyMap pieceBuyMap = GUIPiece.Get<GUIPiece_BuyMap>();
			if(pieceBuyMap != null)
			{
				// Differs from the left button only in the product: the shared map-trial product
				// instead of the mission's own ProductID.
				pieceBuyMap.SetInfo(Item_Product_Func.PRODUCT_FUNC_MAPTRY);
				pieceBuyMap.Show("");	
			}
		}
		else
		{
			GUIPiece.Get<GUIPiece_Yodo1Loading>().Show();
			Yodo1SDKManager.payType = Yodo1SDKManager.PayType.Message;
			Singleton<StoreManager>.Instance.PurchaseProduct(Item_Product_Func.PRODUCT_FUNC_MAPTRY);
		}
	}

	private void SelectButtonClicked(GUIButton button)
	{
		// Re-reads the saved count instead of using the value from OnShowing, so travel happens
		// only while trials remain.
		int count = SaveGameManager.GetTryMapCount(m_currentMission.name);
		if(count > 0)
		{
			GUIScreen.Get<GUIScreen_HubMainMissions>().TravelToCurrentMission();
			missionTrialPrice.text = string.Format(GUIUtils.GetTermTranslation("TITLE_MAP_TRYPRICE"), mapTryItem.MoneyCost, count);
		}
	}

	private void OnPurchaseSuccess(string value, string transitionId)
	{
		GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();
		Yodo1SDKManager.EventWithJson("BUY_MAP",value);
		// A full purchase sets the mission's saved trial count to 0 and detaches both listeners
		// before travelling to the mission.
		SaveGameManager.SetTryMapCount(m_currentMission.name,0);
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= OnPurchaseSuccess;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= OnPurechaseFailed;
		GUIScreen.Get<GUIScreen_HubMainMissions>().TravelToCurrentMission();
	}

	private void OnTryPurchaseSuccess(string value, string transitionId)
	{
		GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();
		// After a trial purchase, the select button replaces the trial-buy button and the label
		// shows maxCount as the count.
		BuyButtonRight.gameObject.SetActive(false);
		SelectButton.gameObject.SetActive(true);
		missionTrialPrice.text = string.Format(GUIUtils.GetTermTranslation("TITLE_MAP_TRYPRICE"), mapTryItem.MoneyCost, maxCount);
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= OnTryPurchaseSuccess;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= OnPurechaseFailed;
		GUIScreen.Get<GUIScreen_HubMainMissions>().TravelToCurrentMission();
	}

	private void OnPurechaseFailed(string value)
	{
		GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= OnPurchaseSuccess;
		// This failure handler serves both the full and the trial purchase, so it detaches both
		// success handlers; removing a delegate that is not attached leaves a C# event unchanged.
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= OnTryPurchaseSuccess;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= OnPurechaseFailed;
		GameTools.PopWindows("GIFT_FAIL","GIFT_FAIL_DES",null);
	}
	private void OnMissionGiftClicked(GUIButton button)
	{
		// The gift bag type is looked up from the mission name and passed to init before the gift
		// piece is shown.
		string giftType = GameTools.GetGiftBagByMissionName(m_currentMission.name);
		GUIPiece.Get<GUIPiece_BuyGift>().init(giftType);
		GUIPiece.Get<GUIPiece_BuyGift>().Show();	
	}
}
