/*
 * Payment chooser for one product; SetInfo must store the product ID first. Either pay button
 * shows the loading piece, records the payment route on the SDK manager, starts the purchase, and
 * hides this piece at once without waiting for the result.
 */
using UnityEngine;


public class GUIPiece_BuyMap : GUIPiece
{
    public GUIButton b_exit;
    public GUIButton b_messagePay;
    public GUIButton b_otherPay;

    private string _productID;

    protected override void Awake()
    {
        base.Awake();
        b_exit.Clicked += OnExitClicked;
        b_messagePay.Clicked += OnMessagePayClicked;
        b_otherPay.Clicked += OnOtherPayClicked;
    }

    void OnExitClicked(GUIButton button)
    {
        OnBack();
    }

    void OnMessagePayClicked(GUIButton button)
    {
        GUIPiece.Get<GUIPiece_Yodo1Loading>().Show();
        Yodo1SDKManager.payType = Yodo1SDKManager.PayType.Message;
        Singleton<StoreManager>.Instance.PurchaseProduct(_productID);
        OnBack();
    }

    void OnOtherPayClicked(GUIButton button)
    {
        GUIPiece.Get<GUIPiece_Yodo1Loading>().Show();
        Yodo1SDKManager.payType = Yodo1SDKManager.PayType.Other;
        Singleton<StoreManager>.Instance.PurchaseProduct(_productID);
        OnBack();
    }

    /// <summary>
    /// Returning true reports the back action as handled.
    /// </summary>
    public override bool OnBack()
    {
        Hide();
        return true;
    }

    public void SetInfo(string s_pdID)
    {
        _productID = s_pdID;
    }
}
