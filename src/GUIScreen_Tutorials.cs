/*
 * Runs a full-screen tutorial flow as a state machine that is advanced once per frame from
 * OnUpdate. It collects page sets from TutorialManager and shows their pages one at a time as a
 * tweened, draggable picture with an optional description, link button and commentary. The player
 * steps forward or back with swipes or buttons. Once the last page is passed, every set shown is
 * marked viewed. On a first run (HasShownIntro false) the flow then moves through costume, name,
 * equipment and difficulty choices, each waiting on asset bundles or hide transitions before it
 * advances. It finally eases the camera toward the title framing and either begins the first
 * mission or pops this screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIScreen_Tutorials : GUIScreen
{
	/// <summary>
	/// Real seconds spent in Opening before the page sets are gathered and the first page is
	/// loaded.
	/// </summary>
	public float firstPageShowDelay = 1.0f;
	/// <summary>
	/// Real seconds into ShowingPage before the page's commentary messages appear; pages reached by
	/// stepping backwards never show them.
	/// </summary>
	public float pageCommentaryDelay = 1.0f;

	/// <summary>
	/// Scale a page starts at when it is placed at pageEnterNode; hiding backwards also tweens the
	/// page to this node and scale.
	/// </summary>
	public float pageEnterScale = 0.8f;
	public float pageEnterDuration = 0.35f;
	public GoEaseType pageEnterEaseType = GoEaseType.ExpoOut;

	/// <summary>
	/// Scale used at pageExitNode, both when a page leaves forwards and when a previous page is
	/// loaded, so going back brings the page in from the side it left.
	/// </summary>
	public float pageExitScale = 0.1f;
	public float pageExitDuration = 0.35f;
	public GoEaseType pageExitEaseType = GoEaseType.ExpoIn;
	public GoEaseType pageSwipeExitEaseType = GoEaseType.ExpoOut;

	/// <summary>
	/// Drag distance on X past which a page turns: negative goes forward, positive goes back.
	/// </summary>
	public float pageChangeDistance = 600.0f;
	/// <summary>
	/// Drag speed that turns the page even short of pageChangeDistance; it is only tested while the
	/// touch is released.
	/// </summary>
	public float pageChangeSpeed = 2000.0f;

	[Header("Page")]
	public Transform pagePivot;
	public GUITouchInteraction pageTouchInteraction;
	public TextureResourceLoader pageTextureLoader;
	public GameObject pageDescriptionObject;
	public UILabel pageDescriptionLabel;
	public Hover pageHover;
	public Transform pageEnterNode;
	public Transform pageShowNode;
	public Transform pageExitNode;
	public Sound pageShowSound;
	public Sound pageHideSound;

	[Header("Buttons")]
	public GUITransition nextButtonTransition;
	public GUIButton nextButton;
	public GUITransition prevButtonTransition;
	public GUIButton prevButton;
	public GUITransition continueButtonTransition;
	public GUIButton continueButton;
	public GUITransition[] pageButtonTransitions;
	public GUIButton pageButton;
	public UILabel pageButtonLabel;

	[Header("Choose language")]
	public CommentMessage[] chooseLanguageComments;
	public GUITransition chooseLanguageTransition;
	public GUIButton_Language[] languageButtons;
	
	[Header("Choose equipment")]
	public CommentMessage[] chooseEquipmentComments;
	public GUITransition chooseEquipmentTransition;
	public GUIButton snowboardButton;
	public Item defaultSnowboard;
	public GUIButton skisButton;
	public Item defaultSkis;

	[Header("Choose costume")]
	public CommentMessage[] chooseCostumeComments;
	public GUITransition chooseCostumeTransition;
	public GUIButton maleButton;
	public Item maleCostume;
	public Item maleAvatar;
	public ModelRenderer maleModel;
	public GUIButton femaleButton;
	public Item femaleCostume;
	public Item femaleAvatar;
	public ModelRenderer femaleModel;

	[Header("Choose difficulty")]
	public CommentMessage[] chooseDifficultyComments;
	public GUITransition chooseDifficultyTransition;
	public GUIButton easyButton;
	public GUIButton hardButton;
	
	[Header("PlayerName")]
	public GUITransition PlayerNameTransition;
	public GUIPlayerName playerName;
	public GUIButton SureEditName;

	[Header("Return to title")]
	public float returnToTitleDuration = 1.0f;
	public GoEaseType returnToTitleCameraEaseType = GoEaseType.Linear;

	[Header("Camera")]
	public CameraTargetSettings cameraTargetSettings;
	public GoEaseType cameraEaseType = GoEaseType.ExpoOut;
	public float cameraEaseDuration = 0.5f;
	
	public const string HasShownIntroKey = "has_shown_intro";
	/// <summary>
	/// True when TutorialManager reports unviewed sets or the intro flow has never finished.
	/// </summary>
	public bool HasNewTutorials => TutorialManager.Instance.HasUnviewedPageSets() || !HasShownIntro;
	/// <summary>
	/// Stored in the save as an integer property, 1 or 0; any other stored value reads as false. It
	/// is set true only in UpdateReturningToTitle at the end of a first run.
	/// </summary>
	public bool HasShownIntro
	{
		get
		{
			return SaveGameManager.GetProperty(HasShownIntroKey) == 1;
		}
		set
		{
			SaveGameManager.SetProperty(HasShownIntroKey, value ? 1 : 0);
		}
	}
	public override bool ShouldLookAtUICamera => true;
	
	/// <summary>
	/// Loading states wait for a frame or for bundles, and Hiding states wait for a transition or
	/// tween, before their Update method moves on.
	/// </summary>
	private enum State
	{
		Opening,
		LoadingPage,
		ShowingPage,
		HidingPage,
		ChoosingLanguage,
		LoadingEquipment,
		ChoosingEquipment,
		HidingEquipment,
		LoadingCostumes,
		ChoosingCostume,
		HidingCostumes,
		PlayName,
		ChoosingDifficulty,
		HidingDifficulty,
		ReturningToTitle,
		StartingMission
	}

	private SimpleStateMachine<State> m_stateMachine = new SimpleStateMachine<State>();
	/// <summary>
	/// Indexed by m_pageSetIndex and m_pageIndex; m_pageSetIndex equal to Count means the end has
	/// been passed.
	/// </summary>
	private List<TutorialManager.PageSet> m_pageSets = new List<TutorialManager.PageSet>();
	private int m_totalPageCount = 0;
	private int m_pageSetIndex = 0;
	/// <summary>
	/// ShowPageSets sets this to -1 so that the first ShowNextPage increment lands on 0.
	/// </summary>
	private int m_pageIndex = 0;
	private TutorialManager.Page m_currentPage = null;
	/// <summary>
	/// While true, UpdateShowingPage raises no commentary for the current page.
	/// </summary>
	private bool m_hasShownPageCommentary = false;
	/// <summary>
	/// Set when a page's link button is used; while true, Opening keeps the current sets and
	/// indices instead of reloading them. OnClosing clears it.
	/// </summary>
	private bool m_wasShowingButtonLink;
	/// <summary>
	/// Counts updates spent in LoadingPage so the entry tween can be delayed by a frame.
	/// </summary>
	private int m_loadFrameCount = 0;
	/// <summary>
	/// Each frame the target is rebuilt from the initial target, centred on the mission start
	/// position and eased to this screen's settings. The duration is clamped to at least 0.1
	/// seconds. In ReturningToTitle a second ease toward the title screen's settings is layered on
	/// top, timed by real seconds spent in that state. It always returns true.
	/// </summary>
	public override bool UpdateCameraTarget(float deltaTime, float elapsedTime, CameraTarget initialTarget, ref CameraTarget currentTarget)
	{
		currentTarget.Copy(initialTarget);
		currentTarget.pos = Mission.Instance.StartPos;
		currentTarget.EaseToSettings(cameraTargetSettings, cameraEaseType, elapsedTime, Mathf.Max(0.1f, cameraEaseDuration));
		
		if (m_stateMachine.State == State.ReturningToTitle)
		{
			currentTarget.EaseToSettings(GUIScreen.Get<GUIScreen_Title>().cameraTargetSettings, returnToTitleCameraEaseType, m_stateMachine.StateRealTime, returnToTitleDuration);
		}

		return true;
	}
	
	/// <summary>
	/// Only resets the cursor to just before the first page; the caller must then call ShowNextPage
	/// to load anything.
	/// </summary>
	void ShowPageSets(List<TutorialManager.PageSet> pageSets)
	{
		m_pageSets.Clear();
		m_pageSetIndex = 0;
		m_pageIndex = -1;

		m_pageSets.AddRange(pageSets);

		pageSets.ForEach(pageSet => { m_totalPageCount += pageSet.pages.Length; });
	}

	/// <summary>
	/// Advances one page, rolling into the next set when the current one runs out. With sets of 3
	/// and 2 pages, at set 0 index 2 the index becomes 3, which is not below 3, so the set becomes
	/// 1 and the index 0. At set 1 index 1 the index becomes 2, the set becomes 2 (equal to Count),
	/// and no page is found. The same end path is taken if the next set has no pages.
	/// </summary>
	void ShowNextPage()
	{
		m_currentPage = null;
		m_pageIndex++;

		if (m_pageSetIndex < m_pageSets.Count)
		{
			if (m_pageIndex < m_pageSets[m_pageSetIndex].pages.Length)
			{
				m_currentPage = m_pageSets[m_pageSetIndex].pages[m_pageIndex];
			}
			else
			{
				m_pageSetIndex++;

				if (m_pageSetIndex < m_pageSets.Count)
				{
					m_pageIndex = 0;

					if (m_pageIndex < m_pageSets[m_pageSetIndex].pages.Length)
					{
						m_currentPage = m_pageSets[m_pageSetIndex].pages[m_pageIndex];
					}
				}
			}
		}

		if (m_currentPage != null)
		{
			LoadPage(pageEnterNode.position, pageEnterScale, false);
		    // Analytics are sent only for page indices 0 to 4, and only while the save records no
		    // played games.
		    if (SaveGameManager.PlayGameCount <= 0 && m_pageIndex < 5)
		    {
		        Yodo1SDKManager.EventWithSwitchScreenAndType("CLICK_GUIDE_PIC_"+m_pageIndex.ToString(), Yodo1SDKManager.EventKind.NONE, string.Empty);
		    }
		}
		else
		{
			// Marks every set in the list, including sets already viewed when reopened with no new
			// ones.
			foreach (TutorialManager.PageSet pageSet in m_pageSets)
			{
				TutorialManager.Instance.MarkPageSetViewed(pageSet);
			}

			// A first run continues into costume selection; otherwise the flow goes straight back
			// to the title.
			if (!HasShownIntro)
			{
				LoadCostumes();
			}
			else
			{
				m_stateMachine.SetState(State.ReturningToTitle);
			}
		}
	}

	/// <summary>
	/// Steps back one page and does nothing on the first page of the first set. When past the end,
	/// it jumps to the last page of the last set. From set 1 index 0, the index becomes -1, so it
	/// moves to set 0 at its last page. The page enters from the exit node with its commentary
	/// skipped.
	/// </summary>
	void ShowPreviousPage()
	{
		if (m_pageSetIndex == 0 && m_pageIndex == 0)
		{
			return;
		}

		m_currentPage = null;

		if (m_pageSetIndex >= m_pageSets.Count)
		{
			m_pageSetIndex--;
			m_pageIndex = m_pageSets[m_pageSetIndex].pages.Length - 1;
		}
		else 
		{
			m_pageIndex--;
		}

		if (m_pageIndex >= 0)
		{
			m_currentPage = m_pageSets[m_pageSetIndex].pages[m_pageIndex];
		}
		else
		{
			m_pageSetIndex--;
			m_pageIndex = m_pageSets[m_pageSetIndex].pages.Length - 1;
			m_currentPage = m_pageSets[m_pageSetIndex].pages[m_pageIndex];
		}

		LoadPage(pageExitNode.position, pageExitScale, true);
	}

	/// <summary>
	/// Requires m_currentPage to be non-null. It fills in the texture, description and link button,
	/// then places the pivot at the given position and scale and enters LoadingPage; the entry
	/// tween itself starts in UpdateLoadingPage.
	/// </summary>
	void LoadPage(Vector3 position, float scale, bool skipPageCommentary)
	{
		pageTextureLoader.TextureName = m_currentPage.textureName;

		if (!string.IsNullOrEmpty(m_currentPage.description))
		{
			GUIUtils.SetTerm(pageDescriptionLabel, m_currentPage.description);
			pageDescriptionObject.SetActive(true);	
		}
		else
		{
			pageDescriptionObject.SetActive(false);
		}

		if (m_currentPage.buttonAction != TutorialButtonAction.None)
		{
			GUITransitionUtils.ShowAll(pageButtonTransitions);
			GUIUtils.SetTerm(pageButtonLabel, m_currentPage.buttonText);
		}
		else
		{
			GUITransitionUtils.HideAll(pageButtonTransitions);
		}

		pagePivot.gameObject.SetActive(true);
		pagePivot.position = position;
		pagePivot.localScale = Vector3.one * scale;

		// Backward navigation passes true here, which suppresses commentary for revisited pages.
		m_hasShownPageCommentary = skipPageCommentary;
		m_loadFrameCount = 0;
		m_stateMachine.SetState(State.LoadingPage);
		Dictionary<string, int> data = new Dictionary<string, int> {{m_currentPage.textureName,1}};
		Yodo1DataAnalytics.TrackDplusEvent("SHOW_TUTORIAL_PAGE", data);
	}

	void UpdateLoadingPage()
	{
		// The pre-increment makes the tween start on the second update in LoadingPage, giving the
		// texture loader and label changes one frame before the page animates in.
		if (++m_loadFrameCount > 1)
		{
			Go.killAllTweensWithTarget(pagePivot);
			Go.to(pagePivot, pageEnterDuration, new GoTweenConfig().position(pageShowNode.position).scale(1.0f).setEaseType(pageEnterEaseType).onComplete(OnShowPageComplete));
			SoundManager.Instance.PlaySound(pageShowSound, SoundGroup.World);

			// The last page of the last set gets Continue instead of Next; both call
			// HideAndShowNextPage.
			if (m_pageSetIndex >= m_pageSets.Count - 1 && m_pageIndex >= m_pageSets[m_pageSetIndex].pages.Length - 1)
			{
				continueButtonTransition.Show();
			}
			else
			{
				nextButtonTransition.Show();
			}

			// Previous is offered only to players who have finished the intro, and never on the
			// very first page.
			if (m_pageIndex > 0 || m_pageSetIndex > 0)
			{
				if (HasShownIntro)
					prevButtonTransition.Show();
			}

			m_stateMachine.SetState(State.ShowingPage);
		}
	}

	/// <summary>
	/// Runs when the entry tween finishes and clears drag and zoom, so leftover input from the
	/// previous page does not offset this one.
	/// </summary>
	void OnShowPageComplete(AbstractGoTween tween)
	{
		pageTouchInteraction.Reset();
	}

	/// <summary>
	/// time is real seconds in ShowingPage. Until pageEnterDuration the tween moves the pivot.
	/// After that, position and scale follow touch drag and zoom every frame. A left drag or fling
	/// goes forward; a right one goes back, but only when not on the first page.
	/// </summary>
	void UpdateShowingPage(float time)
	{
		if (!m_hasShownPageCommentary && time >= pageCommentaryDelay)
		{
			m_hasShownPageCommentary = true;
			CommentManager.Instance.ShowMessages(m_currentPage.commentMessages);
		}

		if (time >= pageEnterDuration)
		{
			// The hover motion is paused while the page is held so it does not fight the drag.
			pageHover.enabled = !pageTouchInteraction.IsPressed;
			pagePivot.transform.localPosition = pageShowNode.localPosition + new Vector3(pageTouchInteraction.DragX, pageTouchInteraction.DragY);
			pagePivot.transform.localScale = pageShowNode.localScale * (float)pageTouchInteraction.zoom;
			
			if (pageTouchInteraction.DragX < -pageChangeDistance || (!pageTouchInteraction.IsPressed && pageTouchInteraction.DragX.Speed < -pageChangeSpeed))
			{
				HideAndShowNextPage(pageSwipeExitEaseType);
			}
			else if (m_pageSetIndex > 0 || m_pageIndex > 0)
			{
				if (pageTouchInteraction.DragX > pageChangeDistance || (!pageTouchInteraction.IsPressed && pageTouchInteraction.DragX.Speed > pageChangeSpeed))
				{
					HideAndShowPreviousPage(pageSwipeExitEaseType);
				}
			}
		}
	}
	
	/// <summary>
	/// Next, Previous and Continue act only in ShowingPage, so clicks during a load or hide are
	/// ignored.
	/// </summary>
	void OnNextButtonClicked(GUIButton button)
	{
		if (m_stateMachine.State == State.ShowingPage)
		{
			HideAndShowNextPage(pageExitEaseType);
		}
	}

	void OnPrevButtonClicked(GUIButton button)
	{
		if (m_stateMachine.State == State.ShowingPage)
		{
			HideAndShowPreviousPage(pageExitEaseType);
		}
	}
	
	void OnContinueButtonClicked(GUIButton button)
	{
		if (m_stateMachine.State == State.ShowingPage)
		{
			HideAndShowNextPage(pageExitEaseType);
		}
	}
	
	/// <summary>
	/// Hides every navigation button, replaces any running pivot tween, and enters HidingPage; the
	/// tween's completion callback makes the page change. This path sends the page toward the enter
	/// node, the reverse of forward travel.
	/// </summary>
	void HideAndShowPreviousPage(GoEaseType easeType)
	{
		continueButtonTransition.Hide();
		nextButtonTransition.Hide();
		prevButtonTransition.Hide();
		GUITransitionUtils.HideAll(pageButtonTransitions);

		Go.killAllTweensWithTarget(pagePivot);
		Go.to(pagePivot, pageExitDuration, new GoTweenConfig().position(pageEnterNode.position).scale(pageEnterScale).setEaseType(easeType).onComplete(t => OnFinishedHiding(false)));
		SoundManager.Instance.PlaySound(pageHideSound, SoundGroup.World);

		m_stateMachine.SetState(State.HidingPage);
	}
	
	void HideAndShowNextPage(GoEaseType easeType)
	{
	    // Reads m_currentPage, so this must only run while a page is shown.
	    Yodo1SDKManager.EventWithJson("TUTORIAL_PAGE",m_currentPage.textureName);
		continueButtonTransition.Hide();
		nextButtonTransition.Hide();
		prevButtonTransition.Hide();
		GUITransitionUtils.HideAll(pageButtonTransitions);

		Go.killAllTweensWithTarget(pagePivot);
		Go.to(pagePivot, pageExitDuration, new GoTweenConfig().position(pageExitNode.position).scale(pageExitScale).setEaseType(easeType).onComplete(t => OnFinishedHiding(true)));
		SoundManager.Instance.PlaySound(pageHideSound, SoundGroup.World);

		m_stateMachine.SetState(State.HidingPage);
	}

	/// <summary>
	/// Called from a hide tween's completion; clears commentary and deactivates the pivot before
	/// the neighbouring page is loaded, which reactivates it.
	/// </summary>
	void OnFinishedHiding(bool showNextPage)
	{
		CommentManager.Instance.Hide();

		pagePivot.gameObject.SetActive(false);

		if (showNextPage)
		{
			ShowNextPage();
		}
		else
		{
			ShowPreviousPage();
		}
	}

	void ChooseLanguage()
	{
		chooseLanguageTransition.Show();
		CommentManager.Instance.ShowMessages(chooseLanguageComments);
		m_stateMachine.SetState(State.ChoosingLanguage);
	}
	
	/// <summary>
	/// Awake subscribes only the languageButtons array to this handler, so the cast receives a
	/// GUIButton_Language.
	/// </summary>
	void OnLanguageClicked(GUIButton button)
	{
		GUIButton_Language languageButton = button as GUIButton_Language;

		AnalyticsManager.SendEvent("language_init", "language", languageButton.languageName);

		CommentManager.Instance.Hide();
		chooseLanguageTransition.Hide();

		ShowNextPage();
	}
	
	/// <summary>
	/// Holds preview bundles for both costumes under a reference scope named after this object,
	/// then polls in LoadingCostumes. UpdateHidingCostumes removes them with the same tags.
	/// </summary>
	void LoadCostumes()
	{
		BundleManager.Instance.BeginReferenceScope(name);
		BundleManager.Instance.AddReference(maleCostume.PreviewBundles, "choose_male_costume");
		BundleManager.Instance.AddReference(femaleCostume.PreviewBundles, "choose_female_costume");
		BundleManager.Instance.EndReferenceScope(name);
		MainCamera.Instance.EnableModelLookAt = true;
		m_stateMachine.SetState(State.LoadingCostumes);
	}
	
	/// <summary>
	/// Polls every frame until both costumes' preview bundles are loaded, then links the male
	/// previews, shows the chooser and its commentary.
	/// </summary>
	void UpdateLoadingCostumes()
	{
		if (BundleManager.Instance.IsLoaded(maleCostume.PreviewBundles) && BundleManager.Instance.IsLoaded(femaleCostume.PreviewBundles))
		{
			BundleManager.Instance.ForceLink(maleCostume.PreviewBundles);
			
			chooseCostumeTransition.Show();
			CommentManager.Instance.ShowMessages(chooseCostumeComments);
		    Yodo1DataAnalytics.TrackDplusEvent("SHOW_CHOOSE_COSTUME");
			MainCamera.Instance.EnableModelLookAt = true;

			m_stateMachine.SetState(State.ChoosingCostume);
		}
	}
	
	void UpdateChoosingCostume()
	{
	}	
    /// <summary>
    /// Equips the costume and avatar for the clicked button and sets the local player name (the
    /// translated costume display name) and avatar. Any button other than maleButton counts as
    /// female. The flow then moves to PlayName.
    /// </summary>
    void OnCostumeButtonClicked(GUIButton button)
    {
        Yodo1SDKManager.EventWithSwitchScreenAndType("ENTER_PLAYER_CHOOSE",Yodo1SDKManager.EventKind.NONE,string.Empty);

		ItemSet costumeSet = ItemManager.Instance.GetItemSet("costume");
		ItemSet avatarSet = ItemManager.Instance.GetItemSet("avatar");

		if (button == maleButton)
		{
			costumeSet.EquipItem(maleCostume.name);
			avatarSet.EquipItem(maleAvatar.name);
			maleModel.SendVOEvent2D(VOEvent.Select, true);
			SaveGameManager.LocalPlayerName = GUIUtils.GetTermTranslation(maleCostume.DisplayName);
			SaveGameManager.LocalPlayerAvatar = maleAvatar;
		}
		else
		{
			costumeSet.EquipItem(femaleCostume.name);
			avatarSet.EquipItem(femaleAvatar.name);
			femaleModel.SendVOEvent2D(VOEvent.Select, true);
			SaveGameManager.LocalPlayerName = GUIUtils.GetTermTranslation(femaleCostume.DisplayName);
			SaveGameManager.LocalPlayerAvatar = femaleAvatar;
		}

		string genderParam = "MALE";
		if(button != maleButton)
		{
			genderParam = "FEMALE";
		}
		Yodo1SDKManager.EventWithSwitchScreenAndType("FIRST_LOGIN_GUIDE_"+genderParam,Yodo1SDKManager.EventKind.CLICK,string.Empty);
         Dictionary<string, int> data = new Dictionary<string, int>();
         data.Add(genderParam, 1);
        Yodo1DataAnalytics.TrackDplusEvent<int>("CHOOSE_COSTUME", data);
		m_stateMachine.SetState(State.PlayName);
	}

	/// <summary>
	/// Called on every update in PlayName, so Show is repeated each frame; OnStateUpdated also
	/// hides chooseCostumeTransition each frame in this state.
	/// </summary>
	void UpdatePlayName()
	{
		PlayerNameTransition.Show();
	}

	/// <summary>
	/// Commits the entered name through playerName, hides the name and costume UI, and waits in
	/// HidingCostumes for the costume transition to finish hiding.
	/// </summary>
	void OnSureEditNameClicked(GUIButton button)
	{
        Yodo1SDKManager.EventWithSwitchScreenAndType("RENAME_PLAYER", Yodo1SDKManager.EventKind.NONE, string.Empty);
        Yodo1SDKManager.EventWithSwitchScreenAndType("ENTER_BOARD_CHOOSE", Yodo1SDKManager.EventKind.NONE, string.Empty);
        Yodo1DataAnalytics.TrackDplusEvent("SET_NICKNAME");
		chooseCostumeTransition.Hide();
		CommentManager.Instance.Hide();

		playerName.SureNameEidt();
		PlayerNameTransition.Hide();

		MainCamera.Instance.EnableModelLookAt = false;
		m_stateMachine.SetState(State.HidingCostumes);
	}

	void OnPlayerNameEditStarted()
	{
	}

	void OnPlayerNameEditStopped()
	{
	}
	
	/// <summary>
	/// The costume bundle references are dropped only after the chooser has fully hidden, so the
	/// models stay loaded while visible. They use the same tags as LoadCostumes.
	/// </summary>
	void UpdateHidingCostumes()
	{
		if (chooseCostumeTransition.IsHidden)
		{
			BundleManager.Instance.BeginReferenceScope(name);
			BundleManager.Instance.RemoveReference(maleCostume.PreviewBundles, "choose_male_costume");
			BundleManager.Instance.RemoveReference(femaleCostume.PreviewBundles, "choose_female_costume");
			BundleManager.Instance.EndReferenceScope(name);
			MainCamera.Instance.EnableModelLookAt = false;
			LoadEquipment();
		}
	}
	
	/// <summary>
	/// Both equipment bundles are referenced under this object's name as the tag;
	/// UpdateHidingEquipment removes them with the same tag.
	/// </summary>
	void LoadEquipment()
	{
		BundleManager.Instance.BeginReferenceScope(name);
		BundleManager.Instance.AddReference(defaultSkis.PreviewBundles, name);
		BundleManager.Instance.AddReference(defaultSnowboard.PreviewBundles, name);
		BundleManager.Instance.EndReferenceScope(name);
		m_stateMachine.SetState(State.LoadingEquipment);
	}
	
	void UpdateLoadingEquipment()
	{
		if (BundleManager.Instance.IsLoaded(defaultSkis.PreviewBundles) && BundleManager.Instance.IsLoaded(defaultSnowboard.PreviewBundles))
		{
			chooseEquipmentTransition.Show();
		    Yodo1DataAnalytics.TrackDplusEvent("SHOW_CHOOSE_SNOWBOARD");
			CommentManager.Instance.ShowMessages(chooseEquipmentComments);

			m_stateMachine.SetState(State.ChoosingEquipment);
		}
	}
	
	/// <summary>
	/// Any button other than skisButton equips the default snowboard.
	/// </summary>
	void OnEquipmentButtonClicked(GUIButton button)
	{
		ItemSet equipmentSet = ItemManager.Instance.GetItemSet("equipment");

		if (button == skisButton)
		{
			equipmentSet.EquipItem(defaultSkis.name);
		}
		else
		{
			equipmentSet.EquipItem(defaultSnowboard.name);
		}

		string equipType = "SKIS";
		if(button != skisButton)
		{
			equipType = "SNOWBOARD";
		}
		Yodo1SDKManager.EventWithSwitchScreenAndType("FIRST_LOGIN_GUIDE_" + equipType, Yodo1SDKManager.EventKind.NONE, string.Empty);

        Dictionary<string, int> data = new Dictionary<string, int>();
        data.Add(equipType, 1);
        Yodo1DataAnalytics.TrackDplusEvent<int>("CHOOSE_BOARD", data);
		chooseEquipmentTransition.Hide();
		m_stateMachine.SetState(State.HidingEquipment);
	}
	
	void UpdateHidingEquipment()
	{
		if (chooseEquipmentTransition.IsHidden)
		{
			BundleManager.Instance.BeginReferenceScope(name);
			BundleManager.Instance.RemoveReference(defaultSkis.PreviewBundles, name);
			BundleManager.Instance.RemoveReference(defaultSnowboard.PreviewBundles, name);
			BundleManager.Instance.EndReferenceScope(name);
			
			ChooseDifficulty();
		}
	}
	
	void ChooseDifficulty()
	{
		chooseDifficultyTransition.Show();
		CommentManager.Instance.ShowMessages(chooseDifficultyComments);
		m_stateMachine.SetState(State.ChoosingDifficulty);
	}
	
	/// <summary>
	/// easyButton selects Easy; any other subscribed button selects Hard.
	/// </summary>
	void OnDifficultyButtonClicked(GUIButton button)
	{
		RankManager.Instance.CurrentDifficulty = button == easyButton ? Difficulty.Easy : Difficulty.Hard;
		Yodo1SDKManager.EventWithJson(button == easyButton ? "CLICK_NEWGAME_EASY" : "CLICK_NEWGAME_HARD", string.Empty);
		chooseDifficultyTransition.Hide();
		m_stateMachine.SetState(State.HidingDifficulty);
	}
	
	/// <summary>
	/// Once the chooser is hidden, it sends one event with the equipped costume, equipment and
	/// difficulty. Both item sets need an equipped item at this point. The flow then returns to the
	/// title.
	/// </summary>
	void UpdateHidingDifficulty()
	{
		if (chooseDifficultyTransition.IsHidden)
		{
			AnalyticsManager.SendEvent("intro_choices",
				"costume", ItemManager.Instance.GetItemSet("costume").EquippedItem.name,
				"equipment", ItemManager.Instance.GetItemSet("equipment").EquippedItem.name,
				"difficulty", RankManager.Instance.CurrentDifficulty.ToString());
			m_stateMachine.SetState(State.ReturningToTitle);
		}
	}

	/// <summary>
	/// Ignored outside ShowingPage. wasDisplayed records whether Next was visible; on the last page
	/// Continue is shown instead, so it is false there. ShowProfile only sets the link flag. The
	/// closing pivot tween has no completion callback, so the state stays ShowingPage.
	/// </summary>
	void OnPageButtonClicked(GUIButton button)
	{
		if (m_stateMachine.State != State.ShowingPage)
		{
			return;
		}
		
		bool wasDisplayed = nextButtonTransition.IsShowing;

		switch (m_currentPage.buttonAction)
		{
		case TutorialButtonAction.ShowWorldMap:
			GUIScreen_HubMainMissions mainMissions = GUIScreen.Get<GUIScreen_HubMainMissions>();
		
			// select first main mission that is still locked and affordable
			Mission tutorialMission = null;
			List<Mission> missions = MissionManager.Instance.mainMissions;
			// Takes the first match in list order; if none qualifies, the map opens without
			// changing its selection.
			for (int i = 0; i < missions.Count; i++)
			{
				Mission mission = missions[i];
				if (!mission.Unlocked && mission.CoinCost <= SaveGameManager.Coins)
				{
					tutorialMission = mission;
					break;
				}
			}

			if (tutorialMission != null)
			{
				mainMissions.SelectMission(tutorialMission);
			}

			GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(mainMissions, "map", false, wasDisplayed);
			m_wasShowingButtonLink = true;
			break;
			
		case TutorialButtonAction.ShowProfile:
			m_wasShowingButtonLink = true;
			break;
			
		case TutorialButtonAction.ShowShopBoosters:
			GUIScreen_HubShop shop = GUIScreen.Get<GUIScreen_HubShop>();
			shop.SelectItemSet("booster");
			GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(shop, "shop", false, wasDisplayed);
			m_wasShowingButtonLink = true;
			break;
			
		case TutorialButtonAction.ShowPhotos:
			GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(GUIScreen.Get<GUIScreen_HubPhotos>(), "photos", false, wasDisplayed);
			m_wasShowingButtonLink = true;
			break;
		}
		
		Go.killAllTweensWithTarget(pagePivot);
		Go.to(pagePivot, pageExitDuration, new GoTweenConfig().position(pageExitNode.position).scale(pageExitScale).setEaseType(pageExitEaseType));
		SoundManager.Instance.PlaySound(pageHideSound, SoundGroup.World);
	}

	/// <summary>
	/// After returnToTitleDuration real seconds, the title is shown. On a first run it sets
	/// HasShownIntro before saving so the flag persists, then begins the mission and parks in
	/// StartingMission, which does nothing. Otherwise it pops this screen.
	/// </summary>
	void UpdateReturningToTitle(float time)
	{
		if (time > returnToTitleDuration)
		{
			Title.Show(false);
			if (!HasShownIntro)
			{
				HasShownIntro = true;
				SaveGameManager.Save();
				Mission.Instance.Begin();
			    Yodo1SDKManager.EventWithSwitchScreenAndType("FIRST_ENTERGAME", Yodo1SDKManager.EventKind.NONE, string.Empty);
				m_stateMachine.SetState(State.StartingMission);
				Yodo1DataAnalytics.TrackDplusEvent("BEGIN_FIRST_GAME");
			}
			else
			{
				GUIScreenManager.PopScreen();
			}
		}
	}
	
	/// <summary>
	/// Called by the state machine from UpdateState each frame. States that only break wait for a
	/// button handler or tween callback to change state.
	/// </summary>
	void OnStateUpdated(State state, float stateRealTime, float stateGameTime)
	{
		switch (state)
		{
		case State.Opening:
			// After the delay, it loads the sets unless returning from a page link. With nothing
			// new, the already viewed sets are shown instead. If both lists are empty,
			// ShowNextPage finds no page and goes straight to the end handling.
			if (stateRealTime >= firstPageShowDelay)
			{
				if (!m_wasShowingButtonLink)
				{
					List<TutorialManager.PageSet> pageSets = TutorialManager.Instance.GetPageSetsToShow();

					if (pageSets == null || pageSets.Count == 0)
					{
						pageSets = TutorialManager.Instance.GetViewedPageSets();
					}

					ShowPageSets(pageSets);
				}

				ShowNextPage();
			}
			break;
			
		case State.ChoosingLanguage:
			break;
			
		case State.LoadingPage:
			UpdateLoadingPage();
			break;
			
		case State.ShowingPage:
			UpdateShowingPage(stateRealTime);
			break;
			
		case State.HidingPage:
			break;
			
		case State.LoadingEquipment:
			UpdateLoadingEquipment();
			break;
			
		case State.ChoosingEquipment:
			break;
			
		case State.HidingEquipment:
			UpdateHidingEquipment();
			break;
			
		case State.LoadingCostumes:
			UpdateLoadingCostumes();
			break;

		case State.ChoosingCostume:
			UpdateChoosingCostume();
			break;

		case State.HidingCostumes:
			UpdateHidingCostumes();
			break;
			
		case State.ChoosingDifficulty:
			break;

		case State.PlayName:
			UpdatePlayName();
			chooseCostumeTransition.Hide();
			break;

		case State.HidingDifficulty:
			UpdateHidingDifficulty();
			break;
			
		case State.ReturningToTitle:
			UpdateReturningToTitle(stateRealTime);
			break;
			
		case State.StartingMission:
			break;

		}
	}
	
	public override bool OnBack()
	{
		return false;
	}

	/// <summary>
	/// Re-entering Opening restarts its timer for firstPageShowDelay; the pivot stays hidden until
	/// LoadPage activates it.
	/// </summary>
	public override void OnOpening()
	{
		base.OnOpening();
		GUIPiece.Get<GUIPiece_HubScreenBackground>().Hide();
		
		m_stateMachine.SetState(State.Opening);
		pagePivot.gameObject.SetActive(false);

		Title.Hide();
	}

	public override void OnOpened()
	{
		base.OnOpened();

		AnalyticsManager.SendEvent("open_tutorials");
	}

	/// <summary>
	/// Clearing m_wasShowingButtonLink makes the next Opening reload page sets from
	/// TutorialManager.
	/// </summary>
	public override void OnClosing()
	{
		base.OnClosing();

		GUIPiece.Get<GUIPiece_CommonGoButton>().Hide();
		GUITransitionUtils.HideAll(pageButtonTransitions);
		m_totalPageCount = 0;
		m_wasShowingButtonLink = false;
	}
	
	public override void OnClosed()
	{
		base.OnClosed();
	}
	
	public override void OnUpdate()
	{
		base.OnUpdate();
		// The only place the state machine is advanced, so the flow pauses whenever this screen is
		// not updated.
		m_stateMachine.UpdateState();
	}
	
	/// <summary>
	/// Paired buttons share one handler, which tells them apart by reference comparison.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		m_stateMachine.StateUpdated += OnStateUpdated;

		nextButton.Clicked += OnNextButtonClicked;
		prevButton.Clicked += OnPrevButtonClicked;
		continueButton.Clicked += OnContinueButtonClicked;
		
		ListUtils.ForEach(languageButtons, b => b.Clicked += OnLanguageClicked);

		skisButton.Clicked += OnEquipmentButtonClicked;
		snowboardButton.Clicked += OnEquipmentButtonClicked;

		maleButton.Clicked += OnCostumeButtonClicked;
		femaleButton.Clicked += OnCostumeButtonClicked;

		easyButton.Clicked += OnDifficultyButtonClicked;
		hardButton.Clicked += OnDifficultyButtonClicked;

		pageButton.Clicked += OnPageButtonClicked;
		SureEditName.Clicked += OnSureEditNameClicked;
	}
}
