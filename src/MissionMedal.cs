using UnityEngine;

/// <summary>
/// A score to reach on a mission (bronze, silver, gold). It is complete once the mission's best
/// score reaches it; finalising it (after the rank screen has shown it) is saved with the mission.
/// </summary>
public class MissionMedal : MonoBehaviour, IObjective
{
	public Mission mission;
	public int score;
	public string description = string.Empty;
	public string iconName = string.Empty;
	public int rewardStars = 1;
	public Reward reward;

	public string UniqueId
	{
		get { return (mission ? mission.MissionId : string.Empty) + "_" + name; }
	}

	public string Description
	{
		get { return description; }
	}

	public string IconName
	{
		get { return iconName; }
	}

	public int RewardStars
	{
		get { return rewardStars; }
	}

	public Reward Reward
	{
		get { return reward; }
	}

	SaveGameMission SaveGameMission
	{
		get { return mission ? SaveGameManager.GetMisson(mission.MissionId) : null; }
	}

	public bool IsComplete
	{
		get
		{
			SaveGameMission saveGameMission = SaveGameMission;

			if (saveGameMission == null || saveGameMission.Leaderboard.EntryCount == 0)
				return false;

			int best = saveGameMission.Leaderboard.GetEntry(0).Score;
			return best == score || LeaderboardUtils.IsScoreBetter(mission.Sorting, best, score);
		}
	}

	public bool IsFinalised
	{
		get
		{
			SaveGameMission saveGameMission = SaveGameMission;

			if (saveGameMission == null)
				return false;

			SaveGameMedal medal = saveGameMission.Medals.Find(m => m.Id == name);
			return medal != null && medal.IsFinalised;
		}
		set
		{
			SaveGameMission saveGameMission = SaveGameMission;

			if (saveGameMission == null)
				return;

			SaveGameMedal medal = saveGameMission.Medals.Find(m => m.Id == name);

			if (medal == null)
			{
				medal = new SaveGameMedal(name);
				saveGameMission.Medals.Add(medal);
			}

			medal.IsFinalised = value;
		}
	}
}
