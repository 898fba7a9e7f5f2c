/*
 * A consumable coin pack whose description is looked up by its upper-cased name plus "_DESC_AND"
 * or "_DESC", with the reward's coin amount filled in.
 */
using System;

public class Item_CoinPack : Item_ConsumableProduct
{
	public static Action<int> CoinsPurchased;

	public override string Description
	{
		get
		{
			string str = string.Empty;
			if (NAME_PLATFORMED)
			{
				str = base.name.ToUpper() + "_DESC_AND";
			}
			else
			{
				str = base.name.ToUpper() + "_DESC";
			}
			return GUIUtils.GetTermTranslation(str, Reward.coin.ToString());
		}
	}
}
