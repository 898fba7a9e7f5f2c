using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Something given to the player: coins, tokens and items. Subclasses give one kind each and
/// say how the gift screen shows it.
/// </summary>
public class Reward : MonoBehaviour
{
	public int coin;

	public int token;

	public List<Item> items = new List<Item>();

	public GUIModel model;

	public List<Bundle> bundles = new List<Bundle>();

	public virtual GUIModel Model
	{
		get { return model; }
	}

	public virtual IList<Bundle> Bundles
	{
		get { return bundles; }
	}

	public virtual string AnalyticsDescription
	{
		get { return string.Format("coin+{0},token+{1},items+{2}", coin, token, items.Count); }
	}

	public virtual void GiveToPlayer(string transactionId)
	{
		if (coin > 0)
		{
			SaveGameManager.AddCoins(coin, transactionId);
		}
		if (token > 0)
		{
			SaveGameManager.AddTokens(token, transactionId);
		}
		foreach (Item item in items)
		{
			if (item != null)
			{
				SaveGameManager.AddRewardItem(item.name, 1, transactionId);
			}
		}
	}
}
