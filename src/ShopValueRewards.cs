using System;
using System.Collections.Generic;

/// <summary>
/// What buying an item gives: single entries and grouped packs. An itemid is "coin", "token", an
/// item name or a mission name.
/// </summary>
[Serializable]
public class ShopValueRewards
{
	[Serializable]
	public class RewardItem
	{
		public string itemid = string.Empty;
		public int count;
	}

	public List<RewardItem> items = new List<RewardItem>();

	public List<PackValueItem> packs = new List<PackValueItem>();
}
