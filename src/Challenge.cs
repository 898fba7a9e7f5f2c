/*
 * Provides the shared base for challenge objectives: settings edited in the Inspector, saved state
 * keyed by the GameObject name, unlock and requirement checks, and a delayed tip. Subclasses
 * supply progress through OnLoad, OnSave, OnComplete and the ratio properties, and subscribe to
 * game events in OnEnable. Complete runs the subclass hook, saves, shows the completion messages
 * and deactivates the object so OnDisable runs. It then notifies OnChallengeComplete listeners and
 * sends analytics events. Tip messages are armed again on each enable and shown at most once per
 * enable.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Challenge : MonoBehaviour, IObjective
{
	[System.Serializable]
	public class BaseRequirements
	{
		public int rank;
		public Item[] items;
		public Mission[] missions;
		public int missionStars;
	}
	
	[System.Serializable]
	public class MultiplayerRequirements
	{
		public float startTime;
		public float activeDuration;
		public bool failOnComplete;
	}
	
	[System.Serializable]
	public class TipMessages
	{
		public string[] playerCategories;
		public bool isBurning;
		public int ghostCount;
		public PhysicsMaterial2D lastContactMaterial;
		public float displayAfterTime;
		public List<CommentMessage> messages = new List<CommentMessage>();
	}

	public ChallengeManager Manager { get; set; }
	public string description;
	public string iconName;
	public BaseRequirements baseRequirements;
	public MultiplayerRequirements multiplayerRequirements;
	public bool hideRepeatProgress;
	public TipMessages tipMessages;
	public List<CommentMessage> completionMessages = new List<CommentMessage>();
	public bool mirrorMode;

	public System.Action<Challenge> OnChallengeComplete;
	public System.Action<Challenge> OnChallengeIncrement;
	
	public string IconName
	{
		get { return iconName; }
	}

	public virtual string Description
	{
		get { return GUIUtils.GetTermTranslation(description); }
	}
	
	public int Score
	{
		get { return 0; }
	}
	
	public LeaderboardUnits ScoreUnits
	{
		get { return LeaderboardUnits.Point; }
	}
	
	public int rewardStars = 1;
	
	public int RewardStars
	{
		get { return rewardStars; }
	}
	
	public Reward Reward
	{
		get { return null; }
	}
	
	public bool IsNew
	{
		get
		{
			// Challenges with no reward stars are never reported as new, and the setter ignores
			// writes for them.
			if (rewardStars <= 0) return false;
			return SaveGameManager.GetChallengeIsNew(name);
		}
		
		set
		{
			if (rewardStars <= 0) return;
			SaveGameManager.SetChallengeIsNew(name, value);
		}
	}
	
	bool m_isAwaitingTip;
	float m_tipDisplayTime;
	private bool m_IsEnable = false;
	[HideInInspector]
	public bool IsEnable
	{
		get { return m_IsEnable; }
		set { m_IsEnable = value; }
	}

	public bool IsFinalised
	{
		get
		{
			// A challenge with no reward stars always counts as finalised, and its saved flag is
			// neither read nor written.
			if (rewardStars <= 0) return true;
			return SaveGameManager.GetChallengeIsFinalised(name);
		}

		set
		{
			if (rewardStars <= 0) return;
			SaveGameManager.SetChallengeIsFinalised(name, value);
		}
	}

	public string UniqueId
	{
		get { return name; }
	}

	public List<Modifier> modifiers = new List<Modifier>();

	public virtual bool HasBasicRequirements
	{
		get
		{
			if (Singleton<RankManager>.Instance.CurrentRank < baseRequirements.rank)
			{
				return false;
			}

			if (baseRequirements.items.Length > 0)
			{
				// Every listed item must be equipped; a single unequipped item fails the check.
				foreach (var item in baseRequirements.items)
				{
					if (!ItemManager.Instance.IsItemEquipped(item))
					{
						return false;
					}
				}
			}

			// With missions listed, the current mission must be one of them. When missionStars is
			// positive, that mission must also have strictly more stars: for example, missionStars
			// 2 needs 3 stars. If no listed mission qualifies, the result is false.
			if (baseRequirements.missions.Length > 0)
			{
				foreach (var mission in baseRequirements.missions)
				{
					if (Mission.Instance.MissionId == mission.MissionId)
					{
						if (baseRequirements.missionStars <= 0 || mission.CurrentStars > baseRequirements.missionStars)
						{
							return true;
						}
					}
				}

				return false;
			}

			return true;
		}
	}

	public CSVData.ChallengeData challengeData
	{
		get
        {
			// The data is looked up on first read and cached, and a null result is retried on the
			// next read. chalType stays null until SetChalType runs, so a non-null lookup made
			// before then is kept.
			if (mchallengeData == null)
			{
				mchallengeData = CSVDataMananger.Instance.GetChallengeData(this.name, chalType);
			}

			return mchallengeData;
		}
	}

	CSVData.ChallengeData mchallengeData;

	string chalType;
	/// <summary>
	/// Converts the raw type string and fetches the challenge data only if none is cached yet, so
	/// an entry cached earlier is not replaced.
	/// </summary>
	public void SetChalType(string chal)
    {
		chalType = CSVDataMananger.GetChalType(chal);
		if (mchallengeData == null)
		{
			mchallengeData = CSVDataMananger.Instance.GetChallengeData(this.name, chalType);
		}
	}


	public void DeleteSaveGameState()
	{
		SaveGameManager.DeleteProperty(name);
	}
	
	public void Load()
	{
		OnLoad();
	}
	
	public void Save()
	{
		// Saving marks the challenge as seen before the subclass writes its own state.
		IsNew = false;
		OnSave();
	}

	public virtual void Complete()
	{
		OnComplete();
		
		Save();
		
		completionMessages.ForEach(m =>
		{
			CommentManager.Instance.ShowMessage(m);
		});
		
		// Deactivating the object triggers OnDisable, so subclasses stop receiving game events
		// once the challenge is complete.
		if (gameObject.activeInHierarchy)
		{
			gameObject.SetActive(false);
		}

		if (OnChallengeComplete != null)
		{
			OnChallengeComplete(this);
		}

		if (!Yodo1SDKManager.instance.SkipTrack)
        {
			Yodo1SDKManager.EventWithJson("CHALLENGE", description);

			if (string.Equals(description, "CHAL_MIS_MAIN_PENGUINPEAKS_SMASHROCKS")
               || string.Equals(description, "CHAL_MIS_MAIN_PENGUINPEAKS_CATCHPENGUININAIR")
               || string.Equals(description, "CHAL_MIS_MAIN_PENGUINPEAKS_RUNSLIDEYETI"))
			{
				Yodo1SDKManager.EventWithJson(description, string.Empty);
			}


			// Drops the first 14 characters of the key: for example,
			// CHAL_MIS_MAIN_PENGUINPEAKS_SMASHROCKS becomes PENGUINPEAKS_SMASHROCKS.
			string talkingDataStr = description.Substring(14);
			Yodo1DataAnalytics.TalkingDataOnBegin(talkingDataStr);
			Yodo1DataAnalytics.TalkingDataCompleted(talkingDataStr);

			Dictionary<string, int> challengeEvent = new Dictionary<string, int>();
			challengeEvent.Add(description, 1);
			Yodo1DataAnalytics.TrackDplusEvent("CHALLENGE_COMPLETE", challengeEvent);

		}


	}

	protected abstract void OnComplete();
	protected abstract void OnLoad();
	protected abstract void OnSave();
	public abstract float CompletionRatio { get; }
	public abstract float BestCompletionRatio { get; }
	public abstract bool IsComplete { get; }

	protected virtual void Awake()
	{
		// Each modifier prefab is instantiated as a child of this challenge when it awakes.
		foreach (var source in modifiers)
		{
			TransformUtils.Instantiate(source, transform, true, false);
		}
	}

	protected virtual void OnEnable()
	{
		// A positive delay arms the tip, and the deadline is measured from the moment the
		// challenge is enabled.
		m_isAwaitingTip = tipMessages.displayAfterTime > 0.0f;
		
		if (m_isAwaitingTip)
		{
			m_tipDisplayTime = Time.time + tipMessages.displayAfterTime;
		}
	}

	protected virtual void OnDisable()
	{
	
	}

	protected virtual void Update()
	{
		// Each filter below returns without clearing the flag, so the conditions are retried every
		// frame until they all hold.
		if (m_isAwaitingTip && Time.time >= m_tipDisplayTime && Player.Instance)
		{
			if (tipMessages.playerCategories.Length > 0 && !ListUtils.Contains<string>(tipMessages.playerCategories, Player.Instance.category))
			{
				return;
			}
			
			if (tipMessages.isBurning && !Player.Instance.Actor.IsBurning)
			{
				return;
			}
			
			if (tipMessages.ghostCount > 0 && GhostBehaviour.Instances.Count < tipMessages.ghostCount)
			{
				return;
			}
			
			if (tipMessages.lastContactMaterial != null && tipMessages.lastContactMaterial != Player.Instance.Actor.LastGroundContactMaterial)
			{
				return;
			}
			
			// Tips appear only for challenges with no best progress yet. The flag is cleared
			// either way, so the check succeeds once.
			if (BestCompletionRatio <= 0.0f)
			{
				tipMessages.messages.ForEach(m => CommentManager.Instance.ShowMessage(m));
			}

			m_isAwaitingTip = false;
		}
	}
	
	protected static bool CheckPlayerCategory(Player player, string requiredPlayerCategory)
	{
		// A null or empty requirement matches any player; otherwise the category must match
		// exactly.
		if (string.IsNullOrEmpty(requiredPlayerCategory))
		{
			return true;
		}
		
		if (player.Category != requiredPlayerCategory)
		{
			return false;
		}
		
		return true;
	}
	
	protected static bool CheckPlayerCategories(Player player, string[] requiredPlayerCategories)
	{
		// An empty list accepts any player. Blank entries are skipped, so a list holding only
		// blanks accepts no player.
		if (requiredPlayerCategories.Length == 0)
		{
			return true;
		}
		
		foreach (var category in requiredPlayerCategories)
		{
			// skip blank categories
			if (string.IsNullOrEmpty(category))
			{
				continue;
			}
			
			if (player.category == category)
			{
				return true;
			}
		}

		return false;
	}

	protected static bool CheckPlayerSubCategory(Player player, string requiredPlayerSubCategory)
	{
		if (string.IsNullOrEmpty(requiredPlayerSubCategory))
		{
			return true;
		}

		if (player.SubCategory != requiredPlayerSubCategory)
		{
			return false;
		}

		return true;
	}

	protected static bool CheckPlayerCategory(PlayerSkierMountTrigger mountTrigger, string requiredMountCategory)
	{
		if (string.IsNullOrEmpty(requiredMountCategory))
		{
			return true;
		}

		if (mountTrigger.mountCategory != requiredMountCategory)
		{
			return false;
		}

		return true;
	}

	protected static bool CheckAttachmentCategory(Player player, string requiredAttachmentCategory)
	{
		if (string.IsNullOrEmpty(requiredAttachmentCategory))
		{
			return true;
		}

		return player.HasAttachment(requiredAttachmentCategory);
	}

	public virtual bool CheckUnlockChallenge()
    {
		// Counts the unlocked main missions, and the challenge unlocks once that count exceeds its
		// unlockLevel: for example, unlockLevel 2 needs 3 unlocked missions. Without challenge
		// data the challenge stays locked.
		List<Mission> mainMissions = Singleton<MissionManager>.Instance.mainMissions;
		int allunlockLevel = 0;
		for(int i =0;i<mainMissions.Count;i++)
        {
			if(mainMissions[i].Unlocked)
            {
				allunlockLevel++;
			}
		}

		if (challengeData != null)
		{
			return challengeData.unlockLevel < allunlockLevel;
		}

		return false;
	}

	public override string ToString()
	{
		return Description;
	}
}
