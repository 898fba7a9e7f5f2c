using System;
using System.Collections;

/// <summary>
/// A score the player made on this device, with the extra run data sent with it, and whether the
/// server has taken it.
/// </summary>
public class SaveGameLeaderboardEntry : SaveGameElement<SaveGameLeaderboardEntry>, ILeaderboardEntry, IEquatable<SaveGameLeaderboardEntry>
{
	public string IconName { get; set; }

	public string PlayerName { get; set; }

	public int Score { get; set; }

	public Difficulty Difficulty { get; set; }

	public string ExtraData { get; set; }

	public bool IsSubmitted { get; set; }

	public LeaderboardEntryCategory Category
	{
		get { return LeaderboardEntryCategory.Default; }
	}

	public MissionMedal Medal
	{
		get { return null; }
	}

	/// <summary>
	/// The local player's entries carry no online id.
	/// </summary>
	public string PlayerId
	{
		get { return string.Empty; }
	}

	public SaveGameLeaderboardEntry()
	{
		IconName = string.Empty;
		PlayerName = string.Empty;
		ExtraData = string.Empty;
	}

	protected override void CopyFrom(SaveGameLeaderboardEntry other)
	{
		IconName = other.IconName;
		PlayerName = other.PlayerName;
		Score = other.Score;
		Difficulty = other.Difficulty;
		ExtraData = other.ExtraData;
		IsSubmitted = other.IsSubmitted;
	}

	/// <summary>
	/// Once submitted from any copy, an entry stays submitted.
	/// </summary>
	protected override bool MergeFrom(SaveGameLeaderboardEntry other)
	{
		if (other.IsSubmitted && !IsSubmitted)
		{
			IsSubmitted = true;
			return true;
		}
		return false;
	}

	protected override void Save(Hashtable data)
	{
		data["icon_name"] = IconName;
		data["player_name"] = PlayerName;
		data["score"] = Score;
		data["difficulty"] = (int)Difficulty;
		data["extra_data"] = ExtraData;
		data["is_submitted"] = IsSubmitted;
	}

	protected override void Load(Hashtable data)
	{
		IconName = HashtableUtils.GetString(data, "icon_name", string.Empty);
		PlayerName = HashtableUtils.GetString(data, "player_name", string.Empty);
		Score = HashtableUtils.GetInt(data, "score", 0);
		Difficulty = (Difficulty)HashtableUtils.GetInt(data, "difficulty", 0);
		ExtraData = HashtableUtils.GetString(data, "extra_data", string.Empty);
		IsSubmitted = HashtableUtils.GetBool(data, "is_submitted", false);
	}

	/// <summary>
	/// The same run: same score, player, icon, difficulty and run data.
	/// </summary>
	public bool Equals(SaveGameLeaderboardEntry other)
	{
		return other != null
			&& Score == other.Score
			&& PlayerName == other.PlayerName
			&& IconName == other.IconName
			&& Difficulty == other.Difficulty
			&& ExtraData == other.ExtraData;
	}

	public override bool Equals(object other)
	{
		if (other is SaveGameLeaderboardEntry)
			return Equals((SaveGameLeaderboardEntry)other);

		return base.Equals(other);
	}

	public override int GetHashCode()
	{
		return Score;
	}

	public override string ToString()
	{
		return string.Format("{0} {1} ({2}){3}", Score, PlayerName, Difficulty, IsSubmitted ? " submitted" : string.Empty);
	}
}
