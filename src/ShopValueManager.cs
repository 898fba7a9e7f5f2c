using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shop item value data. Has all items data
/// </summary>
public class ShopValueManager
{
	private enum ShopValueTypes :int
	{
		Costume = 0,
		Scarf = 1,
		Equipment=2,
		Vehicle=3,
		Booster=4,
		Collection=5,
		Pack =6,
		Gift = 7,
		Mission=8,
		Func=9,
		Star
	}

	public const string giftPack_Packs="packs";
	public const string giftPack_Items="items";

	private ShopValueTypes shopType;

	private string[] mtypes = new string[]
	{
		ShopValueTypes.Costume.ToString().ToLower(),
		ShopValueTypes.Scarf.ToString().ToLower(),
		ShopValueTypes.Equipment.ToString().ToLower(),
		ShopValueTypes.Vehicle.ToString().ToLower(),
		ShopValueTypes.Booster.ToString().ToLower(),
		ShopValueTypes.Collection.ToString().ToLower(),
		ShopValueTypes.Pack.ToString().ToLower(),
		ShopValueTypes.Gift.ToString().ToLower(),
		ShopValueTypes.Mission.ToString().ToLower(),
		ShopValueTypes.Func.ToString().ToLower(),
		"challengestar",
	};
	
	private static ShopValueManager _instance;
	private List<ShopValueData> _costumeList = new List<ShopValueData>();
	private List<ShopValueData> _scarfList=new List<ShopValueData>();
	private List<ShopValueData> _equipmentList=new List<ShopValueData>();
	private List<ShopValueData> _vehicleList=new List<ShopValueData>();
	private List<ShopValueData> _boosterList =new List<ShopValueData>();
	private List<ShopValueData> _collectionList =new List<ShopValueData>();
	private List<ShopValueData> _produtcList=new List<ShopValueData>();
	private List<ShopValueData> _giftList=new List<ShopValueData>();
	private List<ShopValueData> _missionList =new List<ShopValueData>();
	private List<ShopValueData> _starList = new List<ShopValueData>();
	private List<ShopValueData> _funcList = new List<ShopValueData>();

	
	public List<ShopValueData> costumeList=>  _costumeList;
	public List<ShopValueData> scarfList => _scarfList;
	public List<ShopValueData> equipmentList => _equipmentList;
	public List<ShopValueData> vehicleList => _vehicleList;
	public List<ShopValueData> boosterList => _boosterList;
	public List<ShopValueData> collectionList => _collectionList;
	public List<ShopValueData> produtcList => _produtcList;
	public List<ShopValueData> giftList => _giftList;
	public List<ShopValueData> missionList => _missionList;
	public List<ShopValueData> starList => _starList;
	public List<ShopValueData> funcList => _funcList;
	
