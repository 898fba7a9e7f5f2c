/*
 * Shows the booster item's own model and bundles, and gives boosterCount copies of it under the
 * item's name.
 */
using System.Collections.Generic;

/// <summary>
/// A reward of a number of one booster.
/// </summary>
public class Reward_Booster : Reward
{
	public Item_Booster boosterItem;

	public int boosterCount = 1;

	public override GUIModel Model
	{
		get { return boosterItem.model; }
	}

	public override IList<Bundle> Bundles
	{
		get { return boosterItem.Bundles; }
	}

	public override string AnalyticsDescription
	{
		get { return boosterItem.name + "+" + boosterCount; }
	}

	public override void GiveToPlayer(string transactionId)
	{
		// The inherited coin, token and items fields play no part here; only the booster is added.
		SaveGameManager.AddRewardItem(boosterItem.name, boosterCount, transactionId);
	}
}
