/// <summary>
/// Which board a leaderboard group loads: the device's own scores, the player's friends, or everyone.
/// </summary>
public enum LeaderboardScope
{
	Local,
	Friends,
	Global,
}
