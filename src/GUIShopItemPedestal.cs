using System.Collections;
using UnityEngine;

/// <summary>
/// Item detail in the shop window
/// </summary>
public class GUIShopItemPedestal : MonoBehaviour {

    #region Fields
    /// <summary>
    /// Pedestal states
    /// </summary>
    private enum State {
        Closed,
        ReadyToLoadItem,
        LoadingItem,
        ShowingItem,
        ItemVisible,
        BuyingItem,
        HidingItem
    }

    #region Editor
    [Header("Model")]
    /// <summary>
    /// The item model container
    /// </summary>
    public Transform modelNode;

    /// <summary>
    /// The model effects widget
    /// </summary>
    public UIWidget modelEffectsWidget;

    /// <summary>
    /// The model show effect
    /// </summary>
    public GameObject modelShowEffect;

    /// <summary>
    /// The model scale
    /// </summary>
    public float modelScale = 1f;    

    /// <summary>
    /// The item offset container
    /// </summary>
    public Transform modelOffsetNode;

    /// <summary>
    /// The model rotation node
    /// </summary>
    public Transform modelRotationNode;

    /// <summary>
    /// The model drag proxy
    /// </summary>
    public GUIDragProxy modelDragProxy;

    /// <summary>
    /// The model load timeout
    /// </summary>
    public float modelLoadTimeout = .5f;

    /// <summary>
    /// Model show
    /// </summary>
    public float modelShowDuration = .5f;

    /// <summary>
    /// The model hide duration
    /// </summary>
    public float modelHideDuration = .5f;

    /// <summary>
    /// The de fault position the model starts at when loaded
    /// </summary>
    public Vector3 modelEnterPosition = new Vector3(0, 2000);

    /// <summary>
    /// The position the model exists at when hidden
    /// </summary>
    public Vector3 modelExitPosition = new Vector3(0, -2000);

    /// <summary>
    /// The model offset transition duration
    /// </summary>
    public float modelOffsetTransitionDuration = .75f;

    /// <summary>
    /// The offset transition type
    /// </summary>
    public GoEaseType modelOffsetTransitionEaseType = GoEaseType.CubicInOut;

    /// <summary>
    /// The model rotation filter
    /// </summary>
    public float modelRotationFilter = 30f;

    /// <summary>
    /// The model rotation speed filter
    /// </summary>
    public float modelRotationSpeedFilter = 5f;

    /// <summary>
    /// The model rotation cumulative decay
    /// </summary>
    public float modelRotationCumulativeDecay = 100f;

    /// <summary>
    /// The model rotation cumulative dizzyhreshold
    /// </summary>
    public float modelRotationCumulativeDizzyhreshold = 360f;

    /// <summary>
    /// The model drag sensitivity
    /// </summary>
    public float modelDragSensitivity = 360f;

    /// <summary>
    /// The on-pedestal extras (effects, shadow)
    /// </summary>
    public Transform modelExtrasScaleNode;

    /// <summary>
    /// The shadow scale node
    /// </summary>
    public Transform shadowScaleNode;

    /// <summary>
    /// The shadow sprite
    /// </summary>
    public SpriteRenderer shadowSprite;

    /// <summary>
    /// The shadow show colour
    /// </summary>
    public Color shadowShowColour = new Color(0, 0, 0, 1);

    /// <summary>
    /// The shadow hide colour
    /// </summary>
    public Color shadowHideColour = new Color(0, 0, 0, 0);

    /// <summary>
    /// The pedestal effects prefab for unlocked items
    /// </summary>
    public FXEmissionController modelUnlockedEffectsPrefab;

    /// <summary>
    /// The pedestal effects prefab for equipped items
    /// </summary>
    public FXEmissionController modelSelectedEffectsPrefab;

    /// <summary>
    /// The model booster add effects prefab
    /// </summary>
    public FXEmissionController modelBoosterAddEffectsPrefab;
    public GameObject buyEffect;
    /// <summary>
    /// The shop message for when you hover over it
    /// </summary>
    public ModelMesh.ModelEvent shopEvent;

    /// <summary>
    /// Shop VO response (if locked)
    /// </summary>
    public ModelMesh.ModelEvent lockedEvent;

    /// <summary>
    /// Shop VO response (if unlocked)
    /// </summary>
    public ModelMesh.ModelEvent unlockedEvent;

    /// <summary>
    /// The locked item object
    /// </summary>
    public GameObject lockedObject;

    /// <summary>
    /// The locked item object
    /// </summary>
    public ParticleSystem lockedParticles;

    /// <summary>
    /// The ice cube renderer
    /// </summary>
    public Renderer iceCubeRenderer;

    [Header("Audio")]
    /// <summary>
    /// Audio source settings
    /// </summary>
    public AudioSourceSettings audioSourceSettings;

    /// <summary>
    /// The coin rain sound to be played when buying a coin pack item
    /// </summary>
    public Sound coinRainLoop;

    /// <summary>
    /// The coin rain complete sound
    /// </summary>
    public Sound coinRainCompleteSound;

    /// <summary>
    /// The ice hit sounds
    /// </summary>
    public Sound[] iceHitSounds;
    #endregion 

    #region Params
    [Header("Buy Animation")]
    /// <summary>
    /// The buy coin rain coin count range
    /// </summary>
    public FloatRange buyCoinRainCountRange = new FloatRange(200, 10000);

    /// <summary>
    /// The buy coin rain duration range
    /// </summary>
    public FloatRange buyCoinRainDurationRange = new FloatRange(2f, 6f);

    /// <summary>
    /// The scale increase range
    /// </summary>
    public FloatRange buyModelScaleIncreaseRange = new FloatRange(1.1f, 1.2f);

    /// <summary>
    /// Buy model shake range
    /// </summary>
    public Vector3Range buyModelShakeRange = new Vector3Range(-3, -3, -3, 3, 3, 3);

    /// <summary>
    /// The buy ice cube cutoff range
    /// </summary>
    public FloatRange buyIceCubeCutoffRange = new FloatRange(1, .1f);

    /// <summary>
    /// The ice hit sound volume range
    /// </summary>
    public FloatRange iceHitSoundVolume = new FloatRange(.6f, 1f);

    /// <summary>
    /// The ice hit sound interval range
    /// </summary>
    public FloatRange iceHitSoundInterval = new FloatRange(.15f, .25f);
    #endregion

    #region Description
    /// <summary>
    /// The top padding above the content to the top of the background
    /// </summary>
    public int descriptionBackgroundTopPadding = 100;

    /// <summary>
    /// The base offset below the model from the info window
    /// </summary>
    public int baseDescriptionOffset = 100;

    /// <summary>
    /// The height of the header when in shop mode
    /// </summary>
    public int descriptionHeaderHeight = 140;

    /// <summary>
    /// The max height of the description label
    /// </summary>
    public int descriptionLabelMaxHeight = 160;

    /// <summary>
    /// The height of the booster count box
    /// </summary>
    public int boosterCountContainerHeight = 140;

    /// <summary>
    /// The maximum active booster count colour
    /// </summary>
    public Color boosterCountMaxActiveColour = new Color(0f, 1f, 0f);

    /// <summary>
    /// The maximum inactive booster count colour
    /// </summary>
    public Color boosterCountMaxInactiveColour = new Color(.17f, .17f, .17f);
    #endregion

    #region Extended Info
    /// <summary>
    /// Expander sprite names
    /// </summary>
    public string infoButtonExpandSpriteName = "gui_icon_bw_tab_up";

    /// <summary>
    /// The name of the button looks to hide the item info
    /// </summary>
    public string infoButtonCollapseSpriteName = "gui_icon_bw_tab_down";

    /// <summary>
    /// The extended info button label offset
    /// </summary>
    public int infoButtonLabelOffset = 75;

    /// <summary>
    /// The max extended info box height
    /// </summary>
    public int infoWindowMaxHeight = 900;

    /// <summary>
    /// The padding between extended info elements
    /// </summary>
    public int infoWindowElementPadding = 10;

    /// <summary>
    /// The info box top padding
    /// </summary>
    public int infoWindowTopPadding = 20;

    /// <summary>
    /// The info expand duration
    /// </summary>
    public float infoExpandDuration = .3f;

    /// <summary>
    /// Info fold away duration
    /// </summary>
    public float infoContractDuration = .3f;

    /// <summary>
    /// The info expand contract ease type
    /// </summary>
    public GoEaseType infoExpandContractEaseType = GoEaseType.QuintOut;

    /// <summary>
    /// The star count height
    /// </summary>
    public int starCountHeight = 120;

    /// <summary>
    /// The height of the locked details section
    /// </summary>
    public int lockedDetailsHeight = 300;

    /// <summary>
    /// The padding around the stat details
    /// </summary>
    public int statDetailsContainerPadding = 20;

    /// <summary>
    /// The minimum height of the flavour text box
    /// </summary>
    public int minFlavourTextHeight = 200;

    /// <summary>
    /// The base height for the collection container
    /// </summary>
    public int collectionContainerBaseHeight = 300;

    /// <summary>
    /// The maximum height of the collection contents label
    /// </summary>
    public int collectionContentsLabelMaxHeight = 350;

    /// <summary>
    /// The collection item wrapper height
    /// </summary>
    public int collectionContainerHeight = 200;
    #endregion
    #endregion

    #region Variables
    /// <summary>
    /// Current state
    /// </summary>
    private State m_state;

    /// <summary>
    /// Last state change time
    /// </summary>
    private float m_stateStartTime;

    /// <summary>
    /// The current item being displayed
    /// </summary>
    private Item m_currentItem;

    /// <summary>
    /// The queued item (done by last tapped)
    /// </summary>
    private Item m_queuedItem;

    /// <summary>
    /// The current item model instance
    /// </summary>
    private GUIModel m_currentItemModelInstance;

    /// <summary>
    /// Has the model loaded its idle anims?
    /// </summary>
    private bool m_useIdleAnimations;

    /// <summary>
    /// The current item model bounds
    /// </summary>
    private Bounds m_currentItemModelBounds;

    /// <summary>
    /// Current model effects
    /// </summary>
    private FXEmissionController m_currentModelEffects;

    /// <summary>
    /// Is a drag currently happening?
    /// </summary>
    private bool m_isDraggingModel;

    /// <summary>
    /// The model rotation
    /// </summary>
    private float m_modelRotation = 0f;

    /// <summary>
    /// The model rotation target
    /// </summary>
    private float m_modelRotationTarget = 0f;

    /// <summary>
    /// The model rotation speed
    /// </summary>
    private float m_modelRotationSpeed = 0f;

    /// <summary>
    /// The model rotation cumulative
    /// </summary>
    private float m_modelRotationCumulative = 0f;
    /// <summary>
    /// The audio
    /// </summary>
    private AudioSource m_audio;

    /// <summary>
    /// Should we show rank up later?
    /// </summary>
    private bool m_shouldShowRankUp;

    /// <summary>
    /// Backing value for the info window open state
    /// </summary>
    private bool isInfoExpanded;

    /// <summary>
    /// The description offset while the info window is hidden
    /// </summary>
    private int m_infoHiddenDescriptionOffset;
    #endregion

    #region Properties

    /// <summary>
    /// Is the info window currently open?
    /// </summary>
    private bool m_isInfoExpanded {
        get {
            return isInfoExpanded;
        }
        // Opening the info window hides the gift bag button and closing it shows it again, so
        // every state change goes through this setter.
        set {
            isInfoExpanded = value;
            // reset the hide time of the gift bag button
            if (value) {
                GUIPiece.Get<GUIPiece_GiftBagButton>().Hide();
            }
            // allow it to hide again
            else {
                GUIPiece.Get<GUIPiece_GiftBagButton>().Show(string.Empty);                
            }
        }
    }

    /// <summary>
    /// Gets a value indicating whether user input is currently blocked
    /// </summary>
    /// <value><c>true</c> while buying an item or waiting to show the rank up; otherwise, <c>false</c>.</value>
    public bool LockUserInput {
        get {
            // Input stays blocked during a purchase and while a rank-up screen is pending after a
            // challenge-star buy.
            return m_state == State.BuyingItem || m_shouldShowRankUp;
        }
    }

