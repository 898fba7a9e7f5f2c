/*
 * Base for store products: a product is unlocked when the saved count for its name is above zero,
 * and GetGiftTexture builds a texture path under the sale gift folder.
 */
using UnityEngine;

public abstract class Item_Product : Item
{
	public string TextureName;

	public string BuyTextureName;

	public string BuyTextureName_Android;

	public bool BuyMultiTimes;

	public bool IsReceiveFree;

	public bool IsShowCountDown;

	public string orignalText;

	public string orignalTextIconName;

	public override bool Unlocked
	{
		get
		{
			return SaveGameManager.GetItem(base.name).Count > 0;
		}
	}

	public string GetGiftTexture(string name)
	{
		return "Texture/SaleGift/ANDROID/" + name;
	}
}
