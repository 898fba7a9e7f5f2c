/*
 * Shows one leaderboard group's entries for a chosen scope (local, friends or global), with
 * loading, error, empty and no-friends states. Setup rebinds the group's load events and calls
 * SetScope, which clears the view, shows the loading transition and asks the group to load. The
 * matching Loaded handler then calls UpdateEntries to build rows, highlight the player's row and
 * scroll to it. Handlers drop results for a scope that is no longer selected. For the local scope,
 * a recent score absent from the board gets its own row below the list.
 */
using UnityEngine;

public class GUILeaderboard : MonoBehaviour
{
	[Header("Content")]
	
	public GUIElementList entryList;

	public GameObject noEntriesObject;

	public GUITransition loadingTransition;

	public GameObject errorObject;

	public GameObject noFriendsObject;

	/// <summary>
	/// Term key for the error text; the translated error message for the load result is passed into
	/// it as a parameter.
	/// </summary>
	public string errorLabelText = "ERROR_CODE";
	
	public UILabel errorLabel;

	public UIScrollView scrollPanel;

	public float scrollPanelFadeInDuration = 0.5f;

	public GoEaseType scrollPanelFadeEaseType = GoEaseType.QuadOut;

	public GUIAutoScroll autoScroll;

	public Collider scrollCollider;
	
	[Header("Scope")]
	
	public GUIButton localScopeButton;
	
	public GUIButton friendsScopeButton;
	
	public GUIButton globalScopeButton;
	
	[Header("Online Account")]
    
	public GUITransition onlineAccountTransition;
	
	public GUIButton onlineAccountButton;

	public UISprite onlineAccountSprite;

	[Header("My Score")]
	
	public GameObject myScoreRoot;

	public UILabel myScoreLabel;

	public UISprite myDifficultySprite;

	public string hardDifficultySpriteName = "gui_icon_hard";

	public UILabel myRankLabel;

	public UISprite myIconSprite;

	public UILabel myNameLabel;

	/// <summary>
	/// Added to the position just below the last row. The Vector2 initializer leaves z at 0.
	/// </summary>
	public Vector3 myScoreRootOffset = new Vector2(0.0f, 58.0f);
	
	private LeaderboardGroup m_leaderboardGroup;
	
	public LeaderboardGroup LeaderboardGroup
	{
		get
		{
			return m_leaderboardGroup;
		}
	}

	private LeaderboardScope m_leaderboardScope;
	
	public LeaderboardScope LeaderboardScope
	{
		get
		{
			return m_leaderboardScope;
		}
	}

	/// <summary>
	/// Score just achieved, may be null. It picks the player's row in local scope and decides
	/// whether the separate score row appears.
	/// </summary>
	private ILeaderboardEntry m_recentEntry;

	private OnlineAccount m_onlineAccount;

	public void Setup(LeaderboardGroup leaderboardGroup, LeaderboardScope scope, ILeaderboardEntry recentEntry)
	{
		// Unhooking before replacing the group stops the old group's loads from reaching this
		// view.
		UnhookEvents();

		m_leaderboardGroup = leaderboardGroup;
		m_recentEntry = recentEntry;

		onlineAccountTransition.gameObject.SetActive(false);
		
		HookEvents();

		SetScope(scope);
	}

	private void SetScope(LeaderboardScope scope)
	{
		m_leaderboardScope = scope;
		
		localScopeButton.IsSelected = (scope == LeaderboardScope.Local);
		friendsScopeButton.IsSelected = (scope == LeaderboardScope.Friends);
		globalScopeButton.IsSelected = (scope == LeaderboardScope.Global);
		
		// The panel stays invisible, with its fade killed, until the new results fade in.
		scrollPanel.panel.alpha = 0.0f;
		Go.killAllTweensWithTarget(scrollPanel.panel);
		
		errorObject.SetActive(false);
		noEntriesObject.SetActive(false);
		noFriendsObject.SetActive(false);
		myScoreRoot.SetActive(false);

		loadingTransition.Show();

		m_leaderboardGroup.LoadLeaderboard(m_leaderboardScope);
	}
	
