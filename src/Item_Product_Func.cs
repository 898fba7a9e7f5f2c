/*
 * A function product whose purchase is routed by ProductID to a matching SpecialProductManager
 * handler. The purchase is then logged as a BUY_ITEM analytics event carrying the item name with a
 * count of 1.
 */
using System.Collections.Generic;

public class Item_Product_Func : Item
{
	/// <summary>
	/// These are the ProductID values that OnPurchase recognises, and each one selects one handler.
	/// </summary>
	public static string PRODUCT_FUNC_MAPTRY = "product_maptry";

	public static string PRODUCT_FUNC_RELIVE = "product_relive";

	public static string PRODUCT_FUNC_WUDI = "product_func_wudi";

	public static string PRODUCT_FUNC_COMPLETECHALLENGES = "product_completechallenges";

	public static string PRODUCT_FUNC_INFINITEREVIVE = "product_infiniteRevive";

	public static string PRODUCT_FUNC_UNLOCKALLPLAYER = "product_unlockAllPlayer";

	public static string PRODUCT_FUNC_UNLOCKALLMAP = "product_unlockAllMap";

	public string TextureName;

	public string BuyTextureName;

	public string BuyTextureName_Android;

	public bool BuyMultiTimes;

	public string orignalText;

	public string orignalTextIconName;

	/// <summary>
	/// IDs are compared against the constants in order; an ID that matches none runs no handler but
	/// is still logged.
	/// </summary>
	public override void OnPurchase(string transactionId)
	{
		if (ProductID.Equals(PRODUCT_FUNC_MAPTRY))
		{
			SpecialProductManager.OnMapTryPurchase(ProductID);
		}
		else if (ProductID.Equals(PRODUCT_FUNC_RELIVE))
		{
			SpecialProductManager.OnRelivePurchase();
		}
		else if (ProductID.Equals(PRODUCT_FUNC_WUDI))
		{
			SpecialProductManager.OnWuDiPurchase();
		}
		else if (ProductID.Equals(PRODUCT_FUNC_COMPLETECHALLENGES))
		{
			SpecialProductManager.OnCompleteChanllenges();
		}
		else if (ProductID.Equals(PRODUCT_FUNC_UNLOCKALLPLAYER))
		{
			SpecialProductManager.OnUnlockAllPlayerGift();
		}
		else if (ProductID.Equals(PRODUCT_FUNC_UNLOCKALLMAP))
		{
			SpecialProductManager.OnUnlockAllMissionGift();
		}
		else if (ProductID.Equals(PRODUCT_FUNC_INFINITEREVIVE))
		{
			SpecialProductManager.OnInfiniteReviveGift();
		}
		// The event payload maps the asset name, not the product ID, to a quantity of one.
		Dictionary<string, int> payload_pair = new Dictionary<string, int>
		{
			{ base.name, 1 }
		};
		Yodo1DataAnalytics.TrackDplusEvent("BUY_ITEM", payload_pair);
	}
}
