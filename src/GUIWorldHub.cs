/*
 * Drives a hub overlay in world space that follows a scene anchor. LateUpdate shows it while a
 * GUIWorldHubAnchor exists and the main camera is drawing, and hides it otherwise. OnShow
 * subscribes to title, hub, news, save-sync and gift events and starts the shop-item carousel
 * coroutine; OnHide removes those handlers and stops the coroutine, and OnDisable calls it if the
 * hub is showing. While showing, each frame puts the root on the anchor, fades the labels and
 * refreshes the map image. UpdateGUI refreshes photos, profile, rank, coins and world-map badges
 * on show, when the hub screen opens and after a save sync.
 */
using ArabicSupport;
using System.Collections;
using UnityEngine;

public class GUIWorldHub : Singleton<GUIWorldHub>
{
	/// <summary>
	/// One photo slot: the material whose texture shows a screenshot thumbnail, and the id of the
	/// screenshot loaded into it, where 0 means the slot shows its initial texture.
	/// </summary>
	[System.Serializable]
	public class PhotoThumbnail
	{
		public Material material;
		
		public int ScreenshotId {get; set;}
	}
	
	public GameObject hubButton;
	public Transform root;
	public Vector3 rootPositonOffset;
	public Animation interiorAnimation;

	[Header("Labels")]
	public UIPanel labelPanel;
	public float labelFadeInDuration = 0.5f;
	public float labelFadeOutDelay = 1f;
	public float labelFadeOutDuration = 0.5f;
	
	[Header("World Map")]
	public TextureResourceLoader mapTextureLoader;
	public GUITransition worldMapNewTransition;
	public GUITransition worldMapDiscountedTransition;

	[Header("Profile")]
	public UILabel rankLabel;
	public TextureResourceLoader profileTextureLoader;
	public GameObject easyDifficultyObject;
	public GameObject hardDifficultyObject;

	[Header("Arcade")]
	public TextureResourceLoader arcadeTextureLoader;

	[Header("Shop")]
	public UIPanel shopItemContainer;
	public UISprite shopItemSprite;
	public UITexture shopItemTexture;
	public TextureResourceLoader shopItemTextureLoader;
	public GUITransition shopItemSaleTransition;
	public GUITransition shopItemNewTransition;
	public UILabel coinCountLabel;
	/// <summary>
	/// Chance, tested as Random.value &lt;= this each cycle, of trying a booster instead of a
	/// locked item; at 0.2 that is about one cycle in five.
	/// </summary>
	public float shopItemBoosterChance = 0.2f;
	public float shopItemCycleDuration = 3f;
	/// <summary>
	/// The outgoing item slides to -offset and the incoming one starts at +offset, both relative to
	/// m_shopItemInitialPos.
	/// </summary>
	public float shopItemTransitionOffset = 150f;
	public float shopItemTransitionDuration = 0.4f;
	public GoEaseType shopItemTransitionEaseInType = GoEaseType.QuintOut;
	public GoEaseType shopItemTransitionEaseOutType = GoEaseType.QuintIn;
	/// <summary>
	/// Captured in Awake; every slide tween starts or ends relative to it.
	/// </summary>
	private Vector3 m_shopItemInitialPos;

	[Header("Photos")]
	public PhotoThumbnail[] photos;
	/// <summary>
	/// Per-slot textures captured in Awake and put back when a slot has no screenshot.
	/// </summary>
	private Texture[] m_initialPhotoTextures;

	[Header("News")]
	public UILabel newsCountLabel;

	[Header("Gift")]
	public GameObject giftPivot;
	public GUIButton giftButton;
	public GameObject giftNotAllowedObject;

	private bool m_isShowing;
	/// <summary>
	/// Set by KeepLabelsVisible and cleared at the end of every UpdateLabels, so callers must call
	/// KeepLabelsVisible each frame to keep the labels up.
	/// </summary>
	private bool m_shouldKeepLabelsVisible;
	/// <summary>
	/// Seconds of label visibility: rises to labelFadeInDuration + labelFadeOutDelay while kept
	/// visible, then counts down to drive the fade-out.
	/// </summary>
	private float m_labelFadeTimer;

