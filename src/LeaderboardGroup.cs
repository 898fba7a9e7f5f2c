using System;

/// <summary>
/// The leaderboards of one mission: the local board kept in the save game, and the online friends
/// and global boards. Loads report through the Loaded callbacks; online boards are kept until
/// ClearCachedData. The server keeps no list of other players' scores for the game to read, so an
/// online board holds the player's own best, and the global load adds the rank the server predicts
/// for it.
/// </summary>
public class LeaderboardGroup
{
	public Action<ILeaderboard> LocalLeaderboardLoaded;

	public Action<OnlineLeaderboard, ILeaderboardEntry, OnlineClient.Result> FriendsLeaderboardLoaded;

	public Action<OnlineLeaderboard, ILeaderboardEntry, int, OnlineClient.Result> GlobalLeaderboardLoaded;

	private string m_missionId;
	private LeaderboardUnits m_units;
	private LeaderboardSorting m_sorting;

	private OnlineLeaderboard m_friendsLeaderboard;
	private OnlineLeaderboard m_globalLeaderboard;
	private int m_predictedRank;
	private OnlineTask_RankPrediction m_rankPredictionTask;

	public LeaderboardGroup(string missionId, LeaderboardUnits units, LeaderboardSorting sorting)
	{
		m_missionId = missionId;
		m_units = units;
		m_sorting = sorting;
	}

	public string MissionId { get { return m_missionId; } }

	public LeaderboardUnits Units { get { return m_units; } }

	public LeaderboardSorting Sorting { get { return m_sorting; } }

	/// <summary>
	/// The best score on the local board, 0 when it has none.
	/// </summary>
	public int PersonalBestScore
	{
		get
		{
			ILeaderboardEntry personalBest = GetPersonalBest();
			return personalBest != null ? personalBest.Score : 0;
		}
	}

	/// <summary>
	/// The mission's board from the save game; an empty board when the mission has none yet.
	/// </summary>
	public ILeaderboard GetLocalLeaderboard()
	{
		ILeaderboard localLeaderboard = SaveGameManager.GetLeaderboard(m_missionId);
		if (localLeaderboard == null)
		{
			return new OnlineLeaderboard(m_missionId, m_units, m_sorting);
		}
		return localLeaderboard;
	}

	public void ClearCachedData()
	{
		m_friendsLeaderboard = null;
		m_globalLeaderboard = null;
		m_predictedRank = 0;
	}

	public void LoadLeaderboard(LeaderboardScope scope)
	{
		switch (scope)
		{
		case LeaderboardScope.Local:
			if (LocalLeaderboardLoaded != null)
			{
				LocalLeaderboardLoaded(GetLocalLeaderboard());
			}
			break;

		case LeaderboardScope.Friends:
			LoadFriendsLeaderboard();
			break;

		case LeaderboardScope.Global:
			LoadGlobalLeaderboard();
			break;
		}
	}

	private void LoadFriendsLeaderboard()
	{
		if (!IsLoggedIn)
		{
			ReportFriends(new OnlineLeaderboard(m_missionId, m_units, m_sorting), OnlineClient.Result.NotLoggedIn);
			return;
		}

		if (m_friendsLeaderboard == null)
		{
			m_friendsLeaderboard = CreateOwnLeaderboard();
		}

		ReportFriends(m_friendsLeaderboard, OnlineClient.Result.OK);
	}

	private void LoadGlobalLeaderboard()
	{
		if (!IsLoggedIn)
		{
			ReportGlobal(new OnlineLeaderboard(m_missionId, m_units, m_sorting), 0, OnlineClient.Result.NotLoggedIn);
			return;
		}

		if (m_globalLeaderboard != null)
		{
			ReportGlobal(m_globalLeaderboard, m_predictedRank, OnlineClient.Result.OK);
			return;
		}

		int personalBestScore = PersonalBestScore;
		if (personalBestScore == 0)
		{
			m_globalLeaderboard = CreateOwnLeaderboard();
			m_predictedRank = 0;
			ReportGlobal(m_globalLeaderboard, m_predictedRank, OnlineClient.Result.OK);
			return;
		}

		// One prediction at a time; a later load is answered by the running one.
		if (m_rankPredictionTask == null)
		{
			m_rankPredictionTask = new OnlineTask_RankPrediction(m_missionId, personalBestScore, false);
			OnlineManager.Instance.AddTask(m_rankPredictionTask, OnRankPredictionFinished);
		}
	}

	private void OnRankPredictionFinished(OnlineTask task)
	{
		OnlineTask_RankPrediction rankPredictionTask = (OnlineTask_RankPrediction)task;
		m_rankPredictionTask = null;

		if (task.Status != OnlineTaskStatus.OnlineTaskStatus_Finished)
		{
			ReportGlobal(new OnlineLeaderboard(m_missionId, m_units, m_sorting), 0, task.LastResult);
			return;
		}

		m_globalLeaderboard = CreateOwnLeaderboard();
		m_predictedRank = (int)rankPredictionTask.Rank;
		ReportGlobal(m_globalLeaderboard, m_predictedRank, OnlineClient.Result.OK);
	}

	private OnlineLeaderboard CreateOwnLeaderboard()
	{
		OnlineLeaderboard leaderboard = new OnlineLeaderboard(m_missionId, m_units, m_sorting);

		ILeaderboardEntry personalBest = GetPersonalBest();
		if (personalBest != null && personalBest.Score != 0)
		{
			OnlineManager onlineManager = OnlineManager.Instance;
			string playerName = !string.IsNullOrEmpty(onlineManager.PlayerName) ? onlineManager.PlayerName : personalBest.PlayerName;
			leaderboard.AddEntry(new OnlineLeaderboardEntry(onlineManager.LastPlayerId, playerName, personalBest.IconName, personalBest.Score, personalBest.Difficulty));
		}

		return leaderboard;
	}

	private ILeaderboardEntry GetPersonalBest()
	{
		ILeaderboard localLeaderboard = GetLocalLeaderboard();
		return localLeaderboard.EntryCount > 0 ? localLeaderboard.GetEntry(0) : null;
	}

	private bool IsLoggedIn
	{
		get { return OnlineManager.Instance && OnlineManager.Instance.IsLoggedIn; }
	}

	private void ReportFriends(OnlineLeaderboard leaderboard, OnlineClient.Result result)
	{
		if (FriendsLeaderboardLoaded != null)
		{
			FriendsLeaderboardLoaded(leaderboard, GetPersonalBest(), result);
		}
	}

	private void ReportGlobal(OnlineLeaderboard leaderboard, int predictedRank, OnlineClient.Result result)
	{
		if (GlobalLeaderboardLoaded != null)
		{
			GlobalLeaderboardLoaded(leaderboard, GetPersonalBest(), predictedRank, result);
		}
	}
}
