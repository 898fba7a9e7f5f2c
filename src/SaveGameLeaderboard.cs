using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// A mission's local leaderboard: the player's own scores on it, best first by its sorting.
/// </summary>
public class SaveGameLeaderboard : SaveGameElement<SaveGameLeaderboard>, ILeaderboard
{
	private List<SaveGameLeaderboardEntry> m_entries = new List<SaveGameLeaderboardEntry>();

	public LeaderboardUnits Units { get; set; }

	public LeaderboardSorting Sorting { get; set; }

	public int EntryCount
	{
		get { return m_entries.Count; }
	}

	public ILeaderboardEntry GetEntry(int index)
	{
		return m_entries[index];
	}

	/// <summary>
	/// The best entry, or null when there is none.
	/// </summary>
	public SaveGameLeaderboardEntry GetHeightScore()
	{
		return m_entries.Count > 0 ? m_entries[0] : null;
	}

	/// <summary>
	/// Puts the entry after every entry at least as good, so among equal scores the older one
	/// ranks first.
	/// </summary>
	public void AddEntry(SaveGameLeaderboardEntry entry)
	{
		int index = 0;
		while (index < m_entries.Count && Sorting.IsScoreEqualOrBetter(m_entries[index].Score, entry.Score))
		{
			++index;
		}
		m_entries.Insert(index, entry);
	}

	protected override void CopyFrom(SaveGameLeaderboard other)
	{
		Units = other.Units;
		Sorting = other.Sorting;
		m_entries = new List<SaveGameLeaderboardEntry>();
		foreach (SaveGameLeaderboardEntry entry in other.m_entries)
		{
			m_entries.Add(entry.Copy());
		}
	}

	/// <summary>
	/// Entries only the other copy has are added in rank order; entries both have take the other's
	/// submitted flag.
	/// </summary>
	protected override bool MergeFrom(SaveGameLeaderboard other)
	{
		bool hasChanged = false;

		foreach (SaveGameLeaderboardEntry otherEntry in other.m_entries)
		{
			SaveGameLeaderboardEntry entry = m_entries.Find(e => e.Equals(otherEntry));

			if (entry != null)
			{
				hasChanged |= entry.Merge(otherEntry);
			}
			else
			{
				AddEntry(otherEntry.Copy());
				hasChanged = true;
			}
		}

		return hasChanged;
	}

	protected override void Save(Hashtable data)
	{
		data["units"] = (int)Units;
		data["sorting"] = (int)Sorting;
		data["entries"] = SaveGameUtils.ListToArrayList(m_entries);
	}

	protected override void Load(Hashtable data)
	{
		Units = (LeaderboardUnits)HashtableUtils.GetInt(data, "units", (int)Units);
		Sorting = (LeaderboardSorting)HashtableUtils.GetInt(data, "sorting", (int)Sorting);
		m_entries.Clear();
		foreach (Hashtable entryData in HashtableUtils.GetArrayList(data, "entries"))
		{
			SaveGameLeaderboardEntry entry = new SaveGameLeaderboardEntry();
			entry.FromHashtable(entryData);
			AddEntry(entry);
		}
	}

	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();

		sb.Append("  [Leaderboard] ").Append(Units).Append(", ").Append(Sorting).Append("\n");
		foreach (SaveGameLeaderboardEntry entry in m_entries)
		{
			sb.Append("    ").Append(entry.ToString()).Append("\n");
		}

		return sb.ToString();
	}
}
