/// <summary>
/// Turns a score into the text shown for it in the given units.
/// </summary>
public static class LeaderboardUnitsExtensions
{
	public static string FormatScore(this LeaderboardUnits units, int score)
	{
		switch (units)
		{
		case LeaderboardUnits.Point:
		default:
			return score.ToString("N0");
		}
	}
}
