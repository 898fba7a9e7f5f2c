using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Yodo1.Analytics;

public class GUIPiece_GiftPack : GUIPiece
{
	public enum GiftType
	{
		CommonGift,
		SpecialGift
	}

	[Serializable]
	public class BigsizegiftPack
	{
		public UILabel label;
		public GameObject model;
		public GameObject modelSpare;
		public GameObject TextureSpare;
		public UILabel labelSpare;
		public GameObject giftIcon;
		public GameObject mapCollectionObj;
        public UISprite[] sprites;
	}

	[Serializable]
	public class PushItemsData
	{
		public Item item;
		public bool pushed;
	}
	public UILabel titleLable;
	public UILabel desLable;
	public GUITransition transition;
	public UIGrid grid;

	public GUIElement_GiftPackItem elementItem;

	public BigsizegiftPack Bigsize_giftPack;
	public GUIButton BuyButton;
	public GUIButton otherButton;
	public GUIButton messageButton;
    public GUIButton DailyButton;

	public GUIButton CloseButton;
	public GUIButton m_369CloseButton;

	private Item m_Item;

    [SerializeField]
    private GameObject guiModelPrefab1;
    [SerializeField]
    private GameObject guiModelPrefab2;

    [SerializeField]
    private GameObject contentObj;
    [SerializeField]
    private UISprite backgroundObj;

	private GUIModel guiModel1;
    private GUIModel guiModel2;

	public GameObject m_369Content;
	public GameObject m_commonContent;
	public UITexture m_369Texture;
	/// <summary>
	/// Rotation list for special pushes. Caculator369PushProduct removes from it the unlock items
	/// the player already owns.
	/// </summary>
	public List<Item> m_369PushItemList;

	GiftType m_gifType;
	public GameObject m_369Button;
    /// <summary>
    /// Callback given to PushItem. It runs when the window is closed and is then cleared, so it
    /// runs at most once per push.
    /// </summary>
    public System.Action toDo;

	public List<PushItemsData> pushItemData;
    private string LastPushName = string.Empty;

