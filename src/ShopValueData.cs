using System;

/// <summary>
/// One row of the shop values (StreamingAssets/Config/shop_value.txt): an item's prices, the star
/// counts that unlock it, its buff and the JSON list of what buying it gives.
/// </summary>
[Serializable]
public class ShopValueData
{
	public string Name = string.Empty;

	/// <summary>
	/// The list the row belongs to: costume, scarf, equipment, vehicle, booster, collection, pack,
	/// gift, mission, func or challengestar.
	/// </summary>
	public string type = string.Empty;

	public string ProductID = string.Empty;

	public int CoinCost;

	public int TokenCost;

	public float MoneyCost;

	public int OrgPrice;

	public int Star;

	public int UnlockStar;

	public float Buff = 1f;

	/// <summary>
	/// ShopValueRewards as JSON, e.g. {"items":[{"itemid":"coin","count":1000}],"packs":[]}.
	/// </summary>
	public string Rewards = string.Empty;
}
