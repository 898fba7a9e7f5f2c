/*
 * Posts a score for a leaderboard id, along with its difficulty and extra data. DoStart aborts
 * early when a game update is required; otherwise it starts the request and calls ReportScore. On
 * success it reloads the matching leaderboard group and marks the score as submitted. On
 * LeaderboardClosed it also marks the score, on LeaderboardNotFound it only finishes, and other
 * errors use base handling. ReportScoreBack lets an outside result finish the task.
 */
using System;
using System.Collections;


public class OnlineTask_SubmitHighScore : OnlineTask
{	// MissionId is in fact the leaderboard id
    public OnlineTask_SubmitHighScore(string missionId, int score, Difficulty difficulty, string extraData)
	{
		MissionId = missionId;
		Score = score;
		Difficulty = difficulty;
		ExtraData = extraData;
	}

	public string MissionId { get; private set; }
	public int Score { get; set; }
	public Difficulty Difficulty { get; set; }
	public string ExtraData { get; private set; }

	public override OnlineTaskPriority Priority { get { return OnlineTaskPriority.SubmitHighScore; } }

	public override string Url { get { return "/scores/submit"; } }

	protected override Hashtable GetPostData()
	{
		var postData = new Hashtable();
		postData["lb_id"] = MissionId;
		postData["score"] = Score;
		// Difficulty is sent as its integer value.
		postData["difficulty"] = (int)Difficulty;
		postData["extradata"] = ExtraData;
		return postData;
	}

	protected override void DoStart()
	{
		if (OnlineManager.IsGameUpdateRequiredForScores)
		{
			Abort(OnlineClient.Result.GameUpdateRequiredForScores);
			return;
		}

		// Process runs before ReportScore, so it has already been called even when ReportScore
		// returns early to start a login.
		Process ();

		ReportScore();
	}

	/// <summary>
	/// If nobody is logged in, asks GameManager to start a login and returns; otherwise reads the
	/// stored high score for this mission.
	/// </summary>
	[Obsolete("Use SubmitHighScore Method")]
	void ReportScore()
	{

		if (!KTAccountManager.isLoggedIn()) {
			GameManager.Instance.LoginTK ();
			return;
		}

		SaveGameMission mission = SaveGameManager.Missions.Find(m => m.Id == MissionId);
		if (mission != null) 
		{	
			int StarString = Score;
			SaveGameLeaderboard leaderboard = mission.Leaderboard;
			var HighScore = leaderboard.GetHeightScore ();
			if (HighScore != null) 
			{
				StarString = leaderboard.GetHeightScore ().Score;
			}
		}
	}

	public void ReportScoreBack(OnlineClient.Result result)
	{
		// Passes an outside result through the normal OnRequestFinished path, with null for the
		// other two arguments.
		OnRequestFinished (result, null, null);
	}

	protected override void DoHandleRequestSuccess()
	{
		try
		{
			if (LeaderboardManager.Instance)
			{
				LeaderboardGroup leaderboardGroup = LeaderboardManager.Instance.GetLeaderboardGroup(MissionId);
				if (leaderboardGroup != null)
				{
					// The cache is cleared before the global reload so the reload does not reuse
					// old entries.
					leaderboardGroup.ClearCachedData();
					leaderboardGroup.LoadLeaderboard(LeaderboardScope.Global);
				}
				else
				{
					Hashtable result = (Hashtable)ResultObj;
					string lb_id = HashtableUtils.GetString(result, "lb_id", String.Empty);
				}
			}

			// The score is marked as submitted even when no LeaderboardManager exists.
			SaveGameManager.SetHighScoreSubmitted(MissionId, Score);

			Finish();
		}
		catch (Exception)
		{
			Abort(OnlineClient.Result.UnexpectedResponse);
		}
	}

	protected override void DoHandleRequestError()
	{
		// if leaderboard is closed, save the score to not submit it again
		if(LastResult == OnlineClient.Result.LeaderboardClosed)
		{
			// Marking the score stops it from being sent again to a board that no longer accepts
			// it.
			SaveGameManager.SetHighScoreSubmitted(MissionId, Score);

			Finish();
		}
		else if(LastResult == OnlineClient.Result.LeaderboardNotFound)
		{
			// Finishes without marking, so the score stays unsubmitted in the save game.
			Finish();
		}
		else //default handling
		{
			base.DoHandleRequestError();
		}
	}

	public override string ToString()
	{
		return base.ToString() + String.Format(" - {0}, {1}", MissionId, Score);
	}
}