	public void KeepLabelsVisible()
	{
		m_shouldKeepLabelsVisible = true;
	}

	private void UpdateGUI()
	{
		UpdatePhotos();
		UpdateNews();
		UpdateProfileImage();
		rankLabel.text = Singleton<RankManager>.Instance.CurrentRank.ToString();
		coinCountLabel.text = SaveGameManager.Coins.ToString("N0");
		OnlineManager.Instance.LoadNews(false);

		// With isButtonVisible false, the gift pivot and button are hidden and the not-allowed
		// object, if assigned, is shown.
		bool isButtonVisible = false;
		giftPivot.SetActive(isButtonVisible);
		giftButton.gameObject.SetActive(isButtonVisible);
		if (isButtonVisible)
		{
			GUIScreen.Get<GUIScreen_HubGift>().SetZoneId("cabin");
		}
		if (giftNotAllowedObject)
		{
			giftNotAllowedObject.SetActive(!isButtonVisible);
		}

		// At most one badge shows, and discounted wins over new; with no such mission both badges
		// are hidden.
		var nextMission = Singleton<MissionManager>.Instance.NextDiscountedOrNewMission;
		if (nextMission)
		{
			bool isDiscounted = nextMission.IsDiscounted;
			worldMapDiscountedTransition.SetVisible(isDiscounted, false);
			worldMapNewTransition.SetVisible(!isDiscounted, false);
		}
		else
		{
			worldMapDiscountedTransition.Hide();
			worldMapNewTransition.Hide();
		}
	}
	
	/// <summary>
	/// Fills slots newest first: slot 0 gets the last screenshot in the list. With ids [7, 9] and
	/// three slots, the slots get 9, 7 and 0, and slot 2 falls back to its initial texture. Only
	/// slots whose id changed are touched, and the old thumbnail is unloaded before the new one
	/// loads.
	/// </summary>
	private void UpdatePhotos()
	{
		var screenshots = Singleton<ScreenshotManager>.Instance.Screenshots;
		int screenshotOffset = screenshots.Count - 1;
		for (int i = 0; i < photos.Length; ++i)
		{
			PhotoThumbnail photo = photos[i];
			int screenshotId = 0;
			if (screenshotOffset >= 0)
			{
				screenshotId = screenshots[screenshotOffset--].screenshotId;
			}
			if (screenshotId != photo.ScreenshotId)
			{
				if (photo.ScreenshotId != 0)
				{
					Singleton<ScreenshotManager>.Instance.UnloadThumbnailImage(photo.material, photo.ScreenshotId);
				}
				if (screenshotId != 0)
				{
					Singleton<ScreenshotManager>.Instance.LoadThumbnailImage(photo.material, screenshotId);
				}
				else
				{
					photo.material.mainTexture = m_initialPhotoTextures[i];
				}
				photo.ScreenshotId = screenshotId;
			}
		}
	}

