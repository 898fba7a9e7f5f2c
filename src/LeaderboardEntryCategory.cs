/// <summary>
/// What a leaderboard row stands for: a player's score, a medal target or a placeholder row.
/// </summary>
public enum LeaderboardEntryCategory
{
	Default,
	Medal,
	Dummy,
}