	private void UpdateEntries(ILeaderboard leaderboard, OnlineClient.Result loadResult)
	{
		loadingTransition.SnapHide();

		// The scroll collider is re-enabled only when rows are built, so the error and empty
		// states cannot be dragged.
		scrollCollider.enabled = false;

		scrollPanel.ResetPosition();

		entryList.ClearElements();
		
		// Branch order: a failed load wins, then an empty board, then friends scope with no
		// friends (even if entries came back), and only then rows.
		if (loadResult != OnlineClient.Result.OK)
		{
			errorObject.SetActive(true);

			string errorString = GUIUtils.GetTermTranslation(OnlineClient.GetDisplayErrorMessage(loadResult));
			GUIUtils.SetTerm(errorLabel, errorLabelText, errorString);

			loadingTransition.SnapHide();
			noEntriesObject.SetActive(false);
		} 
		else if (leaderboard.EntryCount == 0)
		{
			noEntriesObject.SetActive(true);
		} 
		else if (m_leaderboardScope == LeaderboardScope.Friends && OnlineManager.Instance.FriendPlayers.Count == 0)
		{
			noFriendsObject.SetActive(true);
		}
		else
		{
			string myOnlineId = OnlineManager.Instance.LastPlayerId;

			int myIndex = -1;
			// Rank is the row's position in load order, starting at 1; it is not read from the
			// entry.
			int rank = 1;
			for (int entryIndex = 0; entryIndex < leaderboard.EntryCount; entryIndex++)
			{
				GUIElement_CommonLeaderboardEntry element = entryList.AddElement<GUIElement_CommonLeaderboardEntry>();

				ILeaderboardEntry entry = leaderboard.GetEntry(entryIndex);

				bool isMyEntry = false;
				
				string displayName = entry.PlayerName;
				
				// In the friends and global scopes the player is matched by online id. The stored
				// name on that row is replaced with the current online name, or the local name if
				// that is empty.
				if (m_leaderboardScope != LeaderboardScope.Local)
				{
					if (entry.PlayerId == myOnlineId)
					{
						displayName = OnlineManager.Instance.PlayerName;
						if (string.IsNullOrEmpty(displayName))
						{
							displayName = SaveGameManager.LocalPlayerName;
						}
					}
					
					if (entry.PlayerId == myOnlineId)
					{
						isMyEntry = true;
						myIndex = entryIndex;
					}
				}
				else if (m_recentEntry != null)
				{
					// Local with a recent score: every Default-category row with the same score
					// and name is highlighted, and the last one becomes the scroll target.
					if (m_recentEntry.Category == LeaderboardEntryCategory.Default && entry.Score == m_recentEntry.Score && entry.PlayerName == m_recentEntry.PlayerName)
					{
						isMyEntry = true;
						myIndex = entryIndex;
					}
				}
				else if (myIndex == -1 && entry.Category == LeaderboardEntryCategory.Default)
				{
					isMyEntry = true;
					myIndex = entryIndex;
				}

				// A nameless row shows the translated name of the costume item whose icon matches
				// the entry, else the set's default item.
				if (string.IsNullOrEmpty(displayName))
				{
					ItemSet avatarSet = ItemManager.Instance.GetItemSet("costume");
					Item avatarItem = avatarSet.DefaultItem;
					
					if (!string.IsNullOrEmpty(entry.IconName))
					{
						Item item = avatarSet.itemsList.Find(a => a.iconName == entry.IconName);
						if (item != null)
						{
							avatarItem = item;
						}
					}
					
					displayName = GUIUtils.GetTermTranslation(avatarItem.DisplayName);
				}

				element.Setup(rank++, entry, leaderboard.Units, displayName, isMyEntry);
			}

			entryList.UpdateElementPositions();

			scrollCollider.enabled = true;

			scrollPanel.ResetPosition();

			autoScroll.ResetDelay();

			if (myIndex >= 0)
			{
				// Scrolls by the player's row index less half a row. For example, elementOffset
				// (0, -60) and index 4 give (0, 240) + (0, -30) = (0, 210). RestrictWithinBounds
				// then clamps it.
				Vector3 offset = (-entryList.elementOffset * myIndex) + (entryList.elementOffset / 2.0f);
				scrollPanel.MoveRelative(offset);
			}
			
			scrollPanel.RestrictWithinBounds(true);
			
			scrollPanel.panel.alpha = 0.0f;
			Go.to(scrollPanel.panel, scrollPanelFadeInDuration, new GoTweenConfig()
				.floatProp("alpha", 1.0f)
				.setEaseType(scrollPanelFadeEaseType));
		}
	}

	private void ShowMyScore(int myScore, int myRank, Difficulty myDifficulty)
	{
		// Below the last row, e.g. offset y -60 × 10 rows = -600, plus the list's own y and
		// myScoreRootOffset.
		float lastEntryYPosition = entryList.elementOffset.y * entryList.ElementCount;
		
		// set position of my score root
		
		myScoreRoot.transform.localPosition = new Vector3(0, entryList.transform.localPosition.y + lastEntryYPosition) + myScoreRootOffset;

		// An unknown avatar id falls back to the avatar set's default item.
		Item avatarItem = ItemManager.Instance.GetItem("avatar", OnlineManager.Instance.PlayerAvatar);
		if (!avatarItem)
		{
			avatarItem = ItemManager.Instance.GetItemSet("avatar").DefaultItem;
		}
		
		// update component display
		myRankLabel.text = myRank + ".";
		myScoreLabel.text = m_leaderboardGroup.Units.FormatScore(myScore);
		myIconSprite.spriteName = avatarItem.iconName;
		myNameLabel.text = !string.IsNullOrEmpty(OnlineManager.Instance.PlayerName) ? OnlineManager.Instance.PlayerName : SaveGameManager.LocalPlayerName; 

		myScoreRoot.SetActive(true);

		if (myDifficulty == Difficulty.Hard)
		{
			myDifficultySprite.enabled = true;
			myDifficultySprite.spriteName = hardDifficultySpriteName;
		}
		else
		{
			myDifficultySprite.enabled = false;
		}

		// scroll panel to my score
		
		Vector3 offset = -entryList.elementOffset * entryList.ElementCount;
		
		scrollPanel.ResetPosition();
		scrollPanel.MoveRelative(offset);
		scrollPanel.RestrictWithinBounds(true);
	}
	
