using System.Collections.Generic;

/// <summary>
/// Hands out one leaderboard group per mission (the mission id is the leaderboard id), made the
/// first time it is asked for with the units and sorting of the mission's saved board.
/// </summary>
public class LeaderboardManager : Singleton<LeaderboardManager>
{
	public string pointUnitsTerm = "UNITS_POINTS";

	private Dictionary<string, LeaderboardGroup> m_groups = new Dictionary<string, LeaderboardGroup>();

	public LeaderboardGroup GetLeaderboardGroup(string missionId)
	{
		if (string.IsNullOrEmpty(missionId))
		{
			return null;
		}

		LeaderboardGroup group;
		if (!m_groups.TryGetValue(missionId, out group))
		{
			LeaderboardUnits units = LeaderboardUnits.Point;
			LeaderboardSorting sorting = LeaderboardSorting.Descending;

			ILeaderboard savedLeaderboard = SaveGameManager.GetLeaderboard(missionId);
			if (savedLeaderboard != null)
			{
				units = savedLeaderboard.Units;
				sorting = savedLeaderboard.Sorting;
			}

			group = new LeaderboardGroup(missionId, units, sorting);
			m_groups[missionId] = group;
		}

		return group;
	}

	/// <summary>
	/// The translated name of the units shown beside a score.
	/// </summary>
	public string GetUnitsString(LeaderboardUnits units, int score)
	{
		switch (units)
		{
		case LeaderboardUnits.Point:
		default:
			return GUIUtils.GetTermTranslation(pointUnitsTerm);
		}
	}
}
