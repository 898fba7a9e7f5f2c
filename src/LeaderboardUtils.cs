/// <summary>
/// Extension helpers that compare scores by a leaderboard's sort direction, and use that to decide
/// whether a score earns a place on a board capped at maxEntries; any sorting other than
/// DescRankHighToLow treats lower as better.
/// </summary>
public static class LeaderboardUtils
{
    public static bool IsScoreBetter( this LeaderboardSorting sorting, int thisScore, int thatScore )
    {
        if ( sorting == LeaderboardSorting.DescRankHighToLow )
            return thisScore > thatScore;

        return thisScore < thatScore;
    }


    public static bool IsScoreEqualOrBetter( this LeaderboardSorting sorting, int thisScore, int thatScore )
    {
        if ( sorting == LeaderboardSorting.DescRankHighToLow )
            return thisScore >= thatScore;

        return thisScore <= thatScore;
    }


    public static bool IsHighScore( this ILeaderboard leaderboard, int score, int maxEntries )
    {
        if ( leaderboard.EntryCount < maxEntries )
            return true;

        // A full board takes the score only if it strictly beats some entry: with descending
        // entries 100 and 80, a score of 90 returns true, but a tie with 80 does not.
        for ( int i = 0; i < leaderboard.EntryCount; i++ )
        {
            if ( leaderboard.Sorting.IsScoreBetter( score, leaderboard.GetEntry( i ).Score ) )
                return true;
        }

        return false;
    }
}
