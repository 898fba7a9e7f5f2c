/// <summary>
/// One row of a leaderboard: a player's score, or a medal/dummy target placed among them.
/// </summary>
public interface ILeaderboardEntry
{
	LeaderboardEntryCategory Category { get; }

	Difficulty Difficulty { get; }

	string IconName { get; }

	MissionMedal Medal { get; }

	string PlayerId { get; }

	string PlayerName { get; }

	int Score { get; }
}
