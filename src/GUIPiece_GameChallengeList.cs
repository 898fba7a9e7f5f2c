/*
 * Shows in-game challenge feedback through a state machine with two displays: a list of all
 * current challenges and a popup for one challenge's progress. SetChallenges syncs the list
 * elements and a parallel ChallengeInfo list with the given challenges. OnUpdate then polls each
 * challenge's CompletionRatio, flags the ones that changed, and advances the machine. From Hidden,
 * the machine shows the list once, unless autoShow was false, and then pops up flagged challenges
 * one at a time. An empty challenge set instead parks it in Task_Finsh with a "TASK_NONE" message.
 * While the list or a popup is up, the coin counter's auto-show is blocked.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIPiece_GameChallengeList : GUIPiece
{
	/// <summary>
	/// lastCompletionRatio detects changes between frames; shouldShow is raised on a qualifying
	/// change and cleared once the popup for it has started its timer.
	/// </summary>
	private class ChallengeInfo
	{
		public Challenge challenge;

		public float lastCompletionRatio;

		public bool shouldShow;
	}

	private enum State
	{
		Hidden,
		ShowingList,
		HidingList,
		ShowingProgress,
		HidingProgress,
		Task_Finsh,
		Task_Hide
	}

	[Header("Challenge list")]
	public GUIElementList list;

	public UIWidget listWindow;

	public GUITransition listTransition;

	public GUITransition pauseTransition;

	[Header("Challenge progress")]
	public GUIElement_GameChallenge progress;

	public GUITransition progressTransition;

	public int listWindowHeightPadding = 75;

	public float listShowDuration = 4f;

	public float progressShowDuration = 2f;

	private SimpleStateMachine<State> m_stateMachine = new SimpleStateMachine<State>();

	private List<ChallengeInfo> m_challengeInfoList = new List<ChallengeInfo>();

	private ChallengeInfo m_showingChallengeInfo;

	private bool m_hasShownList;

	private float m_progressHideTime;

	public bool IsShowingList => m_stateMachine.State == State.ShowingList;

	/// <summary>
	/// Task_Finsh counts as showing progress because that state also uses the progress popup.
	/// </summary>
	public bool IsShowingProgress
	{
		get
		{
			if (m_stateMachine.State != State.ShowingProgress)
			{
				return m_stateMachine.State == State.Task_Finsh;
			}
			return true;
		}
	}

	public void SetChallenges(List<Challenge> challenges, bool autoShow)
	{
		// An empty set clears both lists and goes to Task_Finsh, which ShowForGame shows even with
		// no challenges.
		if (challenges.Count == 0)
		{
			list.ClearElements();
			m_challengeInfoList.Clear();
			m_stateMachine.SetState(State.Task_Finsh, forceStateChange: false);
			return;
		}
		int i = 0;
		// i advances only when nothing was removed, since removing shifts the next element into
		// slot i.
		while (i < list.ElementCount)
		{
			GUIElement_GameChallenge element = list.GetElementAt<GUIElement_GameChallenge>(i);
			if (!(element.Challenge != null) || !challenges.Contains(element.Challenge))
			{
				list.RemoveElementAt(i);
			}
			else
			{
				i++;
			}
		}
		int j = 0;
		while (j < m_challengeInfoList.Count)
		{
			ChallengeInfo challengeInfo = m_challengeInfoList[j];
			// The info list is pruned by the same rule as the elements, so both hold only
			// challenges still in the input.
			if (!(challengeInfo.challenge != null) || !challenges.Contains(challengeInfo.challenge))
			{
				m_challengeInfoList.RemoveAt(j);
			}
			else
			{
				j++;
			}
		}
		for (int k = 0; k < challenges.Count; k++)
		{
			Challenge challenge = challenges[k];
			// Whether a challenge is new is judged by the info list; each new challenge gets both
			// an element and an info.
			if (m_challengeInfoList.Find((ChallengeInfo ci) => ci.challenge == challenge) == null)
			{
				GUIElement_GameChallenge newElement = list.AddElement<GUIElement_GameChallenge>();
				newElement.Challenge = challenge;
				m_challengeInfoList.Add(new ChallengeInfo
				{
					challenge = challenge,
					lastCompletionRatio = challenge.CompletionRatio,
					shouldShow = false
				});
			}
		}
		list.UpdateElementPositions();
		// With padding 75, three elements and elementOffset.y of 40, the window is 75 + 3 * 40 =
		// 195 high; the offset is truncated to int first.
		listWindow.height = listWindowHeightPadding + list.ElementCount * (int)list.elementOffset.y;
		// With autoShow false, the list counts as already shown, so Hidden goes straight to
		// progress popups.
		m_hasShownList = !autoShow;
		m_showingChallengeInfo = null;
		m_stateMachine.SetState(State.Hidden, forceStateChange: false);
	}

	public void ShowForGame()
	{
		// In Task_Finsh the piece is shown regardless; otherwise it is shown only if there are
		// challenges, and an open list is sent to HidingList.
		if (m_stateMachine.State == State.Task_Finsh)
		{
			Show(string.Empty);
		}
		else if (!IsShowing)
		{
			if (m_challengeInfoList.Count > 0)
			{
				Show(string.Empty);
			}
		}
		else if (m_stateMachine.State == State.ShowingList)
		{
			m_stateMachine.SetState(State.HidingList, forceStateChange: false);
		}
		pauseTransition.Hide();
	}

	public void ShowForPause()
	{
		if (!IsShowing)
		{
			Show(string.Empty);
		}
		else if (list.ElementCount > 0)
		{
			// When already showing, a pause reopens the list as long as it has elements.
			m_stateMachine.SetState(State.ShowingList, forceStateChange: false);
		}
		pauseTransition.Show();
	}

	protected override void OnEnable()
	{
	}

	protected override void OnHiding()
	{
		// Resetting m_hasShownList lets the list auto-show again the next time the piece shows.
		m_hasShownList = false;
		m_stateMachine.SetState(State.Hidden, forceStateChange: true);
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		foreach (ChallengeInfo challengeInfo in m_challengeInfoList)
		{
			float completionRatio = challengeInfo.challenge.CompletionRatio;
			if (completionRatio != challengeInfo.lastCompletionRatio)
			{
				// A change is flagged when progress is not a repeat below the best (or
				// hideRepeatProgress is off), and it either completes the challenge or
				// Mission.OverallRunCount is above zero. For example, with hideRepeatProgress on,
				// a best of 0.8 and a ratio of 0.5, nothing is flagged.
				if ((!challengeInfo.challenge.hideRepeatProgress || !(completionRatio < challengeInfo.challenge.BestCompletionRatio)) && (completionRatio == 1f || Mission.OverallRunCount > 0))
				{
					challengeInfo.shouldShow = true;
				}
				// Updated even when not flagged, so the same ratio is not evaluated again next
				// frame.
				challengeInfo.lastCompletionRatio = completionRatio;
			}
		}
		m_stateMachine.UpdateState();
	}

	private void OnStateEntered(State newState)
	{
		switch (newState)
		{
		case State.Hidden:
			break;
		case State.ShowingList:
			listTransition.Show();
			GUIPiece.Get<GUIPiece_GameCoinCount>().BlockAutoShow = true;
			break;
		case State.ShowingProgress:
			progress.Challenge = m_showingChallengeInfo.challenge;
			progressTransition.Show();
			GUIPiece.Get<GUIPiece_GameCoinCount>().BlockAutoShow = true;
			break;
		case State.Task_Finsh:
			progress.ChallengeFinish("TASK_NONE");
			progressTransition.Show();
			GUIPiece.Get<GUIPiece_GameCoinCount>().BlockAutoShow = true;
			break;
		case State.Task_Hide:
			progressTransition.Hide();
			// Task_Hide hides the popup and releases the coin counter while pause or photo is
			// open.
			GUIPiece.Get<GUIPiece_GameCoinCount>().BlockAutoShow = false;
			break;
		}
	}

	/// <summary>
	/// Only the two showing states clean up on exit; HidingList and HidingProgress then wait for
	/// their transition to report hidden.
	/// </summary>
	private void OnStateExited(State state, State nextState)
	{
		switch (state)
		{
		case State.ShowingList:
			listTransition.Hide();
			GUIPiece.Get<GUIPiece_GameCoinCount>().BlockAutoShow = false;
			break;
		case State.ShowingProgress:
			progressTransition.Hide();
			GUIPiece.Get<GUIPiece_GameCoinCount>().BlockAutoShow = false;
			break;
		}
	}

	private void UpdateShowingProgress(float stateGameTime)
	{
		if (m_showingChallengeInfo.shouldShow)
		{
			// A fresh change to the shown challenge pushes the deadline to progressShowDuration
			// past now: at stateGameTime 1.5 with duration 2, it hides at 3.5.
			m_progressHideTime = stateGameTime + progressShowDuration;
			m_showingChallengeInfo.shouldShow = false;
		}
		bool shouldHide = stateGameTime >= m_progressHideTime;
		if (!shouldHide)
		{
			foreach (ChallengeInfo challengeInfo in m_challengeInfoList)
			{
				// Another flagged challenge with a higher ratio cuts the current popup short.
				if (challengeInfo != m_showingChallengeInfo && challengeInfo.shouldShow && challengeInfo.lastCompletionRatio > m_showingChallengeInfo.lastCompletionRatio)
				{
					shouldHide = true;
					break;
				}
			}
		}
		if (shouldHide)
		{
			// Moving the shown info to the end makes the Find in Hidden prefer other flagged
			// challenges next.
			m_challengeInfoList.Remove(m_showingChallengeInfo);
			m_challengeInfoList.Add(m_showingChallengeInfo);
			m_stateMachine.SetState(State.HidingProgress, forceStateChange: false);
		}
	}

	private void OnStateUpdated(State state, float stateRealTime, float stateGameTime)
	{
		// The photo screen forces Hidden, but the switch below still acts on the state passed in
		// for this update.
		if (GUIScreen.Get<GUIScreen_GamePhoto>().IsOpen)
		{
			m_stateMachine.SetState(State.Hidden, forceStateChange: false);
		}
		switch (state)
		{
		case State.Hidden:
			if (!m_hasShownList && list.ElementCount > 0)
			{
				m_hasShownList = true;
				m_stateMachine.SetState(State.ShowingList, forceStateChange: true);
				break;
			}
			// Find returns the first flagged info in list order; null keeps the machine in Hidden.
			m_showingChallengeInfo = m_challengeInfoList.Find((ChallengeInfo c) => c.shouldShow);
			if (m_showingChallengeInfo != null)
			{
				m_stateMachine.SetState(State.ShowingProgress, forceStateChange: false);
			}
			break;
		case State.ShowingList:
			if (stateGameTime >= listShowDuration)
			{
				m_stateMachine.SetState(State.HidingList, forceStateChange: false);
			}
			break;
		case State.HidingList:
			if (listTransition.IsHidden)
			{
				m_stateMachine.SetState(State.Hidden, forceStateChange: false);
			}
			break;
		case State.ShowingProgress:
			UpdateShowingProgress(stateGameTime);
			break;
		case State.HidingProgress:
			if (progressTransition.IsHidden)
			{
				m_stateMachine.SetState(State.Hidden, forceStateChange: false);
			}
			break;
		case State.Task_Finsh:
			if (GUIScreen.Get<GUIScreen_GamePause>().IsOpen || GUIScreen.Get<GUIScreen_GamePhoto>().IsOpen)
			{
				m_stateMachine.SetState(State.Task_Hide, forceStateChange: false);
			}
			break;
		case State.Task_Hide:
			// Task_Hide returns to Task_Finsh as soon as the pause screen closes.
			if (!GUIScreen.Get<GUIScreen_GamePause>().IsOpen)
			{
				m_stateMachine.SetState(State.Task_Finsh, forceStateChange: false);
			}
			break;
		}
	}

	public void SetHide()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		// The machine reaches this piece only through these three handlers, all of them subscribed
		// here.
		m_stateMachine.StateEntered += OnStateEntered;
		m_stateMachine.StateExited += OnStateExited;
		m_stateMachine.StateUpdated += OnStateUpdated;
	}
}
