using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A named group of items (e.g. "avatar", "equipment"), of which at most one is equipped. The
/// equipped item is saved by name under "equipped_" plus the set name.
/// </summary>
public class ItemSet : MonoBehaviour
{
	public List<Item> itemsList = new List<Item>();

	public bool canEquipItems = true;

	public int defaultIndex;

	private Item m_equippedItem;

	public Item DefaultItem
	{
		get
		{
			if (defaultIndex >= 0 && defaultIndex < itemsList.Count)
			{
				return itemsList[defaultIndex];
			}
			return null;
		}
	}

	/// <summary>
	/// The equipped item; sets that can equip fall back to their default item.
	/// </summary>
	public Item EquippedItem
	{
		get
		{
			if (m_equippedItem == null && canEquipItems)
			{
				string equippedName = SaveGameManager.GetString(SaveKey, string.Empty);
				m_equippedItem = itemsList.Find(i => i != null && i.name == equippedName);
				if (m_equippedItem == null)
				{
					m_equippedItem = DefaultItem;
				}
			}
			return m_equippedItem;
		}
	}

	private string SaveKey
	{
		get { return "equipped_" + name; }
	}

	/// <summary>
	/// Equips the item of this set with the given name; false when the set can't equip or has no
	/// such item.
	/// </summary>
	public bool EquipItem(string itemName)
	{
		Item item = itemsList.Find(i => i != null && i.name == itemName);
		if (!canEquipItems || item == null)
		{
			return false;
		}
		m_equippedItem = item;
		SaveGameManager.SetString(SaveKey, item.name);
		return true;
	}

	/// <summary>
	/// Keeps the bundles of the set's items loaded for the given owner.
	/// </summary>
	public void AddReference(Object owner)
	{
		BundleManager.Instance.AddReference(AllBundles(), owner);
	}

	public void RemoveReference(Object owner)
	{
		BundleManager.Instance.RemoveReference(AllBundles(), owner);
	}

	private List<Bundle> AllBundles()
	{
		List<Bundle> bundles = new List<Bundle>();
		foreach (Item item in itemsList)
		{
			if (item != null)
			{
				ListUtils.AddRangeUnique(bundles, item.Bundles);
			}
		}
		return bundles;
	}

	/// <summary>
	/// Drops the cached equipped item so it is read from the save again.
	/// </summary>
	public void Reload()
	{
		m_equippedItem = null;
	}
}
