/// <summary>
/// Difficulty of the run, chosen by the player's rank.
/// </summary>
public enum Difficulty
{
	Easy = 0,
	Hard = 1
}
