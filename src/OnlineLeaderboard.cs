using System.Collections.Generic;

/// <summary>
/// One load of an online leaderboard (friends or global), best score first.
/// </summary>
public class OnlineLeaderboard : ILeaderboard
{
	private LeaderboardUnits m_units;
	private LeaderboardSorting m_sorting;
	private List<OnlineLeaderboardEntry> m_entries = new List<OnlineLeaderboardEntry>();

	public OnlineLeaderboard(string leaderboardId, LeaderboardUnits units, LeaderboardSorting sorting)
	{
		m_units = units;
		m_sorting = sorting;
	}

	public int EntryCount { get { return m_entries.Count; } }

	public LeaderboardUnits Units { get { return m_units; } }

	public LeaderboardSorting Sorting { get { return m_sorting; } }

	public ILeaderboardEntry GetEntry(int index)
	{
		return m_entries[index];
	}

	/// <summary>
	/// Places the entry after every entry whose score is as good or better.
	/// </summary>
	public void AddEntry(OnlineLeaderboardEntry entry)
	{
		int index = m_entries.FindIndex(e => m_sorting.IsScoreBetter(entry.Score, e.Score));
		if (index < 0)
		{
			m_entries.Add(entry);
		}
		else
		{
			m_entries.Insert(index, entry);
		}
	}
}
