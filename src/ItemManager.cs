using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Keeps the item sets and their items, loads the items' values into ShopValueManager and equips
/// items. The sets and items the code names are created in their plainest form when the scene has
/// none; they sit under an inactive holder, as prefabs do, so they wake only as instances.
/// </summary>
public class ItemManager : MonoBehaviour
{
	public static ItemManager Instance { get; private set; }

	public static Action<Item> ItemEquipped;

	public List<ItemSet> itemSets = new List<ItemSet>();

	[Tooltip("File under StreamingAssets/Config holding one ShopValueData as JSON per line")]
	public string valuesFileName = "shop_value.txt";

	private bool m_valuesLoaded;

	/// <summary>
	/// Values rows of a kind ShopValueManager keeps no list for (the avatars'): joined to their items here.
	/// </summary>
	private readonly List<ShopValueData> m_otherValues = new List<ShopValueData>();

	private Transform m_holder;

	private static readonly string[] s_setNames =
	{
		"avatar", "booster", "costume", "scarf", "equipment", "vehicle", "product", "gift", "collection", "challenge_star", "func"
	};

	private static readonly string[] s_equipSetNames = { "avatar", "costume", "scarf", "equipment", "vehicle" };

	private class NamedItem
	{
		public string setName;
		public string itemName;
		public Type type;
		public string productId;
		public Action<Item> setup;

		public NamedItem(string setName, string itemName, Type type, string productId, Action<Item> setup = null)
		{
			this.setName = setName;
			this.itemName = itemName;
			this.type = type;
			this.productId = productId;
			this.setup = setup;
		}
	}

	private static readonly NamedItem[] s_namedItems =
	{
		new NamedItem("avatar", "Item_Avatar_Default", typeof(Item), string.Empty),
		new NamedItem("avatar", "Item_Avatar_Female", typeof(Item), string.Empty),
		new NamedItem("avatar", "Item_Avatar_Penguin", typeof(Item), string.Empty),
		new NamedItem("costume", "Item_Costume_Default", typeof(Item_Costume), string.Empty, i => ((Item_Costume)i).imageName = "costume_default"),
		new NamedItem("costume", "Item_Costume_Female", typeof(Item_Costume), string.Empty, i => ((Item_Costume)i).imageName = "costume_female"),
		new NamedItem("costume", "Item_Costume_Fresh", typeof(Item_Costume), string.Empty, i => { ((Item_Costume)i).imageName = "costume_fresh"; i.SuitType = SuitManager.SuitType.FreshSuit; }),
		new NamedItem("scarf", "Item_Scarf_Default", typeof(Item), string.Empty),
		new NamedItem("scarf", "Item_Scarf_Fresh", typeof(Item), string.Empty, i => i.SuitType = SuitManager.SuitType.FreshSuit),
		new NamedItem("equipment", "Item_Equipment_Default", typeof(Item_Equipment), string.Empty, i => ((Item_Equipment)i).modelBooleanName = "snowboard"),
		new NamedItem("equipment", "Item_Equipment_Skis_Default", typeof(Item_Equipment), string.Empty, i => ((Item_Equipment)i).modelBooleanName = "ski"),
		new NamedItem("equipment", "Item_Equipment_Snowboard_Pro", typeof(Item_Equipment), string.Empty, i => ((Item_Equipment)i).modelBooleanName = "snowboard"),
		new NamedItem("vehicle", "Item_Vehicle_Default", typeof(Item), string.Empty),
		new NamedItem("vehicle", "Item_Vehicle_Sled", typeof(Item), string.Empty),
		new NamedItem("challenge_star", "Item_ChallengeStar_1", typeof(Item_ChallengeStar), string.Empty),
		new NamedItem("booster", "Item_Booster_CoinMagnet", typeof(Item_CoinMagnet), string.Empty),
		new NamedItem("booster", "Item_Booster_PocketRocket", typeof(Item_InstantMount), string.Empty),
		new NamedItem("booster", "Item_Booster_SuperBlueBoost", typeof(Item_SuperBlueBoost), string.Empty),
		new NamedItem("product", "Item_Product_CoinPack1", typeof(Item_CoinPack), "product_coin_1"),
		new NamedItem("product", "Item_Product_CoinPack2", typeof(Item_CoinPack), "product_coin_2"),
		new NamedItem("product", "Item_Product_TokenPack1", typeof(Item_TokenPack), "product_token_1"),
		new NamedItem("product", "Item_Product_TokenPack2", typeof(Item_TokenPack), "product_token_2"),
		new NamedItem("func", "Item_Product_Func_CompleteChallenges", typeof(Item_Product_Func), Item_Product_Func.PRODUCT_FUNC_COMPLETECHALLENGES),
		new NamedItem("func", "Item_Product_Func_InfiniteRevive", typeof(Item_Product_Func), Item_Product_Func.PRODUCT_FUNC_INFINITEREVIVE),
		new NamedItem("func", "Item_Product_Func_UnlockAllMap", typeof(Item_Product_Func), Item_Product_Func.PRODUCT_FUNC_UNLOCKALLMAP),
		new NamedItem("func", "Item_Product_Func_UnlockAllPlayer", typeof(Item_Product_Func), Item_Product_Func.PRODUCT_FUNC_UNLOCKALLPLAYER),
		new NamedItem("func", "Item_Product_Func_maptry", typeof(Item_Product_Func), Item_Product_Func.PRODUCT_FUNC_MAPTRY),
		new NamedItem("func", "Item_Product_Func_relive_2", typeof(Item_Product_Func), Item_Product_Func.PRODUCT_FUNC_RELIVE),
		new NamedItem("gift", "Item_Gift_Daily", typeof(Item_Product_Gift), "product_daily_gift"),
		new NamedItem("gift", "Item_Gift_Fresh", typeof(Item_Product_Gift), "product_fresh"),
		new NamedItem("gift", "Item_Gift_Nobility", typeof(Item_Product_Gift), "product_nobility_gift"),
		new NamedItem("gift", "Item_Gift_WorldCupSoccerGift", typeof(Item_Product_Gift), string.Empty),
		new NamedItem("gift", "Item_Gift_Welfare", typeof(Item_Product_Gift), string.Empty),
		new NamedItem("gift", "Item_Gift_Newbie", typeof(Item_Product_Gift), string.Empty),
	};

