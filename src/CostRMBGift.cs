using UnityEngine;

/// <summary>
/// One gift pack entry of the gift list: its picture, price and buy buttons (money, carrier
/// message, other channel, tokens, daily claim). A bought gift that can't be bought again, or a
/// repeatable one already taken today, shows as bought.
/// </summary>
public class CostRMBGift : MonoBehaviour
{
	public Item_Product item;

	public UITexture pictureTexture;
	public UILabel priceLabel;
	public UILabel tokenPriceLabel;
	public GameObject boughtObject;

	public GUIButton BuyButton;
	public GUIButton BuyTokenButton;
	public GUIButton DailyButton;
	public GUIButton messageButton;
	public GUIButton otherButton;
	public GUIButton pictureButton;

	public Item_Product Gift
	{
		get { return item; }
	}

	public void init(Item_Product gift)
	{
		item = gift;
		gameObject.name = gift.name;
		SetTexture(gift.TextureName);

		bool byTokens = gift.TokenCost > 0;
		bool daily = gift.IsReceiveFree;
		// A money gift pays through the third-party pair in place of BuyButton, as in the gift pack.
		bool thirdPay = !byTokens && !daily && Yodo1SDKManager.instance.IsOpenThirdPay && !Yodo1SDKManager.CheckIfOtherPaytypeOnly(gift.MoneyCost);
		if (priceLabel)
		{
			priceLabel.text = gift.MoneyCost.ToString() + "元";
		}
		if (tokenPriceLabel)
		{
			tokenPriceLabel.text = gift.TokenCost.ToString();
		}
		SetButtonActive(BuyButton, !byTokens && !daily && !thirdPay);
		SetButtonActive(messageButton, thirdPay);
		SetButtonActive(otherButton, thirdPay);
		SetButtonActive(BuyTokenButton, byTokens && !daily);
		SetButtonActive(DailyButton, daily);
		if (boughtObject)
		{
			boughtObject.SetActive(false);
		}

		if (SaveGameManager.GetGiftItemStatus(gift.name) && (!gift.BuyMultiTimes || !GiftManager.Instance.DailyGift()))
		{
			finishPurchase();
		}
	}

	/// <summary>
	/// The featured entry shows the gift's large picture.
	/// </summary>
	public void setFirstTexture()
	{
		SetTexture(item.BuyTextureName);
	}

	/// <summary>
	/// Shows the gift as bought: no buy buttons.
	/// </summary>
	public void finishPurchase()
	{
		SetButtonActive(BuyButton, false);
		SetButtonActive(BuyTokenButton, false);
		SetButtonActive(DailyButton, false);
		SetButtonActive(messageButton, false);
		SetButtonActive(otherButton, false);
		if (boughtObject)
		{
			boughtObject.SetActive(true);
		}
	}

	private void SetTexture(string textureName)
	{
		if (pictureTexture && !string.IsNullOrEmpty(textureName))
		{
			pictureTexture.mainTexture = Resources.Load(item.GetGiftTexture(textureName)) as Texture;
		}
	}

	private static void SetButtonActive(GUIButton button, bool active)
	{
		if (button)
		{
			button.gameObject.SetActive(active);
		}
	}
}
