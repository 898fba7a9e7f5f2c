/*
 * Drives the hub shop screen, which shows a row of tabs, a scrollable list of item sets for the
 * selected tab, and an item pedestal that does the buying and equipping. A SimpleStateMachine over
 * the private State enum orders everything. Selecting a tab hides the list, waits, and then
 * ShowTab rebuilds it. Pedestal events (purchase started, purchased, failed, need coins, rank or
 * item) move the screen into overlay states, which dialog buttons or the back key return to
 * TabVisible. The active tab array lives in tabs_current, is chosen from tabs_item or
 * tabs_product, and is cleared on closing; each Tab remembers its LastItem between visits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIScreen_HubShop : GUIScreen
{
    [Header("Shop")]
    public string titleText = "Shop";

    public ShopType shopType;
    public GUITransition pedestalTransition;

    public GUIElementList tabList;
    public GUITransition tabListTransition;
    public GUITransition itemListTransition;
    public GUIElementList itemSetList;
    public UIScrollView itemListScrollView;
    public GUIShopItemPedestal itemPedestal;
    /// <summary>
    /// Distance subtracted from the selected item's position when ShowTab scrolls the list, so the
    /// selected entry settles this far from the top edge instead of right at it.
    /// </summary>
    public float scrollToSelectedItemOffset = 800.0f;
    /// <summary>
    /// Real-time seconds the state machine waits in ShowingTab before TabVisible, and also in
    /// HidingTab before ShowTab rebuilds the list.
    /// </summary>
    public float tabShowDuration = 0.5f;
    public float tabHideDuration = 0.5f;
    /// <summary>
    /// Tab set searched by SelectItem(Item), which also assigns it to tabs_current before the
    /// search.
    /// </summary>
    public Tab[] tabs;
    public Tab[] tabs_item;
    public Tab[] tabs_product;
    /// <summary>
    /// Active tab array; m_selectedTabIndex, m_lastTabIndex and tab list element indices all refer
    /// to it. OnClosing sets it to null, and Awake and OnOpening fall back to tabs_item when it is
    /// null.
    /// </summary>
    Tab[] tabs_current;

    //overlay
    public GUITransition overlayTransition;

    [Header("Product purchasing")]
    public GUITransition purchaseProductTransition;
    public UISprite productIconSprite;
    public UILabel productNameLabel;
    public GameObject productProcessingObject;
    public GameObject productCompletedObject;
    public Sound[] productCompletedSounds;

    [Header("Earn coins")]
    public GUIButton earnCoinsButton;
    public float earnCoinsButtonListOffset = -100.0f;
    public float earnCoinsButtonHeight = 200.0f;

    [Header("Restore transactions")]
    public GUIButton restoreTransactionsButton;
    public float restoreTransactionsButtonListOffset = -100.0f;
    public GUITransition restoreTransactionsTransition;
    public GameObject restoreTransactionsProcessingObject;
    public GameObject restoreTransactionsCompletedObject;
    public Sound[] restoreTransactionsCompletedSounds;

    [Header("Collection")]
    public GUITransition collectionBuyPartialConfirmTransition;
    public UISprite collectionIconSprite;
    public UILabel collectionNameLabel;
    public GUIButton collectionBuyCancelButton;
    public GUIButton collectionBuyConfirmButton;

    [Header("Rank requirement")]
    public GUITransition rankRequirementTransition;
    public Sound[] rankRequirementSounds;
    public UILabel rankRequirementRankLabel;
    public GUIButton rankRequirementBackButton;

    [Header("Item requirement")]
    public GUITransition itemRequirementTransition;
    public Sound[] itemRequirementSounds;
    public UILabel itemRequirementLabel;
    public GUIButton itemRequirementItemButton;
    public UISprite itemRequirementItemIconSrite;
    public UILabel itemRequirementItemNameLabel;
    public GUIButton itemRequirementCollectionButton;
    public UISprite itemRequirementCollectionItemIconSrite;
    public UILabel itemRequirementCollectionItemNameLabel;
    public string itemRequirementTerm = "ITEM_REQUIRES_ITEM";

    [Header("Error")]
    public GUITransition errorTransition;
    public UILabel errorLabel;
    public Sound[] errorSounds;
    public GUIButton errorCloseButton;

    public CommentMessageBag commentBag;

    [Header("Comments")]
    public float noInteractionCommentTime = 15.0f;
    public float generalCommentTime = 45.0f;

    [Header("Camera")]
    public CameraTargetSettings cameraTargetSettings;
    public GoEaseType cameraEaseType = GoEaseType.SineInOut;
    public float cameraEaseDuration = 0.5f;

    /// <summary>
    /// Offer zone passed to the offer screen when the earn-coins button is clicked.
    /// </summary>
    const string OfferZoneId = "offer_shop";

    /// <summary>
    /// Invoked when the shop finishes opening and after it has closed; handlers are attached by
    /// other code.
    /// </summary>
    public System.Action PauseYanhuaAudio;
    public System.Action ResetYanhuaAudio;

    public override bool ShouldLookAtUICamera
    {
        get { return true; }
    }

    /// <summary>
    /// Moves the camera only while the hub screen is somewhere in the screen stack; otherwise it
    /// returns false and leaves currentTarget untouched. The target starts as a copy of
    /// initialTarget, is placed at the mission start position and eases toward
    /// cameraTargetSettings. The duration is clamped to at least 0.1, so a configured 0 still eases
    /// over 0.1 seconds, while 0.5 stays 0.5.
    /// </summary>
    public override bool UpdateCameraTarget(float deltaTime, float elapsedTime, CameraTarget initialTarget, ref CameraTarget currentTarget)
    {
        if (!GUIScreenManager.IsScreenInStack(GUIScreen.Get<GUIScreen_Hub>()))
        {
            return false;
        }

        currentTarget.Copy(initialTarget);
        currentTarget.pos = Mission.Instance.StartPos;
        currentTarget.EaseToSettings(cameraTargetSettings, cameraEaseType, elapsedTime, Mathf.Max(0.1f, cameraEaseDuration));
        return true;
    }

    /// <summary>
    /// Raised at the end of OnItemPurchased, after the current item element has been refreshed.
    /// </summary>
    public static System.Action<Item> ItemPurchased;

    /// <summary>
    /// Brings up the tab holding the named item set, aiming at that set's equipped item; unknown
    /// set names are ignored. While closed, it only records the tab and item for OnOpening. While
    /// open on another tab, it stores the item as that tab's LastItem and switches tabs. On the
    /// same tab, it selects the element directly, but only when the tab already remembers a
    /// different item.
    /// </summary>
    public void SelectItemSet(string itemSetName)
    {
        int tabIndex = -1;
        Item lastItem = null;

        for (int i = 0; i < tabs_current.Length; ++i)
        {
            if (ListUtils.Contains(tabs_current[i].itemSetNames, itemSetName))
            {
                tabIndex = i;
                // EquippedItem may be null; SelectTab then falls back to the tab's default choice.
                lastItem = ItemManager.Instance.GetItemSet(itemSetName).EquippedItem;
                break;
            }
        }
        if (tabIndex == -1)
        {
            return;
        }

        if (!IsOpen)
        {
            SetLastTabAndItem(tabIndex, lastItem);
            itemPedestal.AutoSelectMainButtonOnShowItem = true;
        }
        else if (tabIndex != m_selectedTabIndex)
        {
            tabs_current[tabIndex].LastItem = lastItem;
            itemPedestal.AutoSelectMainButtonOnShowItem = true;
            SelectTab(tabIndex);
        }
        else if (lastItem)
        {
            Tab tab = tabs_current[m_selectedTabIndex];
            if (tab.LastItem && tab.LastItem != lastItem)
            {
                GUIElement_ShopItem itemElement = FindItemElement(lastItem);
                if (itemElement)
                {
                    SelectItem(itemElement);
                }
            }
        }
    }

    /// <summary>
    /// Same flow as SelectItemSet but starting from an item. It is ignored while the pedestal locks
    /// input, or when the item belongs to no set. It assigns tabs to tabs_current first, so the
    /// found index refers to that array.
    /// </summary>
    public void SelectItem(Item item)
    {
        if (itemPedestal.LockUserInput)
        {
            return;
        }

        if (!item)
        {
            return;
        }

        ItemSet itemSet = ItemManager.Instance.GetItemSet(item);
        if (itemSet == null)
        {
            return;
        }

        int tabIndex = -1;
        tabs_current = tabs;
        for (int i = 0; i < tabs_current.Length; ++i)
        {
            // Items from the "gift" set are looked up under the "collection" set name, so a gift
            // item opens whichever tab lists collections.
            if (ListUtils.Contains(tabs_current[i].itemSetNames, itemSet.name.Equals("gift") ? "collection" : itemSet.name))
            {
                tabIndex = i;
                break;
            }
        }
        if (tabIndex == -1)
        {
            return;
        }

        if (!IsOpen)
        {
            SetLastTabAndItem(tabIndex, item);
            itemPedestal.AutoSelectMainButtonOnShowItem = true;
        }
        else if (tabIndex != m_selectedTabIndex)
        {
            tabs_current[tabIndex].LastItem = item;
            itemPedestal.AutoSelectMainButtonOnShowItem = true;
            SelectTab(tabIndex);
        }
        else if (item)
        {
            Tab tab = tabs_current[m_selectedTabIndex];
            if (tab.LastItem && tab.LastItem != item)
            {
                GUIElement_ShopItem itemElement = FindItemElement(item);
                if (itemElement)
                {
                    SelectItem(itemElement);
                }
            }
        }
    }

    /// <summary>
    /// Linear search through every item set element in the current list. Returns null for a null
    /// item or when the item is not in the list ShowTab last built, so the result depends on which
    /// tab is showing.
    /// </summary>
    GUIElement_ShopItem FindItemElement(Item item)
    {
        if (!item)
        {
            return null;
        }

        for (int i = 0; i < itemSetList.ElementCount; i++)
        {
            GUIElement_ShopItemSet itemSetElement = itemSetList.GetElementAt<GUIElement_ShopItemSet>(i);
            GUIElement_ShopItem itemElement = itemSetElement.FindItemElement(item);
            if (itemElement)
            {
                return itemElement;
            }
        }

        return null;
    }

    /// <summary>
    /// Used while the screen is closed: the tab's LastItem decides which item that tab starts on.
    /// </summary>
    void SetLastTabAndItem(int tabIndex, Item item)
    {
        m_lastTabIndex = tabIndex;
        tabs_current[tabIndex].LastItem = item;
    }

    /// <summary>
    /// Handles clicks on item elements. Ignored unless the list is fully shown (TabVisible), or
    /// when the element is already current. The previous highlight is found through the tab's
    /// LastItem rather than m_currentItemElement, so it is cleared even after SelectTab has reset
    /// m_currentItemElement.
    /// </summary>
    void SelectItem(GUIElement_ShopItem itemElement)
    {
        if (m_stateMachine.State != State.TabVisible)
        {
            return;
        }

        if (itemElement == m_currentItemElement)
        {
            return;
        }

        Tab tab = tabs_current[m_selectedTabIndex];
        GUIElement_ShopItem lastItemElement = FindItemElement(tab.LastItem);
        if (lastItemElement)
        {
            lastItemElement.IsSelected = false;
        }

        m_currentItemElement = itemElement;
        m_currentItemElement.IsSelected = true;
        tab.LastItem = m_currentItemElement.Item;
        itemPedestal.SelectItem(m_currentItemElement.Item);
    }

    /// <summary>
    /// Switches tabs, decides the tab's starting item and asks for the list to be rebuilt. It
    /// returns early when the index is already selected, which is why OnOpening and GoToItem set
    /// m_selectedTabIndex to -1 first. The current element and the focused item button are reset
    /// because they belong to the old list.
    /// </summary>
    void SelectTab(int tabIndex)
    { 
        if (tabIndex == m_selectedTabIndex)
        {
            return;
        }
     
        m_selectedTabIndex = tabIndex;
        m_lastTabIndex = tabIndex;
        m_currentItemElement = null;
        m_lastFocusedItemButton = null;

        // Only indices that have a built tab element are touched, so a tab array longer than the
        // tab row does not read past the list.
        for (int i = 0; i < tabs_current.Length; ++i)
        {
            if (i < tabList.ElementCount)
            {
                GUIElement_ShopTab shopTab = tabList.GetElementAt<GUIElement_ShopTab>(i);
                shopTab.IsSelected = (i == m_selectedTabIndex);
            }
        }

        Tab tab = tabs_current[m_selectedTabIndex];
        Yodo1SDKManager.EventWithJson("SHOW_ITEM", tab.iconName);


        // A challenge star with no assigned challenge counts as no remembered item, so the
        // fallback chain below picks another item.
        Item lastItem = tab.LastItem;
        //挑战皇冠的特殊处理
        if(lastItem is Item_ChallengeStar)
        {
            Item_ChallengeStar itemStar = lastItem as Item_ChallengeStar;
            if(itemStar.Challenge == null)
            {
                lastItem = null;
            }
        }

        // Fallback order when nothing is remembered: the tab's defaultItem, then the equipped item
        // of its first item set, then that set's first discounted item, then its first item. For a
        // first set with nothing equipped and items [A, B (discounted), C], B is chosen. The
        // choice is stored as LastItem so ShowTab highlights it.
        if (!lastItem)
        {
            if (tab.defaultItem)
            {
                lastItem = tab.defaultItem;
            }
            else
            {
                ItemSet itemSet = ItemManager.Instance.GetItemSet(tab.itemSetNames[0]);
                if (itemSet.EquippedItem)
                {
                    lastItem = itemSet.EquippedItem;
                }
                else
                {
                    lastItem = itemSet.itemsList.Find(i => i.IsDiscounted);
                    if (!lastItem)
                    {
                        lastItem = itemSet.itemsList[0];
                    }
                }
            }

            tabs_current[m_selectedTabIndex].LastItem = lastItem;
        }
        itemPedestal.SelectItem(lastItem);

        // Only these states have a list on screen. Hiding it enters HidingTab, whose update calls
        // ShowTab after the wait. In Closed, as during OnOpening, nothing is hidden and the caller
        // runs ShowTab itself.
        if (m_stateMachine.State == State.TabVisible || m_stateMachine.State == State.ShowingTab || m_stateMachine.State == State.GetCoins || m_stateMachine.State == State.NeedItem)
        {
            HideTab();
        }
    }

    /// <summary>
    /// Starts the list's hide transition; the HidingTab case in OnStateUpdated continues from here.
    /// </summary>
    void HideTab()
    {
        itemListTransition.Hide();

        m_stateMachine.SetState(State.HidingTab, false);
    }

    /// <summary>
    /// Rebuilds the item list for the selected tab, scrolls it to the remembered item and enters
    /// ShowingTab. It needs tabs_current and m_selectedTabIndex to point at a real tab, and each
    /// named item set to exist.
    /// </summary>
    void ShowTab()
    {
        pedestalTransition.Show();
        tabListTransition.Show();

        // Soft clipping and the downward shift to y -220 are applied only while the panel is not
        // yet soft-clipped, so later rebuilds do not move the scroll view again.
        if (itemListScrollView.panel.clipping != UIDrawCall.Clipping.SoftClip)
        {
            itemListScrollView.panel.clipping = UIDrawCall.Clipping.SoftClip;
            itemListScrollView.panel.clipSoftness = new Vector2(1.0f, 50.0f);
            itemListScrollView.transform.localPosition = new Vector3(itemListScrollView.transform.localPosition.x, -220.0f, itemListScrollView.transform.localPosition.z);
        }

        itemSetList.ClearElements();
        if (itemListScrollView.panel)
        {
            itemListScrollView.ResetPosition();
        }

        Tab tab = tabs_current[m_selectedTabIndex];
        for (int itemSetIndex = 0; itemSetIndex < tab.itemSetNames.Length; ++itemSetIndex)
        {
            ItemSet itemSet = ItemManager.Instance.GetItemSet(tab.itemSetNames[itemSetIndex]);
            
            GUIElement_ShopItemSet itemSetElement = itemSetList.AddElement<GUIElement_ShopItemSet>();
            itemSetElement.Setup(itemSet, SelectItem, OnItemNavigate, OnItemFocused);
        }
        itemSetList.UpdateElementPositions();

        // Stays zero when the remembered item is not in the list, so the scroll below then uses
        // only scrollToSelectedItemOffset.
        Vector3 remainPos = Vector3.zero;
        GUIElement_ShopItem itemElement = FindItemElement(tab.LastItem);
        if (itemElement)
        {
            m_currentItemElement = itemElement;
            m_currentItemElement.IsSelected = true;
            // Position of the selected element in the list's own space; it drives the scroll
            // below.
            remainPos = itemSetList.transform.InverseTransformPoint(itemElement.transform.position);
        }

        itemListTransition.Show();

        // Starts from the list's local y plus the accumulated element size. If the list sits at 0
        // and AccumulatedSizeOffset.y is -900, y is -900, and with the default offset the restore
        // button is placed at -1000.
        float y = itemSetList.transform.localPosition.y + itemSetList.AccumulatedSizeOffset.y;

        earnCoinsButton.gameObject.SetActive(false);
        // The restore button is moved below the list only when the store supports restoring and
        // the tab has products; in both branches it is left inactive.
        if (Singleton<StoreManager>.Instance.IsRestoreTransactionsSupported && tab.hasProducts)
        {
            y += restoreTransactionsButtonListOffset;

            Vector3 pos = restoreTransactionsButton.transform.localPosition;
            pos.y = y;
            restoreTransactionsButton.transform.localPosition = pos;
            restoreTransactionsButton.gameObject.SetActive(false);
        }
        else
        {
            restoreTransactionsButton.gameObject.SetActive(false);
        }

        if (itemListScrollView.panel)
        {
            // Moves the content by the negated item position and then by
            // scrollToSelectedItemOffset. For an element at local y -1500 the move is 1500 - 800 =
            // 700. x and z are zeroed, so the list only scrolls vertically, and
            // RestrictWithinBounds then clamps the result. Bounds are invalidated first because
            // the elements were just replaced.
            Vector3 scrollOffset = -remainPos;
            scrollOffset.y -= scrollToSelectedItemOffset;
            scrollOffset.x = 0.0f;
            scrollOffset.z = 0.0f;

            itemListScrollView.InvalidateBounds();
            itemListScrollView.ResetPosition();
            itemListScrollView.MoveRelative(scrollOffset);
            itemListScrollView.RestrictWithinBounds(true);
        }

        m_stateMachine.SetState(State.ShowingTab, false);
        // The remove-ad tip is checked against the index of the tab now shown.
        GUIPiece.Get<GUIPiece_RemoveAdTip>().CheckTipStatus(m_selectedTabIndex);
    }

    /// <summary>
    /// Entry side of the state machine. Overlay states show the shared overlay plus their own panel
    /// and usually move controller focus onto it; the list states and Closing hide the overlay.
    /// </summary>
    void OnStateEntered(State state)
    {
        switch (state)
        {
            case State.Closed:
            case State.ShowingTab:
            case State.TabVisible:
            case State.Closing:
                overlayTransition.Hide();
                break;

            case State.PurchaseProductProcessing:
                {
                    overlayTransition.Show();
                    purchaseProductTransition.Show();

                    productProcessingObject.SetActive(true);
                    productCompletedObject.SetActive(false);

                    // Focus moves to the overlay so controller input cannot reach the list while
                    // the purchase runs.
                    UICamera.selectedObject = overlayTransition.gameObject;
                    break;
                }

            case State.PurchaseProductComplete:
                productProcessingObject.SetActive(false);
                productCompletedObject.SetActive(true);

                SoundManager.Instance.PlayRandomSound(productCompletedSounds);
                break;

            case State.RestoreTransactionsProcessing:
                {
                    overlayTransition.Show();
                    restoreTransactionsTransition.Show();

                    restoreTransactionsProcessingObject.SetActive(true);
                    restoreTransactionsCompletedObject.SetActive(false);

                    UICamera.selectedObject = overlayTransition.gameObject;
                    break;
                }
            case State.RestoreTransactionsComplete:
                restoreTransactionsProcessingObject.SetActive(false);
                restoreTransactionsCompletedObject.SetActive(true);

                SoundManager.Instance.PlayRandomSound(restoreTransactionsCompletedSounds);
                break;

            case State.CollectionBuyConfirm:
                overlayTransition.Show();
                collectionBuyPartialConfirmTransition.Show();
                break;

            case State.GetCoins:
                GUIPiece.Get<GUIPiece_HubGetCoins>().ShowCoinOrToken(false, null, null);
                break;

            // Reads the rank from the current item element, so NeedRank needs a selected element;
            // OnNeedRank enters it only from TabVisible.
            case State.NeedRank:
                overlayTransition.Show();
                rankRequirementRankLabel.text = m_currentItemElement.Item.requirements.rank.ToString();
                rankRequirementTransition.Show();
                SoundManager.Instance.PlayRandomSound(rankRequirementSounds);
                UICamera.selectedObject = rankRequirementBackButton.gameObject;
                break;

            case State.NeedItem:
                overlayTransition.Show();

                itemRequirementItemIconSrite.spriteName = m_itemRequirementItem.iconName;
                GUIUtils.SetTerm(itemRequirementItemNameLabel, m_itemRequirementItem.DisplayName);
                itemRequirementCollectionItemIconSrite.spriteName = m_itemRequirementCollection.iconName;
                GUIUtils.SetTerm(itemRequirementCollectionItemNameLabel, m_itemRequirementCollection.DisplayName);
                // Filled after the item name label because it inserts that label's already
                // translated text into itemRequirementTerm.
                GUIUtils.SetTerm(itemRequirementLabel, itemRequirementTerm, itemRequirementItemNameLabel.text);

                itemRequirementTransition.Show();
                SoundManager.Instance.PlayRandomSound(itemRequirementSounds);
                UICamera.selectedObject = itemRequirementItemButton.gameObject;
                break;

            case State.Error:
                overlayTransition.Show();
                errorTransition.Show();

                // The error panel replaces whichever processing panel was open.
                restoreTransactionsTransition.Hide();
                purchaseProductTransition.Hide();

                SoundManager.Instance.PlayRandomSound(errorSounds);
                break;
            
        }
    }

    /// <summary>
    /// Exit side: the completion and error panels hide as their states end, and leaving the
    /// restore-complete state returns focus to the selected item.
    /// </summary>
    void OnStateExited(State state, State nextState)
    {
        switch (state)
        {
            case State.PurchaseProductComplete:
                purchaseProductTransition.Hide();
                break;

            case State.RestoreTransactionsComplete:
                restoreTransactionsTransition.Hide();
                if (m_currentItemElement)
                {
                    UICamera.selectedObject = m_currentItemElement.button.gameObject;
                }
                break;

            case State.Error:
                errorTransition.Hide();
                break;
        }
    }

    /// <summary>
    /// Per-frame timers measured in real time. ShowingTab and HidingTab wait tabShowDuration, both
    /// completion states return to TabVisible after one second, and a purchased collection is shown
    /// once a second has passed and the screen manager is not blocked.
    /// </summary>
    void OnStateUpdated(State state, float stateRealTime, float stateGameTime)
    {
        switch (state)
        {
            case State.Closed:
                break;

            case State.ShowingTab:
                if (stateRealTime > tabShowDuration)
                {
                    m_stateMachine.SetState(State.TabVisible, false);
                }
                break;

            case State.TabVisible:
                // While the list is visible, pending rewards are checked every frame; ad rewards
                // take precedence over other gift rewards.
                if (AdManager.HasPendingRewards())
                {
                    GUIScreen.Get<GUIScreen_HubGift>().ShowPendingAdRewards();
                }
                else if (GUIScreen.Get<GUIScreen_HubGift>().HasPendingRewards())
                {
                    GUIScreen.Get<GUIScreen_HubGift>().ShowPendingRewards();
                }
                break;

            case State.HidingTab:
                if (stateRealTime > tabShowDuration)
                {
                    ShowTab();
                }
                break;

            case State.PurchaseProductComplete:
                if (stateRealTime >= 1.0f)
                {
                    m_stateMachine.SetState(State.TabVisible, false);
                }
                break;

            case State.RestoreTransactionsComplete:
                if (stateRealTime >= 1.0f)
                {
                    m_stateMachine.SetState(State.TabVisible, false);
                }
                break;

            case State.CollectionPreparingToShow:
                if (stateRealTime >= 1.0f && !GUIScreenManager.IsBlocked)
                {
                    GUIScreen.Get<GUIScreen_HubGift>().ShowCollection(m_collectionToShow);
                    m_stateMachine.SetState(State.CollectionShowing, false);
                }
                break;
        }
    }

    void Close()
    {
        GUIPiece.Get<GUIPiece_RemoveAdTip>().HideTip();
        GUIScreenManager.PopScreen();
    }

    /// <summary>
    /// The index comes from matching the clicked button among the tab elements. While the pedestal
    /// locks input the click is refused, and a newly clicked tab's button is deselected so only the
    /// current tab looks selected.
    /// </summary>
    void OnTabClick(GUIButton button)
    {
        int index = tabList.FindElementIndex<GUIElement_ShopTab>(e => e.button == button);
        if (itemPedestal.LockUserInput)
        {
            if (index != m_selectedTabIndex)
            {
                button.IsSelected = false;
            }

            return;
        }

        SelectTab(index);
    }

    /// <summary>
    /// Right from a tab jumps into the list, preferring the item button that last had focus and
    /// then the selected element. It returns true, consuming the move, even when neither exists.
    /// </summary>
    bool OnTabNavigate(GUIButton button, GUINavigationDir navigationDir, bool isRepeat)
    {
        if (navigationDir == GUINavigationDir.Right)
        {
            if (m_lastFocusedItemButton)
            {
                UICamera.selectedObject = m_lastFocusedItemButton.gameObject;
            }
            else if (m_currentItemElement)
            {
                UICamera.selectedObject = m_currentItemElement.button.gameObject;
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Remembers the last focused tab button so Left from the list returns to it.
    /// </summary>
    void OnTabFocused(GUIButton button, bool isFocused)
    {
        if (isFocused)
        {
            m_lastFocusedTabButton = button;
        }
    }

    /// <summary>
    /// Left returns to the last focused tab or the selected tab's button; Right goes to the
    /// pedestal's active button or its info button. For repeated presses, while the pedestal is
    /// locked, or outside TabVisible it returns false and the move is not handled here.
    /// </summary>
    bool OnItemNavigate(GUIButton button, GUINavigationDir navigationDir, bool isRepeat)
    {
        if (!itemPedestal.LockUserInput && m_stateMachine.State == State.TabVisible && !isRepeat)
        {
            if (navigationDir == GUINavigationDir.Left)
            {
                if (m_lastFocusedTabButton)
                {
                    UICamera.selectedObject = m_lastFocusedTabButton.gameObject;
                }
                else
                {
                    UICamera.selectedObject = tabList.GetElementAt<GUIElement_ShopTab>(m_selectedTabIndex).button.gameObject;
                }
                return true;
            }
            else if (navigationDir == GUINavigationDir.Right)
            {
                GameObject itemPedestalObject = itemPedestal.GetActiveButton();
                if (!itemPedestalObject)
                {
                    itemPedestalObject = itemPedestal.infoButton.gameObject;
                }
                UICamera.selectedObject = itemPedestalObject;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Remembers the last focused item button so Right from the tabs and Left from the pedestal
    /// return to it.
    /// </summary>
    void OnItemFocused(GUIButton button, bool isFocused)
    {
        if (isFocused)
        {
            m_lastFocusedItemButton = button;
        }
    }

    /// <summary>
    /// Fills the processing panel with the product's icon and name and enters
    /// PurchaseProductProcessing. Coin and token packs replace the plain name with the term that
    /// has "_AND" appended.
    /// </summary>
    void OnStartedProductPurchase(Item product)
    {
        productIconSprite.spriteName = product.iconName;
        GUIUtils.SetTerm(productNameLabel, product.DisplayName);
        if (product.IconName.Contains("_coin_pack") || product.IconName.Contains("_token_pack"))
        {
            GUIUtils.SetTerm(productNameLabel, product.DisplayName + "_AND");
        }
        m_stateMachine.SetState(State.PurchaseProductProcessing, false);
    }

    /// <summary>
    /// Refreshes the current element, finishes the processing panel if one is up, refocuses the
    /// current item and then notifies ItemPurchased. A purchase that did not pass through the
    /// processing state leaves the state unchanged.
    /// </summary>
    void OnItemPurchased(Item item)
    {
        if (m_currentItemElement)
        {
            m_currentItemElement.UpdateAfterPurchase();
        }

        if (m_stateMachine.State == State.PurchaseProductProcessing)
        {
            m_stateMachine.SetState(State.PurchaseProductComplete, false);
        }

        UICamera.selectedObject = m_currentItemElement.button.gameObject;

        if (ItemPurchased != null)
        {
            ItemPurchased(item);
        }
    }

    /// <summary>
    /// Does nothing while the gift list piece is showing; otherwise shows the translated generic
    /// failure text, and the reason string is not displayed.
    /// </summary>
    void OnItemPurchaseFailed(string reason)
    {
        if (GUIPiece.Get<GUIPiece_GiftList>().IsShowing)
            return;
        errorLabel.text = GUIUtils.GetTermTranslation("SHOP_ITEM_PURCHASEFAILED");
        m_stateMachine.SetState(State.Error, false);
    }

    /// <summary>
    /// Moves the equipped marker from the previous item's element to the new one (either may be
    /// missing from the current list), refocuses the current item and handles suit effects.
    /// </summary>
    void OnItemEquipped(Item item, Item lastItem)
    {
        GUIElement_ShopItem lastItemElement = FindItemElement(lastItem);
        if (lastItemElement)
        {
            lastItemElement.IsEquipped = false;
        }

        GUIElement_ShopItem itemElement = FindItemElement(item);
        if (itemElement)
        {
            itemElement.IsEquipped = true;
        }

        UICamera.selectedObject = m_currentItemElement.button.gameObject;

        bool isOpenFifa = false;

        // With the football map set as default, equipping a football suit skips SetSuitEffect.
        if (Yodo1SDKManager.instance.IsOpenFifaMapDefault && item.SuitType == SuitManager.SuitType.Football)
        {
            isOpenFifa = true;
        }

        // The suit effect runs only for a real suit type that the suit manager reports as worn.
        if (!isOpenFifa && item.SuitType != SuitManager.SuitType.None && SuitManager.instance.CheckIfSuitOn(item.SuitType))
        {
            SetSuitEffect(item.SuitType);
        }

        // A recorded last suit is cleared on every equip, after SetSuitEffect: the environment
        // modifier is reloaded with None and LastSuitType is reset.
        if(SuitManager.instance.LastSuitType != SuitManager.SuitType.None)
        {
            if(MissionEnvironmentModifier.ReloadModifier != null)
            {
                MissionEnvironmentModifier.ReloadModifier(SuitManager.SuitType.None); 
            }
            SuitManager.instance.LastSuitType = SuitManager.SuitType.None;
        }

    }

    /// <summary>
    /// Shows each suit's tip popup by term keys. NewYear, and Football when the map is not the
    /// default, reload the environment only from the callback handed to the popup. Football with
    /// the map as default reloads at once without a popup. SixOne and FreshSuit only show the tip.
    /// </summary>
    private void SetSuitEffect(SuitManager.SuitType type)
    {
        switch (type)
        {
            case SuitManager.SuitType.None:
                break;
            case SuitManager.SuitType.SixOne:
                GameTools.PopWindows("SUIT_61_TIP_TITLE", "SUIT_61_TIP_DES",
                     delegate()
                     {
                     });
                break;
            case SuitManager.SuitType.FreshSuit:
                GameTools.PopWindows("SUIT_61_TIP_TITLE", "SUIT_FreshSuit_TIP_DES",
                                 null);
                break;
            case SuitManager.SuitType.NewYear:
                    GameTools.PopWindows("SUIT_61_TIP_TITLE", "SUIT_NEWYEAR_TIP_DES",
                     delegate()
                     {
                         if (MissionEnvironmentModifier.ReloadModifier != null)
                         {
                             MissionEnvironmentModifier.ReloadModifier(SuitManager.SuitType.NewYear); 
                         }
                     });
                break;
            case SuitManager.SuitType.Football:
                if(Yodo1SDKManager.instance.IsOpenFifaMapDefault)
                {
                    if (MissionEnvironmentModifier.ReloadModifier != null)
                    {
                        MissionEnvironmentModifier.ReloadModifier(SuitManager.SuitType.Football);
                    }
                }
                else
                {
                    GameTools.PopWindows("SUIT_61_TIP_TITLE", "SUIT_FOOTBALL_TIP_DES",
                     delegate ()
                     {
                         if (MissionEnvironmentModifier.ReloadModifier != null)
                         {
                             MissionEnvironmentModifier.ReloadModifier(SuitManager.SuitType.Football);
                         }
                     });
                }

                break;
            default:
                break;
        }
    }

    void OnEarnCoinsButtonClicked(GUIButton button)
    {
        GUIScreen.Get<GUIScreen_HubOffer>().ShowForZone(OfferZoneId);
    }

    /// <summary>
    /// Enters the processing state before asking the store, because the success handler acts only
    /// in RestoreTransactionsProcessing.
    /// </summary>
    void OnRestoreTransactionsButtonClicked(GUIButton button)
    {
        m_stateMachine.SetState(State.RestoreTransactionsProcessing, false);
        Singleton<StoreManager>.Instance.RestoreTransactions();
    }

    /// <summary>
    /// Every item set element and the pedestal details are refreshed, since restored purchases can
    /// affect any listed item.
    /// </summary>
    void OnRestoreTransactionsSucceeded()
    {
        if (m_stateMachine.State == State.RestoreTransactionsProcessing)
        {
            itemSetList.ForEachElement<GUIElement_ShopItemSet>(i => i.UpdateAllItemsAfterPurchase());
            itemPedestal.SetupItemDetails();
            m_stateMachine.SetState(State.RestoreTransactionsComplete, false);
        }
    }

    /// <summary>
    /// Unlike item purchase failures, the store's reason text is shown as given.
    /// </summary>
    void OnRestoreTransactionsFailed(string reason)
    {
        errorLabel.text = reason;
        m_stateMachine.SetState(State.Error, false);
    }

    /// <summary>
    /// Accepted only from TabVisible. Shows the partial-buy confirmation with the collection's name
    /// and icon; the pedestal then waits for OnCollectionBuyConfirmed or OnCollectionBuyCancelled.
    /// </summary>
    void OnCollectionBuyRequiresConfirm(Item_Collection collection)
    {
        if (m_stateMachine.State == State.TabVisible)
        {
            collectionBuyPartialConfirmTransition.Show();
            GUIUtils.SetTerm(collectionNameLabel, collection.DisplayName);
            collectionIconSprite.spriteName = collection.iconName;
            m_stateMachine.SetState(State.CollectionBuyConfirm, false);
        }
    }

    /// <summary>
    /// Confirming does not change state here; the pedestal's following purchase events move the
    /// screen on.
    /// </summary>
    void OnCollectionBuyConfirmButtonClicked(GUIButton obj)
    {
        if (m_stateMachine.State == State.CollectionBuyConfirm)
        {
            overlayTransition.Hide();
            collectionBuyPartialConfirmTransition.Hide();
            itemPedestal.OnCollectionBuyConfirmed();
        }
    }

    /// <summary>
    /// Cancelling returns to the list before telling the pedestal.
    /// </summary>
    void OnCollectionBuyCancelButtonClicked(GUIButton obj)
    {
        if (m_stateMachine.State == State.CollectionBuyConfirm)
        {
            overlayTransition.Hide();
            collectionBuyPartialConfirmTransition.Hide();
            m_stateMachine.SetState(State.TabVisible, false);
            itemPedestal.OnCollectionBuyCancelled();
        }
    }

    /// <summary>
    /// Acts only when the purchase went through the processing state. The collection is kept for
    /// CollectionPreparingToShow, which opens the gift screen with it after one second.
    /// </summary>
    void OnCollectionPurchased(Item_Collection collection)
    {
        if (m_stateMachine.State == State.PurchaseProductProcessing)
        {
            m_collectionToShow = collection;
            m_stateMachine.SetState(State.CollectionPreparingToShow, false);
        }
    }

    /// <summary>
    /// Coin, rank and item requirement events are accepted only from TabVisible, so an event
    /// arriving while another panel is open is dropped.
    /// </summary>
    void OnNeedMoreCoins()
    {
        if (m_stateMachine.State == State.TabVisible)
        {
            m_stateMachine.SetState(State.GetCoins, false);
        }
    }

    /// <summary>
    /// Called when the get-coins piece hides; returns to the list only if this screen was waiting
    /// in GetCoins.
    /// </summary>
    void OnGetCoinsHiding()
    {
        if (m_stateMachine.State == State.GetCoins)
        {
            m_stateMachine.SetState(State.TabVisible, false);
        }
    }

    void OnNeedRank()
    {
        if (m_stateMachine.State == State.TabVisible)
        {
            m_stateMachine.SetState(State.NeedRank, false);
        }
    }

    /// <summary>
    /// Both items are stored before the state change because OnStateEntered reads them to fill the
    /// panel.
    /// </summary>
    void OnNeedItem(Item item, Item_Collection collection)
    {
        if (m_stateMachine.State == State.TabVisible)
        {
            m_itemRequirementItem = item;
            m_itemRequirementCollection = collection;
            m_stateMachine.SetState(State.NeedItem, false);
        }
    }

    /// <summary>
    /// Either button closes the panel. The item button goes to the required item: a Mission
    /// switches to the missions map screen and selects it there, and anything else is selected in
    /// this shop. The collection button selects the collection here. SelectItem(Item) may switch
    /// tabs.
    /// </summary>
    void OnItemRequirementButtonClicked(GUIButton button)
    {
        if (itemRequirementTransition.IsShowing)
        {
            overlayTransition.Hide();
            itemRequirementTransition.Hide();
            if(button == itemRequirementItemButton)
            {
                if(m_itemRequirementItem is Mission)
                {
                    GUIScreen_HubMainMissions gs = GUIScreen.Get<GUIScreen_HubMainMissions>();
                    GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(gs, "map" ,false, false);
                    gs.SelectMission(((Mission)m_itemRequirementItem));
                }
                else
                {
                    SelectItem(m_itemRequirementItem);
                }

            }
            else
            {
                SelectItem(m_itemRequirementCollection);
            }
        }
    }

    void OnErrorCloseButtonClicked(GUIButton button)
    {
        overlayTransition.Hide();
        errorTransition.Hide();
        m_stateMachine.SetState(State.TabVisible, false);
    }

    /// <summary>
    /// Reaches the tab row at the next InitTablist; OnClosing clears the choice again.
    /// </summary>
    public void SetPruductTabs(bool useProductTabs)
    {
        tabs_current = useProductTabs ? tabs_product : tabs_item;
    }

    /// <summary>
    /// Rebuilds the tab buttons from tabs_current and resets m_lastTabIndex to 0. Each button gets
    /// click, navigation and focus handlers.
    /// </summary>
    public void InitTablist()
    {
        tabList.ClearElements();
        m_lastTabIndex = 0;
        if (tabList.ElementCount == 0)
        {
            foreach (Tab tab in tabs_current)
            {
                GUIElement_ShopTab shopTab = tabList.AddElement<GUIElement_ShopTab>();
                shopTab.iconSprite.spriteName = tab.iconName;
                // Tabs whose icon name contains "product" show the hot marker.
                shopTab.hotSprite.gameObject.SetActive(tab.iconName.Contains("product"));//打开product的热门图标
                shopTab.button.Clicked = OnTabClick;
                shopTab.button.CustomNavigate = OnTabNavigate;
                shopTab.button.Focused += OnTabFocused;
            }
            tabList.UpdateElementPositions();
        }
    }

    /// <summary>
    /// Order matters. tabs_current falls back to tabs_item, the state is forced to Closed, events
    /// are subscribed, the tab row is built and challenge stars are assigned. Then
    /// m_selectedTabIndex is set to -1 so SelectTab cannot return early, and ShowTab builds the
    /// list because SelectTab hides nothing in Closed.
    /// </summary>
    public override void OnOpening()
    {
        GUIPiece_GiftBagButton.ShowAdvideoButton(new Vector3(-200.0f, 150, 0.0f), new Vector3(600, 150, 0), this);

        base.OnOpening();
        if (tabs_current == null)
        {
            tabs_current = tabs_item;
        }
        m_stateMachine.SetState(State.Closed, false);

        GUIPiece.Get<GUIPiece_HubScreenTitle>().SetTitleText(titleText);

        GUIPiece.Get<GUIPiece_HubGetCoins>().Hiding += OnGetCoinsHiding;

        MainCamera.Instance.EnableModelLookAt = true;

        InitTablist();

        if (Singleton<StoreManager>.Instance.IsRestoreTransactionsSupported)
        {
            Singleton<StoreManager>.Instance.OnRestoreTransactionsFailed += OnRestoreTransactionsFailed;
            Singleton<StoreManager>.Instance.OnRestoreTransactionsSucceeded += OnRestoreTransactionsSucceeded;
        }

        ItemSet itemSet = ItemManager.Instance.GetItemSet("challenge_star");
        List<Challenge> challenges = Mission.Instance.GenerateChallengeList();
        // Star i gets challenge i when that challenge exists and meets its basic requirements,
        // otherwise null. With four stars and three challenges, the fourth star gets null, and
        // SelectTab skips null-challenge stars.
        for (int i = 0; i < itemSet.itemsList.Count; ++i)
        {
            Item_ChallengeStar star = itemSet.itemsList[i] as Item_ChallengeStar;
            if (i < challenges.Count && challenges[i].HasBasicRequirements)
            {
                star.Challenge = challenges[i];
            }
            else
            {
                star.Challenge = null;
            }
        }

        AnalyticsManager.SendEvent("open_shop");

        m_selectedTabIndex = -1;
        SelectTab(m_lastTabIndex);
        // Both comment timers restart from the moment of opening.
        m_lastInteractTime = TimeSinceOpen;
        m_lastCommentTime = TimeSinceOpen;
        m_richButton.Init(GiftShopButton.GiftType.LEVELlFULL);
        // The gift button's transition object is hidden when WeChat is supported, the button is
        // hidden once challenges are complete, and otherwise the transition is shown.
        if(Yodo1SDKManager.isSupportWechat())
        {
            m_richTransition.gameObject.SetActive(false);
        }
        else if (SaveGameManager.CompleteChallenges)
        {
            m_richButton.gameObject.SetActive(false);
        }
        else
        {
            m_richTransition.Show();
        }

        itemPedestal.OnShopOpened();

        ShowTab();

        if (PauseYanhuaAudio != null)
        {
            PauseYanhuaAudio();
        }
    }

    /// <summary>
    /// After opening, the remove-ad tip is shown and the push gift is scheduled with a 0.5 delay.
    /// </summary>
    public override void OnOpened()
    {
        base.OnOpened();
        GUIPiece.Get<GUIPiece_RemoveAdTip>().Show(string.Empty);
        GiftManager.Instance.ShowPushGift(0.5f);
    }

    /// <summary>
    /// Undoes OnOpening. Clearing tabs_current makes the next open fall back to the item tabs
    /// unless SetPruductTabs is called first, as GoToItem does. The screen enters Closing and the
    /// handlers added on opening are removed.
    /// </summary>
    public override void OnClosing()
    {
        base.OnClosing();

        tabs_current = null;

        MainCamera.Instance.EnableModelLookAt = false;
        m_stateMachine.SetState(State.Closing, false);
        GUIPiece.Get<GUIPiece_HubGetCoins>().Hiding -= OnGetCoinsHiding;

        itemPedestal.OnShopClosing();

        if (Singleton<StoreManager>.Instance.IsRestoreTransactionsSupported)
        {
            Singleton<StoreManager>.Instance.OnRestoreTransactionsFailed -= OnRestoreTransactionsFailed;
            Singleton<StoreManager>.Instance.OnRestoreTransactionsSucceeded -= OnRestoreTransactionsSucceeded;
        }

        GUIPiece_GiftBagButton.HideAdvideoButton(new Vector3(-200.0f, 300.0f, 0.0f), new Vector3(600.0f, 300.0f, 0.0f));
    }

    public override void OnClosed()
    {
        base.OnClosed();

        if (ResetYanhuaAudio != null)
        {
            ResetYanhuaAudio();
        }
    }

    /// <summary>
    /// Back closes the topmost dialog and gives focus to the pedestal's active button. With the
    /// list visible, a focused and selected info button is deselected first, and only a later press
    /// closes the screen. While the pedestal locks input it returns false; every other path returns
    /// true.
    /// </summary>
    public override bool OnBack()
    {
        if (itemPedestal.LockUserInput)
        {
            return false;
        }

        switch (m_stateMachine.State)
        {
            case State.CollectionBuyConfirm:
                OnCollectionBuyCancelButtonClicked(collectionBuyCancelButton);
                UICamera.selectedObject = itemPedestal.GetActiveButton();
                return true;

            case State.Error:
                OnErrorCloseButtonClicked(errorCloseButton);
                UICamera.selectedObject = itemPedestal.GetActiveButton();
                return true;

            case State.GetCoins:
                GUIPiece.Get<GUIPiece_HubGetCoins>().Hide();
                UICamera.selectedObject = itemPedestal.GetActiveButton();
                return true;

            case State.NeedRank:
                overlayTransition.Hide();
                rankRequirementTransition.Hide();
                m_stateMachine.SetState(State.TabVisible, false);
                UICamera.selectedObject = itemPedestal.GetActiveButton();
                return true;

            case State.NeedItem:
                overlayTransition.Hide();
                itemRequirementTransition.Hide();
                m_stateMachine.SetState(State.TabVisible, false);
                UICamera.selectedObject = itemPedestal.GetActiveButton();
                break;

            case State.TabVisible:
                if (itemPedestal.infoButton.IsSelected && UICamera.selectedObject == itemPedestal.infoButton.gameObject)
                {
                    itemPedestal.infoButton.IsSelected = false;
                }
                else
                {
                    Close();
                }
                return true;
        }

        return true;
    }

    /// <summary>
    /// With the defaults, a comment is spoken after 15 seconds without interaction, or 45 seconds
    /// after the last comment. Both timers reset either way, even when the overlay suppresses
    /// speaking.
    /// </summary>
    public override void OnUpdate()
    {
        base.OnUpdate();

        m_stateMachine.UpdateState();

		if (TimeSinceOpen - m_lastInteractTime > noInteractionCommentTime ||
            TimeSinceOpen - m_lastCommentTime > generalCommentTime)
        {
			if(!overlayTransition.IsShowing)
				commentBag.Speak();
            m_lastInteractTime = TimeSinceOpen;
            m_lastCommentTime = TimeSinceOpen;
        }
    }

    /// <summary>
    /// Screen phases; overlay states are entered from TabVisible, and their dialogs return to it.
    /// </summary>
    enum State
    {
        Closed,
        ShowingTab,
        TabVisible,
        PurchaseProductProcessing,
        PurchaseProductComplete,
        EarningCoins,
        RestoreTransactionsProcessing,
        RestoreTransactionsComplete,
        CollectionBuyConfirm,
        CollectionPreparingToShow,
        CollectionShowing,
        GetCoins,
        NeedRank,
        NeedItem,
        Error,
        HidingTab,
        Closing
    }

    public enum ShopType
    {
        iOS_SHOP,
        ITEM_SHOP,
        PRODUCT_SHOP
    }

    /// <summary>
    /// Tab configuration edited in the inspector. LastItem is an auto-property, so Unity does not
    /// serialize it and it holds only the runtime choice.
    /// </summary>
    [Serializable]
    public class Tab
    {
        public string iconName;
        public string[] itemSetNames;
        public bool hasProducts;
        public bool showOffers;
        public Item defaultItem;

        public Item LastItem
        {
            get;
            set;
        }
    }

    SimpleStateMachine<State> m_stateMachine;
    float m_transitionDuration;
    /// <summary>
    /// -1 means no tab is selected, which forces the next SelectTab to run fully.
    /// </summary>
    int m_selectedTabIndex;
    /// <summary>
    /// Tab that OnOpening passes to SelectTab.
    /// </summary>
    int m_lastTabIndex;
    GUIElement_ShopItem m_currentItemElement;
    GUIButton m_lastFocusedTabButton;
    GUIButton m_lastFocusedItemButton;
    float m_lastInteractTime;
    float m_lastCommentTime;
    Item_Collection m_collectionToShow;
    Item m_itemRequirementItem;
    Item_Collection m_itemRequirementCollection;

    [Header("gift")]
    public GameObject m_richPos;
    public GUITransition m_richTransition;
    GiftShopButton m_richButton;
    public UILabel RewardToken;
    public ParticleSystem m_particle;

    /// <summary>
    /// Item set names searched by GetGotoItem, in this order.
    /// </summary>
    private string[] GotoState = { "avatar", "booster", "costume", "scarf", "equipment", "vehicle", "product", "gift", "collection" };
    private int _gotoIndex = 0;

    /// <summary>
    /// Scans the sets in GotoState order and returns the first item whose name matches, or null
    /// after all sets are checked. A name that lives in "costume" is found after "avatar" and
    /// "booster" have been scanned.
    /// </summary>
    private Item GetGotoItem(string _name)
    {
        _gotoIndex = 0;
        ItemSet itemSet = null;
        Item product = null;
        while (product == null)
        {
            if (_gotoIndex >= GotoState.Length)
            {
                break;
            }
            itemSet = ItemManager.Instance.GetItemSet(GotoState[_gotoIndex]);
            foreach (Item i in itemSet.itemsList)
            {
                if (i.name.Equals(_name))
                {
                    product = i;
                    break;
                }
            }
            ++_gotoIndex;
        }
        return product;
    }

    /// <summary>
    /// Creates the state machine and wires its callbacks, the pedestal events and the dialog
    /// buttons once for the object's lifetime. The open/close subscriptions are handled in
    /// OnOpening and OnClosing instead.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_stateMachine = new SimpleStateMachine<State>();
        m_stateMachine.StateEntered += OnStateEntered;
        m_stateMachine.StateExited += OnStateExited;
        m_stateMachine.StateUpdated += OnStateUpdated;

        itemPedestal.StartedProductPurchase += OnStartedProductPurchase;
        itemPedestal.CollectionBuyRequiresConfirm += OnCollectionBuyRequiresConfirm;
        itemPedestal.CollectionPurchased += OnCollectionPurchased;
        itemPedestal.ItemPurchased += OnItemPurchased;
        itemPedestal.ItemPurchaseFailed += OnItemPurchaseFailed;
        itemPedestal.ItemEquipped += OnItemEquipped;
        itemPedestal.NeedMoreCoins += OnNeedMoreCoins;
        itemPedestal.NeedRank += OnNeedRank;
        itemPedestal.NeedItem += OnNeedItem;
        itemPedestal.UserInteracted += OnUserInteracted;
        itemPedestal.NavigateLeft += OnPedestalNavigateLeft;

        errorCloseButton.Clicked += OnErrorCloseButtonClicked;

        earnCoinsButton.Clicked += OnEarnCoinsButtonClicked;
        restoreTransactionsButton.Clicked += OnRestoreTransactionsButtonClicked;

        collectionBuyCancelButton.Clicked += OnCollectionBuyCancelButtonClicked;
        collectionBuyConfirmButton.Clicked += OnCollectionBuyConfirmButtonClicked;

        itemRequirementItemButton.Clicked += OnItemRequirementButtonClicked;
        itemRequirementCollectionButton.Clicked += OnItemRequirementButtonClicked;
        //星皇入口
        m_richButton = Instantiate(Resources.Load<GiftShopButton>("Yodo1Extend/MapGiftButton")) as GiftShopButton;
        // The gift button prefab, instantiated from Resources, is parented under m_richPos and
        // hidden once challenges are complete.
        m_richButton.transform.parent = m_richPos.transform;
        m_richButton.transform.localPosition = Vector3.one;
        m_richButton.m_button.Clicked += RichGiftPressDelegate;
        if (SaveGameManager.CompleteChallenges)
        {
            m_richButton.gameObject.SetActive(false);
        }

        if (tabs_current == null)
        {
            tabs_current = tabs_item;
        }

        // The pending-order callback stays subscribed for the object's lifetime, not only while
        // the shop is open.
        Yodo1SDKManager.missOrderCallBack += missOrderCallBack;
    }

    void OnUserInteracted()
    {
        m_lastInteractTime = TimeSinceOpen;
    }

    /// <summary>
    /// Setting -1 makes the next SelectTab call run even for the current index.
    /// </summary>
    public void SetTabIndex(int index)
    {
        m_selectedTabIndex = index;
    }

    /// <summary>
    /// Finds the named item and jumps to it. SelectItem runs first against the tabs array, then the
    /// product tabs are activated. If the shop is open, the tab row is rebuilt, the selected index
    /// is cleared, and tab 0 is selected with the product as its LastItem. Otherwise a screen
    /// transition opens the shop, and OnOpening keeps the product tabs.
    /// </summary>
    public static void GoToItem(string _name)
    {
        Item product = GUIScreen.Get<GUIScreen_HubShop>().GetGotoItem(_name);
        if (null == product)
        {
            return;
        }

        GUIScreen_HubShop shop = GUIScreen.Get<GUIScreen_HubShop>();
        shop.SelectItem(product);
        shop.SetPruductTabs(true);
        if (shop.IsOpen)
        {
            shop.InitTablist();
            shop.SetTabIndex(-1);
            shop.SetLastTabAndItem(0, product);
            shop.SelectTab(0);
        }
        else
        {
            GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(shop, "shop", false, false);
        }
    }

    void RichGiftPressDelegate(GUIButton button)
    {
        GUIPiece.Get<GUIPiece_CompleteChallenges>().Show(string.Empty);
    }

    /// <summary>
    /// Rebuilds the current tab's list in place, through the same ShowTab path as a tab change.
    /// </summary>
    public void updateGiftState()
    {
        ShowTab();
    }

    /// <summary>
    /// Replays pending store orders: each order's "itemid" is looked up as a product, unknown ids
    /// and the relive product are skipped, and the rest are granted through OnPurchase.
    /// "product_fresh" also sets the QGiftBag flag. The list is cleared afterwards, so an order is
    /// handled only once.
    /// </summary>
    public void missOrderCallBack()
    {
        if (Yodo1SDKManager.instance.missOrder != null)
        {
            for (int i = 0; i < Yodo1SDKManager.instance.missOrder.Count; i++)
            {
                Hashtable order = (Hashtable)Yodo1SDKManager.instance.missOrder[i];
                string itemid = order["itemid"].ToString();
                Item product = ItemManager.Instance.FindProduct(itemid);

                if (!product)
                {
                    continue;
                }
                if (itemid.Equals(Item_Product_Func.PRODUCT_FUNC_RELIVE))
                {
                    continue;
                }
                product.OnPurchase(string.Empty);

                if (itemid.Equals("product_fresh"))
                {
                    SaveGameManager.QGiftBag = true;
                }
            }
            Yodo1SDKManager.instance.missOrder.Clear();
        }
    }

    /// <summary>
    /// Shows the gift bag piece and attaches it to this screen.
    /// </summary>
    void ShowAddedBtns()
    {
        GUIPiece.Get<GUIPiece_GiftBagButton>().Show(string.Empty);
        GUIPiece.Get<GUIPiece_GiftBagButton>().SetParenScreentUI<GUIScreen_HubShop>(this);
    }

    /// <summary>
    /// Hides the gift bag piece and resets its show duration to 0.5 seconds.
    /// </summary>
    void hideGiftBag()
    {
        GUIPiece.Get<GUIPiece_GiftBagButton>().Hide();
        GUIPiece.Get<GUIPiece_GiftBagButton>().transition.showDuration = 0.5f;
    }

    /// <summary>
    /// Left from the pedestal returns to the last focused item button, then to the current element,
    /// then to the remembered item's element if it is in the list.
    /// </summary>
    void OnPedestalNavigateLeft()
    {
        if (m_lastFocusedItemButton)
        {
            UICamera.selectedObject = m_lastFocusedItemButton.gameObject;
        }
        else if (m_currentItemElement)
        {
            UICamera.selectedObject = m_currentItemElement.button.gameObject;
        }
        else
        {
            Tab tab = tabs_current[m_selectedTabIndex];
            GUIElement_ShopItem lastItemElement = FindItemElement(tab.LastItem);
            if (lastItemElement)
            {
                UICamera.selectedObject = lastItemElement.button.gameObject;
            }
        }
    }

    void onShowPushGift()
    {
    }
}
