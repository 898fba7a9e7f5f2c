using System.Collections.Generic;

/// <summary>
/// A reward of one item, which the gift screen offers to equip.
/// </summary>
public class Reward_Item : Reward
{
	public Item Item;

	public override GUIModel Model
	{
		get { return Item.model; }
	}

	public override IList<Bundle> Bundles
	{
		get { return (Item.Bundles != null && Item.Bundles.Count > 0) ? Item.Bundles : Item.PreviewBundles; }
	}

	public override string AnalyticsDescription
	{
		get { return Item.name; }
	}

	public override void GiveToPlayer(string transactionId)
	{
		SaveGameManager.AddRewardItem(Item.name, 1, transactionId);
	}
}
