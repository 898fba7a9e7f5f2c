/*
 * Shows a purchasable gift and runs its purchase, either for money through StoreManager or for
 * in-game tokens. init must be called with the item name before use: it loads the gift and its
 * background texture, then picks which buy buttons and which discount label to show. The money
 * buttons set the pay type, show the loading piece and subscribe ProductSucceeded and
 * ProductFailed to the store events before requesting the product; each of those handlers
 * unsubscribes both. The token button deducts tokens directly or, when the player has too few,
 * asks the store for a token pack. Analytics event names are built from the gift's event id, a
 * suffix kept in EventEnd and the m_from source passed to Show.
 */
using UnityEngine;
using System;

public class GUIPiece_BuyGift : GUIPiece
{
    public UITexture BGTexture;
    public GUIButton BuyButton;
    public GUIButton BuyTokenButton;
    public GUIButton messageButton;
    public GUIButton otherButton;
    public GUIButton closeButton;
    
    public GUITransition transition;
    
    public UILabel discount;
    
    public GameObject discountSprite;
    
    public Item_TokenPack tokenPack;

    /// <summary>
    /// Set by init and read by every click and result handler, so init has to run before any button
    /// is pressed.
    /// </summary>
    private Item_Product gift;

    /// <summary>
    /// Holds the suffix chosen by the button that started the purchase; the success handlers reuse
    /// it so the event names match. For example, id "A", suffix "_DETAIL" and source "HUB" give
    /// "BUY_A_DETAIL_HUB" and then "BUY_SUCCESSA_DETAIL_HUB".
    /// </summary>
    private string EventEnd;

    protected override void OnShowing()
    {
        transition.Show();
    }
    public void init(string itemName )
    {
        gift = GiftManager.Instance.GetGiftByItemName(itemName);
        BGTexture.mainTexture = Resources.Load(gift.GetGiftTexture(gift.BuyTextureName)) as Texture;

        // A single buy button is used when third-party pay is off, or when the money cost allows
        // only the other pay type.
        if (!Yodo1SDKManager.instance.IsOpenThirdPay)
        {
            UseOneButton();
        }
        
        if (Yodo1SDKManager.CheckIfOtherPaytypeOnly(gift.MoneyCost))
        {
            UseOneButton();
        }

        // Checked after the pay-type checks, so a token price hides every money button, including
        // the one UseOneButton turned on.
        if (gift.TokenCost>0)
        {
            ShowTokenButton();
        }
        else
        {
            
            BuyTokenButton.gameObject.SetActive(false);
        }
        
        string dis = Yodo1SDKManager.ShowThirdDiscount();
       
        // int.Parse is only reached for a non-empty string. The discount shows only when
        // third-party pay is open and the value is above zero, and the number is put in front of
        // the label's existing text.
        if (Yodo1SDKManager.instance.IsOpenThirdPay && !string.IsNullOrEmpty(dis) && int.Parse(dis) > 0)
        {
            var discountTxt = discount.text.ToString();
            discount.text= dis + discountTxt;
        }
        else
        {
            discount.text = String.Empty;
            discountSprite.gameObject.SetActive(false);
            
        }



    }

    public void OnCloseButtonClick(GUIButton button)
    {
        Hide();
    }

    public void OnBuyButtonClick(GUIButton button)
    {

        GUIPiece.Get<GUIPiece_Yodo1Loading>().Show(string.Empty);
        Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded += ProductSucceeded;
        Singleton<StoreManager>.Instance.OnPurchaseProductFailed += ProductFailed;

        // Uses the same rule as init: the single button pays with the other type when the money
        // cost allows only that, and otherwise pays by message.
        if (Yodo1SDKManager.CheckIfOtherPaytypeOnly(gift.MoneyCost))
        {
            Yodo1SDKManager.payType = Yodo1SDKManager.PayType.Other;
        }
        else
        {
            Yodo1SDKManager.payType = Yodo1SDKManager.PayType.Message;
        }

        Singleton<StoreManager>.Instance.PurchaseProduct(gift.ProductID, false, String.Empty);
        EventEnd = "_DETAIL";
        var name = "BUY_" + gift.EventId + EventEnd + "_" + m_from;
        Yodo1SDKManager.EventWithJson(name, String.Empty);
        Yodo1SDKManager.EventWithSwitchScreenAndType(gift.EventId + "_DETAIL", Yodo1SDKManager.EventKind.CLICK_PURCHASE, m_from);

    }

    void GoToTokenItem()
    {
        HideWindows();
        GUIScreen_HubShop.GoToItem(this.tokenPack.name);
    }

    void HideWindows()
    {
        GUIPiece.Get<GUIPiece_GiftList>().Hide();
        this.Hide();
    }

    void CancelTokenItem()
    {
        
    }
    void showLakeOfToken()
    {
        Singleton<StoreManager>.Instance.PurchaseProduct(tokenPack.ProductID, true, "COIN2_NOT_ENOUGH");

    }
    
