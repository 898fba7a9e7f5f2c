/// <summary>
/// Holds one leaderboard entry, with rank and name as strings and a numeric score.
/// </summary>
public class LeaderboardScore {

	public string	rank;
	public string	name;
	public long		score;
}