	/// <summary>
	/// The news count label is hidden on every call, including when news items finish loading.
	/// </summary>
	private void UpdateNews()
	{
		newsCountLabel.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Runs every frame while showing and does nothing until a Mission instance exists.
	/// </summary>
	private void UpdateMapImage()
	{
		if (!Mission.Instance)
		{
			return;
		}
		mapTextureLoader.TextureName = Mission.Instance.imageName;
	}
	
	/// <summary>
	/// With no costume equipped it returns before the difficulty markers are set, so they keep
	/// their last state.
	/// </summary>
	private void UpdateProfileImage()
	{
		ItemSet itemSet = ItemManager.Instance.GetItemSet("costume");
		Item_Costume item = itemSet.EquippedItem as Item_Costume;
		if (!item)
		{
			return;
		}
		profileTextureLoader.TextureName = item.CurrentImageName;
		easyDifficultyObject.SetActive(Singleton<RankManager>.Instance.CurrentDifficulty == Difficulty.Easy);
		hardDifficultyObject.SetActive(Singleton<RankManager>.Instance.CurrentDifficulty == Difficulty.Hard);
	}
	
	/// <summary>
	/// Adds each available item of the set except currentItem, only locked ones when lockedOnly is
	/// set. A discounted item is added five times to weight the random pick: with two plain items
	/// and one discounted item the list holds 7 entries, and the discounted item comes up 5 times
	/// in 7.
	/// </summary>
	private void AddItemSetItems(string itemSetName, bool lockedOnly, Item currentItem, ref System.Collections.Generic.List<Item> items)
	{
		ItemSet itemSet = ItemManager.Instance.GetItemSet(itemSetName);
		foreach (Item item in itemSet.itemsList)
		{
			if (item != currentItem && item.IsAvailable && (!lockedOnly || !item.Unlocked))
			{
				items.Add(item);
				if (item.IsDiscounted)
				{
					items.Add(item);
					items.Add(item);
					items.Add(item);
					items.Add(item);
				}
			}
		}
	}
	
	/// <summary>
	/// Pools collection, costume, equipment and vehicle items and picks one uniformly from the
	/// weighted list; returns null when the pool is empty.
	/// </summary>
	private Item GetRandomItem(Item currentItem, bool lockedOnly)
	{
		System.Collections.Generic.List<Item> items = new System.Collections.Generic.List<Item>();
		AddItemSetItems("collection", lockedOnly, currentItem, ref items);
		AddItemSetItems("costume", lockedOnly, currentItem, ref items);
		AddItemSetItems("equipment", lockedOnly, currentItem, ref items);
		AddItemSetItems("vehicle", lockedOnly, currentItem, ref items);
		if (items.Count > 0)
		{
			return items[Random.Range(0, items.Count)];
		}
		return null;
	}

	/// <summary>
	/// Same pick over the booster set, locked or not; returns null when no other booster is
	/// available.
	/// </summary>
	private Item GetRandomBooster(Item currentItem)
	{
		System.Collections.Generic.List<Item> items = new System.Collections.Generic.List<Item>();
		AddItemSetItems("booster", false, currentItem, ref items);
		items.Remove(currentItem);
		if (items.Count > 0)
		{
			return items[Random.Range(0, items.Count)];
		}
		return null;
	}
	
	/// <summary>
	/// Carousel that runs until stopped. Each cycle picks an item, slides and fades the old one out
	/// to the left, brings the new one in from the right, shows its badge, then waits
	/// shopItemCycleDuration.
	/// </summary>
	private IEnumerator AnimateShopItem()
	{
		shopItemSprite.enabled = false;
		shopItemTexture.enabled = false;
		shopItemNewTransition.SnapHide();
		shopItemSaleTransition.SnapHide();

		Item item = null;
		Item nextItem = null;
		while (true)
		{
			// Tries a booster by chance, otherwise a locked item; if that gives null, any
			// available item is used.
			if (Random.value <= shopItemBoosterChance)
			{
				nextItem = GetRandomBooster(item);
			}
			else
			{
				nextItem = GetRandomItem(item, true);
			}
			if (nextItem == null)
			{
				nextItem = GetRandomItem(item, false);
			}

			// Null or equal means nothing new came back; it retries after one second without
			// animating and keeps the current item on display.
			if (nextItem != null && nextItem != item)
			{
				// Skipped on the first cycle, when nothing is on display yet.
				if (item)
				{
					shopItemNewTransition.Hide();
					shopItemSaleTransition.Hide();

					Go.to(shopItemContainer, shopItemTransitionDuration, new GoTweenConfig()
						.floatProp("alpha", 0f)
						.setEaseType(shopItemTransitionEaseOutType)
					);
					GoTween hideTween = Go.to(shopItemContainer.transform, shopItemTransitionDuration, new GoTweenConfig()
						.localPosition(m_shopItemInitialPos + new Vector3(-shopItemTransitionOffset, 0f))
						.setEaseType(shopItemTransitionEaseOutType)
					);
					// Waits only on the position tween; the alpha tween has the same duration.
					yield return StartCoroutine(hideTween.waitForCompletion());
					
					shopItemSprite.enabled = false;
					shopItemTexture.enabled = false;
				}
				
				item = nextItem;
				
				shopItemTextureLoader.TextureName = item.IconName;
				// Uses the loaded texture when it is ready, otherwise shows the sprite of the same
				// name.
				if (shopItemTextureLoader.IsLoaded)
				{
					shopItemTexture.enabled = true;
				}
				else
				{
					shopItemSprite.spriteName = item.IconName;
					shopItemSprite.enabled = true;
				}

				// Stops any tween still running on the container so the snap to the right side at
				// zero alpha isn't overwritten.
				Go.killAllTweensWithTarget(shopItemContainer.transform);
				Go.killAllTweensWithTarget(shopItemContainer);
				shopItemContainer.alpha = 0f;
				shopItemContainer.transform.localPosition = m_shopItemInitialPos + new Vector3(shopItemTransitionOffset, 0f);

				Go.to(shopItemContainer, shopItemTransitionDuration, new GoTweenConfig()
					.floatProp("alpha", 1f)
					.setEaseType(shopItemTransitionEaseInType)
				);
				GoTween showTween = Go.to(shopItemContainer.transform, shopItemTransitionDuration, new GoTweenConfig()
					.localPosition(m_shopItemInitialPos)
					.setEaseType(shopItemTransitionEaseInType)
				);
				yield return StartCoroutine(showTween.waitForCompletion());

				// The sale badge takes priority over the new badge.
				if (item.IsDiscounted)
				{
					shopItemSaleTransition.Show();
				}
				else if (item.IsNew)
				{
					shopItemNewTransition.Show();
				}
			}
			else
			{
				yield return new WaitForSeconds(1f);
				continue;
			}
			
			yield return new WaitForSeconds(shopItemCycleDuration);
		}
	}

	/// <summary>
	/// With the defaults 0.5 / 1 / 0.5, the panel eases in over 0.5 s while kept visible and the
	/// timer caps at 1.5. Once it is no longer kept visible, alpha stays 1 until the timer drops
	/// below 0.5, which is 1 s later. It then eases to 0 over the last 0.5 s and the panel is
	/// deactivated.
	/// </summary>
	private void UpdateLabels()
	{
		if (m_shouldKeepLabelsVisible)
		{
			// Activating the panel from hidden restarts the fade-in from zero.
			if (!labelPanel.gameObject.activeSelf)
			{
				labelPanel.gameObject.SetActive(true);
				m_labelFadeTimer = 0f;
			}

			m_labelFadeTimer = Mathf.Min(m_labelFadeTimer + Time.deltaTime, labelFadeInDuration + labelFadeOutDelay);
			
			GoTweenUtils.EaseFunc easeFunc = GoTweenUtils.easeFunctionForType(GoEaseType.CubicInOut);
			float ratio = easeFunc(Mathf.Min(labelFadeInDuration, m_labelFadeTimer), 0f, 1f, labelFadeInDuration);
			labelPanel.alpha = Mathf.Lerp(0f, 1f, ratio);
		}
		else if (m_labelFadeTimer > 0f)
		{
			m_labelFadeTimer -= Time.deltaTime;
			if (m_labelFadeTimer <= 0f)
			{
				labelPanel.gameObject.SetActive(false);
			}
			else if (m_labelFadeTimer < labelFadeOutDuration)
			{
				GoTweenUtils.EaseFunc easeFunc = GoTweenUtils.easeFunctionForType(GoEaseType.CubicInOut);
				float ratio = easeFunc(m_labelFadeTimer, 0f, 1f, labelFadeOutDuration);
				labelPanel.alpha = Mathf.Lerp(0f, 1f, ratio);
			}
			else
			{
				labelPanel.alpha = 1f;
			}
		}
		
		m_shouldKeepLabelsVisible = false;
	}

	private void OnHubScreenOpening(GUIScreen screen)
	{
		UpdateGUI();
	}

	private void OnTitleScreenOpening(GUIScreen screen)
	{
		hubButton.SetActive(true);
	}

	private void OnTitleScreenClosing(GUIScreen screen)
	{
		hubButton.SetActive(false);
	}

	private void OnNewsItemsChanged(OnlineClient.Result result)
	{
		UpdateNews();
	}
	
	private void OnSaveGameSynchronised()
	{
		UpdateGUI();
	}

	private void OnGiftClicked(GUIButton button)
	{
		AnalyticsManager.SendEvent("cabin_gift_clicked");
	}

	private void OnShow()
	{
		m_isShowing = true;
		root.gameObject.SetActive(true);

		GUIScreen_Title titleScreen = GUIScreen.Get<GUIScreen_Title>();
		// The hub button follows the title screen only when the world hub is enabled there;
		// otherwise it stays off.
		if (titleScreen.enableWorldHub)
		{
			hubButton.SetActive(titleScreen.IsOpen);
			titleScreen.Opening += OnTitleScreenOpening;
			titleScreen.Closing += OnTitleScreenClosing;
		}
		else
		{
			hubButton.SetActive(false);
		}

		GUIScreen.Get<GUIScreen_Hub>().Opening += OnHubScreenOpening;
		OnlineManager.Instance.NewsItemsLoaded += OnNewsItemsChanged;
		SaveGameManager.Synchronised += OnSaveGameSynchronised;
		giftButton.Clicked += OnGiftClicked;

		labelPanel.gameObject.SetActive(false);
		// Started by name so OnHide can stop it with StopCoroutine(string).
		StartCoroutine("AnimateShopItem");
		UpdateGUI();
	}
	
	private void OnUpdate()
	{
		Transform anchor = GUIWorldHubAnchor.Instance.transform;
		root.transform.position = anchor.position + rootPositonOffset;
		UpdateLabels();
		UpdateMapImage();
	}
	
	/// <summary>
	/// Removes OnShow's handlers, stops the carousel and snaps its badges hidden.
	/// </summary>
	private void OnHide()
	{
		m_isShowing = false;
		root.gameObject.SetActive(false);

		GUIScreen_Title titleScreen = GUIScreen.Get<GUIScreen_Title>();
		titleScreen.Opening -= OnTitleScreenOpening;
		titleScreen.Closing -= OnTitleScreenClosing;

		GUIScreen.Get<GUIScreen_Hub>().Opening -= OnHubScreenOpening;
		OnlineManager.Instance.NewsItemsLoaded -= OnNewsItemsChanged;
		SaveGameManager.Synchronised -= OnSaveGameSynchronised;
		giftButton.Clicked -= OnGiftClicked;

		StopCoroutine("AnimateShopItem");
		shopItemSprite.enabled = false;
		shopItemNewTransition.SnapHide();
		shopItemSaleTransition.SnapHide();
	}
	
	protected override void Awake()
	{
		base.Awake();
		m_shopItemInitialPos = shopItemContainer.transform.localPosition;
		m_initialPhotoTextures = new Texture[photos.Length];
		for (int i = 0; i < photos.Length; ++i)
		{
			m_initialPhotoTextures[i] = photos[i].material.mainTexture;
		}
	}
	
	private void Start()
	{
		root.gameObject.SetActive(false);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	/// <summary>
	/// Removes the handlers and stops the carousel if the component is disabled while showing.
	/// </summary>
	private void OnDisable()
	{
		if (m_isShowing)
		{
			OnHide();
		}
	}
	
	/// <summary>
	/// The first frame with an anchor and a drawing main camera calls OnShow, and the first frame
	/// where either is missing calls OnHide.
	/// </summary>
	private void LateUpdate()
	{
		if (GUIWorldHubAnchor.Instance && MainCamera.Instance.IsDrawingEnabled)
		{
			if (!m_isShowing)
			{
				OnShow();
			}
			OnUpdate();
		}
		else
		{
			if (m_isShowing)
			{
				OnHide();
			}
		}
	}

	void InitTitleModel()
	{
	}

	/// <summary>
	/// Replaces all children of parent with a new instance of the Resources prefab at path, placed
	/// at local position vc and named title_model.
	/// </summary>
	public void SetTitleModel(Transform parent, string path, Vector3 vc)
	{
		clearTarget(parent);
		GameObject titleModel = Instantiate(Resources.Load(path)) as GameObject;
		titleModel.transform.parent = parent;
		titleModel.transform.localPosition = vc;
		titleModel.name = "title_model";
	}

	public void clearTarget(Transform target)
	{
		// The count is taken once, and Unity destroys the objects at the end of the frame, so
		// GetChild(i) stays valid through the loop.
		int childCount = target.childCount;
		if (childCount==0)
		{
			return;
		}
		for (int i = 0; i < childCount; i++)
		{
			DestroyObject(target.GetChild(i).gameObject);
		}
	}
}
