using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the main missions (the templates the map offers), remembers which one is current, and
/// instantiates the current one as Mission.Instance. When the scene holds no missions it creates the
/// main missions the game names, in their plainest form: each in its own location, with its medals;
/// on Load they get their challenges from the challenge table (ItemManager prices them).
/// </summary>
public class MissionManager : Singleton<MissionManager>
{
	const string CurrentMainMissionKey = "current_main_mission";

	static readonly string[] MainMissionNames = new string[]
	{
		"Mission_Main_PenguinPeaks",
		"Mission_Main_JurassicLark",
		"Mission_Main_TwisterCanyon",
		"Mission_Main_MonsterMountain",
		"Mission_Main_NorthPole",
		"Mission_Main_Moon"
	};

	/// <summary>
	/// The location each main mission runs in, in the order of MainMissionNames.
	/// </summary>
	static readonly string[] MainMissionLocations = new string[]
	{
		"location_penguin_peaks",
		"location_jurassic_lark",
		"location_twister_valley",
		"location_monster_mountain",
		"location_north_pole",
		"location_moon"
	};

	/// <summary>
	/// The medals of each main mission and the scores that reach them.
	/// </summary>
	static readonly string[] MedalNames = new string[] { "Medal_Bronze", "Medal_Silver", "Medal_Gold" };
	static readonly int[] MedalScores = new int[] { 250, 750, 1500 };

	public List<Mission> mainMissions = new List<Mission>();

	Mission m_currentMainMission;

	public Mission CurrentMainMission
	{
		get
		{
			if (!m_currentMainMission)
			{
				m_currentMainMission = GetMissionByMissionName(PlayerPrefs.GetString(CurrentMainMissionKey));

				if (!m_currentMainMission && mainMissions.Count > 0)
					m_currentMainMission = mainMissions[0];
			}

			return m_currentMainMission;
		}
	}

	/// <summary>
	/// A locked main mission to promote: a discounted one first, otherwise a new one.
	/// </summary>
	public Mission NextDiscountedOrNewMission
	{
		get
		{
			Mission newMission = null;

			foreach (Mission mission in mainMissions)
			{
				if (mission.Unlocked)
					continue;

				if (mission.IsDiscounted)
					return mission;

				if (!newMission && mission.IsNew)
					newMission = mission;
			}

			return newMission;
		}
	}

	public Mission GetMissionByMissionName(string missionName)
	{
		if (string.IsNullOrEmpty(missionName))
			return null;

		return mainMissions.Find(m => m && m.name == missionName);
	}

	/// <summary>
	/// The first main mission still locked, or null when all are unlocked.
	/// </summary>
	public Mission GetDefaultLockMission()
	{
		return mainMissions.Find(m => m && !m.Unlocked);
	}

	/// <summary>
	/// Number of medals of this name reached over all main missions.
	/// </summary>
	public int GetMedalCount(string medalName)
	{
		int count = 0;

		foreach (Mission mission in mainMissions)
		{
			foreach (MissionMedal medal in mission.medals)
			{
				if (medal && medal.name == medalName && medal.IsComplete)
					count++;
			}
		}

		return count;
	}

	/// <summary>
	/// Makes the first main mission current again (a trial of a locked map has run out).
	/// </summary>
	public void ResetMainMission()
	{
		if (mainMissions.Count == 0)
			return;

		m_currentMainMission = mainMissions[0];
		PlayerPrefs.SetString(CurrentMainMissionKey, m_currentMainMission.name);
	}

	/// <summary>
	/// Makes the mission current and travels to it; with startMission the run begins at once,
	/// otherwise the title is loaded.
	/// </summary>
	public void SelectMainMission(Mission mission, bool startMission)
	{
		if (!mission)
			return;

		m_currentMainMission = mission;
		PlayerPrefs.SetString(CurrentMainMissionKey, mission.name);

		InstantiateMission(mission);

		if (startMission)
			Mission.Instance.Begin();
		else
			GUIScreenManager.SetScreen<GUIScreen_TitleLoad>();
	}