	protected virtual void Awake()
	{
		Instance = this;
		foreach (ItemSet itemSet in GetComponentsInChildren<ItemSet>(true))
		{
			if (!itemSets.Contains(itemSet))
			{
				itemSets.Add(itemSet);
			}
		}
		CreateNamedContent();
	}

	protected virtual void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	private void CreateNamedContent()
	{
		foreach (string setName in s_setNames)
		{
			if (GetItemSet(setName) == null)
			{
				GameObject setObject = new GameObject(setName);
				setObject.transform.SetParent(Holder, false);
				ItemSet itemSet = setObject.AddComponent<ItemSet>();
				itemSet.canEquipItems = Array.IndexOf(s_equipSetNames, setName) >= 0;
				itemSets.Add(itemSet);
			}
		}

		foreach (NamedItem namedItem in s_namedItems)
		{
			if (GetItem(namedItem.itemName) != null)
			{
				continue;
			}
			ItemSet itemSet = GetItemSet(namedItem.setName);
			GameObject itemObject = new GameObject(namedItem.itemName);
			itemObject.transform.SetParent(itemSet.transform, false);
			Item item = (Item)itemObject.AddComponent(namedItem.type);
			item.ProductID = namedItem.productId;
			// Icons are named after their item, as the code's own gui_item_avatar_yeti: the words of the name after Item_.
			item.iconName = "gui_item_" + Regex.Replace(namedItem.itemName.Substring("Item_".Length), "(?<=[a-z0-9])(?=[A-Z])", "_").ToLower();
			if (namedItem.setup != null)
			{
				namedItem.setup(item);
			}
			// The coin magnet spawns its backpack from a prefab: the plainest one.
			if (item is Item_CoinMagnet)
			{
				((Item_CoinMagnet)item).magnetBackpackPrefab = Resources.Load<MagnetBackpack>("MagnetBackpack");
			}
			// The gifts the code hands out free by name (guipiece_giftpack): the welfare gift once a day, the newbie gift once.
			if (namedItem.itemName == "Item_Gift_Welfare" || namedItem.itemName == "Item_Gift_Newbie")
			{
				((Item_Product)item).IsReceiveFree = true;
				((Item_Product)item).BuyMultiTimes = namedItem.itemName == "Item_Gift_Welfare";
			}
			// The shop's pedestal shows every item it lists through its model: a blank one.
			GameObject modelObject = new GameObject(namedItem.itemName + "_Model");
			modelObject.transform.SetParent(itemObject.transform, false);
			item.model = modelObject.AddComponent<GUIModel>();
			itemSet.itemsList.Add(item);
		}
	}

