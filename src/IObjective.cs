/// <summary>
/// Something the player works towards for stars or a reward (challenges, mission medals, starting mounts).
/// </summary>
public interface IObjective
{
	string UniqueId { get; }
	string Description { get; }
	string IconName { get; }
	bool IsComplete { get; }
	bool IsFinalised { get; set; }
	int RewardStars { get; }
	Reward Reward { get; }
}
