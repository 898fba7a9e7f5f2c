/// <summary>
/// A reward that unlocks what its title names; the gift screen shows the title.
/// </summary>
public class Reward_Key : Reward
{
	public string title = string.Empty;

	public override string AnalyticsDescription
	{
		get { return "key+" + title; }
	}
}
