/// <summary>
/// A reward of coins.
/// </summary>
public class Reward_Coins : Reward
{
	public int coins;

	public override string AnalyticsDescription
	{
		get { return "coins+" + coins; }
	}

	public override void GiveToPlayer(string transactionId)
	{
		SaveGameManager.AddCoins(coins, transactionId);
	}
}
