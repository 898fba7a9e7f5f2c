/// <summary>
/// A player's score on an online leaderboard.
/// </summary>
public class OnlineLeaderboardEntry : ILeaderboardEntry
{
	/// <summary>
	/// Every field is set once by the constructor, and no member changes it afterwards.
	/// </summary>
	private string m_playerId;
	private string m_playerName;
	private string m_iconName;
	private int m_score;
	private Difficulty m_difficulty;

	/// <summary>
	/// Stores each argument as given, with no checks, so null names or icons stay null.
	/// </summary>
	public OnlineLeaderboardEntry(string playerId, string playerName, string iconName, int score, Difficulty difficulty)
	{
		m_playerId = playerId;
		m_playerName = playerName;
		m_iconName = iconName;
		m_score = score;
		m_difficulty = difficulty;
	}

	/// <summary>
	/// Every online entry reports the default category, whoever its player is.
	/// </summary>
	public LeaderboardEntryCategory Category { get { return LeaderboardEntryCategory.Default; } }

	public Difficulty Difficulty { get { return m_difficulty; } }

	public string IconName { get { return m_iconName; } }

	/// <summary>
	/// Online entries carry no medal, so callers always get null here.
	/// </summary>
	public MissionMedal Medal { get { return null; } }

	public string PlayerId { get { return m_playerId; } }

	public string PlayerName { get { return m_playerName; } }

	public int Score { get { return m_score; } }
}
