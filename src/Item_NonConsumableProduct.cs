/// <summary>
/// Non-consumable products allow restore transactions and can be bought only while Unlocked is
/// false, so an owned product is not offered again.
/// </summary>
public abstract class Item_NonConsumableProduct : Item_Product
{
	public override bool AllowRestoreTransactions
	{
		get
		{
			return true;
		}
	}

	public override bool Purchasable
	{
		get
		{
			return !Unlocked;
		}
	}
}
