/*
 * Presents rewards one at a time as an animated gift reveal. Each reveal shows a gift box the
 * player taps, then the reward model with a details panel, then waits for a continue tap.
 * ShowGift, ShowGiftsForPendingRewards and ShowCollection all feed a first-in, first-out list.
 * While a reveal runs, m_isShowingGift stays true, new gifts wait in m_queuedGifts, and each
 * finished reveal starts the next queued one. Button clicks only set flags that the AnimateReward
 * coroutine polls each frame. When the queue empties, temporary collection rewards are destroyed,
 * FinishedShowingGifts fires, and OnUpdate hides the piece once every spawned open effect is gone.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GUIPiece_Gift : GUIPiece
{
        [Header("Common")]
	public GUITransition rootTransition;

		[Header("Gift box")]
	public GUITransition rewardGiftTransition;
	public GameObject giftOpenEffect;
	public UIWidget giftEffectWidget;
	public GUIButton giftButton;
	public GUITransition reasonTransition;
	public UILabel reasonLabel;
	public Sound[] giftShowSounds;

		[Header("Reward model")]
	public GUITransition rewardModelTransition;
	public Transform rewardShowNode;
	public Transform rewardHideNode;
	public Transform rewardModelNode;
	public Transform rewardShadowScaleNode;
	public GUITransition continueButtonTransition;
	public GUIButton continueButton;	
	public ModelMesh.ModelEvent rewardModelUnlockedEvent;

		[Header("Reward details")]
	public GUITransition rewardDetailsTransition;
	public GameObject rewardCoinsObject;
	public UILabel rewardCoinCountLabel;
	public GameObject rewardTokensObject;
	public UILabel rewardTokenCountLabel;
	public GameObject rewardBoosterObject;
	public UILabel rewardBoosterNameLabel;
	public UISprite rewardBoosterSprite;
	public UILabel rewardBoosterCountLabel;
	public GameObject rewardMountObject;
	public UILabel rewardMountTitleLabel;
	public GameObject rewardMaxComboObject;
	public UILabel rewardMaxComboLabel;
	public GameObject rewardKeyObject;
	public UILabel rewardKeyTitleLabel;
	public GameObject rewardItemObject;
	public UILabel rewardItemNameLabel;
	public GameObject rewardItemSelectObject;
	public GUIButton rewardItemSelectButton;
	public GameObject rewardItemSelectedObject;
	public UILabel unlockedLabel;


	/// <summary>
	/// Raised after the last queued reveal ends, or straight away from ShowCollection when the
	/// collection yields nothing to show.
	/// </summary>
	public Action FinishedShowingGifts;


	/// <summary>
	/// One pending reveal. Only ShowCollection sets isAlreadyUnlocked, which skips the gift-box tap
	/// and the GiveToPlayer call.
	/// </summary>
	private class QueuedGift
	{
		public Reward reward;
		public string transactionId;
		public string reason;
		public bool isAlreadyUnlocked;
	}


	/// <summary>
	/// True from the start of AnimateReward until the final queued gift finishes. It decides
	/// whether ShowGift queues and whether OnUpdate may auto-hide.
	/// </summary>
	private bool m_isShowingGift;
	/// <summary>
	/// Reward currently on screen, read by OnButtonClick when the select button equips its item.
	/// </summary>
	private Reward m_reward;
	private List<QueuedGift> m_queuedGifts = new List<QueuedGift>();
	private GUIModel m_rewardModel;
	private bool m_giftButtonClicked;
	private bool m_continueButtonClicked;
	/// <summary>
	/// Open effects spawned by reveals. OnUpdate waits for all of them to be destroyed before
	/// hiding, and they are cleared on hide.
	/// </summary>
	private List<GameObject> m_activeEffects = new List<GameObject>();
	/// <summary>
	/// Reward_Item components that ShowCollection adds to this GameObject. They are destroyed once
	/// the final reveal ends.
	/// </summary>
	private List<Reward> m_collectionRewards = new List<Reward>();

	public void ShowGift(Reward reward, string rewardTransactionId, string reason)
	{
		// Show is called even when a reveal is running, so the piece stays visible while this gift
		// waits.
		Show(string.Empty);
		if (m_isShowingGift)
		{
			QueuedGift queuedGift = new QueuedGift();
			queuedGift.reward = reward;
			queuedGift.transactionId = rewardTransactionId;
			queuedGift.reason = reason;
			m_queuedGifts.Add(queuedGift);
		}
		else
		{
			// StartCoroutine runs AnimateReward up to its first yield at once, so m_isShowingGift
			// is already true when this returns and an immediate second call queues.
			StartCoroutine(AnimateReward(reward, rewardTransactionId, reason, false));
		}
		return;
	}

	public void ShowGiftsForPendingRewards(List<PendingReward> pendingRewards)
	{
		Show(string.Empty);
		foreach (PendingReward pendingReward in pendingRewards)
		{
			QueuedGift queuedGift = new QueuedGift();
			queuedGift.reward = pendingReward.reward;
			queuedGift.transactionId = pendingReward.transactionId;
			queuedGift.reason = pendingReward.reason;
			m_queuedGifts.Add(queuedGift);
		}
		// Every pending reward is queued first. Only one is dequeued here, and the rest are picked
		// up as each reveal ends.
		if (!m_isShowingGift)
		{
			ShowQueuedGift();
		}
		return;
	}

	public void ShowCollection(Item_Collection collection)
	{
		// Ignored entirely while a reveal runs, unlike ShowGift, which queues.
		if (m_isShowingGift)
		{
			return;
		}

		Show(string.Empty);
		
		// Show all items as gifts
		foreach (Item collectionItem in collection.Reward.items)
		{
			// Mission entries are skipped. Each other item gets a fresh Reward_Item component so
			// it takes the normal reveal path, marked already unlocked so no tap is needed and
			// GiveToPlayer is not called.
			if(collectionItem is Mission)
				continue;
			Reward_Item itemReward=gameObject.AddComponent<Reward_Item>();
			itemReward.Item=collectionItem;
			
			m_collectionRewards.Add(itemReward);
			QueuedGift queuedGift = new QueuedGift();
			queuedGift.reward = itemReward;
			queuedGift.isAlreadyUnlocked = true;
			m_queuedGifts.Add(queuedGift);
		}
		// Example: with an empty queue, a collection of three items where one is a Mission queues
		// two reveals, while a collection of only Missions fires FinishedShowingGifts without
		// showing anything.
		if (m_queuedGifts.Count > 0)
		{
			ShowQueuedGift();
		}
		else if (FinishedShowingGifts != null)
		{
			FinishedShowingGifts();
		}
		return;
	}

	private void ShowQueuedGift()
	{
		// Takes the oldest entry. Callers must ensure the queue is non-empty, since index 0 of an
		// empty list throws.
		QueuedGift queuedGift = m_queuedGifts[0];
		m_queuedGifts.RemoveAt(0);
		StartCoroutine(AnimateReward(queuedGift.reward, queuedGift.transactionId, queuedGift.reason, queuedGift.isAlreadyUnlocked));
		return;
	}

	/// <summary>
	/// Drives one whole reveal across frames: setup, optional bundle load, gift tap or fixed wait,
	/// granting and saving, details, continue tap, tear-down, then hand-off to the next queued
	/// gift.
	/// </summary>
	private IEnumerator AnimateReward(Reward reward, string transactionId, string reason, bool isAlreadyUnlocked)
	{
		m_isShowingGift = true;
		m_reward = reward;

		rootTransition.SnapShow();

		if (!string.IsNullOrEmpty(reason))
		{
			reasonLabel.text = reason;
			reasonTransition.Show();
		}
		else
		{
			reasonTransition.Hide();
		}

		// Create reward model
		m_rewardModel = TransformUtils.Instantiate<GUIModel>(reward.Model, rewardModelNode, true, false);
		TransformUtils.SetLayerRecursively(m_rewardModel.transform, gameObject.layer);
		m_rewardModel.transform.localScale = Vector3.one;
		m_rewardModel.SetEffectsEnabled(false);
		m_rewardModel.SetLookAtEnabled(false);
		m_rewardModel.SendEvents(rewardModelUnlockedEvent);
		Vector3 scale = m_rewardModel.localBounds.extents;
		// The shadow copies the model's local bound extents. For example, extents (0.5, 1, 0.5)
		// give the shadow node that same scale.
		rewardShadowScaleNode.transform.localScale = scale;
		
		// Load the bundle if needed
		if (reward.Bundles != null)
		{
			// A reference is held with this piece as owner until tear-down removes it. The loop
			// polls once per frame until the bundles report loaded.
			BundleManager.Instance.AddReference(reward.Bundles, this);
			while (!BundleManager.Instance.IsLoaded(reward.Bundles))
			{
				yield return null;
			}
		}
		// Force bundle load
		BundleManager.Instance.ForceLink(reward.Bundles);

		// Animate the gift

		// Animate the gift root pieces
		float showTransitionDuration = rootTransition.Show();

		// Fresh gifts show the box, play a random show sound and wait for the gift button.
		// Already-unlocked ones just wait out the root show duration.
		if (!isAlreadyUnlocked)
		{
			showTransitionDuration = Mathf.Max(showTransitionDuration, rewardGiftTransition.Show());

			// Play show sound
			SoundManager.Instance.PlayRandomSound(giftShowSounds, SoundGroup.UI);

			// Wait for tap
			m_giftButtonClicked = false;
			while (!m_giftButtonClicked)
			{
				yield return null;
			}
		}
		else
		{
			yield return new WaitForSeconds(showTransitionDuration);
		}

		// Show stat info
		GUIPiece_GameCoinCount coinCount=GUIPiece.Get<GUIPiece_GameCoinCount>();
		coinCount.Show(string.Empty);

		// Enable camera lookat
		MainCamera.Instance.EnableModelLookAt = true;

		// Mark the reward as received
		if (!string.IsNullOrEmpty(transactionId))
		{
			// The pending entry is dropped before GiveToPlayer runs, and both steps are followed
			// by the save below.
			SaveGameManager.RemovePendingReward(transactionId);
		}

		// Give reward to player
		bool unlockRewardItem=false;
		GUIUtils.SetTerm(unlockedLabel, "REWARD_UNLOCKED");

		if(!isAlreadyUnlocked)
		{
			// If the reward is an item that is already unlocked, show it as owned
			if(reward is Reward_Item)
			{
				// Ownership is checked before GiveToPlayer, so it reflects the state before this
				// reward is applied. An item the player already had switches the label to
				// REWARD_OWN further down.
				Item item=ItemManager.Instance.GetItem(reward.name);
				if (item != null && item.Unlocked)
				{
					unlockRewardItem=true;
				}
			}

			reward.GiveToPlayer(transactionId);
		}

		SaveGameManager.Save();

		// Destroy the gift effect
		rewardGiftTransition.SnapHide();

		// Create the reward display effect
		GameObject effect = GUIUtils.Instantiate(giftOpenEffect, giftEffectWidget, true, false);
		m_activeEffects.Add(effect);

		// Animate the rest of the pieces in
		reasonTransition.Hide();
		rewardModelTransition.Show();
		rewardDetailsTransition.Show();

		// Enable any reward specific objects
		rewardCoinsObject.SetActive(false);
		rewardTokensObject.SetActive(false);
		rewardBoosterObject.SetActive(false);
		rewardMountObject.SetActive(false);
		rewardMaxComboObject.SetActive(false);
		rewardKeyObject.SetActive(false);
		rewardItemObject.SetActive(false);

		// Start the model
		m_rewardModel.SetEffectsEnabled(true);
		m_rewardModel.SetLookAtEnabled(true);
		m_rewardModel.SetInteger("idle", 2);


		// NoviceReward is tested first and chooses its group from its wrapped item, while the
		// later branches test the reward's own type. N0 prints a count with group separators and
		// no decimals, e.g. 12500 as 12,500 where commas group digits. A booster count of 3 shows
		// as +3.
		if(reward is NoviceAwardData.NoviceReward)
		{
			NoviceAwardData.NoviceReward nReward=(NoviceAwardData.NoviceReward)reward;
			
			if(nReward.item is Item_CoinPack)
			{
				rewardCoinsObject.SetActive(true);
				rewardCoinCountLabel.text = nReward.num.ToString("N0");
			}
			else if(nReward.item is Item_TokenPack)
			{
				rewardTokensObject.SetActive(true);
				rewardTokenCountLabel.text = nReward.num.ToString("N0");
			}
			else if(nReward.item is Item_Booster)
			{
				rewardBoosterObject.SetActive(true);
				GUIUtils.SetTerm(rewardBoosterNameLabel, nReward.item.DisplayName);
				rewardBoosterSprite.spriteName = nReward.item.iconName;
				rewardBoosterCountLabel.text = string.Format("+{0}", nReward.num);
			}
			else if(nReward.item != null)
			{
				rewardItemObject.SetActive(true);
				GUIUtils.SetTerm(rewardItemNameLabel, nReward.item.DisplayName);
				rewardItemSelectObject.SetActive(true);
				rewardItemSelectedObject.SetActive(false);
			}
		}
		else if (reward is Reward_Coins)
		{
			Reward_Coins rewardCoins = (Reward_Coins)reward;
			rewardCoinsObject.SetActive(true);
			rewardCoinCountLabel.text = rewardCoins.coins.ToString("N0");
			// The coin and token branches also refresh the on-screen counter from the saved total
			// after the grant above.
			GUIPiece.Get<GUIPiece_GameCoinCount>().SetCoinCount(SaveGameManager.Coins);
		}
		else if (reward is Reward_Tokens)
		{
			Reward_Tokens rewardTokens = (Reward_Tokens)reward;
			rewardTokensObject.SetActive(true);
			rewardTokenCountLabel.text = rewardTokens.tokens.ToString("N0");
			GUIPiece.Get<GUIPiece_GameCoinCount>().SetTokenCount(SaveGameManager.Tokens);
		}
		else if (reward is Reward_Booster)
		{
			Reward_Booster rewardBooster = reward as Reward_Booster;
			rewardBoosterObject.SetActive(true);
			GUIUtils.SetTerm(rewardBoosterNameLabel, rewardBooster.boosterItem.DisplayName);
			rewardBoosterSprite.spriteName = rewardBooster.boosterItem.iconName;
			rewardBoosterCountLabel.text = string.Format("+{0}", rewardBooster.boosterCount);
		}
		else if (reward is MissionStartingMount)
		{
			MissionStartingMount rewardMount = (MissionStartingMount)reward;
			rewardMountObject.SetActive(true);
			GUIUtils.SetTerm(rewardMountTitleLabel, rewardMount.selectTitle);
		}
		else if (reward is Reward_MaxCombo)
		{
			rewardMaxComboObject.SetActive(true);
		}
		else if (reward is Reward_Key)
		{
			Reward_Key rewardKey = reward as Reward_Key;
			rewardKeyObject.SetActive(true);
			rewardKeyTitleLabel.text = (rewardKey.title);
		}
		else if (reward is Reward_Item)
		{
			Reward_Item rewardItem = reward as Reward_Item;
			rewardItemObject.SetActive(true);
			GUIUtils.SetTerm(rewardItemNameLabel, rewardItem.Item.DisplayName);

			rewardItemSelectObject.SetActive(true);
			rewardItemSelectedObject.SetActive(false);

			if(unlockRewardItem)
			{
				GUIUtils.SetTerm(unlockedLabel, "REWARD_OWN");
			}
		}

		// A half-second pause comes before the voice line and the continue button.
		yield return new WaitForSeconds(0.5f);

		// Play VO
		m_rewardModel.SendVOEvent2D(VOEvent.Select, true);

		// Show continue button
		continueButtonTransition.Show();

		// Wait for tap
		m_continueButtonClicked = false;
		// The flag is reset just before this wait, so a tap made during the earlier stage cannot
		// skip it.
		while (!m_continueButtonClicked)
		{
			yield return null;
		}

		// Hide the stats info
		coinCount.Hide();

		// Animate the pieces out
		continueButtonTransition.Hide();
		rewardDetailsTransition.SnapHide();
		// Waits for the root hide transition's reported duration before destroying the model
		// below.
		float hideTransitionDuration = rootTransition.Hide();
		yield return new WaitForSeconds(hideTransitionDuration);

		// Finish by clearing up
		rewardModelTransition.SnapHide();
		Destroy(m_rewardModel.gameObject);

		if (reward.Bundles != null)
		{
			BundleManager.Instance.RemoveReference(reward.Bundles, this);
		}

		MainCamera.Instance.EnableModelLookAt = false;

		// See if we have more things to show
		if (m_queuedGifts.Count > 0)
		{
			ShowQueuedGift();
		}
		else
		{
			m_isShowingGift = false;
			
			// Delete any gifts we created
			for(int i=0; i<m_collectionRewards.Count; i++)
			{
				Destroy(m_collectionRewards[i]);
			}
			m_collectionRewards.Clear();
			
			if(FinishedShowingGifts!=null)
				FinishedShowingGifts();
		}
		
		yield break;
	}
	
	/// <summary>
	/// Clicks only set flags polled by AnimateReward. The select button instead equips the current
	/// reward's item and swaps the select and selected markers.
	/// </summary>
	private void OnButtonClick(GUIButton button)
	{
		if (button == continueButton)
		{
			m_continueButtonClicked = true;
		}
		else if (button == giftButton)
		{
			m_giftButtonClicked = true;
		}
		else if(button == rewardItemSelectButton)
		{
			if(m_reward is Reward_Item)
			{
				ItemManager.Instance.EquipItem(((Reward_Item)m_reward).Item);
			}
			else if(m_reward is NoviceAwardData.NoviceReward)
			{
				ItemManager.Instance.EquipItem(((NoviceAwardData.NoviceReward)m_reward).item);
			}
			
			rewardItemSelectObject.SetActive(false);
			rewardItemSelectedObject.SetActive(true);
		}
	}

	/// <summary>
	/// Dropping effect references on hide means the next batch's auto-hide check starts from an
	/// empty list.
	/// </summary>
	protected override void OnHiding()
	{
		base.OnHiding();
		m_activeEffects.Clear();
	}

	protected override void OnUpdate()
	{
		if (!m_isShowingGift)
		{
			// Check for completed or destoryed gift effects
			if (m_activeEffects.TrueForAll(e => (e == null)))
			{
				Hide();
			}
		}
	}

	/// <summary>
	/// All three buttons share one click handler, which tells them apart by reference.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		giftButton.Clicked += OnButtonClick;
		continueButton.Clicked += OnButtonClick;
		rewardItemSelectButton.Clicked+=OnButtonClick;
	}
}