    /// <summary>
    /// Do we want to select the buy button when an item is displayed?
    /// </summary>
    public bool AutoSelectMainButtonOnShowItem { get; set; }
    #endregion

    #region Events
    /// <summary>
    /// Occurs when we started a product-based purchase
    /// </summary>
    public System.Action<Item> StartedProductPurchase;

    /// <summary>
    /// Occurs when a collection buy requires confirmation
    /// </summary>
    public System.Action<Item_Collection> CollectionBuyRequiresConfirm;

    /// <summary>
    /// Occurs when a collection was successfully bought
    /// </summary>
    public System.Action<Item_Collection> CollectionPurchased;

    /// <summary>
    /// Occurs when an item was purchased
    /// </summary>
    public System.Action<Item> ItemPurchased;

    /// <summary>
    /// Occurs when an item purchase failed
    /// </summary>
    public System.Action<string> ItemPurchaseFailed;

    /// <summary>
    /// Occurs when the selected item was equipped
    /// </summary>
    public System.Action<Item, Item> ItemEquipped;

    /// <summary>
    /// Occurs when we don't have enough coins for purchasing the current item
    /// </summary>
    public System.Action NeedMoreCoins;

    /// <summary>
    /// Occurs when we don't have the required rank for purchasing/using the item
    /// </summary>
    public System.Action NeedRank;

    /// <summary>
    /// Occurs when we don't have the required item/collection for purchasing/using the item
    /// </summary>
    public System.Action<Item, Item_Collection> NeedItem;

    /// <summary>
    /// Occurs when the user interacts with anything in the shop
    /// </summary>
    public System.Action UserInteracted;

    /// <summary>
    /// Occurs when the user wants to go to the left side
    /// </summary>
    public System.Action NavigateLeft;

    /// <summary>
    /// Occurs when [check suit]
    /// </summary>
    public System.Action CheckSuit;
    #endregion

    #region Public
    /// <summary>
    /// Called when the shop opened
    /// </summary>
    public void OnShopOpened() {
        // register to store events
        Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded += OnPurchaseProductSucceeded;
        Singleton<StoreManager>.Instance.OnPurchaseProductFailed += OnPurchaseProductFailed;

        // show
        SetState(State.ReadyToLoadItem);
        ProcessItemQueue();

        // restore payment status
        Singleton<StoreManager>.Instance.RestorePayment();
    }

    /// <summary>
    /// Called when the shop is closing
    /// </summary>
    public void OnShopClosing() {
        // unregister from store events
        Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= OnPurchaseProductSucceeded;
        Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= OnPurchaseProductFailed;

        // hide effects
        if (m_currentModelEffects) {
            // Despawn runs immediately here, unlike the emission fade used when swapping items.
            m_currentModelEffects.Despawn();
            m_currentModelEffects = null;
        }

        // Clearing the rank-up flag releases LockUserInput for the next time the shop opens.
        m_shouldShowRankUp = false;

        // hide
        SetState(State.Closed);
    }

    /// <summary>
    /// Select an item to show the details for
    /// </summary>
    /// <param name="item">The item.</param>
    public void SelectItem(Item item) {
        // Re-selecting the current item while it is hiding is still queued, so the same item loads
        // back in once the hide finishes.
        if (item != this.m_currentItem || this.m_state == State.HidingItem) {
            this.m_queuedItem = item;
            ProcessItemQueue();

            // alert that the user has interacted with the shop
            if (this.UserInteracted != null)
            {
                UserInteracted();
            }
        }
    }

    /// <summary>
    /// Gets the active button.
    /// </summary>
    /// <returns>The active button.</returns>
    public GameObject GetActiveButton() {
        // return the first active button in order of priority
        if (this.collectionButton.gameObject.activeInHierarchy) {
            return this.collectionButton.gameObject;
        }

        if (this.buyButton.gameObject.activeInHierarchy) {
            return this.buyButton.gameObject;
        }
        
        if (this.buyDiscountedButton.gameObject.activeInHierarchy) {
            return this.buyDiscountedButton.gameObject;
        }
        
        if (this.selectButton.gameObject.activeInHierarchy) {
            return this.selectButton.gameObject;
        }
        
        if (this.lockedButton.gameObject.activeInHierarchy) {
            return this.lockedButton.gameObject;
        }
        
        if (this.buyProductButton.gameObject.activeInHierarchy) {
            return this.buyProductButton.gameObject;
        }
        
        if (this.buyDiscountedProductButton.gameObject.activeInHierarchy) {
            return this.buyDiscountedProductButton.gameObject;
        }

        // no buttons available
        return null;
    }
    #endregion

    #region Helpers
    /// <summary>
    /// Processes the next queued item on the pedestal
    /// </summary>
    private void ProcessItemQueue() {
        // do we have an item in the queue?
        if (!this.m_queuedItem) {
            return;
        }

        // if we're already showing this item we don't need to do anything
        if (this.m_currentItem == this.m_queuedItem && this.m_state != State.HidingItem) {
            // Selecting the item already on display just drops the request, so the same model is
            // not hidden and reloaded.
            this.m_queuedItem = null;
            return;
        }

        // if the last loading state was complete we can move straight onto the next one
        if (this.m_state == State.ReadyToLoadItem) {
            LoadQueuedItem();
        }
        // if we were showing a moodel we'll hide it first before transitioning to the new one
        else if (this.m_state == State.ItemVisible) {
            // Hiding is the first half of a swap. The HidingItem state later unloads the old item
            // and loads the queued one.
            HideCurrentItem();
        }
    }

    /// <summary>
    /// Hides the current item on the pedestal
    /// </summary>
    private void HideCurrentItem() {
        // hide the info boxes
        descriptionTransition.Hide();
        infoTransition.Hide();

        // start hide tweens
        Go.killAllTweensWithTarget(this.modelNode);
        Go.killAllTweensWithTarget(this.shadowSprite);
        Go.to(this.modelNode, this.modelHideDuration, new GoTweenConfig().scale(Vector3.zero).localPosition(this.modelExitPosition).setEaseType(GoEaseType.QuintOut));
        Go.to(this.shadowSprite, this.modelHideDuration, new GoTweenConfig().colorProp("color", this.shadowHideColour, false).setEaseType(GoEaseType.QuintOut));
        if (this.lockedObject.activeSelf) {
            this.lockedParticles.Clear(true);
            this.lockedParticles.Stop(true);
        }

        // hide current model effects
        if (this.m_currentModelEffects) {
            this.m_currentModelEffects.DisableEmissionAndDespawn();
            this.m_currentModelEffects = null;
        }

        // set state
        SetState(State.HidingItem);
    }

    /// <summary>
    /// Unload the current item data
    /// </summary>
    private void UnloadCurrentItem() {
        // remove current instance
        if (this.m_currentItemModelInstance) {
            GameObject.Destroy(this.m_currentItemModelInstance.gameObject);
            this.m_currentItemModelInstance = null;
        }
        
        // remove reference from bundles
        if (this.m_currentItem) {
            BundleManager.Instance.RemoveReference(this.m_currentItem.PreviewBundles, this);
            this.m_currentItem = null;
        }        
    }

    /// <summary>
    /// Load the queued item
    /// </summary>
    private void LoadQueuedItem() {
        // make current
        this.m_currentItem = this.m_queuedItem;
        this.m_queuedItem = null;

        // add reference
        BundleManager.Instance.AddReference(this.m_currentItem.PreviewBundles, this);

        // setup the item model and details
        SetupItemModel();
        SetupItemDetails();
        // The model starts at the enter position and only tweens in once UpdateState leaves
        // LoadingItem.
        this.modelNode.localPosition = this.modelEnterPosition;

        // start load
        Go.killAllTweensWithTarget(this.modelNode);
        SetState(State.LoadingItem);
    }

    /// <summary>
    /// Setup the item model
    /// </summary>
    private void SetupItemModel() {
        if (this.m_currentItem.model) {
            this.m_currentItemModelInstance = TransformUtils.Instantiate<GUIModel>(this.m_currentItem.model, this.modelNode, true, false);
            this.m_currentItemModelInstance.transform.localScale = Vector3.one * modelScale;
            // Items with a transform fix override position, rotation and scale, so their scale
            // replaces modelScale.
            if (m_currentItem.TransformNeedFix) {
                this.m_currentItemModelInstance.transform.localRotation = Quaternion.Euler(m_currentItem.fixRotation);
                this.m_currentItemModelInstance.transform.localPosition = m_currentItem.fixPosition;
                this.m_currentItemModelInstance.transform.localScale = m_currentItem.fixScale;
            }
            // The bounds are captured after the fix so the shadow and extras size to the final
            // model.
            this.m_currentItemModelBounds = this.m_currentItemModelInstance.localBounds;
            

            // run pivot offset tween
            Go.killAllTweensWithTarget(this.modelOffsetNode);
            Go.to(this.modelOffsetNode, this.modelOffsetTransitionDuration, new GoTweenConfig().localPosition(this.m_currentItemModelInstance.pivotOffset).setEaseType(this.modelOffsetTransitionEaseType));
        }
    }

