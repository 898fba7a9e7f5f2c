using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's rank and chosen difficulty. Stars shown on the rank screen are banked (saved) one
/// by one; the rank is the number of descriptors whose stars the bank covers, plus one. Ranks past
/// the list need defaultStarsToComplete stars each.
/// </summary>
public class RankManager : Singleton<RankManager>
{
	[Serializable]
	public class RankDescriptor
	{
		public string name = string.Empty;
		public int starsToComplete = 5;
		public Sound rankUpSound;
		public Reward[] rewards = new Reward[0];
	}

	const string BankedStarsKey = "rank_banked_stars";
	const string DifficultyKey = "difficulty";

	public List<RankDescriptor> ranks = new List<RankDescriptor>();
	public int defaultStarsToComplete = 5;

	int m_currentRank = 1;
	int m_starsBeforeCurrentRank;
	bool m_isLoaded;

	public int CurrentRank
	{
		get
		{
			LoadIfNeeded();
			return m_currentRank;
		}
	}

	public RankDescriptor CurrentRankDescriptor
	{
		get { return GetDescriptor(CurrentRank); }
	}

	/// <summary>
	/// The difficulty the player chose; saved.
	/// </summary>
	public Difficulty CurrentDifficulty
	{
		get { return (Difficulty)SaveGameManager.GetProperty(DifficultyKey); }
		set { SaveGameManager.SetProperty(DifficultyKey, (int)value); }
	}

	/// <summary>
	/// Stars banked towards the next rank; setting it banks them. Load moves on to the next rank once
	/// the row is full.
	/// </summary>
	public int StarsForCurrentRank
	{
		get
		{
			LoadIfNeeded();
			return SaveGameManager.GetProperty(BankedStarsKey) - m_starsBeforeCurrentRank;
		}
		set
		{
			LoadIfNeeded();
			SaveGameManager.SetProperty(BankedStarsKey, m_starsBeforeCurrentRank + Mathf.Max(0, value));
		}
	}

	public RankDescriptor GetDescriptor(int rank)
	{
		int index = rank - 1;

		if (index >= 0 && index < ranks.Count && ranks[index] != null)
			return ranks[index];

		RankDescriptor descriptor = new RankDescriptor();
		descriptor.name = "RANK_" + rank;
		descriptor.starsToComplete = defaultStarsToComplete;
		return descriptor;
	}

	public Reward[] GetRewardsForRank(int rank)
	{
		return GetDescriptor(rank).rewards;
	}

	void LoadIfNeeded()
	{
		if (!m_isLoaded)
			Load();
	}

	public void Load()
	{
		m_isLoaded = true;

		int remaining = SaveGameManager.GetProperty(BankedStarsKey);
		int rank = 1;
		int before = 0;

		while (true)
		{
			int starsToComplete = Mathf.Max(1, GetDescriptor(rank).starsToComplete);

			if (remaining < starsToComplete)
				break;

			remaining -= starsToComplete;
			before += starsToComplete;
			rank++;
		}

		m_currentRank = rank;
		m_starsBeforeCurrentRank = before;
	}
}
