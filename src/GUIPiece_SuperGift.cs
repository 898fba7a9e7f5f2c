/*
 * A gift popup that sells one product. When it shows, it plays its transition and loads two
 * background textures from Resources. The buy button shows a loading piece, attaches purchase
 * success and failure handlers to the store, and starts a purchase for the product ID of a fixed
 * item. Each handler hides the loading piece, detaches both handlers and opens a message window.
 * On success the popup also hides itself.
 */
using UnityEngine;

public class GUIPiece_SuperGift : GUIPiece
{
    public UITexture BGTexture;
    public UITexture BGTexture1;
    public GUIButton BuyButton;
    public GUIButton closeButton;

    public GUITransition transition;

    protected override void OnShowing()
    {
        transition.Show();
        BGTexture.mainTexture = Resources.Load("Texture/SaleGift/IOS/GIft_Super01") as Texture;
        BGTexture1.mainTexture = Resources.Load("Texture/SaleGift/IOS/GIft_Super02") as Texture;
    }

    public void OnCloseButtonClick(GUIButton button)
    {
        Hide();
    }

    public void OnBuyButtonClick(GUIButton button)
    {
        GUIPiece.Get<GUIPiece_Yodo1Loading>().Show(string.Empty);

        // Both handlers are attached before PurchaseProduct runs, so a result reported during that
        // call still reaches them.
        StoreManager.Instance.OnPurchaseProductSucceeded += ProductSucceeded;

        StoreManager.Instance.OnPurchaseProductFailed += ProductFailed;

        // The product ID is read from the item stored under this key, so changing the item's data
        // changes what is bought.
        Item item = ItemManager.Instance.GetItem("Item_Product_Func_CompleteChallenges") as Item;

        StoreManager.Instance.PurchaseProduct(item.ProductID, false, string.Empty);
    }


    void HideWindows()
    {
        // Closes the gift list window as well as this popup.
        GUIPiece.Get<GUIPiece_GiftList>().Hide();
        Hide();
    }

    public void ProductSucceeded(string parm, string transitionId)
    {
        GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();
        // Both events are detached in each outcome, so one finished purchase leaves neither
        // handler on the store.
        StoreManager.Instance.OnPurchaseProductSucceeded -= ProductSucceeded;
        StoreManager.Instance.OnPurchaseProductFailed -= ProductFailed;

        GameTools.PopWindows("VALDEDOR_TIP_BACK_TITLE", "DES_TOKEN_BUY_SCESS", null, null, GUIPiece_Tip.ETipType.singleButton);
        Hide();
    }

    //移除按钮
    public void onSuperGiftBught()
    {
        // Hides the grade award button on the title screen and drops both gift bag buttons before
        // the daily check below.
        GUIScreen.Get<GUIScreen_Title>().GradeAwardButton.gameObject.SetActive(false);
        GUIPiece.Get<GUIPiece_GiftBagButton>().RemoveButton(GUIPiece_GiftBag.GiftType.SuperGiftBag);
        GUIPiece.Get<GUIPiece_GiftBagButton>().RemoveButton(GUIPiece_GiftBag.GiftType.QGiftBag);
        //有每日礼包的话，是否显示
        if (GiftManager.Instance.GetDailyGiftStatus())
        {
            GUIPiece.Get<GUIPiece_GiftBagButton>().AddButton(GUIPiece_GiftBag.GiftType.DayGiftBag);
        }
    }


    public void ProductFailed(string parm)
    {
        GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();
        GameTools.PopWindows("GIFT_FAIL", "GIFT_FAIL_DES", null);

        StoreManager.Instance.OnPurchaseProductSucceeded -= ProductSucceeded;
        StoreManager.Instance.OnPurchaseProductFailed -= ProductFailed;
    }

    protected override void Awake()
    {
        base.Awake();
        BuyButton.Clicked += OnBuyButtonClick;
        closeButton.Clicked += OnCloseButtonClick;
    }

    public override bool OnBack()
    {
        Hide();
        return true;
    }
}