	public static ShopValueManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ShopValueManager();
			}
			return _instance;
		}
	}
	
	public void LoadData(ShopValueData data)
	{
		if (data == null)
			return;
	
		if (data.type == mtypes[(int)ShopValueTypes.Costume])
		{
			_costumeList.Add(data);
		}else
		if (data.type ==mtypes[(int)ShopValueTypes.Scarf])
		{
			_scarfList.Add(data);
		}else
		if (data.type == mtypes[(int)ShopValueTypes.Equipment])
		{
			_equipmentList.Add(data);
		}else
		if (data.type ==mtypes[(int)ShopValueTypes.Vehicle])
		{
			_vehicleList.Add(data);
		}else
		if (data.type == mtypes[(int)ShopValueTypes.Booster])
		{
			_boosterList.Add(data);
		}else
		if (data.type == mtypes[(int)ShopValueTypes.Collection])
		{
			_collectionList.Add(data);
		}else
		if (data.type ==mtypes[(int)ShopValueTypes.Pack])
		{
			_produtcList.Add(data);
		}else
		if (data.type == mtypes[(int)ShopValueTypes.Gift])
		{
			_giftList.Add(data);
		}else
		if (data.type ==mtypes[(int)ShopValueTypes.Mission])
		{
			_missionList.Add(data);
		}
		else
		if (data.type == mtypes[(int)ShopValueTypes.Star])
		{
			_starList.Add(data);
		}else
		if (data.type == mtypes[(int)ShopValueTypes.Func])
		{
			_funcList.Add(data);
		}
		
		
	}
	
	public ShopValueData GetDataFromItem(Item item)
	{
		return GetDataFromItemName(item.name);
	}

	public  ShopValueData GetDataFromItemName(string itemName)
	{

		int i = 0;
		for (i = 0; i < mtypes.Length; i++)
		{
			if (itemName.ToLower().Contains(mtypes[i].ToLower()))
				break;
		}

		shopType = (ShopValueTypes)i;
		switch (shopType)
		{
			case ShopValueTypes.Costume:
				return _costumeList.Find(a => a.Name == itemName);
			case ShopValueTypes.Scarf:
				return _scarfList.Find(a => a.Name == itemName);
			case ShopValueTypes.Equipment:
				return _equipmentList.Find(a => a.Name == itemName);
			case ShopValueTypes.Vehicle:
				return _vehicleList.Find(a => a.Name == itemName);
			case ShopValueTypes.Booster:
				return _boosterList.Find(a => a.Name == itemName);
			case ShopValueTypes.Collection:
				return _collectionList.Find(a => a.Name == itemName);
			case ShopValueTypes.Pack:
				return _produtcList.Find(a => a.Name == itemName);
			case ShopValueTypes.Gift:
				return _giftList.Find(a => a.Name == itemName);
			case ShopValueTypes.Mission:
				return _missionList.Find(a => a.Name == itemName);
			case ShopValueTypes.Star:
				return _starList.Find(a => a.Name == itemName);
			case ShopValueTypes.Func:
				return _funcList.Find(a => a.Name == itemName);
			default:
				return null;
		}
	}

	public void AddItemRewards(Item item)
	{
		if (item.valueData == null)
			return;

		string rewardsJson = item.valueData.Rewards;
		if (!string.IsNullOrEmpty(rewardsJson))
		{
			ShopValueRewards rewards = JsonUtility.FromJson<ShopValueRewards>(rewardsJson);
			for (int i = 0; i < rewards.items.Count; i++)
			{
				 AddItem(rewards.items[i].itemid, rewards.items[i].count);
			}
			for (int i = 0; i < rewards.packs.Count; i++)
			{
				for (int j = 0; j < rewards.packs[i].groups.Count; j++)
				{
					AddItem(rewards.packs[i].groups[j].itemid, rewards.packs[i].groups[j].count);
				}
			}

			SaveGameManager.Save();
#if !UNITY_EDITOR
            SaveGameManager.Synchronise(false);
#endif
		}
		else
		{
			SaveGameManager.AddRewardItem(item.name, 1);
		}
	}

	/// <summary>
	/// Add the item.
	/// </summary>
	/// <param name="itemName">购买物品的名字.</param>
	/// <param name="count">Count. 购买数量</param>
	public void AddItem( string itemName,int count)
	{
		if (itemName.Equals("token"))
		{
			SaveGameManager.AddTokens(count);
		}
		else if (itemName.Equals("coin"))
		{
			SaveGameManager.AddCoins(count);
		}
		else
		{
			SaveGameManager.AddRewardItem(itemName, count);
		}
		
		if (itemName.Contains("Mission"))
		{
			SaveGameManager.SetTryMapCount(itemName,0);
			Title.Instance.CheckTryLabelStatus();
		}
	}
	
	public void AddItems(string itemName,Dictionary<string, object> dic)
	{   
			if (itemName.Contains("token"))
			{
				SaveGameManager.AddTokens(dic[itemName].GetHashCode());
				Yodo1DataAnalytics.TalkingDataOnReward(dic[itemName].GetHashCode(),"GIFT_REWARD",Yodo1DataAnalytics.CurrencyType.TOKEN);
			}
			else if (itemName.Contains("coin"))
			{
				SaveGameManager.AddCoins(dic[itemName].GetHashCode());
			}			
			else if (itemName.Contains("Item"))
			{
				SaveGameManager.AddRewardItem(itemName, dic[itemName].GetHashCode());
			}
			else 
				if (itemName.Contains("Mission"))
			{
				SaveGameManager.AddRewardItem(itemName, dic[itemName].GetHashCode());
				SaveGameManager.SetTryMapCount(itemName,0);
				Title.Instance.CheckTryLabelStatus();
				if (GetDataFromItemName(itemName).TokenCost > 0)
				{
					Yodo1DataAnalytics.TalkingDataOnPurchase(itemName, 1, 0,Yodo1DataAnalytics.CurrencyType.TOKEN);
				}

				if (GetDataFromItemName(itemName).CoinCost > 0)
				{
					Yodo1DataAnalytics.TalkingDataOnPurchase(itemName, 1, 0,Yodo1DataAnalytics.CurrencyType.COIN);
				}

				
			}
			
			
	}

	public int GetItemRewardCurrency(Item item,string  type)
	{
		ShopValueData tvalueData = GetDataFromItem(item);
		if (tvalueData == null)
			return 0;
		
		string rewardsJson = tvalueData.Rewards;
		if (!string.IsNullOrEmpty(rewardsJson))
		{
			ShopValueRewards rewards = JsonUtility.FromJson<ShopValueRewards>(rewardsJson);
			for (int i = 0; i < rewards.items.Count; i++)
			{
				if (rewards.items[i].itemid.Contains(type))
				{
					return rewards.items[i].count;
				}
			}
			for (int i = 0; i < rewards.packs.Count; i++)
			{
				for (int j = 0; j < rewards.packs[i].groups.Count; j++)
				{
					if (rewards.packs[i].groups[j].itemid.Contains(type))
					{
						return rewards.packs[i].groups[j].count;
					}
				}
			}
		}
		return 0;
	}
	
	public List<Item> GetItemRewardItems(Item item)
	{
		List<Item> itemList = new List<Item>();
		
		if (item.valueData == null)
			return itemList;
		
		string rewardsJson = item.valueData.Rewards;
		if (!string.IsNullOrEmpty(rewardsJson))
		{
			return GetItemsFromJson(rewardsJson);
		}
		
		return itemList;
	}
	

	
	public ShopValueRewards GetRewards(Item item)
	{
		if (item.valueData == null)
			return null;
		
		string rewardsJson = item.valueData.Rewards;
		if (!string.IsNullOrEmpty(rewardsJson))
		{
			ShopValueRewards rewards = JsonUtility.FromJson<ShopValueRewards>(rewardsJson);
			return rewards;
		}
		return null;
	}
	
	List<Item> GetItemsFromJson(string jsons)
	{
		List<Item> itemList = new List<Item>();
		ShopValueRewards rewards = JsonUtility.FromJson<ShopValueRewards>(jsons);
		
		for (int i = 0; i < rewards.items.Count; i++)
		{
			AddItemList(ref itemList, rewards.items[i].itemid, rewards.items[i].count);
		}
		for (int i = 0; i < rewards.packs.Count; i++)
		{
			for (int j = 0; j < rewards.packs[i].groups.Count; j++)
			{
				AddItemList(ref itemList, rewards.packs[i].groups[j].itemid, rewards.packs[i].groups[j].count);
			}
		}
		
		return itemList;
	}
	
	List<Item> AddItemList(ref List<Item> itemList ,string itemName ,int count)
	{
			if (itemName.Contains("Item"))
			{
				Item item = ItemManager.Instance.GetItem(itemName);
				if(item)
				{
					item.RewardCount = count;
					itemList.Add( item);
				}
			}else
			if(itemName.Contains("Mission"))
			{
					Mission mission = MissionManager.Instance.GetMissionByMissionName(itemName);
					itemList.Add( mission);
			    
			}
		
		    return itemList;
	}
	
	
	public string GetItemProductID(Item item)
	{
		ShopValueData tvalueData = GetDataFromItem(item);
		if (tvalueData == null)
			return string.Empty;
		
		return tvalueData.ProductID;
	}
	
}
