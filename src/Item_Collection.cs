/*
 * A collection product that counts as unlocked once it is bought or once every item in its reward
 * is unlocked. Buying it records the gift and notifies the gift bag for the daily, fresh and world
 * cup gifts by name. It also completes the purchase in the gift list when that list is showing.
 */
using UnityEngine;

public class Item_Collection : Item_NonConsumableProduct
{
	[Header("Collection")]
	public string promoImageName;

	public string promoDescription;

	private bool m_isCheckingItemUnlocks;

	public string KT_TAG_EVENT;

	public override bool Unlocked
	{
		get
		{
			if (base.Unlocked)
			{
				return true;
			}
			// An empty reward list never unlocks the collection through its items.
			if (Reward.items.Count == 0)
			{
				return false;
			}
			// Guards against reentry: if a reward item's Unlocked asks this collection again
			// during the count, that nested call returns false instead of recursing without end.
			if (!m_isCheckingItemUnlocks)
			{
				m_isCheckingItemUnlocks = true;
				bool result = CountUnlockedItems() == Reward.items.Count;
				m_isCheckingItemUnlocks = false;
				return result;
			}
			return false;
		}
	}

	public int CountUnlockedItems()
	{
		int unlockedCount = 0;
		for (int i = 0; i < Reward.items.Count; i++)
		{
			if (Reward != null)
			{
				if (Reward.items[i] && Reward.items[i].Unlocked)
				{
					unlockedCount++;
				}
			}
		}
		return unlockedCount;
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

	public void ValidateItemCollections()
	{
		foreach (Item item in Reward.items)
		{
			if (!(item is Item_Booster) && item.collections != null && !ListUtils.Contains(item.collections, this))
			{
			}
		}
	}
}