    public void OnBuyTokenButtonClick(GUIButton button)
    {
        EventEnd = "_DETAIL";
        var name = "BUY_" + gift.EventId + EventEnd + "_" + m_from;
        Yodo1SDKManager.EventWithJson(name, String.Empty);
        Yodo1SDKManager.EventWithSwitchScreenAndType(gift.EventId + "_DETAIL", Yodo1SDKManager.EventKind.CLICK_PURCHASE, m_from);
         // A token gift never touches the store events here: with enough tokens it completes at
         // once through TokenSucceeded, and with too few it requests the token pack instead of the
         // gift.
         if (gift.TokenCost > SaveGameManager.Tokens)
         {
             showLakeOfToken();
         }
        else
         {
             SaveGameManager.RemoveTokens(this.gift.TokenCost);
             this.gift.OnPurchase(string.Empty);
             TokenSucceeded();
         }
    }

    
    public void OnMessageButtonClick(GUIButton button)
    {
        GUIPiece.Get<GUIPiece_Yodo1Loading>().Show(string.Empty);
        Yodo1SDKManager.payType = Yodo1SDKManager.PayType.Message;
        Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded += ProductSucceeded;
        Singleton<StoreManager>.Instance.OnPurchaseProductFailed += ProductFailed;
        Singleton<StoreManager>.Instance.PurchaseProduct(gift.ProductID, false, String.Empty);
        EventEnd = "_DETAIL_MESSAGE";
        var name = "BUY_" + gift.EventId + EventEnd + "_" + m_from;
        Yodo1SDKManager.EventWithJson(name, String.Empty);
    }

    public void OnOtherButtonClick(GUIButton button)
    {
        
        GUIPiece.Get<GUIPiece_Yodo1Loading>().Show(string.Empty);
        Yodo1SDKManager.payType = Yodo1SDKManager.PayType.Other;
        Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded += ProductSucceeded;
        Singleton<StoreManager>.Instance.OnPurchaseProductFailed += ProductFailed;
        Singleton<StoreManager>.Instance.PurchaseProduct(gift.ProductID, false, String.Empty);
        EventEnd = "_DETAIL_OTHER";
        var name = "BUY_" + gift.EventId + EventEnd+ "_"+ m_from;
        Yodo1SDKManager.EventWithJson(name, String.Empty);
    }

    public void ProductSucceeded(string parm, string transitionId)
    {   
        
        GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();

        var name = "BUY_SUCCESS" + gift.EventId + EventEnd + "_"+ m_from;
        Yodo1SDKManager.EventWithJson(name, String.Empty);
        Yodo1SDKManager.EventWithSwitchScreenAndType(gift.EventId + "_DETAIL", Yodo1SDKManager.EventKind.PURCHASE_SUCCESS, m_from); ;
        
        var event3 = "_WITH_" + ChallengeManager.Instance.TotalCurrentStars.ToString() + "_STARS";
        Yodo1SDKManager.EventWithSwitchScreenAndType(gift.EventId + event3, Yodo1SDKManager.EventKind.NONE, string.Empty); ;

        GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();
        Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= ProductSucceeded;
        Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= ProductFailed;
        GameTools.PopWindows("YODO1_TIP_BACK_TITLE", "DES_TOKEN_BUY_SCESS");

        // A gift that can be bought many times keeps the window open and is not recorded; any
        // other gift closes the window and is saved as bought.
        if (gift.BuyMultiTimes == true)
        {
            return;
        }
        else
        {
            this.Hide();
            SaveGameManager.AddGiftItemBought(gift.name);
        }




    }

    public void TokenSucceeded()
    {
        var name = "BUY_SUCCESS" + gift.EventId + EventEnd + "_" + m_from;
        Yodo1SDKManager.EventWithJson(name, String.Empty);
        Yodo1SDKManager.EventWithSwitchScreenAndType(gift.EventId + "_DETAIL", Yodo1SDKManager.EventKind.PURCHASE_SUCCESS, m_from); ;

        var event3 = "_WITH_" + ChallengeManager.Instance.TotalCurrentStars.ToString() + "_STARS";
        Yodo1SDKManager.EventWithSwitchScreenAndType(gift.EventId + event3, Yodo1SDKManager.EventKind.NONE, string.Empty); ;
        
        if (gift.BuyMultiTimes == true)
        {
            return;
        }
        else
        {
            this.Hide();
            SaveGameManager.AddGiftItemBought(gift.name);
        }




    }

    /// <summary>
    /// Hides the loading piece, shows a failure popup and unsubscribes both handlers; the gift
    /// window stays open for another try.
    /// </summary>
    public void ProductFailed(string parm)
    {
        GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();
        GameTools.PopWindows("GIFT_FAIL", "GIFT_FAIL_DES");
        Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= ProductSucceeded;
        Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= ProductFailed;
    }

    /// <summary>
    /// Closes this window and passes the gift name to the gift list piece.
    /// </summary>
    public void finishPurchase()
    {
        this.Hide();
        GUIPiece.Get<GUIPiece_GiftList>().finishPurchase(gift.name);
    }

    /// <summary>
    /// Hides the message and other-pay buttons, leaving one generic buy button.
    /// </summary>
    public void UseOneButton()
    {
        messageButton.gameObject.SetActive(false);
        otherButton.gameObject.SetActive(false);
        BuyButton.gameObject.SetActive(true);
    }

    public void ShowTokenButton()
    {
        messageButton.gameObject.SetActive(false);
        otherButton.gameObject.SetActive(false);
        BuyButton.gameObject.SetActive(false);
        BuyTokenButton.gameObject.SetActive(true);
    }
    protected override void Awake()
    {
        base.Awake();
        // Buttons are wired once here, so init can change which ones are visible without rewiring
        // them.
        BuyTokenButton.Clicked += OnBuyTokenButtonClick;
        BuyButton.Clicked += OnBuyButtonClick;
        messageButton.Clicked += OnMessageButtonClick;
        otherButton.Clicked += OnOtherButtonClick;
        closeButton.Clicked += OnCloseButtonClick;
    }

    /// <summary>
    /// Always takes the back key and closes this window.
    /// </summary>
    public override bool OnBack()
    {
        Hide();
        return true;
    }
}
