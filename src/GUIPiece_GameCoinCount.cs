/*
 * Shows the player's coin or token total on the HUD through a state machine. The states are
 * hidden, coins, tokens, and two short hide animations used when switching between coins and
 * tokens. SetCoinCount and SetTokenCount update the labels and raise change flags.
 * ShowAddedCoinCount starts a floating "+N" animation and raises another flag. OnUpdate then
 * advances the machine, which reads these flags to decide what to show and when to auto-hide.
 * While the pause or game-over screen is open, the display keeps cycling between coins and tokens.
 * Otherwise it appears on a change and hides after autoHideDelay, unless BlockAutoShow, set by the
 * challenge list, holds it hidden.
 */
using UnityEngine;

public class GUIPiece_GameCoinCount : GUIPiece
{
	private enum State
	{
		Hidden,
		ShowingCoins,
		HideCoinsToShowTokens,
		ShowingTokens,
		HideTokensToShowCoins
	}

	public GUITransition transition;

	public Transform coinsContainer;

	public UILabel coinCountText;

	public Transform tokensContainer;

	public UILabel tokenCountText;

	[Header("Added coins")]
	public Transform addedCoinsPivot;

	public Transform addedCoinsContainer;

	public UILabel addedCoinCountText;

	public float autoHideDelay = 2f;

	public float pauseAutoHideDelay = 0.1f;

	public float cycleTransitionDuration = 0.3f;

	public GoEaseType cycleHideEaseType = GoEaseType.QuintOut;

	public GoEaseType cycleShowEaseType = GoEaseType.QuintOut;

	public Vector3 cycleHideScale = new Vector3(1f, 0f, 1f);

	public Vector3 addedCoinsStartOffset = new Vector3(0f, 150f);

	public float addedCoinsContainerAngleMax = 20f;

	public float addedCoinsScaleUpDuration = 0.5f;

	public float addedCoinsEndScale = 0.5f;

	public float addedCoinsEndAlpha = 0.25f;

	public float addedCoinsShowDuration = 1f;

	public GoEaseType addedCoinsShowEaseType = GoEaseType.QuintIn;

	private int m_lastCoinCount;

	private int m_lastTokenCount;

	private float m_autoHideTime;

	private bool m_hasCoinCountChanged;

	private bool m_hasAddedCoins;

	private bool m_hasTokenCountChanged;

	private SimpleStateMachine<State> m_stateMachine = new SimpleStateMachine<State>();

	/// <summary>
	/// When true and not cycling, changes do not show the counter and OnUpdate forces it back to
	/// Hidden.
	/// </summary>
	public bool BlockAutoShow { get; set; }

	public bool IsShowingCoinsOrTokens => m_stateMachine.State != State.Hidden;

	/// <summary>
	/// True while either the pause or the game-over screen is open.
	/// </summary>
	private bool ShouldCycle
	{
		get
		{
			if (!GUIScreen.Get<GUIScreen_GamePause>().IsOpen)
			{
				return GUIScreen.Get<GUIScreen_GameOver>().IsOpen;
			}
			return true;
		}
	}

	public void SetCoinCount(int coinCount)
	{
		// Only a real change raises the flag, so repeated identical values do not re-show the
		// counter.
		if (coinCount != m_lastCoinCount)
		{
			coinCountText.text = coinCount.ToString("N0");
			m_lastCoinCount = coinCount;
			m_hasCoinCountChanged = true;
		}
	}

