/// <summary>
/// A gift product whose description key is its upper-cased name plus "_DESC_AND" or "_DESC", filled
/// with Reward.token formatted with group separators through "N0" (12000 becomes "12,000" in an
/// English culture). After the base purchase, it records the gift as bought and notifies the gift
/// bag for the daily, fresh and world cup names. It then finishes the purchase in the gift list if
/// that list is showing.
/// </summary>
public class Item_Product_Gift : Item_NonConsumableProduct
{
	public string KT_TAG_EVENT;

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
			return GUIUtils.GetTermTranslation(str, Reward.token.ToString("N0"));
		}
	}

	public override void OnPurchase(string transactionId)
	{
		base.OnPurchase(transactionId);
		SaveGameManager.AddGiftItemBought(base.name);
		if (base.name.Equals("Item_Gift_Daily"))
		{
			GUIPiece.Get<GUIPiece_GiftBag>().onDayGiftBught();
		}
		else if (base.name.Equals("Item_Gift_Fresh"))
		{
			GUIPiece.Get<GUIPiece_GiftBag>().onFreshGiftBught();
		}
		if (base.name.Equals("Item_Gift_WorldCupSoccerGift"))
		{
			GUIPiece.Get<GUIPiece_GiftBag>().onWordCupGiftBught();
		}
		if (GUIPiece.Get<GUIPiece_GiftList>().IsShowing)
		{
			GUIPiece.Get<GUIPiece_GiftList>().finishPurchase(base.name);
		}
	}
}
