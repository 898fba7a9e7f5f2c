/// <summary>
/// Kind of a store product: used up when bought, or owned for good.
/// </summary>
public enum ProductType
{
	Consumable,
	NonConsumable
}
