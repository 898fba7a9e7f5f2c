/*
 * Shows a paid gift bag offer and runs its purchase. Init picks the offer type and loads its
 * background, and the texture callback sets the layout and the store product id. When third-party
 * pay is on, an Android pay component takes the buy button's place; otherwise Click_Buy starts
 * PurchaseProduct, which subscribes to StoreManager's success and failure events before requesting
 * the purchase. Both handlers unsubscribe, hide the loading piece and clear m_hasClickBuy. On
 * success, the type chosen in Init decides which reward is saved and which gift button is swapped,
 * and then the piece hides.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIPiece_GiftBag : GUIPiece
{
    public enum GiftType
    {
        videoAd,
        QGiftBag,
        LuxuryGiftBag,
        DayGiftBag,
        SuperGiftBag,
        WorldCupSoccerGift,
        InfiniteRevive,
        UnlockAllPlayer,
        UnlockAllMap
    }
    public static readonly string productIdPaid_QGiftBag = "product_fresh";
    public static readonly string productIdPaid_DayGiftBag = "product_daily_gift";
    /// <summary>
    /// Offer type set by Init; PurchaseProduct and ProductSucceeded branch on it.
    /// </summary>
    GiftType tempType;
    public UITexture bg_texture;
    public GUITransition transition;

    public GameObject buttonBuy;
    public GUIButton buttonClose;
    /// <summary>
    /// Store product id, set only by the texture callbacks for QGiftBag and DayGiftBag.
    /// </summary>
    string tempProductId;

    public GameObject androidPayObj;
    Yodo1AndroidPay androidPay;

    /// <summary>
    /// Guards against a second purchase request while one is pending; both store handlers clear it.
    /// </summary>
    [HideInInspector]
    public bool m_hasClickBuy;
    protected override void Awake()
    {
        base.Awake();
        buttonClose.Clicked += ClickClose;
        // With third-party pay, the Android pay prefab is loaded from Resources, parented under
        // androidPayObj and initialised for the daily gift, and the buy button is hidden.
        // Otherwise a click trigger wires the buy button to Click_Buy.
        if (Yodo1SDKManager.instance.IsOpenThirdPay)
        {
            androidPay = Instantiate<Yodo1AndroidPay>(Resources.Load<Yodo1AndroidPay>("Yodo1Extend/Yodo1AndroidPay1"));


            androidPay.transform.parent = androidPayObj.transform;
            androidPay.transform.localPosition = Vector3.one;
            androidPay.Init(Yodo1AndroidPay.AndroidPayType.GIFTDAILY);
            buttonBuy.gameObject.SetActive(false);
        }
        else
        {
            UIEventTrigger click_buy = buttonBuy.gameObject.AddComponent<UIEventTrigger>();
            EventDelegate.Add(click_buy.onClick, Click_Buy);
        }
    }
    /// <summary>
    /// Swaps the fresh-player gift button for the daily one, records the purchase, logs an event
    /// named from the pay type and parent screen, then saves and syncs.
    /// </summary>
    public void onFreshGiftBught()
    {
        GUIPiece.Get<GUIPiece_GiftBagButton>().RemoveButton(GiftType.QGiftBag);
        GUIPiece.Get<GUIPiece_GiftBagButton>().AddButton(GiftType.DayGiftBag);
        SaveGameManager.QGiftBag = true;

        Yodo1SDKManager.EventWithJson("BUY_SUCCESS_QGIFTBAG" + Yodo1SDKManager.payType.ToString().ToUpper()
          + GetParentUI(), string.Empty);

        SaveGameManager.Save();
        SaveGameManager.Synchronise(false);
    }
    public void onDayGiftBught()
    {
        GUIPiece.Get<GUIPiece_GiftBagButton>().RemoveButton(GiftType.DayGiftBag);
        // Stores the purchase moment as a string.
        SaveGameManager.HasBoughtedNewPlayerGift = System.DateTime.Now.ToString();

        Yodo1SDKManager.EventWithJson("BUY_SUCCESS_DAYGIFTBAG" + Yodo1SDKManager.payType.ToString().ToUpper()
          + GetParentUI(), string.Empty);

        SaveGameManager.Save();
        SaveGameManager.Synchronise(false);
    }
    public void onWordCupGiftBught()
    {
        GUIPiece.Get<GUIPiece_GiftBagButton>().RemoveButton(GiftType.WorldCupSoccerGift);
        SaveGameManager.WorldCupGift = true;
        SaveGameManager.Save();
        SaveGameManager.Synchronise(false);
    }
    public void ProductSucceeded(string parm, string transactionId)
    {
        GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();

        // Each PurchaseProduct subscribes again, so both handlers unsubscribe to keep one pair
        // registered per purchase.
        StoreManager.Instance.OnPurchaseProductSucceeded -= ProductSucceeded;
        StoreManager.Instance.OnPurchaseProductFailed -= ProductFailed;
        m_hasClickBuy = false;
        // Types without a case here get no reward handling, but the piece still hides.
        switch (tempType)
        {
            case GiftType.QGiftBag:
                onFreshGiftBught();
                break;
            case GiftType.DayGiftBag:
                onDayGiftBught();
                break;
            case GiftType.WorldCupSoccerGift:
                onWordCupGiftBught();
                break;
        }
        Hide();
    }
    public void ProductFailed(string parm)
    {
        GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();

        GameTools.PopWindows("GIFT_FAIL", "GIFT_FAIL_DES", null);

        StoreManager.Instance.OnPurchaseProductSucceeded -= ProductSucceeded;
        StoreManager.Instance.OnPurchaseProductFailed -= ProductFailed;
        m_hasClickBuy = false;
    }
    public override bool OnBack()
    {
        Hide();

        return true;
    }

    protected override void OnShowing()
    {
        base.OnShowing();
        transition.Show();
    }



/// <summary>
/// Only QGiftBag and DayGiftBag load a background and set a product id; other types just set
/// tempType.
/// </summary>
public void Init(GiftType type)
{
	string product = string.Empty;
	switch(type)
	{
		case GiftType.QGiftBag:
			product = "Texture/bg_QGiftBag";
            StartCoroutine(LoadTexture(product, LoadQGiftBag));
			break;
		case GiftType.DayGiftBag:
			product = "Texture/bg_DayGiftBag";
                StartCoroutine(LoadTexture(product, LoadDayGiftBag));
                break;
	}
	tempType = type;
}
    /// <summary>
    /// The texture is loaded and handed to the callback synchronously inside StartCoroutine, before
    /// the end-of-frame wait; the callback gets null if the asset is missing or is not a Texture.
    /// </summary>
    IEnumerator LoadTexture(string path, System.Action<Texture> actionEvent)
    {
        if (actionEvent != null)
        {
            actionEvent(Resources.Load(path) as Texture);
        }
        yield return new WaitForEndOfFrame();
    }
	void LoadQGiftBag(Texture texture)
	{
		bg_texture.mainTexture = texture;
		// Fixed layout for the fresh-player offer art.
		bg_texture.width =1240;
		bg_texture.height=1104;
		bg_texture.transform.localPosition = new Vector3(0,50,0);
		tempProductId = productIdPaid_QGiftBag;

		buttonBuy.transform.localPosition = new Vector3(0,-660,0);

		buttonClose.transform.localPosition = new Vector3(700,350,0);
	}
	void LoadDayGiftBag(Texture texture)
	{
		bg_texture.mainTexture = texture;
		bg_texture.width =1594;
		bg_texture.height=826;
		bg_texture.transform.localPosition = new Vector3(0,-50,0);
		tempProductId = productIdPaid_DayGiftBag;
		buttonBuy.transform.localPosition = new Vector3(0,-650,0);
		buttonClose.transform.localPosition = new Vector3(770,300,0);
	}
	public void ClickClose(GUIButton button)
	{
		bg_texture.mainTexture=null;
        Hide();
	}

    public void Click_Buy()
    {
            // Click_Buy and PurchaseProduct both check the flag, so repeated taps send one
            // request.
            if (m_hasClickBuy)
        {
            return;
        }
        GUIPiece.Get<GUIPiece_Yodo1Loading>().Show(string.Empty);
        PurchaseProduct();
    }
    public void PurchaseProduct()
   {
       if (m_hasClickBuy)
       {
           return;
       }
		GUIPiece.Get<GUIPiece_Yodo1Loading>().Show(string.Empty);
    	StoreManager.Instance.OnPurchaseProductSucceeded += ProductSucceeded;
    	StoreManager.Instance.OnPurchaseProductFailed += ProductFailed;
    	// The analytics event name joins the offer, the upper-cased pay type and the parent
    	// screen, for example BUY_QGIFTBAG + payType + GUIScreen_Hub.
    	if(tempType == GiftType.QGiftBag)
    	{
       		Yodo1SDKManager.EventWithJson("BUY_QGIFTBAG" + Yodo1SDKManager.payType.ToString().ToUpper() + GetParentUI(), string.Empty);
			
    	}
        else if(tempType == GiftType.DayGiftBag)
    	{
       		Yodo1SDKManager.EventWithJson("BUY_DAYGIFTBAG" + Yodo1SDKManager.payType.ToString().ToUpper() + GetParentUI(), string.Empty);
			
    	}
    	// Set before the store call so that a click during the request is ignored.
    	m_hasClickBuy = true;
   		 StoreManager.Instance.PurchaseProduct(tempProductId, false, string.Empty);
   }

/// <summary>
/// Names the screen hosting the gift bag button: GUIScreen_Hub or GUIScreen_Title, or else empty,
/// which leaves the event name without a screen suffix.
/// </summary>
private string GetParentUI()
{
    GUIScreen parentUi = GUIPiece.Get<GUIPiece_GiftBagButton>().GetParentUI<GUIScreen>();
    string str = string.Empty;
    if (parentUi is GUIScreen_Hub)
    {
        str = "GUIScreen_Hub";
    }

    else if (parentUi is GUIScreen_Title)
    {
        str = "GUIScreen_Title";
    }

    return str;
}
}
