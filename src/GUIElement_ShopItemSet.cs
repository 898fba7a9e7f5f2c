using System;
using UnityEngine;

/// <summary>
/// One item set in the shop's item list: a title and a tile (GUIElement_ShopItem) for each
/// available item of the set, the equipped one marked.
/// </summary>
public class GUIElement_ShopItemSet : GUIElement_Base
{
	public UILabel titleLabel;

	public GUIElementList itemList;

	private ItemSet m_itemSet;

	public override Vector2 SizeOffset
	{
		get
		{
			Vector3 offset = itemList.AccumulatedSizeOffset;
			return new Vector2(Mathf.Abs(offset.x), Mathf.Abs(offset.y));
		}
	}

	/// <summary>
	/// Builds a tile per available item; a tile's click selects it, and its navigation and focus go
	/// to the given handlers.
	/// </summary>
	public void Setup(ItemSet itemSet, Action<GUIElement_ShopItem> itemSelected, Func<GUIButton, GUINavigationDir, bool, bool> itemNavigate, Action<GUIButton, bool> itemFocused)
	{
		m_itemSet = itemSet;
		if (titleLabel)
		{
			GUIUtils.SetTerm(titleLabel, "ITEMSET_" + itemSet.name.ToUpper());
		}

		if (itemList == null)
		{
			GameObject listObject = new GameObject("itemList");
			listObject.transform.SetParent(transform, false);
			itemList = listObject.AddComponent<GUIElementList>();
		}
		itemList.ClearElements();
		foreach (Item item in itemSet.itemsList)
		{
			if (item == null || !item.IsAvailable)
			{
				continue;
			}
			GUIElement_ShopItem itemElement = itemList.AddElement<GUIElement_ShopItem>();
			// A tile is named after its item, as the gift list's entries are (CostRMBGift.init).
			itemElement.name = item.name;
			itemElement.Item = item;
			itemElement.IsEquipped = itemSet.EquippedItem == item;
			itemElement.button.Clicked = delegate(GUIButton button)
			{
				itemSelected(itemElement);
			};
			itemElement.button.CustomNavigate = itemNavigate;
			itemElement.button.Focused += itemFocused;
		}
		itemList.UpdateElementPositions();
	}

	public GUIElement_ShopItem FindItemElement(Item item)
	{
		return itemList.FindElement<GUIElement_ShopItem>(e => e.Item == item);
	}

	/// <summary>
	/// Refreshes every tile's equipped mark and look after a purchase or an equip.
	/// </summary>
	public void UpdateAllItemsAfterPurchase()
	{
		itemList.ForEachElement<GUIElement_ShopItem>(delegate(GUIElement_ShopItem e)
		{
			e.IsEquipped = m_itemSet != null && m_itemSet.EquippedItem == e.Item;
			e.UpdateAfterPurchase();
		});
	}
}
