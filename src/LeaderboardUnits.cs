/// <summary>
/// What a leaderboard's scores count.
/// </summary>
public enum LeaderboardUnits
{
	Point,
}