	private Item pushItem;
    /// <summary>
    /// Maps an item name to the preview bundles LoadModel referenced, so the close branch and
    /// OnDestroy can remove those references.
    /// </summary>
    private Dictionary<string, List<Bundle>> previewBundlesDic = new Dictionary<string,List<Bundle>>();

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		BuyButton.Clicked += OnButtonClicked;
		otherButton.Clicked += OnButtonClicked;
		messageButton.Clicked += OnButtonClicked;
		CloseButton.Clicked += OnButtonClicked;
        DailyButton.Clicked += OnButtonClicked;
		m_369CloseButton.Clicked += OnButtonClicked;
	}

	protected override void OnShowing()
	{
		base.OnShowing();
		transition.Show();
	}

	/// <summary>
	/// A falsy item exits before any state changes. Buttons are chosen by name: the welfare and
	/// newbie gifts get only the free DailyButton, the three unlock products get only BuyButton,
	/// and other items show either BuyButton or the third-party pair (otherButton and
	/// messageButton), depending on useThirdPay.
	/// </summary>
	public void Init(Item item, GiftType giftType = GiftType.CommonGift)
	{
		if (!item)
			return;
		m_gifType = giftType;
		m_Item = item;

		bool isOpenThirdPay = Yodo1SDKManager.instance.IsOpenThirdPay;
		bool isThirdpayOnly = Yodo1SDKManager.CheckIfOtherPaytypeOnly (item.MoneyCost);
		bool useThirdPay = isOpenThirdPay && !isThirdpayOnly;

		if (item.name == "Item_Gift_Welfare"|| item.name == "Item_Gift_Newbie")
		{
			DailyButton.gameObject.SetActive(true);
			BuyButton.gameObject.SetActive(false);
			otherButton.gameObject.SetActive(false);
			messageButton.gameObject.SetActive(false);
		}
		else if(item.name.Equals("Item_Product_Func_UnlockAllPlayer")||item.name.Equals("Item_Product_Func_UnlockAllMap")||item.name.Equals("Item_Product_Func_InfiniteRevive"))
		{
			BuyButton.gameObject.SetActive(true);
			otherButton.gameObject.SetActive(false);
			messageButton.gameObject.SetActive(false);
            DailyButton.gameObject.SetActive(false);
		}
		else{
			BuyButton.gameObject.SetActive(!useThirdPay);
			otherButton.gameObject.SetActive(useThirdPay);
			messageButton.gameObject.SetActive(useThirdPay);
            DailyButton.gameObject.SetActive(false);
		}
        Show();
        if (giftType == GiftType.SpecialGift)
        {
            m_commonContent.SetActive(false);
            m_369Content.SetActive(true);
            UIWidget m_369Widget = m_369Button.GetComponent<UIWidget>();
            m_369Widget.topAnchor.target = m_369Widget.bottomAnchor.target = m_369Widget.leftAnchor.target = m_369Widget.rightAnchor.target = m_369Texture.transform;
            m_369Widget.enabled = true;
            // The texture name is the fourth underscore-separated part of the item name. For
            // example, "Item_Product_Func_UnlockAllPlayer" loads
            // "Texture/SaleGift/ANDROID/UnlockAllPlayer".
            string url = "Texture/SaleGift/" + "ANDROID" + "/" + item.name.Split('_')[3];
            m_369Texture.mainTexture = Resources.Load(url) as Texture;
            m_369Texture.MakePixelPerfect();
        }
        else
        {
            m_commonContent.SetActive(true);
            m_369Content.SetActive(false);
            UIWidget m_369Widget = m_369Button.GetComponent<UIWidget>();
            m_369Button.transform.localPosition = new Vector3(0, 0, 0);
            m_369Widget.topAnchor.target = m_369Widget.bottomAnchor.target = m_369Widget.leftAnchor.target = m_369Widget.rightAnchor.target = null;
            desLable.text = string.Format (GUIUtils.GetTermTranslation ("ITEM_GIFT_TITLEDES"), item.MoneyCost.ToString (), item.OrgPrice);
            GUIUtils.SetTerm(titleLable, item.DisplayName+"_AND");
            GUIUtils.SetTerm(Bigsize_giftPack.label, item.name.ToUpper()+"_GIFTPACK");
            // Clears the previous rewards and preview state before rebuilding, because the same
            // window is reused for each push.
            DeleteList();
            RestBigSizePack();
            if (item.Reward.coin != 0)
            {
                AddItem(ItemManager.Instance.GetItem("Item_Product_CoinPack1"), item.Reward.coin);
            }
            if (item.Reward.token != 0)
            {
                AddItem(ItemManager.Instance.GetItem("Item_Product_TokenPack1"), item.Reward.token);
            }

            ShopValueRewards mRewards = ShopValueManager.instance.GetRewards(item);
            for (int i = 0; i < mRewards.items.Count; i++)
            {
                AddItem(GetItemBuyName(mRewards.items[i].itemid, mRewards.items[i].count), mRewards.items[i].count);
            }
            SetPanel(mRewards.packs.Count);
            BigSizePack(mRewards.packs);

            grid.Reposition();

            // The generic gift icon appears only when the rewards contain no packs to preview.
            Bigsize_giftPack.giftIcon.SetActive(!(mRewards.packs.Count>0));

            //Yodo1 Analytics
            Dictionary<string, int> eventProperties = new Dictionary<string, int>();
            eventProperties.Add(item.name, 1);
            Yodo1DataAnalytics.TrackDplusEvent("SHOW_PUSH_GIFT", eventProperties);
        }
	}

	/// <summary>
	/// Two packs need room for a second model, so the content shifts 205 units left and the
	/// background widens from 1300 to 1617. Any other count uses the default layout.
	/// </summary>
	private void SetPanel(int _count){
		if (_count == 2) {
            contentObj.transform.localPosition = new Vector3(-205f, 0, 0);
            backgroundObj.width = 1617;
		} else {
            contentObj.transform.localPosition = Vector3.zero;
            backgroundObj.width = 1300;
		}
	}
    // for item
	private void AddItem(Item item, int count)
	{
        if (item)
        {
            var itemUI = TransformUtils.Instantiate(elementItem, grid.transform);
            itemUI.transform.localPosition = Vector3.zero;
            itemUI.transform.localScale = Vector3.one;
            itemUI.Init(item, count); 
        }
	}
    
	private void DeleteList(){
		// Children are copied out first because the loop below destroys them, and the transform's
		// child list must not change while it is being enumerated.
		List<Transform> TempList = new List<Transform>();
		foreach (Transform child in grid.transform)
		{
			if (child != null)
				TempList.Add(child);
		}
		
		// Destroy only happens at the end of the frame, so the children are detached now.
		// Otherwise the later grid.Reposition in the same frame would still lay them out.
		grid.transform.DetachChildren();
		
		foreach (Transform child in TempList)
		{
			Destroy(child.gameObject);
		}
	}

	IEnumerator WaitForFrame(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	private void RestBigSizePack()
	{
		// Hides every pack visual. BigSizePack then turns on only the parts the current rewards
		// need.
		Bigsize_giftPack.model.SetActive(false);
		Bigsize_giftPack.modelSpare.SetActive(false);
		Bigsize_giftPack.TextureSpare.SetActive(false);
		Bigsize_giftPack.labelSpare.gameObject.SetActive(false);
		Bigsize_giftPack.mapCollectionObj.SetActive(false);
		Bigsize_giftPack.giftIcon.SetActive(false);
		// Removes the references held for the equipped costume, equipment and scarf, if their
		// bundles are loaded. The close branch of OnButtonClicked adds these references back.
		BundleManager.Instance.BeginReferenceScope(name);
		Item tempSkinItem = ItemManager.Instance.GetItemSet("costume").EquippedItem;
		if (tempSkinItem && BundleManager.Instance.IsLoaded(tempSkinItem.bundles))
		{
			BundleManager.Instance.RemoveReference(tempSkinItem.bundles, tempSkinItem);
		}
		var tempEquipmentItem = ItemManager.Instance.GetItemSet("equipment").EquippedItem;
		if (tempEquipmentItem && BundleManager.Instance.IsLoaded(tempEquipmentItem.bundles))
		{
			BundleManager.Instance.RemoveReference(tempEquipmentItem.bundles, tempEquipmentItem, true);
		}
		var tempScarfItem = ItemManager.Instance.GetItemSet("scarf").EquippedItem;
		if (tempScarfItem && BundleManager.Instance.IsLoaded(tempScarfItem.bundles))
		{
			BundleManager.Instance.RemoveReference(tempScarfItem.bundles, tempScarfItem, true);
		}
		BundleManager.Instance.EndReferenceScope(name);
	}

    private void BigSizePack(List<PackValueItem> packs)
	{
        // The first model is always created under model. A second one goes under modelSpare only
        // when there are at least two packs.
        guiModel1 = Instantiate(guiModelPrefab1, Bigsize_giftPack.model.transform).GetComponent<GUIModel>();
        if (packs.Count > 1)
        {
            guiModel2 = Instantiate(guiModelPrefab2, Bigsize_giftPack.modelSpare.transform).GetComponent<GUIModel>();
        }
		BundleManager.Instance.BeginReferenceScope(name);
        int packsCount = packs.Count;
        for (int i = 0; i < packsCount; i++) 
		{
			for (int j = 0; j < packs[i].groups.Count; j++)
			{
				Item mPackItem = GetItemBuyName(packs[i].groups[j].itemid, packs[i].groups[j].count);             
				// A mission reward shows the map collection instead of a model. The sprite slot is
				// picked by group index j, not pack index.
				if(mPackItem is Mission)
				{
                    //直接展示大地图
					Bigsize_giftPack.mapCollectionObj.SetActive(true);
                    Bigsize_giftPack.label.gameObject.SetActive(false);
					Mission mission = mPackItem as Mission;
					Bigsize_giftPack.sprites[j].spriteName = GameTools.GetLocationCircleIcon(mission);
				}
				else
				{
					// The first non-mission group turns on the model and its label, plus the spare
					// model, texture and label when there are two packs. Later groups find model
					// already active and skip this step.
					if(!Bigsize_giftPack.model.activeSelf)
					{
						Bigsize_giftPack.model.SetActive(true);
                        Bigsize_giftPack.label.gameObject.SetActive(true);
                        if (packs.Count>1)
                        {
							Bigsize_giftPack.modelSpare.SetActive(true);
							Bigsize_giftPack.TextureSpare.SetActive(true);
							Bigsize_giftPack.labelSpare.gameObject.SetActive(true);
                        }
					}
                    if (packs.Count>1)
					{
						string tempStr = mPackItem.name.ToUpper();
						// The spare label gets a term only for costume items. Other items leave it
						// as it was.
						if(tempStr.Contains("COSTUME"))
						GUIUtils.SetTerm(Bigsize_giftPack.labelSpare, tempStr+"_GIFTPACK");
					}
                    // Pack 0 passes -1, so it goes to guiModel1. Pack 1 passes 0, so it goes to
                    // guiModel2. LoadModel uses this index to pick the model.
                    StartCoroutine(LoadModel(mPackItem, i-1));
				}

			}
		}
        // Copies each container's layer onto all its children, including the instantiated models.
        NGUITools.SetChildLayer(Bigsize_giftPack.model.transform, Bigsize_giftPack.model.layer);
        if (packs.Count>1)
		{
			NGUITools.SetChildLayer(Bigsize_giftPack.modelSpare.transform, Bigsize_giftPack.modelSpare.layer);
		}
		BundleManager.Instance.EndReferenceScope(name);
	}

	/// <summary>
	/// Ids containing "Item" are looked up as items, and that check runs first. Others containing
	/// "Mission" are looked up as missions. Anything else, or an unknown item id, returns null. For
	/// items, the reward count is written onto the returned item so display code can read it.
	/// </summary>
	private Item GetItemBuyName(string itemid,int count)
	{
		if(itemid.Contains("Item"))
		{
			Item mItemPack = ItemManager.Instance.GetItem(itemid);
			if(mItemPack !=null)
			{
				mItemPack.RewardCount = count;
				return mItemPack;
			}
			else
			{
				return null;
			}
		}
		else if(itemid.Contains("Mission"))
		{
			return Singleton<MissionManager>.Instance.GetMissionByMissionName(itemid);
		}	
		return null;
	}

    private IEnumerator UpdateState(GUIModel model, string animName)
    {
        // Waits one frame before setting animator flags on the model.
        yield return null;
        if (model !=null)
        {
            // Each animation name sets its own animator flags. "ski" also turns the model -105
            // degrees about Y. Any other name changes no flags and only attaches.
            if (animName.Equals("ski"))
            {
                if (model != null)
                {
                    model.SetBool("ski", true);
                    model.SetBool("on_ground", false);
                    model.SetBool("trick_left", true);
                    model.transform.localRotation = Quaternion.Euler(new Vector3(0, -105, 0));
                }
            }
            else if (animName.Equals("snowboard"))
            {
                if (model != null)
                {
                    model.SetBool("football", false);
                    model.SetBool("on_ground", true);
                    model.SetBool("snowboard", true);
                }
            }
            else if (animName.Equals("football"))
            {
                if (model != null)
                {
                    model.SetBool("football", true);
                    model.SetBool("snowboard", true);
                }
            }

        }
        model.AttachToModel(animName);
    }

    /// <summary>
    /// Preview-only bundles are recorded in previewBundlesDic so close and OnDestroy can release
    /// them. Equipped items are left out because RestBigSizePack and CloseButton handle those.
    /// An item name previewed twice before close keeps a single entry.
    /// </summary>
    private IEnumerator LoadModel(Item item, int _spareIndex)
    {
        if (item.Bundles != null)
        {
            // A reference is added only if the bundles are not loaded yet. The loop below then
            // polls once per frame until they are.
            if (!BundleManager.Instance.IsLoaded(item.Bundles))
            {
                BundleManager.Instance.AddReference((IList<Bundle>)item.Bundles, item.name);
            }

            var equipItem = ItemManager.Instance.GetItemSet("equipment").EquippedItem;
            var scarfItem = ItemManager.Instance.GetItemSet("scarf").EquippedItem;
            var costumeItem = ItemManager.Instance.GetItemSet("costume").EquippedItem;

            if ((!equipItem || !item.name.Equals(equipItem.name)) && (!scarfItem || !item.name.Equals(scarfItem.name)) && (!costumeItem || !item.name.Equals(costumeItem.name)))
            {
                previewBundlesDic[item.name] = item.Bundles;
            }
            while (!BundleManager.Instance.IsLoaded(item.Bundles))
            {
                yield return new WaitForEndOfFrame();
            }
            // Links the loaded bundles to the model slot chosen by _spareIndex. Equipment then
            // gets its animation state on the matching model. Indices other than -1 and 0 get no
            // animation update.
            BundleManager.Instance.ForceLink(item.Bundles, _spareIndex);

            if (item is Item_Equipment)
            {
                var equipment = item as Item_Equipment;
                if (_spareIndex == -1)
                {
                    StartCoroutine(UpdateState(guiModel1, equipment.modelBooleanName));
                }
                else if (_spareIndex == 0)
                {
                    StartCoroutine(UpdateState(guiModel2, equipment.modelBooleanName));
                }
            }
        }
    }
    /// <summary>
    /// 大礼包推送
    /// </summary>
    /// <param name="giftType">common常规 Special9sale</param>
    public void PushItem(System.Action action = null, GUIPiece_GiftPack.GiftType giftType = GiftType.CommonGift)
	{
		// Special path: a welfare gift with the daily gift available is shown as a common gift, so
		// it uses DailyButton. When nothing is chosen and only one entry is left, the callback
		// runs at once without showing anything. When nothing is chosen otherwise, it returns
		// without storing or running the callback.
		if (giftType == GiftType.SpecialGift) {
			Item _369Item = Caculator369PushProduct ();
			if (_369Item != null && _369Item.name == "Item_Gift_Welfare" && GiftManager.Instance.DailyGift())
			{
				Init(_369Item);
                this.toDo = action;
			}
			else if (_369Item == null && m_369PushItemList.Count == 1)
			{
				toDo = action;
				if(toDo != null)
				{
					toDo();
				}
			}
			else
			{
				if (_369Item == null)
				{
					return;
				}
				Init(_369Item, GiftType.SpecialGift);
				toDo = action;
			}
		} else {
        	var item = CaculatorPushProduct ();
			if(item == null)
				return;
			Init (item, giftType);
			toDo = action;
		}
	}

	/// <summary>
	/// First returns the next unpushed entry in pushItemData whose gift status is unset, or the
	/// welfare gift when the daily gift is available, and marks it pushed. After every entry has
	/// been pushed, it picks at random from the "gift" item set. That pick skips the daily and
	/// fresh gifts and any gift with a saved status, except the welfare gift while the daily gift
	/// is available. It returns null when no gift qualifies.
	/// </summary>
	private Item CaculatorPushProduct(){
		pushItem = null;
		for (int i = 0; i < pushItemData.Count; i++) {
			if(!pushItemData[i].pushed)
			{
				if(!SaveGameManager.GetGiftItemStatus(pushItemData[i].item.name)||(pushItemData[i].item.name=="Item_Gift_Welfare"&&GiftManager.Instance.DailyGift()))
				{
					LastPushName = pushItemData[i].item.name;
					pushItemData[i].pushed = true;
					return pushItemData[i].item;
				}
			}
		}

		List<Item> gifts = ItemManager.Instance.GetItemSet("gift").itemsList;
        List<Item> tempGift = new List<Item>();
        foreach (Item item in gifts)
        {
            if(item.name=="Item_Gift_Daily"||item.name=="Item_Gift_Fresh")
                continue;
			if(item.name=="Item_Gift_Welfare"&&GiftManager.Instance.DailyGift())
			{
				tempGift.Add(item);
				continue;
			}
			if(SaveGameManager.GetGiftItemStatus(item.name))
				continue;
            tempGift.Add(item);
        }
        if (tempGift.Count > 0)
        {
            // Seeds from a new GUID hash so that picks made close together get different seeds.
            System.Random tempRanDom = new System.Random(System.Guid.NewGuid().GetHashCode());
            int index = tempRanDom.Next(0, tempGift.Count);

            pushItem = tempGift[index];
            LastPushName = pushItem.name;
        }

        if (pushItem)
            LastPushName = pushItem.name;
        return pushItem;
    }

	private Item Caculator369PushProduct(){

		if (m_369PushItemList.Count > 0) 
        {
			for(int i = 0;i<m_369PushItemList.Count;i++)
			{
				// A welfare gift with the daily gift available wins at once and resets the
				// rotation counter to 0.
				if(m_369PushItemList[i].name == "Item_Gift_Welfare" && GiftManager.Instance.DailyGift())
				{
					Yodo1SDKManager.instance.PushCount = 0;
					return m_369PushItemList[i];
				}
				if(m_369PushItemList[i].name == "Item_Product_Func_UnlockAllPlayer"&&SaveGameManager.UnlockAllPlayer )
				{
					if(Yodo1SDKManager.instance.PushCount>0)
					{
						Yodo1SDKManager.instance.PushCount-=1;
					}
					// Owned unlock items are removed, and the counter drops by one to match. i is
					// decremented so the element that moves into slot i is checked too.
					m_369PushItemList.Remove(m_369PushItemList[i]);
					i--;
					continue;
				}
				if(m_369PushItemList[i].name == "Item_Product_Func_UnlockAllMap"&&SaveGameManager.UnlockAllMission)
				{
					if(Yodo1SDKManager.instance.PushCount>0)
					{
						Yodo1SDKManager.instance.PushCount-=1;
					}
					m_369PushItemList.Remove(m_369PushItemList[i]);
					i--;
					continue;
				}	
				if(m_369PushItemList[i].name == "Item_Product_Func_InfiniteRevive"&&SaveGameManager.InfiniteRevive)
				{
					if(Yodo1SDKManager.instance.PushCount>0)
					{
						Yodo1SDKManager.instance.PushCount-=1;
					}
					m_369PushItemList.Remove(m_369PushItemList[i]);
					i--;
					continue;
				}
			}
			// A single remaining entry with no daily gift means there is nothing to rotate, so it
			// returns null.
			if(m_369PushItemList.Count == 1&&GiftManager.Instance.DailyGift()==false)
			{
				return null;
			}
			// The counter advances and wraps back to 1, not 0. For example, with 3 entries and
			// PushCount 2, it becomes 3, wraps to 1, and entry 1 is returned.
			Yodo1SDKManager.instance.PushCount++;
			if(Yodo1SDKManager.instance.PushCount >= m_369PushItemList.Count)
			{
				Yodo1SDKManager.instance.PushCount = 1;
			}
            return m_369PushItemList[Yodo1SDKManager.instance.PushCount];
        }
		return null;
	}


	private void OnButtonClicked(GUIButton button)
	{
		if (button == BuyButton) {
			// The three unlock products always pay through the other channel. Other items use it
			// only when the cost allows only that channel, and otherwise use Message.
			if(m_Item.name.Equals("Item_Product_Func_UnlockAllPlayer")||m_Item.name.Equals("Item_Product_Func_UnlockAllMap")||m_Item.name.Equals("Item_Product_Func_InfiniteRevive"))
			{
				Yodo1SDKManager.payType = Yodo1SDKManager.PayType.Other;
			}
			else
			{			
				Yodo1SDKManager.payType = Yodo1SDKManager.CheckIfOtherPaytypeOnly (m_Item.MoneyCost) ? Yodo1SDKManager.PayType.Other : Yodo1SDKManager.PayType.Message;
			}
			PurchaseProduct ();
		}
        if (button == DailyButton)
        {
            DailyPurchaseProduct();
        }
		else if (button == messageButton) {
			Yodo1SDKManager.payType = Yodo1SDKManager.PayType.Message;
			PurchaseProduct ();
		} else if (button == otherButton) {
			Yodo1SDKManager.payType = Yodo1SDKManager.PayType.Other;
			PurchaseProduct ();
		} else if (button == CloseButton) {
            Hide();
            BundleManager.Instance.BeginReferenceScope(name);
            if (previewBundlesDic.Count > 0)
            {
                foreach (var it in previewBundlesDic)
                {
                    if (BundleManager.Instance.IsLoaded(it.Value))
                    {
                        BundleManager.Instance.RemoveReference(it.Value, it.Key, true);
                    }
                }

                previewBundlesDic.Clear();
            }

            Item tempSkinItem = ItemManager.Instance.GetItemSet("costume").EquippedItem;
            if (tempSkinItem && !BundleManager.Instance.IsLoaded(tempSkinItem.bundles))
            {
                BundleManager.Instance.AddReference(tempSkinItem.bundles, tempSkinItem);
            }
            var tempEquipmentItem = ItemManager.Instance.GetItemSet("equipment").EquippedItem;
            if (tempEquipmentItem && !BundleManager.Instance.IsLoaded(tempEquipmentItem.bundles))
            {
                BundleManager.Instance.AddReference(tempEquipmentItem.bundles, tempEquipmentItem);
            }
            var tempScarfItem = ItemManager.Instance.GetItemSet("scarf").EquippedItem;
            if (tempScarfItem && !BundleManager.Instance.IsLoaded(tempScarfItem.bundles))
            {
                BundleManager.Instance.AddReference(tempScarfItem.bundles, tempScarfItem);
            }
            BundleManager.Instance.EndReferenceScope(name);

            if (guiModel1 != null)
            {
                Destroy(guiModel1.gameObject);
                guiModel1 = null;
            }

            if (guiModel2 != null)
            {
                Destroy(guiModel2.gameObject);
                guiModel2 = null;
            }

			if (toDo != null) {
                toDo();
				toDo = null;
			}
		}
        else if (button == m_369CloseButton)
        {
            // The special layout has no previews or bundles to release, so closing it only hides
            // the window and runs the callback.
            Hide();
            if (toDo != null)
            {
                toDo();
                toDo = null;
            }
        }
	}

	private void PurchaseProduct()
	{
		// Both handlers are attached before the purchase starts, so a result raised during the
		// call is still received. Each handler removes both handlers, so one purchase triggers one
		// response.
		GUIPiece.Get<GUIPiece_Yodo1Loading>().Show();

		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded += ProductSucceeded;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed += ProductFailed;
		Singleton<StoreManager>.Instance.PurchaseProduct(m_Item.ProductID, false);
	}

    private void DailyPurchaseProduct()
    {
        // The free gift is granted straight away with no store call. For the welfare gift, the
        // claim time is saved and synced.
        m_Item.OnPurchase(String.Empty);
        if(m_Item.name == "Item_Gift_Welfare")
        {
            SaveGameManager.GiftTime = System.DateTime.Now.ToString();
            SaveGameManager.Save();
            SaveGameManager.Synchronise(false);
        }
        Hide();
        OnButtonClicked(CloseButton);
        GUIPiece.Get<GUIPiece_BuySucessTip>().ShowText(m_Item);
    }

	public void ProductSucceeded(string parm, string transitionId)
	{
		GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= ProductSucceeded;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= ProductFailed;
		GameTools.PopWindows ("YODO1_TIP_BACK_TITLE", "DES_TOKEN_BUY_SCESS", null);

		if (m_gifType == GiftType.CommonGift) {
			GUIScreen.Get<GUIScreen_HubMainMissions> ().OnChangeGiftState ();
			OnButtonClicked (CloseButton);
		} else {
			Hide ();
		}
	}

	public void ProductFailed(string parm)
	{
		GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();
		GameTools.PopWindows ("GIFT_FAIL", "GIFT_FAIL_DES", null);
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= ProductSucceeded;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= ProductFailed;
	}
		
	public override bool OnBack()
	{
		// The back key acts like the close button for the current layout, and the return value of
		// true marks the event as handled.
		OnButtonClicked(m_gifType == GiftType.SpecialGift ? m_369CloseButton : CloseButton);
		return true;
	}

	void OnDestroy()
    {
        // Removes preview-bundle references left over if the window is destroyed without going
        // through the close path.
        if (previewBundlesDic.Count > 0)
        {
            BundleManager.Instance.BeginReferenceScope(name);
            foreach (var it in previewBundlesDic)
            {
                if (BundleManager.Instance.IsLoaded(it.Value))
                {
                    BundleManager.Instance.RemoveReference(it.Value, it.Key, true);
                }
            }

            previewBundlesDic.Clear();
            BundleManager.Instance.EndReferenceScope(name);
        }
    }
}