	private void OnLocalLeaderboardLoaded(ILeaderboard localLeaderboard)
	{
		if (m_leaderboardScope != LeaderboardScope.Local)
		{
			return;
		}
		
		// Local loads carry no result code and are always treated as OK.
		UpdateEntries(localLeaderboard, OnlineClient.Result.OK);
		
		bool isFirstResultLeaderboardEntry = false;
		
		if (m_recentEntry != null)
		{
			for (int entryIndex = 0; entryIndex < localLeaderboard.EntryCount; entryIndex++)
			{
				ILeaderboardEntry testEntry = localLeaderboard.GetEntry(entryIndex);
			 	// Only score and name are compared here, any category. If found, the extra row is
			 	// hidden; otherwise it shows rank EntryCount + 1, e.g. 11 after 10 entries.
			 	if (testEntry.Score == m_recentEntry.Score && testEntry.PlayerName == m_recentEntry.PlayerName)
				{
					isFirstResultLeaderboardEntry = true;
					break;
				}
			}
		}
		
		if (!isFirstResultLeaderboardEntry && m_recentEntry != null)
		{
			ShowMyScore(m_recentEntry.Score, localLeaderboard.EntryCount + 1, m_recentEntry.Difficulty);
		}
		else
		{
			myScoreRoot.SetActive(false);
		}
	}
	
	private void OnFriendsLeaderboardLoaded(OnlineLeaderboard onlineLeaderboard, ILeaderboardEntry personalBest, OnlineClient.Result result)
	{
		if (m_leaderboardScope == LeaderboardScope.Friends)
		{
			UpdateEntries(onlineLeaderboard, result);
		}
	}
    
	private void OnGlobalLeaderboardLoaded(OnlineLeaderboard onlineLeaderboard, ILeaderboardEntry personalBest, int predictedRank, OnlineClient.Result result)
	{
		if (m_leaderboardScope == LeaderboardScope.Global)
		{
			UpdateEntries(onlineLeaderboard, result);
		}
    }
	
	private void OnScopeButtonClicked(GUIButton button)
	{
		// Clicking the already selected scope does nothing, so it never reloads.
		if (button == localScopeButton)
		{
			if (m_leaderboardScope != LeaderboardScope.Local)
			{
				SetScope(LeaderboardScope.Local);
			}
		}
		else if (button == friendsScopeButton)
		{
			if (m_leaderboardScope != LeaderboardScope.Friends)
			{
				SetScope(LeaderboardScope.Friends);
			}
		}
		else if (button == globalScopeButton)
		{
			if (m_leaderboardScope != LeaderboardScope.Global)
			{
				SetScope(LeaderboardScope.Global);
			}
		}
	}

	private void OnOnlineAccountButtonClicked(GUIButton button)
	{
		m_onlineAccount.ShowLeaderboard(m_leaderboardGroup.MissionId);
	}
	
	private void HookEvents()
	{
		// Null-guarded because OnEnable can run before Setup has set a group.
		if (m_leaderboardGroup != null)
		{
			m_leaderboardGroup.LocalLeaderboardLoaded += OnLocalLeaderboardLoaded;
			m_leaderboardGroup.FriendsLeaderboardLoaded += OnFriendsLeaderboardLoaded;
			m_leaderboardGroup.GlobalLeaderboardLoaded += OnGlobalLeaderboardLoaded;
		}
	}
	
	private void UnhookEvents()
	{
		if (m_leaderboardGroup != null)
		{
			m_leaderboardGroup.LocalLeaderboardLoaded -= OnLocalLeaderboardLoaded;
			m_leaderboardGroup.FriendsLeaderboardLoaded -= OnFriendsLeaderboardLoaded;
			m_leaderboardGroup.GlobalLeaderboardLoaded -= OnGlobalLeaderboardLoaded;
		}
	}

	private void Awake()
	{
		// Scope buttons start hidden. Click handlers are bound once here for the component's
		// lifetime, while the group events follow enable and disable.
		localScopeButton.gameObject.SetActive(false);
		friendsScopeButton.gameObject.SetActive(false);
		globalScopeButton.gameObject.SetActive(false);
		
		localScopeButton.Clicked += OnScopeButtonClicked;
		friendsScopeButton.Clicked += OnScopeButtonClicked;
		globalScopeButton.Clicked += OnScopeButtonClicked;

		onlineAccountButton.Clicked += OnOnlineAccountButtonClicked;

		myRankLabel.text = string.Empty;
	}
	
	private void OnEnable()
	{
		HookEvents();
	}

	private void OnDisable()
	{
		UnhookEvents();
	}
}
