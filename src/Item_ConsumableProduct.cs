/// <summary>
/// Consumable products always report themselves as unlocked and purchasable, whatever their saved
/// count.
/// </summary>
public abstract class Item_ConsumableProduct : Item_Product
{
	public override bool Unlocked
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
			return true;
		}
	}
}
