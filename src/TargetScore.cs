/// <summary>
/// A score the player can try to beat during a run: a friend's score, the personal best or a medal.
/// </summary>
public class TargetScore
{
	public TargetScoreSource Source { get; set; }
	public int Score { get; set; }
	public string DisplayName { get; set; }
	public string PlayerId { get; set; }
	public string IconName { get; set; }
	public int RewardStars { get; set; }
	public Reward Reward { get; set; }
}