    private Vector3 buleVec = new Vector3(271,-137,0);
    private Vector3 rocketVec = new Vector3(228,-137,0);
    /// <summary>
    /// Setups the item details.
    /// </summary>
    public void SetupItemDetails() {
        // store item for readability
        Item item = this.m_currentItem;

        // item title
        GUIUtils.SetTerm(nameLabel, item.DisplayName);

        // coin pack or token pack different name
        if (item.IconName.Contains("_coin_pack") || item.IconName.Contains("_token_pack")) {
            GUIUtils.SetTerm(nameLabel, item.DisplayName + "_AND");
        }

        if (item.IconName.Contains("booster_super_blue")) {
			nameLabel.fontSize = 90;
            if (!LabelCount.gameObject.activeSelf) {
                LabelCount.gameObject.SetActive(true);
            }
            LabelCount.transform.localPosition = buleVec;
        } else if (item.IconName.Contains("booster_pocket_rocket")){
			nameLabel.fontSize = 90;
            if (!LabelCount.gameObject.activeSelf) {
                LabelCount.gameObject.SetActive(true);
            }
            LabelCount.transform.localPosition = rocketVec;
        }else if(LabelCount.gameObject.activeSelf){
			nameLabel.fontSize = 100;
            LabelCount.gameObject.SetActive(false);
        }

        this.positiveStatObject.SetActive(item.statLines.Length > 0);

        // item description
        this.descriptionLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
        this.descriptionLabel.text = item.Description;
        // The label is measured in ResizeHeight mode first to get its full text height. It is then
        // switched to ShrinkContent and capped, so long text shrinks to fit
        // descriptionLabelMaxHeight, which is 160 by default.
        int descHeight = (int)this.descriptionLabel.printedSize.y;
        this.descriptionLabel.overflowMethod = UILabel.Overflow.ShrinkContent;
        this.descriptionLabel.height = Mathf.Min(descHeight, this.descriptionLabelMaxHeight);

        // get item set
        ItemSet itemSet = ItemManager.Instance.GetItemSet(item);

        // is the unlock by stars usable?
        bool unlockStarEnabled = !item.Unlocked && item.valueData.UnlockStar > 0;

        // unlock by stars
        if (unlockStarEnabled) {
            this.unlockStarTipLabel.text = string.Format(GUIUtils.GetTermTranslation("UNLOCK_STAR_TIP"), item.valueData.UnlockStar);
        }
        // The 50 px tip height shifts both the description container and the info window up. The
        // background anchor moves from 314 to 376 to match.
        this.unlockStarTipHeight = unlockStarEnabled ? 50f : 0f;
        this.unlockStarTip.SetActive(unlockStarEnabled);
        this.infoWindowBgSprite.bottomAnchor.absolute = unlockStarEnabled ? 376 : 314;
        this.infoWindowBgSprite.UpdateAnchors();

        // work out state
        int piecesCount = 0;
        bool hasCoinCost = false;
        bool hasCoinCostDiscounted = false;
        bool hasTokenCost = false;
        bool hasTokenCostDiscounted = false;
        bool hasMoneyCost = false;
        bool hasMoneyCostDiscounted = false;
        bool allowEquip = false;
        bool isEquipped = false;        
        bool allowUnlockForStar;

        // can the item be unlocked with stars?
        allowUnlockForStar = (item.valueData.UnlockStar > 0 && item.valueData.UnlockStar < ChallengeManager.Instance.TotalCurrentStars
                 && item.IsDiscounted == false && item.Unlocked == false);

        // Each cost flag also requires the item to be locked and splits on IsDiscounted, so for a
        // given currency the normal and discounted flags are never both set. An available star
        // unlock clears all of them.
        hasCoinCost = !allowUnlockForStar && ((item.CoinCost > 0) && (item.IsDiscounted == false) && (item.Unlocked == false));
        hasCoinCostDiscounted = !allowUnlockForStar && ((item.CoinCost > 0) && (item.IsDiscounted == true) && (item.Unlocked == false));
        hasTokenCost = !allowUnlockForStar && ((item.TokenCost > 0) && (item.IsDiscounted == false) && (item.Unlocked == false));
        hasTokenCostDiscounted = !allowUnlockForStar && ((item.TokenCost > 0) && (item.IsDiscounted == true) && (item.Unlocked == false));
        hasMoneyCost = !allowUnlockForStar && ((item.MoneyCost > 0) && (item.IsDiscounted == false) && (item.Unlocked == false));
        hasMoneyCostDiscounted = !allowUnlockForStar && ((item.MoneyCost > 0) && (item.IsDiscounted == true) && (item.Unlocked == false));
        // Equipping is only offered for unlocked items in sets that allow equipping, and never for
        // the item already equipped.
        allowEquip = item.Unlocked && itemSet.canEquipItems && itemSet.EquippedItem != item;
        isEquipped = itemSet.EquippedItem == item;
        // piecesCount is still 0 here. With the defaults and an 80 px printed description, the
        // hidden offset is 100 + 0 + 80 + 140 = 320. The star tip height is added on top when
        // positioning.
        this.m_infoHiddenDescriptionOffset = this.baseDescriptionOffset + piecesCount + (int)this.descriptionLabel.printedSize.y + this.descriptionHeaderHeight;
        
        Go.killAllTweensWithTarget(this.descriptionContainer);
        this.descriptionContainer.localPosition = new Vector3(0, this.m_infoHiddenDescriptionOffset + this.unlockStarTipHeight);
       
        // challenge star        
        if (item is Item_ChallengeStar) {
            hasCoinCost = false;
            hasCoinCostDiscounted = false;

            hasTokenCost = true;
            hasTokenCostDiscounted = false;

            hasMoneyCost = false;
            hasMoneyCostDiscounted = false;

            allowEquip = false;
            isEquipped = false;
            allowUnlockForStar = false;

            // token cost
            hasTokenCost = true;
            hasMoneyCost = false;
        }

        // coin pack item
        if (item is Item_CoinPack) {
            hasCoinCost = false;
            hasCoinCostDiscounted = false;

            hasTokenCost = true;
            hasTokenCostDiscounted = false;

            hasMoneyCost = false;
            hasMoneyCostDiscounted = false;

            allowEquip = false;
            isEquipped = false;
            allowUnlockForStar = false;

            // money cost
            hasTokenCost = false;
            hasMoneyCost = true;
        }

        // checking token reward item
        if (item is Item_TokenPack) {
            hasCoinCost = false;
            hasCoinCostDiscounted = false;
            hasTokenCost = false;
            hasTokenCostDiscounted = false;
            hasMoneyCost = true;
            hasMoneyCostDiscounted = false;
            allowEquip = false;
            isEquipped = false;
            allowUnlockForStar = false;
        }


        // booster item, check if its full
        if (item is Item_Booster) {
            Item_Booster booster = (Item_Booster)item;
            bool isBoosterFull = booster.CurrentCount >= booster.maxCount;

            hasCoinCost = !isBoosterFull;
            hasCoinCostDiscounted = false;
            hasTokenCost = false;
            hasTokenCostDiscounted = false;
            hasMoneyCost = false;
            hasMoneyCostDiscounted = false;
            allowEquip = false;
            isEquipped = false;
            allowUnlockForStar = false;

            hasTokenCost = false;
            hasCoinCost = false;
            hasMoneyCost = !isBoosterFull;

            this.boosterCountContainer.gameObject.SetActive(true);
            this.boosterFullContainer.SetActive(isBoosterFull);

            // For boosters, the description text is replaced by the current count. The label
            // height was already measured from the plain description.
            descriptionLabel.text = string.Format(GUIUtils.GetTermTranslation("BOOSTER_COUNT_CURRENT"), booster.CurrentCount.ToString());
        }
        else {
            this.boosterCountContainer.gameObject.SetActive(false);
            this.boosterFullContainer.SetActive(false);
        }

        // These blocks run in sequence over shared labels. If both coin and token flags were set,
        // the token values written later would be the ones shown.
        if (hasCoinCost) {
            this.costLabel.text = item.CoinCost.ToString();
            this.costSprite.spriteName = "gui_icon_coin";
        }

        if (hasCoinCostDiscounted) {
            this.costDiscountedLabel.text = item.CoinCost.ToString();
            // For discounted items, the struck-through price comes from OrgPrice and the live
            // price from the cost field.
            this.costNormalLabel.text = item.valueData.OrgPrice.ToString();
            this.costDiscountedSprite.spriteName = "gui_icon_coin";
        }

        if (hasTokenCost) {
            this.costLabel.text = item.TokenCost.ToString();
            this.costSprite.spriteName = "gui_icon_token";
        }

        if (hasTokenCostDiscounted) {
            this.costDiscountedLabel.text = item.TokenCost.ToString();
            this.costNormalLabel.text = item.valueData.OrgPrice.ToString();
            this.costDiscountedSprite.spriteName = "gui_icon_token";
        }

        if (hasMoneyCost) {
            this.buyProductCostLabel.text = item.MoneyCost.ToString();
            this.buyProductCurrencyLabel.text = "元";
        }

        if (hasMoneyCostDiscounted) {
            this.buyDiscountedProductCostLabel.text = item.MoneyCost.ToString();
            this.buyDiscountedProductCurrencyLabel.text = "元";
        }

        this.starUnlockButton.gameObject.SetActive(allowUnlockForStar);
        this.buyContainer.SetActive(hasCoinCost || hasTokenCost);
        this.buyDiscountedContainer.SetActive(hasCoinCostDiscounted || hasTokenCostDiscounted);
        this.buyProductContainer.SetActive(hasMoneyCost);
        this.buyProductCostContainer.SetActive(hasMoneyCost);
        this.buyProductDefaultContainer.SetActive(false);
        this.buyDiscountedProductContainer.SetActive(hasMoneyCostDiscounted);
        this.buyDiscountedProductCostContainer.SetActive(hasMoneyCostDiscounted);
        this.buyDiscountedProductDefaultContainer.SetActive(false);
        this.selectedContainer.SetActive(isEquipped);
        this.selectContainer.SetActive(allowEquip);
        this.productUnlockedContainer.SetActive((item is Item_Collection) && item.Unlocked);
        // The lock tip appears only for items that are locked and not buyable.
        this.itemLockTipLabel.gameObject.SetActive(!item.isBuyAble && !item.Unlocked);

        // locked item
        bool isLocked = !item.Unlocked && !(item is Item_Collection);
        this.lockedObject.SetActive(isLocked);
        if (isLocked) {
            lockedParticles.Play(true);
        }
        // The extras and shadow scale with the model's bounds extents, so larger models get larger
        // shadows and effects.
        this.modelExtrasScaleNode.transform.localScale = this.m_currentItemModelBounds.extents;
        this.shadowScaleNode.transform.localScale = this.m_currentItemModelBounds.extents;
        this.m_currentItemModelInstance.SetEffectsEnabled(!isLocked);
        this.m_currentItemModelInstance.SetLookAtEnabled(!isLocked);
        // Collections and locked items get no idle parameter, and m_useIdleAnimations stops
        // UpdateState from driving one.
        if (item is Item_Collection || isLocked) {
            this.m_useIdleAnimations = false;
        }
        else {
            this.m_currentItemModelInstance.SetInteger("idle", isLocked ? 0 : 1);
            this.m_useIdleAnimations = true;
        }

        // send shop event
        this.m_currentItemModelInstance.SendEvents(this.shopEvent);
        if (isLocked) {
            this.m_currentItemModelInstance.SendEvents(lockedEvent);
        }
        else {
            this.m_currentItemModelInstance.SendEvents(unlockedEvent);
        }

        // With third-party payment on, the payment panel replaces the money buttons whenever there
        // is a money price. Items whose price allows only the other pay type get the normal money
        // buttons back.
        if (Yodo1SDKManager.instance.IsOpenThirdPay) {
            this.androidPayObj.SetActive(hasMoneyCost || hasMoneyCostDiscounted);
            if (!this.androidPayObj.activeSelf) {
                this.buyProductContainer.SetActive(hasMoneyCost);
                this.buyDiscountedProductContainer.SetActive(hasMoneyCostDiscounted);
            } else {
                this.buyProductContainer.SetActive(false);
                this.buyDiscountedProductContainer.SetActive(false);
            }

            if (Yodo1SDKManager.CheckIfOtherPaytypeOnly(this.m_currentItem.MoneyCost)) {
                androidPayObj.SetActive(false);
                this.buyProductContainer.SetActive(hasMoneyCost);
                this.buyDiscountedProductContainer.SetActive(hasMoneyCostDiscounted);
            }

        } else {
            this.buyProductContainer.SetActive(hasMoneyCost);
            this.buyDiscountedProductContainer.SetActive(hasMoneyCostDiscounted);
        }

        // add effects
        if (this.m_currentModelEffects) {
            this.m_currentModelEffects.DisableEmissionAndDespawn();
        }
        if (itemSet.EquippedItem == item) {
            this.m_currentModelEffects = GUIUtils.Instantiate<FXEmissionController>(this.modelSelectedEffectsPrefab, this.modelEffectsWidget, true, true);
        }
        else if (item.Unlocked) {
            this.m_currentModelEffects = GUIUtils.Instantiate<FXEmissionController>(this.modelUnlockedEffectsPrefab, this.modelEffectsWidget, true, true);
        }
        else {
            this.m_currentModelEffects = null;
        }

        // setup the info details
        SetupItemInfo();
    }

