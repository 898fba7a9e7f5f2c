/*
 * Drives a two-button payment choice view: Init sets the discount label and then either greys both
 * buttons out or hooks up their clicks. A click records the chosen pay method in the SDK manager's
 * static payType and then runs the purchase action for the view this panel was opened for.
 */
using System.Collections.Generic;
using UnityEngine;

public class Yodo1AndroidPay : MonoBehaviour {

	public enum AndroidPayType
	{
		SHOP,         //物品商城不足
		GIFTRICH,			//豪华礼物不足
		GIFTDAILY,
		GIFTMAP,
		GIFTMAP2,
		MAINMISSION,   //任务购买
		RELIVE         //复活
	}

	private AndroidPayType _viewName;

	private Yodo1SDKManager.PayType payType;
	public GUIButton messagePay;
	public GUIButton otherPay;
	public UISprite icon;
	public UILabel discount;
	public UILabel messagePayLabel;	
	public UILabel otherPayLabel;

	public void Init(AndroidPayType name)
	{
		_viewName = name;
		SetDisCountLabel(name);
		// The discount text must be empty or numeric, because int.Parse throws on other text; a
		// value above zero is put in front of the label's existing text, e.g. "20" followed by
		// that text.
		string dis = Yodo1SDKManager.ShowThirdDiscount();
		if (!string.IsNullOrEmpty(dis) && int.Parse(dis) > 0)
		{
			string thridPriceStr = discount.text.ToString();
			discount.text = dis+ thridPriceStr;
		}
		else
		{
			discount.text = string.Empty;
			icon.gameObject.SetActive(false);
			
		}
		if(name == AndroidPayType.GIFTMAP)
		{
			// Map gift views whose saved purchase flag equals 1 are shown disabled instead of
			// wired, so a bought gift cannot be paid for again from here.
			bool purchase = SaveGameManager.GetMapGiftArr("gift48Purchase") == 1 ? true : false;     
        if(purchase) 
	        {
		     SetPayDisibled();
		    }
			else
			{
				SetDelegate();
			}
		}
		else if(name == AndroidPayType.GIFTMAP2)
		{
			bool purchase = SaveGameManager.GetMapGiftArr("gift52Purchase") == 1 ? true : false;     
        if(purchase) 
	        {
		     SetPayDisibled();
		    }
			else
			{
				SetDelegate();
			}
		}
		else
		{
			SetDelegate();
		}
	}

	private void SetDelegate()
	{
		// Each call adds a new UIEventTrigger, while RemoveDelegate reads only the first one it
		// finds, so it undoes only the first wiring.
		UIEventTrigger messageEvent = messagePay.gameObject.AddComponent<UIEventTrigger>();
		EventDelegate.Add(messageEvent.onClick, MessageDelegate);

		UIEventTrigger otherEvent = otherPay.gameObject.AddComponent<UIEventTrigger>();
		EventDelegate.Add(otherEvent.onClick, OtherDelegate);
	}

	public void RemoveDelegate()
	{
		// Needs SetDelegate to have run first; without a trigger GetComponent returns null and the
		// Remove calls throw.
		UIEventTrigger messageEvent = messagePay.gameObject.GetComponent<UIEventTrigger>();
		EventDelegate.Remove(messageEvent.onClick, MessageDelegate);

		UIEventTrigger otherEvent = otherPay.gameObject.GetComponent<UIEventTrigger>();
		EventDelegate.Remove(otherEvent.onClick, OtherDelegate);
		
		SetPayDisibled();
	}

	public void SetDisCountLabel(AndroidPayType type)
	{
		otherPayLabel.text="其他支付";
		icon.gameObject.SetActive(false);
	}

	public void SetPayTypeHide(Yodo1SDKManager.PayType type)
	{
		messagePay.gameObject.SetActive(type == Yodo1SDKManager.PayType.Message?false:true);
		otherPay.gameObject.SetActive(type ==Yodo1SDKManager.PayType.Other?false:true);
	}

	public void SetPayDisibled()
	{
		messagePay.sprite.color = Yodo1SDKManager.instance.darkColor;
		otherPay.sprite.color = Yodo1SDKManager.instance.darkColor;
		messagePay.IsDisabled = true;
		otherPay.IsDisabled = true;	
		icon.color = Yodo1SDKManager.instance.darkColor;	
	}

	
	public void MessageDelegate()
	{
		// Sets the static pay type on the SDK manager; this component's own payType field is left
		// as it was.
		Yodo1SDKManager.payType = Yodo1SDKManager.PayType.Message;
		ButtonClickAction(1);

	}
	public void OtherDelegate()
	{
		Yodo1SDKManager.payType = Yodo1SDKManager.PayType.Other;
		ButtonClickAction(2);
	}

	public 	Yodo1SDKManager.PayType GetPayType()
	{
		return payType;
	}

	private void ButtonClickAction(int type)
	{
			// Dispatch depends only on the view name given to Init; GIFTRICH, MAINMISSION and both
			// map gift views lead to no action in this switch.
			switch (_viewName)
		{			
		      	case AndroidPayType.SHOP:
					  GUIScreen.Get<GUIScreen_HubShop>().itemPedestal.OnBuyProductClick();
				break;
				case AndroidPayType.GIFTDAILY:					
					   GUIPiece.Get<GUIPiece_GiftBag>().PurchaseProduct();
					break;
				case AndroidPayType.GIFTRICH:
					break;
				case AndroidPayType.MAINMISSION:
					break;
				case AndroidPayType.RELIVE:
				    GUIScreen.Get<GUIScreen_GameDead>().OnAndroidReliveButtonClick(null);
					 break;
					
		}
	}
}
