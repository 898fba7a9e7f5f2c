using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Something the player can own: kept by ItemManager in an ItemSet, shown in the shop and bought
/// with coins, tokens, stars or money. Ownership is the saved item count; prices and rewards come
/// from the item's ShopValueData.
/// </summary>
public class Item : MonoBehaviour
{
	public enum EQuality
	{
	}

	[Serializable]
	public class Requirements
	{
		public int rank;
		public Item item;
	}

	[Serializable]
	public class Discount
	{
		public string onlineFlag = string.Empty;
	}

	[Header("Item")]
	public string iconName = string.Empty;
	public string flavourText = string.Empty;
	public bool Hidden;
	public bool isBuyAble = true;
	public int Order;
	public string onlineControlParam = string.Empty;
	public SuitManager.SuitType SuitType;

	[Header("Costs")]
	public int CoinCost;
	public int TokenCost;
	public float MoneyCost;
	public float OrgPrice;
	public string ProductID = string.Empty;
	public Discount discount = new Discount();
	public Requirements requirements = new Requirements();

	[Header("Display")]
	public GUIModel model;
	public int IdleAnimation = -1;
	public int idleCount = 1;
	public string[] statLines = new string[0];
	public string[] negativeStatLines = new string[0];
	public bool TransformNeedFix;
	public Vector3 fixPosition;
	public Vector3 fixRotation;
	public Vector3 fixScale = Vector3.one;

	[Header("Content")]
	public List<Bundle> bundles = new List<Bundle>();
	public List<Bundle> previewBundles = new List<Bundle>();
	public Item_Collection[] collections = new Item_Collection[0];
	public List<Challenge> challenges = new List<Challenge>();
	public List<MissionMedal> Yodo1medals = new List<MissionMedal>();
	public List<CommentMessageBag> comments = new List<CommentMessageBag>();

	[NonSerialized]
	public ShopValueData valueData;

	[NonSerialized]
	public int RewardCount;

	private Reward m_reward;

	public string IconName
	{
		get { return iconName; }
	}

	/// <summary>
	/// The localisation term of the name, e.g. ITEM_PRODUCT_COINPACK1.
	/// </summary>
	public string DisplayName
	{
		get { return name.ToUpper(); }
	}

	public virtual string Description
	{
		get { return GUIUtils.GetTermTranslation(name.ToUpper() + "_DESC"); }
	}

	public string FlavourText
	{
		get { return flavourText; }
	}

	/// <summary>
	/// Analytics id of the item, e.g. BUY_ITEM_GIFT_DAILY_...
	/// </summary>
	public string EventId
	{
		get { return name.ToUpper(); }
	}

	/// <summary>
	/// Terms of platform builds carry the "_AND" suffix.
	/// </summary>
	public bool NAME_PLATFORMED
	{
		get { return Application.platform == RuntimePlatform.Android; }
	}

	public List<Bundle> Bundles
	{
		get { return bundles; }
	}

	public List<Bundle> PreviewBundles
	{
		get { return previewBundles; }
	}

	/// <summary>
	/// What buying the item gives: coins, tokens and items, as its ShopValueData rewards list them.
	/// </summary>
	public Reward Reward
	{
		get
		{
			if (m_reward == null)
			{
				m_reward = GetComponent<Reward>();
				if (m_reward == null)
				{
					m_reward = gameObject.AddComponent<Reward>();
				}
			}
			return m_reward;
		}
	}

	public virtual bool Unlocked
	{
		get
		{
			// Owned once the saved count is positive; an item with no price of any kind is free.
			if (SaveGameManager.GetItem(name).Count > 0)
			{
				return true;
			}
			return CoinCost <= 0 && TokenCost <= 0 && MoneyCost <= 0f && (valueData == null || valueData.UnlockStar <= 0);
		}
	}

	public virtual bool Purchasable
	{
		get { return !Unlocked; }
	}

	public virtual bool AllowRestoreTransactions
	{
		get { return false; }
	}

	public virtual bool IsAvailable
	{
		get { return !Hidden; }
	}

	public bool IsDiscounted
	{
		get
		{
			if (discount == null || string.IsNullOrEmpty(discount.onlineFlag) || OnlineManager.Instance == null)
			{
				return false;
			}
			return OnlineManager.Instance.GetConfigFlag(discount.onlineFlag);
		}
	}

	public bool IsNew
	{
		get { return SaveGameManager.GetProperty(name + "_new") > 0; }
		set { SaveGameManager.SetProperty(name + "_new", value ? 1 : 0); }
	}

	public bool HasBeenUsed
	{
		get { return SaveGameManager.GetProperty(name + "_used") > 0; }
		set { SaveGameManager.SetProperty(name + "_used", value ? 1 : 0); }
	}

	public virtual int MaxStars
	{
		get
		{
			int stars = 0;
			foreach (Challenge challenge in challenges)
			{
				if (challenge != null)
				{
					stars += challenge.RewardStars;
				}
			}
			return stars;
		}
	}

	public virtual int CurrentStars
	{
		get
		{
			int stars = 0;
			foreach (Challenge challenge in challenges)
			{
				if (challenge != null && challenge.IsFinalised)
				{
					stars += challenge.RewardStars;
				}
			}
			return stars;
		}
	}

	public virtual int PendingStars
	{
		get
		{
			int stars = 0;
			foreach (Challenge challenge in challenges)
			{
				if (challenge != null && challenge.IsComplete && !challenge.IsFinalised)
				{
					stars += 1;
				}
			}
			return stars;
		}
	}

	public virtual void GetAllUnfinalisedObjectives(List<IObjective> objectives)
	{
		foreach (Challenge challenge in challenges)
		{
			if (challenge != null && challenge.IsComplete && !challenge.IsFinalised)
			{
				objectives.Add(challenge);
			}
		}
	}

	public int GetRandomIdle()
	{
		return UnityEngine.Random.Range(0, Mathf.Max(1, idleCount));
	}

	public virtual void Init()
	{
	}

	public virtual void OnInstantiated()
	{
	}

	/// <summary>
	/// Gives the player what the item's values list (coins, tokens, items); an item without values
	/// is added to the save by name.
	/// </summary>
	public virtual void OnPurchase(string transactionId)
	{
		if (valueData == null)
		{
			SaveGameManager.AddRewardItem(name, 1, transactionId);
			return;
		}
		ShopValueManager.instance.AddItemRewards(this);
	}

	public virtual void LoadAssets()
	{
		if (bundles.Count > 0)
		{
			BundleManager.Instance.AddReference(bundles, this);
		}
	}

	public virtual void UnloadAssets()
	{
		if (bundles.Count > 0)
		{
			BundleManager.Instance.RemoveReference(bundles, this);
		}
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
	}
}