    /// <summary>
    /// Setup the extended item info
    /// </summary>
    private void SetupItemInfo() {
        // setup the extended info based on whats available
        Item item = this.m_currentItem;        
        // The info transition is snapped open so the labels and lists measured below have real
        // sizes. It is snapped shut again at the end.
        infoTransition.SnapShow();

        // piece and height counters
        int piecesCount = 0;
        float starContainerHeight = 0f;
        float statContainerHeight = 0f;
        float flavourTextContainerHeight = 0f;
        float collectionContainerHeight = 0f;
        float collectionWrapperHeight = 0f;

        // check if its a challenge star, show star count if it has any challenges
        if (item.challenges.Count > 0) {
            int current = item.CurrentStars;
            int max = item.MaxStars;
            this.starCountContainer.SetActive(true);
            this.starRef.GetInstance<GUIElement_CommonStar>().Setup(current, max);
            starContainerHeight = this.starCountHeight;
            piecesCount++;
        }
        else {
            this.starCountContainer.SetActive(false);
        }

        // flavour text
        if (!string.IsNullOrEmpty(item.FlavourText)) {
            this.flavourTextContainer.SetActive(true);
            this.flavourTextLabel.text = string.Empty;
            // ResizeHeight lets printedSize give the full flavour text height, which the overflow
            // handling below may then cut down.
            this.flavourTextLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            GUIUtils.SetTerm(this.flavourTextLabel, item.FlavourText);
            flavourTextContainerHeight = this.flavourTextLabel.printedSize.y + this.infoWindowElementPadding;
            piecesCount++;
        }
        else {
            this.flavourTextContainer.SetActive(false);
        }

        // stat box
        if (item.statLines.Length > 0) {
            this.statDetailsContainer.SetActive(true);
            this.statDetailsList.ClearElements();
            foreach (string statLine in item.statLines) {
                GUIElement_ShopItemStat statElement = this.statDetailsList.AddElement<GUIElement_ShopItemStat>();
                GUIUtils.SetTerm(statElement.descriptionLabel, statLine);
                statElement.iconSprite.spriteName = statElement.positiveIconSpriteName;
                statElement.descriptionLabel.ApplyTheme(statElement.positiveLabelTheme);
            }
            foreach (string statLine in item.negativeStatLines) {
                GUIElement_ShopItemStat statElement = this.statDetailsList.AddElement<GUIElement_ShopItemStat>();
                GUIUtils.SetTerm(statElement.descriptionLabel, statLine);
                statElement.iconSprite.spriteName = statElement.negativeIconSpriteName;
                statElement.descriptionLabel.ApplyTheme(statElement.negativeLabelTheme);
            }
            this.statDetailsList.UpdateElementPositions();
            // The list stacks its elements downward, so the accumulated offset is negative and is
            // negated to give a height.
            statContainerHeight = -this.statDetailsList.AccumulatedSizeOffset.y + this.statDetailsContainerPadding + this.infoWindowElementPadding;
            piecesCount++;
        }
        else {
            this.statDetailsContainer.SetActive(false);
        }

        // show collection items
        if (item is Item_Collection) {
            Item_Collection collection = (Item_Collection)item;
            this.collectionInfoContainer.SetActive(true);

            // list contents
            string contentNamesList = string.Empty;
            // totalValue is never added to, so the value label always shows 0.
            int totalValue = 0;
            foreach (Item containedItem in collection.Reward.items) {
                if (!string.IsNullOrEmpty(contentNamesList)) {
                    contentNamesList += ", ";
                }
                contentNamesList += GUIUtils.GetTermTranslation(containedItem.DisplayName);
            }
            this.collectionContentsLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            this.collectionContentsLabel.text = contentNamesList;
            // The contents list is capped the same way as the description. At the default maximum
            // of 350, longer name lists shrink their font instead of growing the box.
            if (this.collectionContentsLabel.height >= this.collectionContentsLabelMaxHeight) {
                this.collectionContentsLabel.overflowMethod = UILabel.Overflow.ShrinkContent;
                this.collectionContentsLabel.height = this.collectionContentsLabelMaxHeight;
            }

            this.collectionValueLabel.text = totalValue.ToString("N0");
            this.collectionCoinSprite.UpdateAnchors();

            // increase height for titles etc
            collectionWrapperHeight = this.collectionContentsLabel.height + this.collectionContainerBaseHeight + this.infoWindowElementPadding;

            piecesCount++;
        }
        else {
            this.collectionInfoContainer.SetActive(false);
        }

        // collection button
        if (!item.Unlocked && item.collections != null && item.collections.Length > 0 && item.collections[0].Reward.items.Count > 0) {
            Item_Collection collection = item.collections[0];
            this.collectionContainer.SetActive(true);
            this.collectionIconSprite.spriteName = collection.IconName;
            GUIUtils.SetTerm(this.collectionNameLabel, collection.DisplayName);
            this.collectionDiscountedObject.SetActive(collection.IsDiscounted);
            collectionContainerHeight = this.collectionContainerHeight;
            piecesCount++;
        }
        else {
            this.collectionContainer.SetActive(false);
        }

        // only setup the window if theres any content in it
        if (piecesCount > 0) {
            // work out pieces
            float infoWindowHeight = starContainerHeight + flavourTextContainerHeight + statContainerHeight + collectionWrapperHeight + collectionContainerHeight;

            // if its exceeding shorten the flavour text as its the least important
            if (infoWindowHeight > this.infoWindowMaxHeight && flavourTextContainerHeight > 0f) {
                int maxFlavourTextHeight = (int)(flavourTextContainerHeight - (infoWindowHeight - this.infoWindowMaxHeight));
                infoWindowHeight -= flavourTextContainerHeight;
                // If the remaining room is under padding plus minFlavourTextHeight (210 by
                // default), the flavour text is dropped entirely rather than shown unreadably
                // small.
                if (maxFlavourTextHeight >= this.infoWindowElementPadding + this.minFlavourTextHeight) {
                    this.flavourTextLabel.overflowMethod = UILabel.Overflow.ShrinkContent;
                    this.flavourTextLabel.height = maxFlavourTextHeight - this.infoWindowElementPadding;
                    flavourTextContainerHeight = this.flavourTextLabel.printedSize.y + this.infoWindowElementPadding;
                    infoWindowHeight += flavourTextContainerHeight;
                }
                else {
                    flavourTextContainerHeight = 0;
                    this.flavourTextContainer.SetActive(false);
                }
            }

            // setup info window size and position
            this.infoWindow.height = (int)infoWindowHeight;
            // The window is placed above the description offset by its own height, so its content
            // hangs down from the top.
            this.infoWindow.transform.localPosition = new Vector3(0f, this.baseDescriptionOffset + infoWindowHeight + unlockStarTipHeight);
            // Sections stack top to bottom in this order: flavour, stats, collection contents,
            // stars, collection button. Each one moves the next down by its height, and skipped
            // sections take no space.
            Vector3 elementOffset = Vector3.zero;
            if (flavourTextContainerHeight > 0f) {
                this.flavourTextContainer.transform.localPosition = elementOffset;
                elementOffset.y -= flavourTextContainerHeight;
            }
            if (statContainerHeight > 0f) {
                this.statDetailsContainer.transform.localPosition = elementOffset;
                elementOffset.y -= statContainerHeight;
            }
            if (collectionWrapperHeight > 0f) {
                this.collectionInfoContainer.transform.localPosition = elementOffset;
                elementOffset.y -= collectionWrapperHeight;
            }
            if (starContainerHeight > 0f) {
                this.starCountContainer.transform.localPosition = elementOffset;
                elementOffset.y -= starContainerHeight;
            }
            if (collectionContainerHeight > 0f) {
                this.collectionContainer.transform.localPosition = elementOffset;
                elementOffset.y -= collectionContainerHeight;
            }
        }

        // collapse the model and reset the button
        this.m_isInfoExpanded = false;
        infoTransition.SnapHide();
        this.infoButtonDirectionSprite.spriteName = this.infoButtonExpandSpriteName;
        this.infoButton.soundType = ButtonSoundType.Normal;
    }

