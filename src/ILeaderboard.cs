/// <summary>
/// A list of leaderboard entries, best first, with the units and sorting its scores use.
/// </summary>
public interface ILeaderboard
{
	int EntryCount { get; }

	LeaderboardUnits Units { get; }

	LeaderboardSorting Sorting { get; }

	ILeaderboardEntry GetEntry(int index);
}
