/*
 * Shows one online account's link status in the settings hub and lets the player link or unlink it
 * and open its feature pages. Awake subscribes the button clicks and the state machine's
 * StateEntered and StateUpdated events, and Update ticks the machine every frame. OnStateUpdated
 * maps the account's flags to a display state, and OnStateEntered restyles the status label,
 * toggle button, pending indicator and player name, then lays out the feature buttons. Account
 * must be assigned before the first Update, because both handlers read m_account. OnButtonClicked
 * turns clicks into account calls and ignores them while a request is processing.
 */
using UnityEngine;

public class GUIElement_HubSettingsAccount : GUIElement_Base
{
	public UISprite iconSprite;
	public GUIButton toggleButton;
	public UILabel statusLabel;
	public GUIButtonTheme connectedButtonTheme;
	public GUIButtonTheme disconnectedButtonTheme;
	public UILabel playerNameLabel;
	public GameObject pendingObject;
	public Transform featureButtonContainer;
	public GUIButton leaderboardsButton;
	public GUIButton achievementsButton;
	public GUIButton questsButton;
	public GUIButton homeButton;
	public GUIButton webPageButton;

	// Callbacks
	public System.Action<GUIElement_HubSettingsAccount> ShowLinkErrorClicked;

	// Public
	public string connectedText = "ACCOUNT_STATUS_CONNECTED";
	public string disconnectedText = "ACCOUNT_STATUS_CONNECT";
	public int playerNameFeatureButtonOffset = 60;
	public int featureButtonOffset = -180;

	// Private
	private OnlineAccount m_account;
	/// <summary>
	/// Current display state; its events drive OnStateEntered and OnStateUpdated.
	/// </summary>
	private SimpleStateMachine<State> m_state = new SimpleStateMachine<State>();
	private enum State
	{
		None,
		Disconnected,
		Processing,
		Linked,
		Error,
	}

	#region Properties

	/// <summary>
	/// The setter updates the icon at once and reads value.iconName, so assigning null throws.
	/// </summary>
	public OnlineAccount Account
	{
		get { return m_account; }
		set
		{
			m_account = value;
			iconSprite.spriteName = m_account.iconName;
		}
	}

	#endregion

	#region GUIElement_Base impl

	/// <summary>
	/// Resetting to None blanks the status text and hides the name until the next update works out
	/// the real state.
	/// </summary>
	public void OnShowing()
	{
		m_state.SetState(State.None);
	}

	public void OnHiding()
	{
	}

	#endregion

	#region Implementation

	/// <summary>
	/// Ignores its parameters and checks the account flags in priority order Linked, Processing,
	/// Error, Disconnected. For example, an account that reports both IsLinked and IsProcessing is
	/// shown as Linked.
	/// </summary>
	private void OnStateUpdated(State state, float stateRealTime, float stateGameTime)
	{
		State newState;
		if (m_account.IsLinked)
		{
			newState = State.Linked;
		}
		else if (m_account.IsProcessing)
		{
			newState = State.Processing;
		}
		else if (m_account.HasError)
		{
			newState = State.Error;
		}
		else
		{
			newState = State.Disconnected;
		}

		m_state.SetState(newState);
	}

	private void OnStateEntered(State state)
	{
		// Init controls
		switch (state)
		{
			// None looks like Disconnected except that the status text is empty.
			case State.None:
			{
				statusLabel.text = string.Empty;
				statusLabel.enabled = true;
				toggleButton.Theme = disconnectedButtonTheme;
				toggleButton.IsSelected = false;
				pendingObject.SetActive(false);
				playerNameLabel.enabled = false;

				break;
			}

			case State.Disconnected:
			{
				GUIUtils.SetTerm(statusLabel, disconnectedText);
				statusLabel.enabled = true;
				toggleButton.Theme = disconnectedButtonTheme;
				toggleButton.IsSelected = false;
				pendingObject.SetActive(false);
				playerNameLabel.enabled = false;

				break;
			}

			// While processing, the status text is hidden, the pending indicator shows and the
			// toggle appears selected with the connected theme.
			case State.Processing:
			{
				statusLabel.enabled = false;
				toggleButton.Theme = connectedButtonTheme;
				toggleButton.IsSelected = true;
				pendingObject.SetActive(true);
				playerNameLabel.enabled = false;

				break;
			}

			case State.Linked:
			{
				GUIUtils.SetTerm(statusLabel, connectedText);
				statusLabel.enabled = true;
				toggleButton.Theme = connectedButtonTheme;
				toggleButton.IsSelected = false;
				pendingObject.SetActive(false);
				playerNameLabel.text = m_account.AccountName;
				playerNameLabel.enabled = true;

				break;
			}

			// Error is displayed exactly like Disconnected.
			case State.Error:
			{
				GUIUtils.SetTerm(statusLabel, disconnectedText);
				statusLabel.enabled = true;
				toggleButton.Theme = disconnectedButtonTheme;
				toggleButton.IsSelected = false;
				pendingObject.SetActive(false);
				playerNameLabel.enabled = false;

				break;
			}
		}

		// Update feature buttons

		UpdateFeatureButtons(state);
	}

