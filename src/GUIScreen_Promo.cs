/*
 * Shows a one-time promo for each locked collection whose discount flag is on in the online
 * config. OnConfigChanged rebuilds a queue from the "collection" item set. Start hooks it to
 * config changes and also runs it at once if already logged in. ShouldShow gates the screen on
 * player rank and a non-empty queue. Each opening takes the next queued collection, marks it
 * viewed in save data, fills the labels, reward icons and promo texture, and wires the button that
 * swaps this screen for the shop with that collection selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIScreen_Promo : GUIScreen
{
	public GUITransition[] mainTransitions;
	
    public TextureResourceLoader textureResourceLoader;

	public UILabel descriptionLabel;
	public GUIElementList collectionItemList;
	public GUIButton collectionButton;
	public UILabel collectionNameLabel;
	public UISprite collectionIconSprite;
    public GameObject collectionDiscountedObject;

	private Item_Collection m_currentCollection;
	private List<Item_Collection> m_collectionQueue = new List<Item_Collection>();

	[Header("Promo")]
	public int minRankToShow = 3;

	private const string ViewedKeyBase = "promo_viewed_";

	public bool ShouldShow
	{
		get
		{
			// With minRankToShow 3, a rank-2 player gets false even when collections are queued.
			if (Singleton<RankManager>.Instance.CurrentRank < minRankToShow)
				return false;

			return m_collectionQueue.Count > 0;
			
		}
	}

	/// <summary>
	/// Clears every collection's viewed flag, saves, then rebuilds the queue so every eligible
	/// collection is offered again.
	/// </summary>
	public void DebugResetViewed()
	{
		List<Item> collections = ItemManager.Instance.GetItemSet("collection").itemsList;
		for (int i=0;i<collections.Count;++i)
		{
			Item_Collection collection = (Item_Collection)collections[i];

			SetCollectionViewed(collection, false);
		}
		SaveGameManager.Save();

		OnConfigChanged();
	}

	void SetCollectionViewed(Item_Collection collection, bool value)
	{
		SaveGameManager.SetString(ViewedKeyBase + collection.name, value ? "true" : "false");
	}

	/// <summary>
	/// A missing key defaults to "false", and any stored value other than "true" counts as not
	/// viewed.
	/// </summary>
	bool GetCollectionViewed(Item_Collection collection)
	{
		return SaveGameManager.GetString(ViewedKeyBase + collection.name, "false") == "true";
	}

	public override void OnOpening()
	{
		base.OnOpening();
	}

	public override void OnOpened()
	{
		base.OnOpened();

		// An empty queue closes the screen straight away.
		if (m_collectionQueue.Count <= 0)
		{
			GUIScreenManager.PopScreen();
			return;
		}

		// Takes the head of the queue. Marking it viewed and saving at once keeps it out of the
		// queue built on the next config change.
		m_currentCollection = m_collectionQueue[0];
		m_collectionQueue.RemoveAt(0);

		SetCollectionViewed(m_currentCollection, true);
		SaveGameManager.Save();
		
		GUIUtils.SetTerm(descriptionLabel, m_currentCollection.promoDescription);
		collectionIconSprite.spriteName = m_currentCollection.iconName;
		GUIUtils.SetTerm(collectionNameLabel, m_currentCollection.DisplayName);
		collectionDiscountedObject.SetActive(m_currentCollection.IsDiscounted);

        collectionItemList.ClearElements();
        foreach (Item item in m_currentCollection.Reward.items)
        {
            GUIElement_Sprite itemSprite = collectionItemList.AddElement<GUIElement_Sprite>();
            itemSprite.sprite.spriteName = item.IconName;
        }
        // Called once, after all reward icons are added.
        collectionItemList.UpdateElementPositions();

		textureResourceLoader.TextureName = m_currentCollection.promoImageName;

		// Subscribed on each opening and removed in OnClosing, so the handler is never attached
		// twice.
		collectionButton.Clicked += OnCollectionButtonClicked;
	}

	public override void OnClosing()
	{
		base.OnClosing();

		collectionButton.Clicked -= OnCollectionButtonClicked;
	}

	public override void OnClosed()
	{
		base.OnClosed();

		textureResourceLoader.TextureName = string.Empty;
	}

	public override bool OnBack()
	{
		return GUIScreenManager.PopScreen();
	}

	void OnCollectionButtonClicked(GUIButton button)
	{
		GUIScreen_HubShop shop = Get<GUIScreen_HubShop>();
		shop.SelectItem(m_currentCollection);
		shop.SetPruductTabs(false);

		// Replaces this screen with the shop rather than stacking the shop on top.
		GUIScreenManager.PopAndPushScreen(shop);
	}

	void OnConfigChanged()
	{
		// The queue is rebuilt from scratch, so collections no longer eligible drop out.
		m_collectionQueue.Clear();

        List<Item> collections = ItemManager.Instance.GetItemSet("collection").itemsList;

        for (int i=0;i<collections.Count;++i)
		{
			Item_Collection collection = (Item_Collection)collections[i];
			
			// Only locked collections that have a promo image are considered.
			if (!collection.Unlocked)
			{
				if (string.IsNullOrEmpty(collection.promoImageName))
					continue;

				// Flag on and not yet viewed: queued. Flag off: the viewed flag is reset.
				if (OnlineManager.Instance.GetConfigFlag(collection.discount.onlineFlag))
				{
					if (GetCollectionViewed(collection))
						continue;
					
					m_collectionQueue.Add(collection);
				}
				else
				{
					// If the discount goes away, reset the viewed value for this collection in case the discount comes back
					SetCollectionViewed(collection, false);
				}
			}
		}
	}

	void Start()
	{
		OnlineManager.Instance.ConfigChanged += OnConfigChanged;

		// Catches config that arrived before this handler was subscribed.
		if (OnlineManager.Instance.IsLoggedIn)
			OnConfigChanged();
	}

	public override void OnUpdate ()
	{
		base.OnUpdate();
		
		// Shows the transitions every frame once the promo texture has loaded.
		if (textureResourceLoader.IsLoaded)
		{
			GUITransitionUtils.ShowAll(mainTransitions);
		}
	}
}
