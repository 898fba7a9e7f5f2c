using UnityEngine;

/// <summary>
/// A starting mount a mission offers once requiredStars of its stars are earned; it is itself the
/// reward shown when unlocked. Finalising is saved with the mission.
/// </summary>
public class MissionStartingMount : Reward, IObjective
{
	public Mission mission;
	public string startingMountName = string.Empty;
	public int requiredStars;
	public string selectTitle = string.Empty;
	public string description = string.Empty;
	public string iconName = string.Empty;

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
		get { return 0; }
	}

	public Reward Reward
	{
		get { return this; }
	}

	public bool IsComplete
	{
		get { return mission && mission.CurrentStars >= requiredStars; }
	}

	SaveGameMission SaveGameMission
	{
		get { return mission ? SaveGameManager.GetMisson(mission.MissionId) : null; }
	}

	public bool IsFinalised
	{
		get
		{
			// A mount that needs no stars is available from the start.
			if (requiredStars <= 0)
				return true;

			SaveGameMission saveGameMission = SaveGameMission;

			if (saveGameMission == null)
				return false;

			SaveGameStartingMount startingMount = saveGameMission.StartingMounts.Find(m => m.Id == name);
			return startingMount != null && startingMount.IsFinalised;
		}
		set
		{
			SaveGameMission saveGameMission = SaveGameMission;

			if (saveGameMission == null)
				return;

			SaveGameStartingMount startingMount = saveGameMission.StartingMounts.Find(m => m.Id == name);

			if (startingMount == null)
			{
				startingMount = new SaveGameStartingMount(name);
				saveGameMission.StartingMounts.Add(startingMount);
			}

			startingMount.IsFinalised = value;
		}
	}
}