    /// <summary>
    /// Update the state and do actions accordingly
    /// </summary>
    private void UpdateState() {
        // process states
        float timeDelta = Time.realtimeSinceStartup - this.m_stateStartTime;
        // All state timing uses Time.realtimeSinceStartup, set in SetState, so the pedestal keeps
        // advancing even when Time.timeScale is zero.
        switch (this.m_state) {
            case State.Closed:
                // do nothing
                break;
            case State.LoadingItem:
                // load state
                if (timeDelta > this.modelLoadTimeout || (timeDelta > .25f && BundleManager.Instance.IsLoaded(this.m_currentItem.PreviewBundles))) {

                    // link
                    BundleManager.Instance.ForceLink(this.m_currentItem.previewBundles, -1);

                    // show the descriptionScreen first to get this sizes
                    this.descriptionTransition.Show();

                    // show model
                    Go.killAllTweensWithTarget(this.modelNode);
                    Go.killAllTweensWithTarget(this.shadowSprite);
                    Go.to(this.modelNode, this.modelShowDuration, new GoTweenConfig().scale(Vector3.one).localPosition(Vector3.zero).setEaseType(GoEaseType.QuintOut));
                    Go.to(this.shadowSprite, this.modelHideDuration, new GoTweenConfig().colorProp("color", this.shadowShowColour, false).setEaseType(GoEaseType.QuintOut));

                    GUIUtils.Instantiate(this.modelShowEffect, this.modelEffectsWidget, true, true);

                    // reset y rotation
                    this.m_modelRotationTarget = 0f;

                    // select the main button
                    if (this.AutoSelectMainButtonOnShowItem) {
                        GameObject activeButton = GetActiveButton();

                        if (activeButton) {
                            // When no button is active, focus moves to the left side, and the
                            // auto-select request is used up either way.
                            UICamera.selectedObject = activeButton.gameObject;
                        }
                        else {
                            this.NavigateLeft();
                        }
                        this.AutoSelectMainButtonOnShowItem = false;
                    }

                    SetState(State.ShowingItem);
                }
                break;
            case State.ShowingItem:
                // validate this item is still being shown
                if (timeDelta >= this.modelShowDuration) {
                    SetState(State.ItemVisible);
                    ProcessItemQueue();
                }
                break;
            case State.ItemVisible:
                // idle animations, dizzy when spun too much
                if (!this.lockedObject.activeSelf && this.m_useIdleAnimations) {
                    if (this.m_currentItem != null) {
                        this.m_currentItemModelInstance.SetBool("Yodo1", this.m_currentItem.IdleAnimation != -1);
                    }
                    // Once the accumulated spin exceeds the threshold (360 degrees by default),
                    // idle 4 is forced instead of a random idle.
                    if (this.m_modelRotationCumulative > this.modelRotationCumulativeDizzyhreshold) {
                        this.m_currentItemModelInstance.SetInteger("idle", 4);
                    }
                    else if (this.m_currentItem != null) {
                        this.m_currentItemModelInstance.SetInteger("idle", this.m_currentItem.GetRandomIdle());
                    }
                }
                break;
            case State.HidingItem:
                // validate this item is still being hidden
                if (timeDelta >= this.modelHideDuration) {
                    // The scale is forced to zero in case the hide tween has not quite reached it
                    // when the duration elapses.
                    this.modelNode.localScale = Vector3.zero;
                    // Unloading here, only after the hide tween has had its full duration, keeps
                    // the model visible while it animates out.
                    UnloadCurrentItem();

                    // After a challenge-star purchase the state is not moved to ReadyToLoadItem,
                    // so no queued item loads. LockUserInput stays true until the flag is cleared
                    // in OnShopClosing.
                    if (this.m_shouldShowRankUp) {
                        GUIScreen_Rank.BeforeTotalCurrentStars = ChallengeManager.Instance.TotalCurrentStars;
                        GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(GUIScreen.Get<GUIScreen_Rank>(), "shop");
                    }
                    else {
                        SetState(State.ReadyToLoadItem);
                        ProcessItemQueue();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Update the model rotation and check if we're spinning it too fast
    /// </summary>
    private void UpdateModelRotation() {
        // lerp to a stop if we're not dragging
        if (!this.m_isDraggingModel) {
            // Without a drag, the speed decays toward zero by modelRotationSpeedFilter * deltaTime
            // each frame. At 5 and 60 fps that is about 8% per frame, so a fling coasts to a stop.
            this.m_modelRotationSpeed = Mathf.Lerp(this.m_modelRotationSpeed, 0f, modelRotationSpeedFilter * Time.deltaTime);
            this.m_modelRotationTarget += m_modelRotationSpeed * Time.deltaTime;
        }

        // dizzy measurements
        this.m_modelRotationCumulative += Mathf.Abs(m_modelRotationSpeed) * Time.deltaTime;
        this.m_modelRotationCumulative = Mathf.Max(0f, this.m_modelRotationCumulative - modelRotationCumulativeDecay * Time.deltaTime);

        // lerp towards the target rotation        
        this.m_modelRotation = Mathf.LerpAngle(this.m_modelRotation, this.m_modelRotationTarget, modelRotationFilter * Time.deltaTime);
        this.modelRotationNode.localRotation = Quaternion.AngleAxis(this.m_modelRotation, Vector3.up);
    }

    /// <summary>
    /// Updates the additional info box anchors.
    /// </summary>
    private void UpdateDescriptionAnchors() {
        Vector3 backgroundBottomTarget = descriptionTransition.transform.InverseTransformPoint(this.descriptionLabel.transform.position);

        // get bottom fo the label
        backgroundBottomTarget.y += this.descriptionLabel.printedSize.y;

        // set size of back plate
        this.descriptionBackground.height = (int)(backgroundBottomTarget.y - this.descriptionBackground.transform.localPosition.y) + this.descriptionBackgroundTopPadding;

        // setup other items by offset
        Vector3 nameLabelPos = backgroundBottomTarget;
        nameLabelPos.y += this.nameLabelDescriptionOffset;
        this.nameLabel.transform.localPosition = nameLabelPos;
        Vector3 infoButtonPos = backgroundBottomTarget;
        infoButtonPos.y += this.infoButtonLabelOffset;
        this.infoButton.transform.localPosition = infoButtonPos;
    }
    #endregion

    #region User Interface
    /// <summary>
    /// Called when the user clicked the info button
    /// </summary>
    /// <param name="button">Button.</param>
    private void OnInfoButtonClicked(GUIButton button) {

        if (this.m_state == State.ItemVisible) {

            if (button.IsSelected && this.m_currentItem.name.ToLower().Contains("collection")) {
                Yodo1SDKManager.EventWithSwitchScreenAndType(this.m_currentItem.name + "_DETAIL", Yodo1SDKManager.EventKind.CLICK, string.Empty);
            }

            if (this.m_isInfoExpanded) {

                Go.killAllTweensWithTarget(this.descriptionContainer);
                // Collapsing returns the description to the hidden offset. Expanding raises it by
                // the info window height plus top padding, so the window opens out beneath it.
                Go.to(this.descriptionContainer, this.infoContractDuration, new GoTweenConfig().localPosition(new Vector3(0f, this.m_infoHiddenDescriptionOffset + unlockStarTipHeight)).setEaseType(this.infoExpandContractEaseType));
                this.infoTransition.SnapHide();
                this.infoButtonDirectionSprite.spriteName = this.infoButtonExpandSpriteName;
                this.infoButton.soundType = ButtonSoundType.Normal;
                this.positiveStatObject.SetActive(this.m_currentItem.statLines.Length > 0);

                this.m_isInfoExpanded = false;
            }
            else {
                // animate info box
                Go.killAllTweensWithTarget(this.descriptionContainer);
                Go.to(this.descriptionContainer, this.infoExpandDuration, new GoTweenConfig().localPosition(new Vector3(0f, this.m_infoHiddenDescriptionOffset + this.infoWindow.height + this.infoWindowTopPadding + unlockStarTipHeight)).setEaseType(this.infoExpandContractEaseType));
                this.infoTransition.Show();
                this.infoButtonDirectionSprite.spriteName = this.infoButtonCollapseSpriteName;
                this.infoButton.soundType = ButtonSoundType.Back;
                this.positiveStatObject.SetActive(false);

                this.m_isInfoExpanded = true;
            }

            if (this.UserInteracted != null) {
                UserInteracted();
            }
        }
        else {
            // Outside ItemVisible the click is ignored and the toggle is reset, so the button does
            // not stay in a selected look.
            button.IsSelected = false;
        }
    }

    /// <summary>
    /// Called when the player taps on unlock by stars
    /// </summary>
    /// <param name="button">The button.</param>
    private void OnStarUnlockClick(GUIButton button) {
        if (this.m_state != State.ItemVisible)
            return;

        Yodo1SDKManager.EventWithSwitchScreenAndType(this.m_currentItem.name, Yodo1SDKManager.EventKind.CLICK, string.Empty);

        string detail = string.Empty;
        Item item = this.m_currentItem;
        Yodo1SDKManager.EventWithJson("STAR_UNLOCK_ITEM", item.name);
        Yodo1SDKManager.EventWithSwitchScreenAndType(this.m_currentItem.name, Yodo1SDKManager.EventKind.PURCHASE_SUCCESS, detail);
        string prefixArg = "_WITH_" + ChallengeManager.Instance.TotalCurrentStars.ToString() + "_STARS";
        Yodo1SDKManager.EventWithSwitchScreenAndType(this.m_currentItem.name + prefixArg, Yodo1SDKManager.EventKind.NONE, string.Empty);

        // The star unlock is recorded as a zero-cost coin purchase and saved before the animation
        // starts.
        SaveGameManager.CoinBuyItem(0, item.name, 1, string.Empty);
        SaveGameManager.Save();

        // showRain false skips the coin rain and its travel wait, but the shake, ice melt and
        // equip still run.
        StartCoroutine(this.AnimateBuyItem(item, false));
    }

    /// <summary>
    /// Called when the user clicks buy using coins or tokens
    /// </summary>
    /// <param name="button"></param>
    private void OnBuyClick(GUIButton button) {
        // has requirements
        if (!this.HasRequirement()) {
            this.ShowLockTip();
            return;
        }
        else {
            if (this.m_state != State.ItemVisible)
                return;

            if (this.m_currentItem is Item_ChallengeStar) {
                Yodo1SDKManager.EventWithJson("CLICK_SHOP_Challenges_BUY", string.Empty);
            }

            Yodo1SDKManager.EventWithSwitchScreenAndType(this.m_currentItem.name, Yodo1SDKManager.EventKind.CLICK, string.Empty);

            // check type of payment
            if (this.m_currentItem.TokenCost > 0) {
                // not enough tokens to buy?
                if (SaveGameManager.Tokens < this.m_currentItem.TokenCost) {
                    // show token popup
                    Item_TokenPack goToItem = ItemManager.Instance.FindProduct("product_token_1") as Item_TokenPack;
                    // When tokens are short, the first token pack is offered if current tokens
                    // plus the cost fit within its reward, and the second pack otherwise. Example:
                    // 5 tokens and a cost of 20 against a 30-token reward gives 25, so the first
                    // pack is offered.
                    if (SaveGameManager.Tokens + this.m_currentItem.TokenCost <= goToItem.Reward.token) {
                        Singleton<StoreManager>.Instance.PurchaseProduct(goToItem.ProductID, !Yodo1SDKManager.IsOnlineMode(), "COIN2_NOT_ENOUGH");
                    } else {
                        Singleton<StoreManager>.Instance.PurchaseProduct("product_token_2", !Yodo1SDKManager.IsOnlineMode(), "COIN2_NOT_ENOUGH");
                    }
                    return;
                }

                Yodo1SDKManager.EventWithJson("COST_TOKEN_ITEM", this.m_currentItem.name);
                Yodo1DataAnalytics.TalkingDataOnPurchase(this.m_currentItem.name + "_TOKEN", 1, this.m_currentItem.TokenCost, Yodo1DataAnalytics.CurrencyType.TOKEN);
                Yodo1DataAnalytics.TalkingDataOnPurchase("USE_FOR_" + this.m_currentItem.name, 1, this.m_currentItem.TokenCost, Yodo1DataAnalytics.CurrencyType.TOKEN);

                Yodo1SDKManager.EventWithSwitchScreenAndType(this.m_currentItem.name, Yodo1SDKManager.EventKind.PURCHASE_SUCCESS, string.Empty);
                string detail = "_WITH_" + ChallengeManager.Instance.TotalCurrentStars.ToString() + "_STARS";
                Yodo1SDKManager.EventWithSwitchScreenAndType(this.m_currentItem.name + detail, Yodo1SDKManager.EventKind.NONE, string.Empty);
                // check what we're buying
                if (this.m_currentItem is Item_CoinPack) {
                    // buy product
                    Item_Product product = this.m_currentItem as Item_Product;
                    if (!product)
                        return;
                    // BuyingItem is set before the product flow so LockUserInput and the state
                    // checks reject further clicks until BuyCoins returns to ItemVisible.
                    SetState(State.BuyingItem);
                    // alert we started a product purchase
                    this.StartedProductPurchase(product);
                    SaveGameManager.RemoveTokens(this.m_currentItem.TokenCost);
                    BuyCoins(product.ProductID, string.Empty);
                    return;
                }
                else if (this.m_currentItem is Item_Collection) { // collection pack 
                    SaveGameManager.RemoveTokens(this.m_currentItem.TokenCost);

                    // tell the collection it was purchased for token payment
                    this.m_currentItem.OnPurchase(string.Empty);

                    // success
                    StartCoroutine(AnimateBuyItem(this.m_currentItem));
                }
                else { // check if its a booster
                    Item item = this.m_currentItem;

                    SaveGameManager.TokenBuyItem(this.m_currentItem.TokenCost, item.name, 1, string.Empty);
                    SaveGameManager.Save();

                    if (item is Item_Booster) {
                        AnalyticsManager.SendEvent("buy_booster", "item", item.name);
                        // Boosters refresh the buttons in place without the buy animation, so
                        // repeated purchases update the count immediately.
                        this.SetupItemDetails();

                        // notify listeners we purchased an item
                        if (this.ItemPurchased != null) {
                            this.ItemPurchased(item);
                        }

                        // alert the user has interactived with the shop
                        if (this.UserInteracted != null) {
                            UserInteracted();
                        }
                    }
                    else if (item is Item_ChallengeStar) {
                        Challenge challenge = ((Item_ChallengeStar)item).Challenge;
                        challenge.Complete();
                        AnalyticsManager.SendEvent("buy_challenge_star", "item", item.name, "challenge", challenge.name);
                        // Completing a challenge star hides the item and sets the rank-up flag.
                        // When the hide finishes, UpdateState goes to the rank screen instead of
                        // loading another item.
                        this.m_shouldShowRankUp = true;
                        this.HideCurrentItem();
                        Yodo1SDKManager.EventWithJson("CLICK_SHOP_Challenges_BUY_SUCCESS", string.Empty);
                        Yodo1DataAnalytics.TrackDplusEvent("BUY_CHALLENGE_STAR");
                    }
                    else {
                        AnalyticsManager.SendEvent("buy_item", "item", item.name);

                        // success
                        StartCoroutine(AnimateBuyItem(item));
                    }
                }
            }
            else {
                // if not enough coins for purchase, go to coin shop
                if (SaveGameManager.Coins < this.m_currentItem.CoinCost) {
                    Item_CoinPack goToItem = ItemManager.Instance.FindProduct("product_coin_1") as Item_CoinPack;
                    // Same choice as for tokens: the first coin pack is offered if coins plus the
                    // cost fit within its reward, otherwise the second pack.
                    if (this.m_currentItem.CoinCost + SaveGameManager.Coins <= goToItem.Reward.coin) {
                        Singleton<StoreManager>.Instance.PurchaseProduct(goToItem.ProductID, !Yodo1SDKManager.IsOnlineMode(), "COIN_NOT_ENOUGH");
                    } else {
                        Singleton<StoreManager>.Instance.PurchaseProduct("product_coin_2", !Yodo1SDKManager.IsOnlineMode(), "COIN_NOT_ENOUGH");
                    }
                    return;

                }

                string detail = string.Empty;
                Item item = this.m_currentItem;
                Yodo1SDKManager.EventWithJson("COST_COIN_ITEM", item.name);
                Yodo1DataAnalytics.TalkingDataOnPurchase(item.name, 1, item.CoinCost, Yodo1DataAnalytics.CurrencyType.COIN);
                if (this.m_currentItem.name.ToLower().Contains("booster")) {
                    detail = "GUIScreen_HubShop";
                }

                Yodo1SDKManager.EventWithSwitchScreenAndType(this.m_currentItem.name, Yodo1SDKManager.EventKind.PURCHASE_SUCCESS, detail);
                string prefixArg = "_WITH_" + ChallengeManager.Instance.TotalCurrentStars.ToString() + "_STARS";
                Yodo1SDKManager.EventWithSwitchScreenAndType(this.m_currentItem.name + prefixArg, Yodo1SDKManager.EventKind.NONE, string.Empty);

                if (item is Item_Booster) {
                    SaveGameManager.CoinBuyItem(item.CoinCost, item.name, 1, string.Empty);
                    SaveGameManager.Save();

                    AnalyticsManager.SendEvent("buy_booster", "item", item.name);
                    this.SetupItemDetails();

                    // notify listeners we purchased an item
                    if (this.ItemPurchased != null) {
                        this.ItemPurchased(item);
                    }

                    // alert the user has interactived with the shop
                    if (this.UserInteracted != null) {
                        UserInteracted();
                    }
                }
                else if (item is Item_ChallengeStar) {
                    SaveGameManager.CoinBuyItem(item.CoinCost, item.name, 1, string.Empty);
                    SaveGameManager.Save();

                    Challenge challenge = ((Item_ChallengeStar)item).Challenge;
                    challenge.Complete();
                    AnalyticsManager.SendEvent("buy_challenge_star", "item", item.name, "challenge", challenge.name);
                    this.m_shouldShowRankUp = true;
                    this.HideCurrentItem();
                    Yodo1SDKManager.EventWithJson("CLICK_SHOP_Challenges_BUY_SUCCESS", string.Empty);
                    Yodo1DataAnalytics.TrackDplusEvent("BUY_CHALLENGE_STAR");
                }
                // check what we need to buy
                else if (this.m_currentItem is Item_CoinPack) {
                    // buy product
                    Item_Product product = this.m_currentItem as Item_Product;
                    if (!product)
                        return;

                    SetState(State.BuyingItem);
                    SaveGameManager.RemoveTokens(this.m_currentItem.TokenCost);
                    BuyCoins(product.ProductID, string.Empty);
                    return;

                }
                else if (this.m_currentItem is Item_Collection) {
                    SaveGameManager.RemoveCoins(this.m_currentItem.CoinCost);

                    // tell the collection it was purchased for coin payment
                    this.m_currentItem.OnPurchase(string.Empty);

                    // success
                    StartCoroutine(AnimateBuyItem(item));
                }
                else { // process item
                    SaveGameManager.CoinBuyItem(item.CoinCost, item.name, 1, string.Empty);
                    SaveGameManager.Save();

                    AnalyticsManager.SendEvent("buy_item", "item", item.name);

                    // success, buy it!
                    StartCoroutine(AnimateBuyItem(item));
                }
            }
        }
    }

    /// <summary>
    /// Goes to coins item.
    /// </summary>
    private void GoToCoinsItem() {
        GUIScreen_HubShop.GoToItem("Item_Product_CoinPack2");
    }

    /// <summary>
    /// Cancels the coins item.
    /// </summary>
    private void CancelCoinsItem() {
        // show no coins message
        GUIPiece.Get<GUIPiece_HubCoinCount>().ShowOutOfCoins();
    }

    /// <summary>
    /// Goes to token item.
    /// </summary>
    private void GoToTokenItem() {
        GUIScreen_HubShop.GoToItem("Item_Product_TokenPack1");
    }

    /// <summary>
    /// Cancels the token item.
    /// </summary>
    private void CancelTokenItem() {

    }

    /// <summary>
    /// Animates the cost for buying an item
    /// </summary>
    /// <param name="item">The item.</param>
    private IEnumerator AnimateBuyItem(Item item, bool showRain = true) {
        // mark as waiting
        SetState(State.BuyingItem);

        // stop background music
        SoundManager.Instance.StopMusic();

        // play coin rain sound
        this.m_audio.Stop();
        this.m_audio.clip = coinRainLoop.clip;
        this.m_audio.volume = 1f;
        this.m_audio.Play();
        // is this a money purchase? (dont play shake in this case)
        bool useTokens = item.TokenCost > 0;
        bool useMoney = item.MoneyCost > 0f;

        // get coin count info
        float coinCountRatio = this.buyCoinRainCountRange.GetNormalisedValue(useTokens ? item.TokenCost : item.CoinCost);
        float coinRainDuration = this.buyCoinRainDurationRange.GetValue(coinCountRatio);

        // spawn coins
        GUIPiece_HubCoinCount countPiece = GUIPiece.Get<GUIPiece_HubCoinCount>();
        if (useTokens && showRain) {
            countPiece.RainTokens(item.TokenCost, coinRainDuration);
        }
        else if (!useMoney && showRain) {
            countPiece.RainCoins(item.CoinCost, coinRainDuration);
        }

        // wait for coins to reach top and start shake tween
        if (!useMoney && showRain) {
            // The shake starts only once the rain coins have travelled up to the counter.
            yield return new WaitForSeconds(countPiece.coinRainTravelTime);
        }

        // start ice melt out
        this.iceCubeRenderer.material.SetFloat("_OverlayAlpha", 1f);
        float minScale = 1f;
        float maxScale = this.buyModelScaleIncreaseRange.GetValue(coinCountRatio);
        float shakeTimer = 0f;
        float iceHitSoundTimer = 0f;
        // Timing uses unscaled delta time so the animation is not stretched or frozen by
        // timeScale.
        while (shakeTimer < coinRainDuration) {

            // get animation ratio
            float ratio = shakeTimer / coinRainDuration;

            // shake model
            this.modelNode.localEulerAngles = this.buyModelShakeRange.GetRandomValue();
            this.modelNode.localScale = Vector3.one * Mathf.Lerp(minScale, maxScale, ratio);

            // melt ice cube
            this.iceCubeRenderer.material.SetFloat("_OverlayCutoff", this.buyIceCubeCutoffRange.GetValue(ratio));

            // play ice sounds
            if (iceHitSoundTimer <= 0f) {
                this.m_audio.PlayOneShot(this.iceHitSounds[Random.Range(0, this.iceHitSounds.Length)].clip, this.iceHitSoundVolume.GetRandomValue());
                // Adding the interval, rather than resetting to it, carries any overshoot into the
                // next wait. Hits land every 0.15 to 0.25 s by default.
                iceHitSoundTimer += this.iceHitSoundInterval.GetRandomValue();
            }

            // wait a frame
            yield return 0;

            // update timers
            shakeTimer += Time.unscaledDeltaTime;
            iceHitSoundTimer -= Time.unscaledDeltaTime;
        }

        // completion effect
        this.modelNode.localEulerAngles = Vector3.zero;
        this.modelNode.localScale = Vector3.one;
        this.iceCubeRenderer.material.SetFloat("_OverlayAlpha", 0f);
        GUIUtils.Instantiate(this.buyEffect, this.modelEffectsWidget, true, true);
        this.m_audio.Stop();
        this.m_audio.PlayOneShot(this.coinRainCompleteSound.clip, 1f);

        // equip the item on the offchance its not already
        Item lastEquippedItem = ItemManager.Instance.GetItemSet(item).EquippedItem;
        ItemSet itemSet = ItemManager.Instance.GetItemSet(item);
        if (itemSet.canEquipItems) {
            ItemManager.Instance.EquipItem(item);
            m_currentItemModelInstance.SendVOEvent2D(VOEvent.Select, true);
        }

        // notify buy
        this.SetupItemDetails();
        this.ItemPurchased(item);
        if (itemSet.canEquipItems && this.ItemEquipped != null) {
            this.ItemEquipped(item, lastEquippedItem);
        }

        // tell listeners the user interacted with the shop
        if (this.UserInteracted != null) {
            UserInteracted();
        }
        
        // auto-equip items in the same set which are dependant on thsi item        
        foreach (ItemSet set in ItemManager.Instance.itemSets) {
            if (set.canEquipItems) {
                foreach (Item autoItem in set.itemsList) {
                    if (autoItem.requirements.item == item && autoItem.Unlocked) {
                        Item autoLastEquippedItem = ItemManager.Instance.GetItemSet(autoItem).EquippedItem;
                        ItemManager.Instance.EquipItem(autoItem);
                        if (this.ItemEquipped != null) {
                            this.ItemEquipped(autoItem, autoLastEquippedItem);
                        }
                    }
                }
            }
        }

        // resume background music
        SoundManager.Instance.PlayMusic(GUIScreen.Get<GUIScreen_HubShop>().music);

        // return to ready state
        SetState(State.ItemVisible);
    }

    /// <summary>
    /// Called when the player taps on the buy token popup button
    /// </summary>
    private void BuyTokenPackFromLack() {
    }

    /// <summary>
    /// Called when the user clicks main product purchase button
    /// </summary>
    /// <param name="button">The button.</param>
    private void OnBuyProductClick(GUIButton button) {
        OnBuyProductClick();
    }

    /// <summary>
    /// Used by Hard Code to bypass GUIButton's requirement
    /// </summary>
    public void OnBuyProductClick() {
        // has requirements
        if (!this.HasRequirement()) {
            this.ShowLockTip();
            return;
        }
        else {
            if (this.m_state != State.ItemVisible)
                return;

            Item item = this.m_currentItem;

            if (item == null) {
                return;
            }

            // BuyingItem is set before the store call, so the success or failure callback is what
            // returns the pedestal to ItemVisible.
            SetState(State.BuyingItem);
            this.StartedProductPurchase(item);
            Yodo1SDKManager.EventWithSwitchScreenAndType(this.m_currentItem.name, Yodo1SDKManager.EventKind.CLICK_PURCHASE, string.Empty);

            Singleton<StoreManager>.Instance.PurchaseProduct(item.ProductID, false, string.Empty);
        }
    }

    /// <summary>
    /// Buys the coins.
    /// </summary>
    /// <param name="productId">Product identifier.</param>
    /// <param name="transactionId">Transaction identifier.</param>
    private void BuyCoins(string productId, string transactionId) {

        // success
        Item item = ItemManager.Instance.FindProduct(productId);
        if (!item) {
            return;
        }
        
        // notify the item it was purchased
        item.OnPurchase(transactionId);

        // give the player the visual effect to acknowledge their shiney new coins
        if (item is Item_CoinPack) {
            Item_CoinPack coins = (Item_CoinPack)item;

            // Yeah, I know it doesn't change the save data and is bad bad bad for a moment, but if we
            // increase value during the animation we'll have a worse visual effect, so I'll rewrite them.
            GUIPiece.Get<GUIPiece_HubCoinCount>().ShowCoinIncrease(coins.Reward.coin);
        }

        // update button UI if it applies
        this.SetupItemDetails();

        // alert listeners the player bought an item
        if (this.ItemPurchased != null) {
            this.ItemPurchased(item);
        }

        // go back to item detail state
        SetState(State.ItemVisible);
        ProcessItemQueue();
    }


    /// <summary>
    /// Called when the device has successfully processed the payment for a purchasable item
    /// </summary>
    /// <param name="productId">Product identifier.</param>
    /// <param name="transitionId">Transition identifier.</param>
    private void OnPurchaseProductSucceeded(string productId, string transitionId) {
        // validate we're not doing something fishy
        if (GUIPiece.Get<GUIPiece_GiftPack>().IsShown) {
            // the gift pack popup handles its own purchase
            return;
        }
        if (GUIPiece.Get<GUIPiece_GiftList>().IsShown) {
            return;
        }
        GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();

        // process item
        Item item = ItemManager.Instance.FindProduct(productId);
        if (!item) {
            return;
        }
        // The analytics names come from the item on display, which may not be the purchased
        // product.
        Yodo1SDKManager.EventWithSwitchScreenAndType(this.m_currentItem.name, Yodo1SDKManager.EventKind.PURCHASE_SUCCESS, string.Empty);
        string detail = "_WITH_" + ChallengeManager.Instance.TotalCurrentStars.ToString() + "_STARS";
        Yodo1SDKManager.EventWithSwitchScreenAndType(this.m_currentItem.name + detail, Yodo1SDKManager.EventKind.NONE, string.Empty);
        // check if its a collection
        if (item is Item_Collection) {
            this.CollectionPurchased((Item_Collection)item);
            return;
        }

        // give the player the visual effect to acknowledge their shiney new coins
        if (item is Item_CoinPack) {
            Item_CoinPack coins = (Item_CoinPack)item;

            // Yeah, I know it doesn't change the save data and is bad bad bad for a moment, but if we
            // increase value during the animation we'll have a worse visual effect, so I'll rewrite them.
            GUIPiece.Get<GUIPiece_HubCoinCount>().ShowCoinIncrease(coins.Reward.coin);
        } else if (item is Item_ChallengeStar) {
            Challenge challenge = ((Item_ChallengeStar)item).Challenge;
            challenge.Complete();
            AnalyticsManager.SendEvent("buy_challenge_star", "item", item.name, "challenge", challenge.name);
            this.m_shouldShowRankUp = true;
            this.HideCurrentItem();
            Yodo1SDKManager.EventWithJson("CLICK_SHOP_Challenges_BUY_SUCCESS", string.Empty);
            Yodo1DataAnalytics.TrackDplusEvent("BUY_CHALLENGE_STAR");
            return;
        }

        // its a special case for tokens as well
        if (item is Item_TokenPack) {
            Item_TokenPack tokens = (Item_TokenPack)item;

            GUIPiece.Get<GUIPiece_HubCoinCount>().ShowTokenIncrease(tokens.Reward.token);
        }

        // Currency packs just refresh the buttons. Other products get the full buy animation,
        // which sets its own state, although ItemVisible is set right after it starts.
        if (item is Item_CoinPack || item is Item_TokenPack) {
            // update button UI if it applies
            this.SetupItemDetails();
        }
        else {
            // awesome feedback shake it, baby
            StartCoroutine(AnimateBuyItem(item));
        }

        // alert listeners the player bought an item
        if (this.ItemPurchased != null) {
            this.ItemPurchased(item);
        }

        // go back to item detail state
        SetState(State.ItemVisible);
        ProcessItemQueue();
    }

    /// <summary>
    /// Called when the player tapped the main screen button but a failure occurred so we don't show them a thank you
    /// </summary>
    /// <param name="reason">The reason.</param>
    private void OnPurchaseProductFailed(string reason) {
        // hide loading
        GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();

        // alert we couldn't complete the purchase for whatever reason
        if (this.ItemPurchaseFailed != null) {
            // Listeners get null as the reason.
            this.ItemPurchaseFailed(null);
        }

        // return to item detail state
        SetState(State.ItemVisible);
        ProcessItemQueue();
    }

    /// <summary>
    /// Called when the player confirms they want to buy the collection for the money amount
    /// </summary>
    public void OnCollectionBuyConfirmed() {
        Item_Product product = this.m_currentItem as Item_Product;
        if (!product) {
            return;
        }

        // alert we started a product purchase
        this.StartedProductPurchase(product);
        Singleton<StoreManager>.Instance.PurchaseProduct(product.ProductID, false, string.Empty);
    }

    /// <summary>
    /// Called when the player cancels the collection/batch buy confirmation
    /// </summary>
    public void OnCollectionBuyCancelled() {
        SetState(State.ItemVisible);
        ProcessItemQueue();
    }

    /// <summary>
    /// Trigers when user click select button
    /// </summary>
    /// <param name="button"></param>
    private void OnSelectClick(GUIButton button) {

        // equip item and save
        Item lastEquippedItem = ItemManager.Instance.GetItemSet(this.m_currentItem).EquippedItem;
        ItemManager.Instance.EquipItem(this.m_currentItem);

        // confirm sound
        Sound selectSound = null;
        // The first model renderer with select voice sounds supplies one random clip, and the rest
        // are not checked.
        foreach (ModelRenderer renderer in this.m_currentItemModelInstance.ModelRenderers) {
            if (renderer.Mesh && renderer.Mesh.VO) {
                VOSource.VOEventData data = renderer.Mesh.VO.voEvents.GetVOEventData(VOEvent.Select);
                if (data != null && data.sounds != null && data.sounds.Length > 0) {
                    selectSound = data.sounds[Random.Range(0, data.sounds.Length)];
                    break;
                }
            }
        }
        if (selectSound) {
            SoundManager.Instance.PlaySound(selectSound, SoundGroup.UI);
        }

        // update model effects
        if (this.m_currentModelEffects) {
            this.m_currentModelEffects.DisableEmissionAndDespawn();
            this.m_currentModelEffects = null;
        }

        // update UI
        SetupItemDetails();

        // alert the item was equipped
        if (this.ItemEquipped != null) {
            this.ItemEquipped(this.m_currentItem, lastEquippedItem);
        }

        // tell listeners the user interacted with the shop
        if (this.UserInteracted != null) {
            UserInteracted();
        }
    }

    /// <summary>
    /// Called when the player taps the collection button
    /// </summary>
    /// <param name="button">The button.</param>
    private void OnCollectionClick(GUIButton button) {
        GUIPiece.Get<GUIPiece_GiftPack>().Init(this.m_currentItem.collections[0], GUIPiece_GiftPack.GiftType.CommonGift);
        GUIPiece.Get<GUIPiece_GiftPack>().Show(string.Empty);
    }

    /// <summary>
    /// Looks up the avatar item by name; if it is missing, tries the matching "_Avatar" name
    /// and otherwise falls back to the default avatar, storing the result as the player avatar.
    /// </summary>
    /// <returns><c>true</c> if the avatar with the given name exists, <c>false</c> otherwise.</returns>
    /// <param name="strName">String name.</param>
    private bool SetPlayerAvatar(string strName) {

        Item avatarItem = null;
        ItemSet avatarSet = ItemManager.Instance.GetItemSet("avatar");
        foreach (Item itemRet in avatarSet.itemsList) {
            if (itemRet.name == strName) {
                avatarItem = itemRet;
                return true;
            }
        }
        
        if (!avatarItem) {
            string[] strIDs = strName.Split('_');
            string strid = strIDs[0] + "_Avatar";
            for (int index = 2; index < strIDs.Length; ++index) {
                strid = strid + '_' + strIDs[index];
            }
            // The derived name repeats itself for names already in the "_Avatar" form, so the
            // recursion stops after one level.
            if (strid != strName && SetPlayerAvatar(strid)) {
                OnlineManager.Instance.PlayerAvatar = strid;
            } else {
                avatarItem = avatarSet.itemsList[avatarSet.defaultIndex];
                OnlineManager.Instance.PlayerAvatar = avatarItem.name;
            }
        }
        
        return false;
    }    

    /// <summary>
    /// Called when the player clicked an item for which they don't have the requirements
    /// </summary>
    /// <param name="button">The button.</param>
    private void OnLockedClicked(GUIButton button) {
        // what rank didn't we make?
        if (this.lockedRankContainer.activeSelf) {
            GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(GUIScreen.Get<GUIScreen_HubProfile>(), "profile");

            // did we not have the item for it?
        }
        else if (this.lockedItemContainer.activeSelf) {
            // is it a mission item?
            if (this.m_currentItem.requirements.item is Mission) {
                GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(GUIScreen.Get<GUIScreen_HubMainMissions>(), "map");
            }
            else { // go to the required item
                GUIScreen.Get<GUIScreen_HubShop>().SelectItem(this.m_currentItem.requirements.item);
            }
        }
    }

    /// <summary>
    /// Raised when someone drags on the model node
    /// </summary>
    /// <param name="delta">The delta.</param>
    private void OnModelDragged(Vector2 delta) {
        // get delta ratio
        float ratio = delta.x / Screen.width;

        // apply and filter out dragging speed
        float dTheta = -ratio * this.modelDragSensitivity;
        this.m_modelRotationTarget += dTheta;
        // The speed is derived from the last drag step and used for coasting after release. A zero
        // deltaTime would divide by zero, so the speed is zeroed instead.
        if (Time.deltaTime > float.Epsilon) {
            this.m_modelRotationSpeed = dTheta / Time.deltaTime;
        }
        else {
            this.m_modelRotationSpeed = 0f;
        }
    }

    /// <summary>
    /// Called when the model has been dragged/released
    /// </summary>
    /// <param name="pressed">if set to <c>true</c> [pressed].</param>
    private void OnModelPressed(bool pressed) {
        // While pressed, UpdateModelRotation stops decaying the speed and the target is driven
        // only by drag deltas.
        this.m_isDraggingModel = pressed;
    }

    /// <summary>
    /// Called when the player tried to naviagate with the main button selected
    /// </summary>
    /// <param name="button">The button.</param>
    /// <param name="navigationDir">The navigation dir.</param>
    /// <param name="isRepeat">if set to <c>true</c> [is repeat].</param>
    private bool OnMainButtonNavigate(GUIButton button, GUINavigationDir navigationDir, bool isRepeat) {
        // Returning true marks the navigation as handled, so blocked input also stops the default
        // navigation.
        if (this.LockUserInput) {
            return true;
        }

        switch (navigationDir) {
            //Left
            case GUINavigationDir.Left:
                if (!isRepeat) {
                    this.NavigateLeft();
                    return true;
                }
                break;
            //Up
            case GUINavigationDir.Up:
                // Up goes to the collection button when it is shown and not already selected,
                // otherwise to the info button.
                if (UICamera.selectedObject != this.collectionButton.gameObject && this.collectionButton.gameObject.activeInHierarchy) {
                    UICamera.selectedObject = this.collectionButton.gameObject;
                }
                else {
                    UICamera.selectedObject = this.infoButton.gameObject;
                }
                return true;
            //Right same as down in this case
            case GUINavigationDir.Right:
                if (!isRepeat) {
                    UICamera.selectedObject = this.infoButton.gameObject;
                    return true;
                }
                break;
            //Down
            case GUINavigationDir.Down:
                // Down from the collection button returns false so default navigation can move on.
                // From any other main button it is swallowed.
                if (UICamera.selectedObject == this.collectionButton.gameObject) {
                    return false;
                }
                return true;
        }

        return false;
    }

    /// <summary>
    /// Called when the player tried to naviagate with the info button selected
    /// </summary>
    /// <param name="button">The button.</param>
    /// <param name="navigationDir">The navigation dir.</param>
    /// <param name="isRepeat">if set to <c>true</c> [is repeat].</param>
    private bool OnInfoButtonNavigate(GUIButton button, GUINavigationDir navigationDir, bool isRepeat) {
        if (this.LockUserInput) {
            return true;
        }

        switch (navigationDir) {
            //Left
            case GUINavigationDir.Left:
                if (!isRepeat) {
                    this.NavigateLeft();
                    return true;
                }
                break;
            //Down
            case GUINavigationDir.Down:
                GameObject activeButton = GetActiveButton();
                if (activeButton) {
                    UICamera.selectedObject = activeButton;
                }
                else if (navigationDir == GUINavigationDir.Left) {
                    this.NavigateLeft();
                }
                break;
        }
        // The info button always claims navigation, so only the cases handled here ever move away
        // from it.
        return true;
    }
    #endregion

    #region Private
    /// <summary>
    /// Sets the state.
    /// </summary>
    /// <param name="state">The state.</param>
    private void SetState(State state) {
        // Every transition restarts the state clock that the timeouts in UpdateState measure
        // against.
        this.m_state = state;
        this.m_stateStartTime = Time.realtimeSinceStartup;
    }
    #endregion
    #region Hardcode
    /// <summary>
    /// Unity delegate
    /// </summary>
    private void Awake() {
        this.infoButton.Clicked += OnInfoButtonClicked;
        this.buyButton.Clicked += OnBuyClick;
        this.buyDiscountedButton.Clicked += OnBuyClick;
        this.buyProductButton.Clicked += OnBuyProductClick;
        this.buyDiscountedProductButton.Clicked += OnBuyProductClick;
        this.selectButton.Clicked += OnSelectClick;
        this.collectionButton.Clicked += OnCollectionClick;
        this.lockedButton.Clicked += OnLockedClicked;
        this.modelDragProxy.Dragged += OnModelDragged;
        this.modelDragProxy.Pressed += OnModelPressed;
        this.starUnlockButton.Clicked += OnStarUnlockClick;

        this.infoButton.CustomNavigate += OnInfoButtonNavigate;
        this.buyButton.CustomNavigate += OnMainButtonNavigate;
        this.buyDiscountedButton.CustomNavigate += OnMainButtonNavigate;
        this.buyProductButton.CustomNavigate += OnMainButtonNavigate;
        this.buyDiscountedProductButton.CustomNavigate += OnMainButtonNavigate;
        this.selectButton.CustomNavigate += OnMainButtonNavigate;
        this.collectionButton.CustomNavigate += OnMainButtonNavigate;
        this.lockedButton.CustomNavigate += OnMainButtonNavigate;

        // get the audio source
        this.m_audio = this.audioSourceSettings.CreateSource(this.gameObject);

        if (Yodo1SDKManager.instance.IsOpenThirdPay) {
            this.androidPay = Instantiate<Yodo1AndroidPay>(Resources.Load<Yodo1AndroidPay>("Yodo1Extend/Yodo1AndroidPay1"));
            androidPay.transform.parent = this.androidPayObj.transform;
            androidPay.transform.localPosition = Vector3.one;
            this.androidPay.Init(Yodo1AndroidPay.AndroidPayType.SHOP);
        }

        // The ice material is moved one queue slot later than its default.
        this.iceCubeRenderer.material.renderQueue = this.iceCubeRenderer.material.renderQueue + 1;
        objCollectionValue.SetActive(false);
    }

    /// <summary>
    /// Raises the enable event.
    /// </summary>
    private void OnEnable() {
        // reset transforms
        this.modelNode.localScale = Vector3.zero;
        this.modelNode.localPosition = this.modelEnterPosition;
        this.shadowSprite.color = this.shadowHideColour;

        // reset rotation
        this.m_modelRotationTarget = 0f;
        this.m_modelRotation = 0f;
        this.m_isDraggingModel = false;
    }

    /// <summary>
    /// Raises the disable event.
    /// </summary>
    private void OnDisable() {
        // unload current item
        this.UnloadCurrentItem();

        // reset values
        this.m_state = State.Closed;
        this.m_currentItem = null;
        this.m_queuedItem = null;
        m_audio.Stop();
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update() {
        // update spinner
        UpdateState();
        UpdateModelRotation();
    }

    /// <summary>
    /// Every purchase path checks this before acting. Because it returns true, the lock tip path is
    /// never taken.
    /// </summary>
    private bool HasRequirement() {

        return true;
    }

    /// <summary>
    /// Show unable to buy tips
    /// </summary>
    private void ShowLockTip() {
        int needStar = 0;
        if (this.m_currentItem.valueData != null) {
            needStar = this.m_currentItem.valueData.Star;
        }
        // The star requirement is checked before the item requirement, and a generic tip covers
        // anything else.
        if (ChallengeManager.Instance.TotalCurrentStars < needStar) {
            GameTools.PopWindows("YODO1_TIP_BACK_TITLE", string.Format(GUIUtils.GetTermTranslation("ITEM_LOCK_TIP_STAR"), needStar.ToString()));
        } else if (this.m_currentItem.requirements.item && !this.m_currentItem.requirements.item.Unlocked) {
            GameTools.PopWindows("YODO1_TIP_BACK_TITLE", string.Format(GUIUtils.GetTermTranslation("ITEM_LOCK_TIP_ITEM"), this.m_currentItem.requirements.item.DisplayName));
        } else {
            GameTools.PopWindows("YODO1_TIP_BACK_TITLE", "ITEM_LOCK_TIP");
        }
    }
    #endregion Hardcode

    [Header("Description")]
    /// <summary>
    /// The container for the description extras
    /// </summary>
    public GUITransition descriptionTransition;

    /// <summary>
    /// The container for the description extras
    /// </summary>
    public UnityEngine.Transform descriptionContainer;

    /// <summary>
    /// The container backplane for the description extras
    /// </summary>
    public UIWidget descriptionBackground;

    /// <summary>
    /// The item displayname label
    /// </summary>
    public UILabel nameLabel;

    /// <summary>
    /// Shown only for the two booster names checked in SetupItemDetails, and placed at the matching
    /// fixed position.
    /// </summary>
    public UILabel LabelCount;

    /// <summary>
    /// The description name offset
    /// </summary>
    public int nameLabelDescriptionOffset;

    /// <summary>
    /// The extended description label
    /// </summary>
    public UnityEngine.GameObject positiveStatObject;

    /// <summary>
    /// The item description label
    /// </summary>
    public UILabel descriptionLabel;

    /// <summary>
    /// The buy item container
    /// </summary>
    public UnityEngine.GameObject buyContainer;

    /// <summary>
    /// The cost label
    /// </summary>
    public UILabel costLabel;

    /// <summary>
    /// The cost sprite
    /// </summary>
    public UISprite costSprite;

    /// <summary>
    /// The main buy button using coins or tokens
    /// </summary>
    public GUIButton buyButton;

    /// <summary>
    /// The buy item container
    /// </summary>
    public UnityEngine.GameObject buyDiscountedContainer;

    /// <summary>
    /// The cost label
    /// </summary>
    public UILabel costDiscountedLabel;

    /// <summary>
    /// The normal cost label
    /// </summary>
    public UILabel costNormalLabel;

    /// <summary>
    /// The cost sprite with discount
    /// </summary>
    public UISprite costDiscountedSprite;

    /// <summary>
    /// The main buy button using coins or tokens with discount
    /// </summary>
    public GUIButton buyDiscountedButton;

    /// <summary>
    /// The select item container
    /// </summary>
    public UnityEngine.GameObject selectContainer;

    /// <summary>
    /// The select item button
    /// </summary>
    public GUIButton selectButton;

    /// <summary>
    /// The selected item container
    /// </summary>
    public UnityEngine.GameObject selectedContainer;

    /// <summary>
    /// The locked item container
    /// </summary>
    public UnityEngine.GameObject lockedContainer;

    /// <summary>
    /// The lcoked item button
    /// </summary>
    public GUIButton lockedButton;

    /// <summary>
    /// The default locked container
    /// </summary>
    public UnityEngine.GameObject lockedDefaultContainer;

    /// <summary>
    /// The locked container for rank
    /// </summary>
    public UnityEngine.GameObject lockedRankContainer;

    /// <summary>
    /// The locked rank label
    /// </summary>
    public UILabel lockedRankLabel;

    /// <summary>
    /// The locked item container
    /// </summary>
    public UnityEngine.GameObject lockedItemContainer;

    /// <summary>
    /// The locked item sprite
    /// </summary>
    public UISprite lockedItemSprite;

    /// <summary>
    /// Item lock label
    /// </summary>
    public UILabel itemLockTipLabel;

    /// <summary>
    /// Unlock by star count
    /// </summary>
    public UnityEngine.GameObject unlockStarTip;

    /// <summary>
    /// Label of unlock by star count
    /// </summary>
    public UILabel unlockStarTipLabel;

    /// <summary>
    /// Height
    /// </summary>
    private float unlockStarTipHeight;

    /// <summary>
    /// Info Window background
    /// </summary>
    public UISprite infoWindowBgSprite;

    /// <summary>
    /// Unlock by stars button
    /// </summary>
    public GUIButton starUnlockButton;

    [Header("Boosters")]
    /// <summary>
    /// The container for the booster count stuff on the shop screen
    /// </summary>
    public UIWidget boosterCountContainer;

    /// <summary>
    /// Booster time-buy list
    /// </summary>
    public GUIElementList boosterCountList;

    /// <summary>
    /// The label for the max count of boosters you can have
    /// </summary>
    public UILabel boosterCountMaxLabel;

    /// <summary>
    /// The container for when your booster count is full
    /// </summary>
    public UnityEngine.GameObject boosterFullContainer;

    [Header("AndroidPay")]
    /// <summary>
    /// android pay obj
    /// </summary>
    public UnityEngine.GameObject androidPayObj;

    /// <summary>
    /// android pay
    /// </summary>
    private Yodo1AndroidPay androidPay;

    [Header("Products")]
    /// <summary>
    /// The buy item container
    /// </summary>
    public UnityEngine.GameObject buyProductContainer;

    /// <summary>
    /// The purchase product button
    /// </summary>
    public GUIButton buyProductButton;

    /// <summary>
    /// The buy item contianer
    /// </summary>
    public UnityEngine.GameObject buyProductDefaultContainer;

    /// <summary>
    /// The buy product cost contianer
    /// </summary>
    public UnityEngine.GameObject buyProductCostContainer;

    /// <summary>
    /// The duy product cost label
    /// </summary>
    public UILabel buyProductCostLabel;

    /// <summary>
    /// The buy product currency label
    /// </summary>
    public UILabel buyProductCurrencyLabel;

    /// <summary>
    /// The buy item container
    /// </summary>
    public UnityEngine.GameObject buyDiscountedProductContainer;

    /// <summary>
    /// The purchase product button
    /// </summary>
    public GUIButton buyDiscountedProductButton;

    /// <summary>
    /// The buy item contianer
    /// </summary>
    public UnityEngine.GameObject buyDiscountedProductDefaultContainer;

    /// <summary>
    /// The buy product cost contianer
    /// </summary>
    public UnityEngine.GameObject buyDiscountedProductCostContainer;

    /// <summary>
    /// The duy product cost label
    /// </summary>
    public UILabel buyDiscountedProductCostLabel;

    /// <summary>
    /// The buy product currency label
    /// </summary>
    public UILabel buyDiscountedProductCurrencyLabel;

    /// <summary>
    /// The product unlocked container
    /// </summary>
    public UnityEngine.GameObject productUnlockedContainer;

    [Header("More Info")]
    /// <summary>
    /// The show detail button
    /// </summary>
    public GUIButton infoButton;

    /// <summary>
    /// The info button direction sprite
    /// </summary>
    public UISprite infoButtonDirectionSprite;

    /// <summary>
    /// The window transition showing/hiding the extended info
    /// </summary>
    public GUITransition infoTransition;

    /// <summary>
    /// The info window widget
    /// </summary>
    public UIWidget infoWindow;

    [Header("Star Count")]
    /// <summary>
    /// The star count container
    /// </summary>
    public UnityEngine.GameObject starCountContainer;

    /// <summary>
    /// The star ref
    /// </summary>
    public PrefabReference starRef;

    /// <summary>
    /// The container for the item locked details
    /// </summary>
    public UnityEngine.GameObject lockedDetailsContainer;

    /// <summary>
    /// The locked details label
    /// </summary>
    public UILabel lockedDetailsLabel;

    /// <summary>
    /// The item stat box
    /// </summary>
    public UnityEngine.GameObject statDetailsContainer;

    /// <summary>
    /// The stat details list
    /// </summary>
    public GUIElementList statDetailsList;

    [Header("Flavour text")]
    /// <summary>
    /// The container for the item flavour text
    /// </summary>
    public UnityEngine.GameObject flavourTextContainer;

    /// <summary>
    /// The flavour text label
    /// </summary>
    public UILabel flavourTextLabel;

    [Header("Collection Contents")]
    /// <summary>
    /// The collection contents container
    /// </summary>
    public UnityEngine.GameObject collectionInfoContainer;

    /// <summary>
    /// The collection contents label
    /// </summary>
    public UILabel collectionContentsLabel;

    /// <summary>
    /// The collection value label
    /// </summary>
    public UILabel collectionValueLabel;

    /// <summary>
    /// The collection coin sprite
    /// </summary>
    public UISprite collectionCoinSprite;

    /// <summary>
    /// The obj collection value
    /// </summary>
    public UnityEngine.GameObject objCollectionValue;

    [Header("Collection Button")]
    /// <summary>
    /// The collection container
    /// </summary>
    public UnityEngine.GameObject collectionContainer;

    /// <summary>
    /// The collection open button
    /// </summary>
    public GUIButton collectionButton;

    /// <summary>
    /// The collection icon sprite
    /// </summary>
    public UISprite collectionIconSprite;

    /// <summary>
    /// The collection name label
    /// </summary>
    public UILabel collectionNameLabel;

    /// <summary>
    /// The object collection discounted object
    /// </summary>
    public UnityEngine.GameObject collectionDiscountedObject;
}