	public void ShowAddedCoinCount(Vector3 worldPosition, int addedCoinCount)
	{
		addedCoinCountText.text = string.Format(GUIUtils.GetTermTranslation("MISSION_PRESENT_ADDCOIN"), addedCoinCount.ToString("N0"));
		addedCoinCountText.alpha = 1f;
		Go.killAllTweensWithTarget(addedCoinCountText);
		// The world point is mapped into addedCoinsPivot's local space and lifted by
		// addedCoinsStartOffset, (0, 150) by default; the container then tweens to local zero.
		Vector3 startPosition = GUIUtils.WorldToLocalPosition(worldPosition, addedCoinsPivot) + addedCoinsStartOffset;
		addedCoinsContainer.localPosition = startPosition;
		// Tilt is random within plus or minus addedCoinsContainerAngleMax, 20 degrees by default.
		addedCoinsContainer.localEulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(0f - addedCoinsContainerAngleMax, addedCoinsContainerAngleMax));
		addedCoinsContainer.localScale = Vector3.zero;
		addedCoinsContainer.gameObject.SetActive(value: true);
		Go.killAllTweensWithTarget(addedCoinsContainer);
		// Two tweens run together: scaling from zero to one over addedCoinsScaleUpDuration, and
		// moving over addedCoinsShowDuration; when scaling ends, the shrink and fade take over.
		Go.to(addedCoinsContainer, addedCoinsScaleUpDuration, new GoTweenConfig().scale(Vector3.one).setEaseType(GoEaseType.BackOut).onComplete(OnAddedCoinsScaleTweenComplete));
		Go.to(addedCoinsContainer, addedCoinsShowDuration, new GoTweenConfig().localPosition(Vector3.zero).setEaseType(addedCoinsShowEaseType).onComplete(OnAddedCoinsTweenComplete));
		m_hasAddedCoins = true;
	}

	private void OnAddedCoinsScaleTweenComplete(AbstractGoTween tween)
	{
		// With the defaults, 1 - 0.5 = 0.5 seconds, so the shrink and fade end together with the
		// movement.
		float time = addedCoinsShowDuration - addedCoinsScaleUpDuration;
		Go.to(addedCoinsContainer, time, new GoTweenConfig().scale(addedCoinsEndScale).setEaseType(addedCoinsShowEaseType));
		Go.to(addedCoinCountText, time, new GoTweenConfig().floatProp("alpha", addedCoinsEndAlpha).setEaseType(addedCoinsShowEaseType));
	}

	private void OnAddedCoinsTweenComplete(AbstractGoTween tween)
	{
		// Ending the movement tween deactivates the container until the next ShowAddedCoinCount.
		addedCoinsContainer.gameObject.SetActive(value: false);
	}

	public void SetTokenCount(int tokenCount)
	{
		if (tokenCount != m_lastTokenCount)
		{
			tokenCountText.text = tokenCount.ToString("N0");
			m_lastTokenCount = tokenCount;
			m_hasTokenCountChanged = true;
		}
	}

	private void OnStateEntered(State newState)
	{
		switch (newState)
		{
		case State.Hidden:
			transition.Hide();
			break;
		case State.ShowingCoins:
			transition.Show();
			// The label is rebuilt from SaveGameManager totals on entry, not from m_lastCoinCount.
			coinCountText.text = (SaveGameManager.Coins + SaveGameManager.CurrentMissionTotalCoins).ToString("N0");
			coinsContainer.gameObject.SetActive(value: true);
			tokensContainer.gameObject.SetActive(value: false);
			Go.killAllTweensWithTarget(coinsContainer);
			// The container starts at cycleHideScale, (1, 0, 1) by default, so it unfolds
			// vertically to full size.
			coinsContainer.localScale = cycleHideScale;
			Go.to(coinsContainer, cycleTransitionDuration, new GoTweenConfig().scale(Vector3.one).setEaseType(cycleShowEaseType));
			break;
		case State.HideCoinsToShowTokens:
			Go.killAllTweensWithTarget(coinsContainer);
			// The container folds back to cycleHideScale; OnStateUpdated moves on to tokens once
			// stateRealTime reaches cycleTransitionDuration, and exiting this state deactivates
			// the coins.
			Go.to(coinsContainer, cycleTransitionDuration, new GoTweenConfig().scale(cycleHideScale).setEaseType(cycleHideEaseType));
			break;
		case State.ShowingTokens:
			transition.Show();
			tokenCountText.text = (SaveGameManager.Tokens + SaveGameManager.CurrentMissionTotalTokens).ToString("N0");
			tokensContainer.gameObject.SetActive(value: true);
			coinsContainer.gameObject.SetActive(value: false);
			Go.killAllTweensWithTarget(tokensContainer);
			tokensContainer.localScale = cycleHideScale;
			Go.to(tokensContainer, cycleTransitionDuration, new GoTweenConfig().scale(Vector3.one).setEaseType(cycleShowEaseType));
			break;
		case State.HideTokensToShowCoins:
			Go.killAllTweensWithTarget(tokensContainer);
			Go.to(tokensContainer, cycleTransitionDuration, new GoTweenConfig().scale(cycleHideScale).setEaseType(cycleHideEaseType));
			break;
		}
	}

	/// <summary>
	/// Deactivation waits for exit so the fold-away tween stays visible for its full duration.
	/// </summary>
	private void OnStateExited(State state, State nextState)
	{
		switch (state)
		{
		case State.HideCoinsToShowTokens:
			coinsContainer.gameObject.SetActive(value: false);
			break;
		case State.HideTokensToShowCoins:
			tokensContainer.gameObject.SetActive(value: false);
			break;
		}
	}

	private void OnStateUpdated(State state, float stateRealTime, float stateGameTime)
	{
		switch (state)
		{
		case State.Hidden:
			// Cycling screens take precedence; outside them, a token change is shown before a coin
			// change.
			if (ShouldCycle)
			{
				m_stateMachine.SetState(State.ShowingCoins, forceStateChange: false);
			}
			else if (!BlockAutoShow)
			{
				if (m_hasTokenCountChanged)
				{
					m_stateMachine.SetState(State.ShowingTokens, forceStateChange: false);
				}
				else if (m_hasCoinCountChanged || m_hasAddedCoins)
				{
					m_stateMachine.SetState(State.ShowingCoins, forceStateChange: false);
				}
			}
			break;
		case State.ShowingCoins:
			// Each new change restarts the hide timer.
			if (m_hasCoinCountChanged || m_hasAddedCoins)
			{
				m_hasCoinCountChanged = false;
				m_hasAddedCoins = false;
				m_autoHideTime = stateRealTime + autoHideDelay;
			}
			else if (stateRealTime >= m_autoHideTime)
			{
				// On timeout, coins give way to tokens when cycling or when tokens changed
				// meanwhile; otherwise the counter hides.
				if (ShouldCycle || m_hasTokenCountChanged)
				{
					m_stateMachine.SetState(State.HideCoinsToShowTokens, forceStateChange: false);
				}
				else
				{
					m_stateMachine.SetState(State.Hidden, forceStateChange: false);
				}
			}
			break;
		case State.HideCoinsToShowTokens:
			if (stateRealTime >= cycleTransitionDuration)
			{
				m_stateMachine.SetState(State.ShowingTokens, forceStateChange: false);
			}
			break;
		case State.ShowingTokens:
			// Added coins interrupt the token display at once to switch back to coins.
			if (m_hasAddedCoins)
			{
				m_stateMachine.SetState(State.HideTokensToShowCoins, forceStateChange: false);
			}
			else if (m_hasTokenCountChanged)
			{
				m_hasTokenCountChanged = false;
				m_autoHideTime = stateRealTime + autoHideDelay;
			}
			else if (stateRealTime >= m_autoHideTime)
			{
				if (ShouldCycle || m_hasCoinCountChanged)
				{
					m_stateMachine.SetState(State.HideTokensToShowCoins, forceStateChange: false);
				}
				else
				{
					m_stateMachine.SetState(State.Hidden, forceStateChange: false);
				}
			}
			break;
		case State.HideTokensToShowCoins:
			if (stateRealTime >= cycleTransitionDuration)
			{
				m_stateMachine.SetState(State.ShowingCoins, forceStateChange: false);
			}
			break;
		}
	}

	protected override void OnShowing()
	{
		base.OnShowing();
		// The baseline includes the mission's pending counts, and flags are cleared so that
		// showing the piece alone is not treated as a change.
		m_lastCoinCount = SaveGameManager.Coins + Mission.Instance.PendingCoinCount;
		coinCountText.text = m_lastCoinCount.ToString("N0");
		m_hasCoinCountChanged = false;
		m_lastTokenCount = SaveGameManager.Tokens + Mission.Instance.PendingTokenCount;
		tokenCountText.text = m_lastTokenCount.ToString("N0");
		m_hasTokenCountChanged = false;
		// Seeded for a showing state entered without a pending change that would restart the
		// timer.
		m_autoHideTime = autoHideDelay;
		addedCoinsContainer.gameObject.SetActive(value: false);
		m_hasAddedCoins = false;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		// This check runs before the update, so a block takes effect in the same frame.
		if (!ShouldCycle && BlockAutoShow && m_stateMachine.State != State.Hidden)
		{
			m_stateMachine.SetState(State.Hidden, forceStateChange: false);
		}
		m_stateMachine.UpdateState();
	}

	protected override void Awake()
	{
		base.Awake();
		// Set before the handlers are subscribed, so OnStateEntered does not run for this initial
		// Hidden.
		m_stateMachine.SetState(State.Hidden, forceStateChange: false);
		m_stateMachine.StateEntered += OnStateEntered;
		m_stateMachine.StateExited += OnStateExited;
		m_stateMachine.StateUpdated += OnStateUpdated;
	}
}
