/*
 * Runs one of three reward flows, chosen when the screen opens: it plays out an item collection,
 * plays out queued ad rewards, or shows a prompt to pick a video or playable ad. Callers set the
 * state first (a collection, queued rewards or a zone id) and then push the screen. In the first
 * two cases GiftManager receives OnFinishedGifting as its callback, which raises a flag that
 * OnUpdate polls. When the flag is up, OnUpdate selects the queued mission if there is one and
 * otherwise pops the screen. OnClosing clears most of the state for each showing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Screen that either plays out a reward collection and then loads a mission it holds, plays out
/// queued pending rewards, or prompts for a video or playable ad.
/// </summary>
public class GUIScreen_HubGift : GUIScreen
{
	[Header("Ad Prompt")]
	public GUITransition adPromptTransition;
	public GUIButton watchVideoButton;
	public GUIButton playGameButton;
	public Transform buttonBaseNode;
	public UITexture window;

	public GUITransition backButtonTransition;

	public CommentMessageBag promptComments;

	[Header("Camera")]
	public CameraTargetSettings cameraTargetSettings;

	/// <summary>
	/// Vertical shift of the play button below the video button when both ads can be shown; with
	/// the base node at y=0, the play button lands at y=-335.
	/// </summary>
	public int buttonOffset = -335;
	/// <summary>
	/// Window height with one button; with both buttons it becomes 458 + 328 = 786.
	/// </summary>
	public int windowBaseHeight = 458;
	public int windowButtonHeightOffset = 328;

	public GoEaseType cameraEaseType = GoEaseType.CubicOut;
	public float cameraEaseDuration = 0.5f;

	private bool m_skipPrompt = false;
	private GUIButton m_selectedAdButton;

	/// <summary>
	/// Set by the GiftManager callback and read each frame in OnUpdate.
	/// </summary>
	private bool m_hasFinishedGifting;

	private string m_zoneId;

	private Reward m_freeReward;
	private string m_freeRewardTransactionId;

	private Item_Collection m_collection;
	/// <summary>
	/// Holds the last Mission item in the collection's reward, if any. When it is set, finishing
	/// the gift selects this mission instead of popping the screen.
	/// </summary>
	private Mission m_queuedMissionToLoad;

	/// <summary>
	/// Filled by ShowPendingAdRewards and cleared only in OnFinishedGifting.
	/// </summary>
	private List<PendingReward> m_pendingRewards = new List<PendingReward>();

	public void SkipPrompt()
	{
		m_skipPrompt = true;
	}

	public void SetZoneId(string zoneId)
	{
		m_zoneId = zoneId;
	}

	public void SetFreeReward(Reward reward, string transactionId)
	{
		m_freeReward = reward;
		m_freeRewardTransactionId = transactionId;
	}

	public void ShowCollection(Item_Collection collection)
	{
		m_collection = collection;
		GUIScreenManager.PushScreen(this);
	}

	public void ShowPendingAdRewards(bool replaceCurrentScreen = false)
	{
		// Returns early with nothing queued when the screen manager is blocked or no ad rewards
		// are pending.
		if(GUIScreenManager.IsBlocked)
		{
			return;
		}

		if(!AdManager.HasPendingRewards())
		{
			return;
		}

		List<Reward> rewards = AdManager.GetRewards();
		if(rewards.Count > 0)
		{
			foreach(Reward reward in rewards)
			{
				// Each ad reward gets its own new transaction id with the "ad_" prefix.
				m_pendingRewards.Add(new PendingReward()
				{
					reward = reward,
					transactionId = SaveGameManager.GenerateUniqueTransactionId("ad_"),
					reason = string.Empty
				});
			}

			// With replaceCurrentScreen set, the top screen is swapped for this one. Otherwise
			// this screen is opened through the hub transition screen with "shop".
			if(replaceCurrentScreen)
			{
				GUIScreenManager.PopAndPushScreen(this);
			}
			else
			{
				GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(this, "shop", false, false);
			}
		}
	}

	public bool HasPendingRewards()
	{
		return SaveGameManager.HasPendingRewards();
	}

	public void ShowPendingRewards()
	{
		if(GUIScreenManager.IsBlocked)
		{
			return;
		}

		if(!SaveGameManager.HasPendingRewards())
		{
			return;
		}

		// Transitions only if rewards were already queued into m_pendingRewards.
		if(m_pendingRewards.Count > 0)
		{
			GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(this, "shop", false, false);
		}
	}

	public override bool ShouldLookAtUICamera
	{
		get
		{
			return true;
		}
	}

	public override bool UpdateCameraTarget(float deltaTime, float elapsedTime, CameraTarget initialTarget, ref CameraTarget currentTarget)
	{
		// The camera is driven only while both the Rank and Hub screens are in the stack.
		// Otherwise it returns false.
		if(!GUIScreenManager.IsScreenInStack(GUIScreen.Get<GUIScreen_Rank>()))
		{
			return false;
		}

		if(!GUIScreenManager.IsScreenInStack(GUIScreen.Get<GUIScreen_Hub>()))
		{
			return false;
		}

		currentTarget.Copy(initialTarget);
		currentTarget.pos = Mission.Instance.StartPos;
		// The ease duration is clamped to at least 0.1 seconds.
		currentTarget.EaseToSettings(cameraTargetSettings, cameraEaseType, elapsedTime, Mathf.Max(0.1f, cameraEaseDuration));
		return true;
	}

	private void OnButtonClicked(GUIButton button)
	{
		m_selectedAdButton = button;
	}

	private void OnFinishedGifting(bool success)
	{
		// Ignores success, so a failed gift still ends the flow in OnUpdate.
		m_hasFinishedGifting = true;
		m_pendingRewards.Clear();
	}

	private IEnumerator DoShowPrompt()
	{
		// After SkipPrompt, no UI is shown and the coroutine goes straight to reading the current
		// m_selectedAdButton.
		if(!m_skipPrompt)
		{
			adPromptTransition.Show();
			backButtonTransition.Show();

			bool canWatchVideo = AdManager.CanShowAd(m_zoneId, AdType.Video);
			bool canPlayGame = AdManager.CanShowAd(m_zoneId, AdType.Playable);

			// A lone available button sits at the base node. With both, video sits at the base and
			// play sits buttonOffset below it.
			if(canWatchVideo)
			{
				watchVideoButton.transform.localPosition = buttonBaseNode.localPosition;

				if(canPlayGame)
				{
					playGameButton.transform.localPosition = buttonBaseNode.localPosition + (Vector3.up * buttonOffset);
				}
			}
			else if(canPlayGame)
			{
				playGameButton.transform.localPosition = buttonBaseNode.localPosition;
			}

			watchVideoButton.gameObject.SetActive(canWatchVideo);
			playGameButton.gameObject.SetActive(canPlayGame);
			window.height = (canWatchVideo && canPlayGame ? windowBaseHeight + windowButtonHeightOffset : windowBaseHeight);

			m_selectedAdButton = null;
			// Waits frame by frame until OnButtonClicked stores a button.
			while(m_selectedAdButton == null)
			{
				yield return null;
			}

			adPromptTransition.Hide();
			backButtonTransition.Hide();

			yield return new WaitForSeconds(0.5f);
		}
		AdType adType = (m_selectedAdButton == watchVideoButton ? AdType.Video : AdType.Playable);
	}

	public override bool OnBack()
	{
		// Back pops the screen only while the prompt's back button is showing.
		if(backButtonTransition.IsShowing)
		{
			return GUIScreenManager.PopScreen();
		}
		return false;
	}

	public override void OnOpening()
	{
		base.OnOpening();

		m_hasFinishedGifting = false;

		if(m_collection)
		{
			// If several missions are present, the last one found wins.
			foreach(Item item in m_collection.Reward.items)
			{
				if(item is Mission)
				{
					m_queuedMissionToLoad = item as Mission;
				}
			}
			GiftManager.Instance.ShowCollection(m_collection, OnFinishedGifting);
		}
		else if(m_pendingRewards.Count > 0)
		{
			GiftManager.Instance.ShowPendingRewards(m_pendingRewards, OnFinishedGifting);
		}
		else
		{
			StartCoroutine(DoShowPrompt());
		}
	}

	public override void OnOpened()
	{
		base.OnOpened();

		if(adPromptTransition.IsShowing)
		{
			promptComments.Speak(false);
		}
	}

	public override void OnClosing()
	{
		base.OnClosing();
		GUIPiece.Get<GUIPiece_HubCoinCount>().Hide();

		// Resets the per-showing setup. The queued reward list is cleared separately, when gifting
		// finishes.
		m_skipPrompt = false;
		m_zoneId = null;
		m_freeReward = null;
		m_collection = null;
		m_queuedMissionToLoad = null;
		// Stops a prompt coroutine that is still waiting for a click.
		StopAllCoroutines();
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		// Waits for any screen transition to finish before loading the mission or popping the
		// screen.
		if(m_hasFinishedGifting && !IsTransitioning)
		{
			if(m_queuedMissionToLoad)
			{
				Singleton<MissionManager>.Instance.SelectMainMission(m_queuedMissionToLoad, false);
			}
			else
			{
				GUIScreenManager.PopScreen();
			}
		}
	}

	protected override void Awake()
	{
		base.Awake();
	}
}
