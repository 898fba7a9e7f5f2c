/*
 * Offers the nobility gift pack. In Awake, when third-party pay is open and the publish channel is
 * not one specific code, an instantiated pay widget replaces the buy button. Otherwise, the buy
 * button starts a StoreManager purchase of product_nobility_gift behind a loading overlay. The
 * gift textures are loaded on showing and released on hiding. A successful purchase saves the
 * game, hides the piece and refreshes the shop or the gift-bag button.
 */
using UnityEngine;

public class GUIPiece_NobilityGift : GUIPiece
{
	public GUIButton buyButton;
	public GameObject androidPayObj;
	Yodo1AndroidPay androidPay;

	public GUIButton closeButton;

	string eventlabel;

	public UITexture giftTexture;
	public UITexture giftTexturePrice;

	protected override void Awake()
	{
		base.Awake();
		if (Yodo1SDKManager.instance.IsOpenThirdPay && !Yodo1U3dUtils.GetPublishChannelCode().Equals("XIAOMI"))
		{
			androidPay = (Yodo1AndroidPay)Instantiate(Resources.Load<Yodo1AndroidPay>("Yodo1Extend/Yodo1AndroidPay1"));
			androidPay.transform.parent = androidPayObj.transform;
			// The widget is placed at local position (1, 1, 1) under androidPayObj.
			androidPay.transform.localPosition = Vector3.one;
			androidPay.Init(Yodo1AndroidPay.AndroidPayType.GIFTRICH);
			buyButton.gameObject.SetActive(false);
		}else{
			buyButton.Clicked += OnBuyClick;
		}
		closeButton.Clicked += CloseClick;
	}
	
	protected override void OnShowing()
	{
		base.OnShowing();
		// Textures are loaded on each show and set to null on hiding, so the piece does not hold
		// them while hidden.
		giftTexture.mainTexture = Resources.Load("Texture/yodo1_nobility_Gift") as Texture;
		giftTexturePrice.mainTexture = Resources.Load("Texture/Yodo1_Nobility_30") as Texture;

	}
	
	protected override void OnHiding()
	{
		base.OnHiding();
		giftTexture.mainTexture = null;
		giftTexturePrice.mainTexture = null;
	}
	
	public override bool OnBack()
	{
		Hide();
		return true;
	}


	/// <summary>
	/// Both OnBuyClick overloads share this flag: it blocks repeat purchases until a success or
	/// failure callback resets it.
	/// </summary>
	private bool alreadyPressed = false;
	void OnBuyClick(GUIButton button)
	{
		if(alreadyPressed)
			return;
		alreadyPressed = true;
		// The event name joins "BUY_NOBILITYGIFT", the upper-cased pay type and the label stored
		// by EventWithJson; e.g. pay type Message with label "_SHOP" gives
		// "BUY_NOBILITYGIFTMESSAGE_SHOP".
		Yodo1SDKManager.EventWithJson("BUY_NOBILITYGIFT"+Yodo1SDKManager.payType.ToString().ToUpper()+eventlabel,"");
		Item item = ItemManager.Instance.FindProduct("product_nobility_gift");
		GUIPiece.Get<GUIPiece_Yodo1Loading>().Show();
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed += OnPurchaseProductFailed;
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded += OnPurchaseProductSucceeded;
		Singleton<StoreManager>.Instance.PurchaseProduct(item.ProductID);
	}
	
	/// <summary>
	/// This public overload starts the same purchase without a button, guarded by the same flag.
	/// </summary>
	public void OnBuyClick()
	{
		if(alreadyPressed)
			return;
		alreadyPressed = true;
		Yodo1SDKManager.EventWithJson("BUY_NOBILITYGIFT"+Yodo1SDKManager.payType.ToString().ToUpper()+eventlabel,"");
		Item item = ItemManager.Instance.FindProduct("product_nobility_gift");
		GUIPiece.Get<GUIPiece_Yodo1Loading>().Show();
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed += OnPurchaseProductFailed;
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded += OnPurchaseProductSucceeded;
		Singleton<StoreManager>.Instance.PurchaseProduct(item.ProductID);
	}

	public void CloseClick(GUIButton button)
	{
		GUIPiece.Get<GUIPiece_NobilityGift>().Hide();
	}

	/// <summary>
	/// Only stores the label used in the purchase event names; it must be called before buying for
	/// the label to appear in them.
	/// </summary>
	public void EventWithJson(string label)
	{
		eventlabel = label;
	}

	private void OnPurchaseProductFailed(string reason)
	{
		alreadyPressed = false;
		GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= OnPurchaseProductSucceeded;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= OnPurchaseProductFailed;
		GameTools.PopWindows("GIFT_FAIL","GIFT_FAIL_DES",null);
	}

	public void OnPurchaseProductSucceeded(string productId, string transitionId)
	{
		alreadyPressed = false;
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= OnPurchaseProductSucceeded;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= OnPurchaseProductFailed;
		GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();
		GUIPiece.Get<GUIPiece_NobilityGift>().Hide();
		// The game is saved before refreshing, so the purchase result is persisted first.
		SaveGameManager.Save();
		refreshView();
	}

	public void refreshView()
	{
		// An open shop updates its gift state. If the hub or title screen is open, the luxury gift
		// bag button is removed. The success event is logged in every case.
		if (GUIScreen.Get<GUIScreen_HubShop>().IsOpen)
		{
			GUIScreen.Get<GUIScreen_HubShop>().updateGiftState();
		} 
		else if(GUIScreen.Get<GUIScreen_GameOver>().IsOpen)
		{
		}

		if(GUIScreen.Get<GUIScreen_Hub>().IsOpen||GUIScreen.Get<GUIScreen_Title>().IsOpen)
		{
			GUIPiece.Get<GUIPiece_GiftBagButton>().RemoveButton(GUIPiece_GiftBag.GiftType.LuxuryGiftBag);
		}
		Yodo1SDKManager.EventWithJson("BUY_SUCCESS_NOBILITYGIFT"+eventlabel,"");
	}
}
