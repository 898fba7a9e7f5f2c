using System;
using System.Collections.Generic;

/// <summary>
/// A pack within ShopValueRewards: a group of entries shown together.
/// </summary>
[Serializable]
public class PackValueItem
{
	public List<ShopValueRewards.RewardItem> groups = new List<ShopValueRewards.RewardItem>();
}