	/// <summary>
	/// Gives each main mission its save game entry (its leaderboard and medals), then instantiates
	/// the current main mission as Mission.Instance.
	/// </summary>
	public void Load()
	{
		FillBoosters();
		CreateChallenges();

		foreach (Mission mainMission in mainMissions)
			SaveGameManager.CurrentSaveGame.CreateMission(mainMission.MissionId, mainMission.Units, mainMission.Sorting);

		ChallengeManager.Instance.CountStars();
		Mission mission = CurrentMainMission;

		if (mission)
			InstantiateMission(mission);
	}

	void InstantiateMission(Mission mission)
	{
		if (Mission.Instance && !mainMissions.Contains(Mission.Instance))
		{
			Mission.Instance.gameObject.SetActive(false);
			Destroy(Mission.Instance.gameObject);
		}

		// Each mission keeps its records (leaderboard, medals, mounts) in the save game.
		foreach (Mission mainMission in mainMissions)
			SaveGameManager.CurrentSaveGame.CreateMission(mainMission.MissionId, mainMission.Units, mainMission.Sorting);

		SaveGameManager.CurrentSaveGame.CreateMission(mission.MissionId, mission.Units, mission.Sorting);

		Mission instance = Instantiate(mission);
		instance.name = mission.name;
		instance.gameObject.SetActive(true);
		instance.OnInstantiated();
	}

	/// <summary>
	/// Missions without boosters offer the boosters the item sets hold at the start, and the instant
	/// mounts as second chances too.
	/// </summary>
	void FillBoosters()
	{
		if (!ItemManager.Instance)
			return;

		List<Item_Booster> startingBoosters = new List<Item_Booster>();
		List<Item_Booster> secondChanceBoosters = new List<Item_Booster>();

		foreach (ItemSet itemSet in ItemManager.Instance.itemSets)
		{
			foreach (Item item in itemSet.itemsList)
			{
				Item_Booster booster = item as Item_Booster;

				if (!booster)
					continue;

				if (booster is Item_InstantMount)
					secondChanceBoosters.Add(booster);

				startingBoosters.Add(booster);
			}
		}

		foreach (Mission mission in mainMissions)
		{
			if (mission.startingBoosters.Count == 0)
				mission.startingBoosters.AddRange(startingBoosters);

			if (mission.secondChanceBoosters.Count == 0)
				mission.secondChanceBoosters.AddRange(secondChanceBoosters);
		}
	}

	/// <summary>
	/// Gives each main mission without challenges the challenges of its rows of item_achievements.txt: a row
	/// named Challenge_(map)_(kind) is a challenge of the class Challenge_(kind), with the row's description term
	/// and the count, metres or seconds it asks for. They sit under an inactive holder, as prefabs do.
	/// </summary>
	void CreateChallenges()
	{
		if (CSVDataMananger.Instance == null)
			return;

		foreach (Mission mission in mainMissions)
		{
			List<CSVData.ChallengeData> rows = CSVDataMananger.Instance.dicChallengeData.GetValue(CSVDataMananger.GetChalType(mission.MissionId) ?? string.Empty);

			if (rows == null || mission.challenges.Count > 0)
				continue;

			foreach (CSVData.ChallengeData row in rows)
			{
				System.Type kind = typeof(Challenge).Assembly.GetType("Challenge_" + row.name.Substring(row.name.LastIndexOf('_') + 1));

				if (kind == null || kind.IsAbstract || !typeof(Challenge).IsAssignableFrom(kind))
					continue;

				GameObject challengeObject = new GameObject(row.name);
				challengeObject.transform.parent = ChallengeHolder;
				Challenge challenge = (Challenge)challengeObject.AddComponent(kind);
				challenge.description = row.description;
				challenge.SetChalType(mission.MissionId);
				SetRequirement(challenge, row.count);
				mission.challenges.Add(challenge);
			}
		}
	}