	/// <summary>
	/// Places each available feature button in the fixed order web page, home, achievements,
	/// leaderboards, quests. The first goes at x = 0 and each later one moves by
	/// featureButtonOffset, which is -180 by default and so steps leftwards. Hidden buttons take no
	/// slot. Every button except the web page one is disabled unless the state is Linked; the web
	/// page button's IsDisabled is never set here.
	/// </summary>
	private void UpdateFeatureButtons(State state)
	{
		// Position buttons to the right

		int xPos = 0;
		bool isButtonEnabled = state == State.Linked;

		if (m_account.CanShowWebPage)
		{
			webPageButton.gameObject.SetActive(true);
			webPageButton.transform.localPosition = new Vector3(xPos, 0);
			xPos += featureButtonOffset;
		}
		else
		{
			webPageButton.gameObject.SetActive(false);
		}

		if (m_account.CanShowAccountHome)
		{
			homeButton.gameObject.SetActive(true);
			homeButton.transform.localPosition = new Vector3(xPos, 0);
			homeButton.IsDisabled = !isButtonEnabled;
			xPos += featureButtonOffset;
		}
		else
		{
			homeButton.gameObject.SetActive(false);
		}

		if (m_account.CanShowAchievements)
		{
			achievementsButton.gameObject.SetActive(true);
			achievementsButton.transform.localPosition = new Vector3(xPos, 0);
			achievementsButton.IsDisabled = !isButtonEnabled;
			xPos += featureButtonOffset;
		}
		else
		{
			achievementsButton.gameObject.SetActive(false);
		}

		if (m_account.CanShowLeaderboards)
		{
			leaderboardsButton.gameObject.SetActive(true);
			leaderboardsButton.transform.localPosition = new Vector3(xPos, 0);
			leaderboardsButton.IsDisabled = !isButtonEnabled;
			xPos += featureButtonOffset;
		}
		else
		{
			leaderboardsButton.gameObject.SetActive(false);
		}
		
		if (m_account.CanShowQuests)
		{
			questsButton.gameObject.SetActive(true);
			questsButton.transform.localPosition = new Vector3(xPos, 0);
			questsButton.IsDisabled = !isButtonEnabled;
			xPos += featureButtonOffset;
		}
		else
		{
			questsButton.gameObject.SetActive(false);
		}

		// Set player name width
		playerNameLabel.width = (int)playerNameLabel.transform.localPosition.x - (int)featureButtonContainer.localPosition.x - xPos + playerNameFeatureButtonOffset;
	}

	#endregion

	#region Callbacks

	private void OnButtonClicked(GUIButton button)
	{
		// No action starts while a link request is in flight, so link or unlink cannot be
		// triggered twice.
		if (m_account.IsProcessing)
		{
			return;
		}

		// The toggle unlinks a linked account and links any other.
		if (button == toggleButton)
		{
			if (m_account.IsLinked)
			{
				m_account.ManualUnlink();
			}
			else
			{
				m_account.ManualLink();
			}
		}
		else if (button == achievementsButton)
		{
			m_account.ShowAchievements();
		}
		else if (button == leaderboardsButton)
		{
			m_account.ShowLeaderboards();
		}
		else if (button == questsButton)
		{
			m_account.ShowQuests();
		}
		else if (button == homeButton)
		{
			m_account.ShowAccountHome();
		}
		else if (button == webPageButton)
		{
			m_account.ShowWebPage();
		}
	}

	#endregion

	#region Unity

	/// <summary>
	/// All six buttons share OnButtonClicked, which tells them apart by reference.
	/// </summary>
	void Awake()
	{
		toggleButton.Clicked += OnButtonClicked;
		homeButton.Clicked += OnButtonClicked;
		achievementsButton.Clicked += OnButtonClicked;
		leaderboardsButton.Clicked += OnButtonClicked;
		questsButton.Clicked += OnButtonClicked;
		webPageButton.Clicked += OnButtonClicked;

		m_state.StateEntered += OnStateEntered;
		m_state.StateUpdated += OnStateUpdated;
	}

	void Start()
	{
		m_state.SetState(State.None, true);
	}

	void Update()
	{
		m_state.UpdateState();
	}

	#endregion
}