	private Transform Holder
	{
		get
		{
			if (m_holder == null)
			{
				GameObject holder = new GameObject("Items");
				holder.SetActive(false);
				holder.transform.SetParent(transform, false);
				m_holder = holder.transform;
			}
			return m_holder;
		}
	}

	public ItemSet GetItemSet(string itemSetName)
	{
		return itemSets.Find(s => s != null && s.name == itemSetName);
	}

	/// <summary>
	/// The set that holds the item, or null.
	/// </summary>
	public ItemSet GetItemSet(Item item)
	{
		if (item == null)
		{
			return null;
		}
		return itemSets.Find(s => s != null && s.itemsList.Contains(item));
	}

	public Item GetItem(string itemName)
	{
		foreach (ItemSet itemSet in itemSets)
		{
			Item item = itemSet.itemsList.Find(i => i != null && i.name == itemName);
			if (item != null)
			{
				return item;
			}
		}
		return null;
	}

	public Item GetItem(string itemSetName, string itemName)
	{
		ItemSet itemSet = GetItemSet(itemSetName);
		if (itemSet == null)
		{
			return null;
		}
		return itemSet.itemsList.Find(i => i != null && i.name == itemName);
	}

	/// <summary>
	/// The item or main mission sold under a store product id, or null.
	/// </summary>
	public Item FindProduct(string productId)
	{
		if (string.IsNullOrEmpty(productId))
		{
			return null;
		}
		foreach (ItemSet itemSet in itemSets)
		{
			Item item = itemSet.itemsList.Find(i => i != null && i.ProductID == productId);
			if (item != null)
			{
				return item;
			}
		}
		// A map sold for money is a main mission.
		return MissionManager.Instance ? MissionManager.Instance.mainMissions.Find(m => m && m.ProductID == productId) : null;
	}

	public bool IsItemEquipped(Item item)
	{
		ItemSet itemSet = GetItemSet(item);
		return itemSet != null && itemSet.EquippedItem == item;
	}

	/// <summary>
	/// Equips the item in its set, saves and tells the ItemEquipped listeners.
	/// </summary>
	public void EquipItem(Item item)
	{
		ItemSet itemSet = GetItemSet(item);
		if (itemSet == null || !itemSet.EquipItem(item.name))
		{
			return;
		}
		SaveGameManager.Save();
		if (ItemEquipped != null)
		{
			ItemEquipped(item);
		}
	}

	/// <summary>
	/// Equips every unlocked item whose requirement is the given item.
	/// </summary>
	public void EquipDependentItems(Item item)
	{
		foreach (ItemSet itemSet in itemSets)
		{
			if (!itemSet.canEquipItems)
			{
				continue;
			}
			foreach (Item dependentItem in itemSet.itemsList)
			{
				if (dependentItem != null && dependentItem.requirements != null && dependentItem.requirements.item == item && dependentItem.Unlocked)
				{
					EquipItem(dependentItem);
				}
			}
		}
	}

