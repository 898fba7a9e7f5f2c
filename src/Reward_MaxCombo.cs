/// <summary>
/// A reward that raises the player's max combo by one.
/// </summary>
public class Reward_MaxCombo : Reward
{
	public override string AnalyticsDescription
	{
		get { return "max_combo+1"; }
	}

	public override void GiveToPlayer(string transactionId)
	{
		Singleton<StuntManager>.Instance.IncreaseMaxCombo(1);
	}
}