	Transform m_challengeHolder;

	Transform ChallengeHolder
	{
		get
		{
			if (!m_challengeHolder)
			{
				GameObject holder = new GameObject("Challenges");
				holder.SetActive(false);
				holder.transform.parent = transform;
				m_challengeHolder = holder.transform;
			}

			return m_challengeHolder;
		}
	}

	/// <summary>
	/// What a challenge asks for: a count, metres or seconds. The avoiding kinds watch the world objects the
	/// locations hold: rocks, coins, wind.
	/// </summary>
	static void SetRequirement(Challenge challenge, int count)
	{
		if (challenge is Challenge_Count)
			((Challenge_Count)challenge).countRequirements.count = count;
		else if (challenge is Challenge_Distance)
			((Challenge_Distance)challenge).distanceRequirement = count;
		else if (challenge is Challenge_Time)
			((Challenge_Time)challenge).timeRequirement = count;

		if (challenge is Challenge_AvoidHazards)
			((Challenge_AvoidHazards)challenge).hazardCategories.Add("rock");
		else if (challenge is Challenge_AvoidCollect)
			((Challenge_AvoidCollect)challenge).collectableCategories = new string[] { "coin" };
		else if (challenge is Challenge_AvoidTriggerEffect)
			((Challenge_AvoidTriggerEffect)challenge).effectCategories = new string[] { "wind" };
	}

	Mission CreateMission(string missionName, string locationName)
	{
		GameObject missionObject = new GameObject(missionName);
		missionObject.transform.parent = transform;
		missionObject.SetActive(false);

		Mission mission = missionObject.AddComponent<Mission_Escape>();
		mission.locationName = locationName;
		mission.medals = new List<MissionMedal>();

		for (int i = 0; i < MedalNames.Length; i++)
		{
			GameObject medalObject = new GameObject(MedalNames[i]);
			medalObject.transform.parent = missionObject.transform;
			MissionMedal medal = medalObject.AddComponent<MissionMedal>();
			medal.mission = mission;
			medal.score = MedalScores[i];
			medal.description = MedalNames[i].ToUpper();
			mission.medals.Add(medal);
		}

		mission.startingMounts = new List<MissionStartingMount>();
		mission.startingMounts.Add(CreateStartingMount(mission, "Default"));
		mission.musicTracks = new List<MusicTrack>();
		mission.startingBoosters = new List<Item_Booster>();
		mission.secondChanceBoosters = new List<Item_Booster>();
		mission.collectableChains = new List<CollectableChain>();
		mission.collectableChainsTrickShots = new List<CollectableChain>();
		mission.collectableChainsPowerups = new List<CollectableChain>();
		mission.finishStings = new Sound[0];
		mission.dummyScores = new Mission.DummyScore[0];
		return mission;
	}

	/// <summary>
	/// The mount a run starts with when no other is chosen: it needs no stars.
	/// </summary>
	MissionStartingMount CreateStartingMount(Mission mission, string startingMountName)
	{
		GameObject startingMountObject = new GameObject(mission.name + "_" + startingMountName);
		startingMountObject.transform.parent = mission.transform;

		MissionStartingMount startingMount = startingMountObject.AddComponent<MissionStartingMount>();
		startingMount.mission = mission;
		startingMount.startingMountName = startingMountName;
		return startingMount;
	}

	protected override void Awake()
	{
		base.Awake();

		foreach (Mission mission in GetComponentsInChildren<Mission>(true))
		{
			if (!mainMissions.Contains(mission))
				mainMissions.Add(mission);
		}

		if (mainMissions.Count == 0)
		{
			for (int i = 0; i < MainMissionNames.Length; i++)
				mainMissions.Add(CreateMission(MainMissionNames[i], MainMissionLocations[i]));
		}
	}
}