	public void MarkEquippedItemsUsed()
	{
		foreach (ItemSet itemSet in itemSets)
		{
			Item item = itemSet.EquippedItem;
			if (item != null)
			{
				item.HasBeenUsed = true;
			}
		}
	}

	/// <summary>
	/// Loads the items' values (once, or again when reload is set) into ShopValueManager, joins
	/// each item to its values, reads the equipped items from the save and initialises the items.
	/// </summary>
	public void Load(bool reload)
	{
		if (!m_valuesLoaded || reload)
		{
			LoadValues();
		}
		foreach (ItemSet itemSet in itemSets)
		{
			itemSet.Reload();
			foreach (Item item in itemSet.itemsList)
			{
				if (item != null)
				{
					item.valueData = GetValues(item.name);
					item.Init();
				}
			}
		}
	}

	private void LoadValues()
	{
		m_valuesLoaded = true;
		string filePath = Path.Combine(Path.Combine(Application.streamingAssetsPath, "Config"), valuesFileName);
		if (!File.Exists(filePath))
		{
			Debug.LogWarning("ItemManager: no shop values at " + filePath);
			return;
		}
		foreach (string line in File.ReadAllLines(filePath))
		{
			string trimmedLine = line.Trim();
			if (trimmedLine.Length == 0 || trimmedLine.StartsWith("#"))
			{
				continue;
			}
			ShopValueData data = JsonUtility.FromJson<ShopValueData>(trimmedLine);
			if (data != null && GetValues(data.Name) == null)
			{
				ShopValueManager.instance.LoadData(data);
				if (ShopValueManager.instance.GetDataFromItemName(data.Name) == null)
				{
					m_otherValues.Add(data);
				}
			}
		}
	}

	private ShopValueData GetValues(string itemName)
	{
		return ShopValueManager.instance.GetDataFromItemName(itemName) ?? m_otherValues.Find(d => d.Name == itemName);
	}

	/// <summary>
	/// The item sets' items, and the main missions: the maps, which the values price too.
	/// </summary>
	private IEnumerable<IEnumerable<Item>> PricedItemLists()
	{
		foreach (ItemSet itemSet in itemSets)
		{
			yield return itemSet.itemsList;
		}
		if (MissionManager.Instance)
		{
			yield return MissionManager.Instance.mainMissions;
		}
	}

	/// <summary>
	/// Sets each item's and map's costs, product id and reward from its values.
	/// </summary>
	public void RefreshCurrentCosts()
	{
		foreach (IEnumerable<Item> items in PricedItemLists())
		{
			foreach (Item item in items)
			{
				if (item == null)
				{
					continue;
				}
				ShopValueData data = GetValues(item.name);
				item.valueData = data;
				if (data == null)
				{
					continue;
				}
				item.CoinCost = data.CoinCost;
				item.TokenCost = data.TokenCost;
				item.MoneyCost = data.MoneyCost;
				item.OrgPrice = data.OrgPrice;
				if (!string.IsNullOrEmpty(data.ProductID))
				{
					item.ProductID = data.ProductID;
				}
				item.Reward.coin = ShopValueManager.instance.GetItemRewardCurrency(item, "coin");
				item.Reward.token = ShopValueManager.instance.GetItemRewardCurrency(item, "token");
				item.Reward.items = ShopValueManager.instance.GetItemRewardItems(item);
			}
		}
	}

	/// <summary>
	/// Hands the store the ids of all products.
	/// </summary>
	public void LoadProductList()
	{
		List<string> productIds = new List<string>();
		foreach (ItemSet itemSet in itemSets)
		{
			foreach (Item item in itemSet.itemsList)
			{
				if (item != null && !string.IsNullOrEmpty(item.ProductID) && !productIds.Contains(item.ProductID))
				{
					productIds.Add(item.ProductID);
				}
			}
		}
		if (Singleton<StoreManager>.Instance != null)
		{
			Singleton<StoreManager>.Instance.LoadProductList(productIds.ToArray());
		}
	}
}
