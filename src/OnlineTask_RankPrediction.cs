/*
 * Asks the server for the rank that a score would reach on a leaderboard. Both values go in the
 * query string, and the reply's "rank" field becomes Rank.
 */
using System;
using System.Collections;


public class OnlineTask_RankPrediction : OnlineTask
{
	private string m_leaderboardId;
	private int m_score;
	private float m_rank;

	public OnlineTask_RankPrediction(string leaderboardId, int score, bool clearCache)
	{
		m_leaderboardId = leaderboardId;
		m_score = score;

		// This must come after the fields are set, because Url is built from m_leaderboardId and
		// m_score.
		if (clearCache)
		{
			OnlineClient.Instance.ClearCacheUrl(Url, true);
		}
	}

	public string LeaderboardId { get { return m_leaderboardId; } }
	public int Score { get { return m_score; } }
	public float Rank { get { return m_rank; } }

	public override OnlineTaskPriority Priority { get { return OnlineTaskPriority.RankPrediction; } }

	public override string Url { get { return "/scores/predictrank?lb_id=" + m_leaderboardId + "&score=" + m_score.ToString(); } }

	protected override void DoHandleRequestSuccess()
	{
		try
		{
			Hashtable resultHashtable = (Hashtable)ResultObj;
			// A missing "rank" key falls back to the 0.0f default.
			float resultRank = HashtableUtils.GetFloat(resultHashtable, "rank", 0.0f);

			m_rank = resultRank;

			Finish();
		}
		catch (Exception)
		{
			Abort(OnlineClient.Result.UnexpectedResponse);
		}
	}

	public override string ToString()
	{
		return base.ToString() + String.Format(" - {0}, {1}", m_leaderboardId, m_score);
	}
}
