using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Looks across the missions and the items for challenges, medals and starting mounts: counts the
/// stars earned, lists objectives waiting to be shown on the rank screen, and completes everything
/// when asked to.
/// </summary>
public class ChallengeManager : Singleton<ChallengeManager>
{
	int m_totalCurrentStars;
	int m_totalMaxStars;

	public int TotalCurrentStars
	{
		get { return m_totalCurrentStars; }
	}

	public bool HasAllStars
	{
		get { return m_totalMaxStars > 0 && m_totalCurrentStars >= m_totalMaxStars; }
	}

	/// <summary>
	/// Missions first (the current one leading), then every item of every item set.
	/// </summary>
	List<Item> GetObjectiveOwners()
	{
		List<Item> owners = new List<Item>();

		if (Mission.Instance && MissionManager.Instance)
		{
			Mission current = MissionManager.Instance.GetMissionByMissionName(Mission.Instance.MissionId);

			if (current)
				owners.Add(current);
		}

		if (MissionManager.Instance)
		{
			foreach (Mission mission in MissionManager.Instance.mainMissions)
			{
				if (mission && !owners.Contains(mission))
					owners.Add(mission);
			}
		}

		if (ItemManager.Instance)
		{
			foreach (ItemSet itemSet in ItemManager.Instance.itemSets)
			{
				foreach (Item item in itemSet.itemsList)
				{
					if (item && !owners.Contains(item))
						owners.Add(item);
				}
			}
		}

		return owners;
	}

	public void CountStars()
	{
		int current = 0;
		int max = 0;

		foreach (Item owner in GetObjectiveOwners())
		{
			current += owner.CurrentStars;
			max += owner.MaxStars;
		}

		m_totalCurrentStars = current;
		m_totalMaxStars = max;
	}

	public List<IObjective> GetAllUnfinalisedObjectives()
	{
		List<IObjective> objectives = new List<IObjective>();

		foreach (Item owner in GetObjectiveOwners())
			owner.GetAllUnfinalisedObjectives(objectives);

		return objectives;
	}

	/// <summary>
	/// Completes every challenge not yet complete.
	/// </summary>
	public void DebugCompleteAll()
	{
		foreach (Item owner in GetObjectiveOwners())
		{
			foreach (Challenge challenge in owner.challenges)
			{
				if (challenge && !challenge.IsComplete)
					challenge.Complete();
			}
		}

		CountStars();
	}

	void OnMissionFinished(Mission mission)
	{
		CountStars();
	}

	protected override void Awake()
	{
		base.Awake();
		Mission.Finished += OnMissionFinished;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		Mission.Finished -= OnMissionFinished;
	}
}
