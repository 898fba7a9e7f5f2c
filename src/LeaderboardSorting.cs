/// <summary>
/// Order of a leaderboard's scores. Both names mean the same order: the highest score ranks first.
/// </summary>
public enum LeaderboardSorting
{
	Descending,
	DescRankHighToLow = Descending,
}
