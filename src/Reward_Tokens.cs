/// <summary>
/// A reward of tokens.
/// </summary>
public class Reward_Tokens : Reward
{
	public int tokens;

	public override string AnalyticsDescription
	{
		get { return "tokens+" + tokens; }
	}

	public override void GiveToPlayer(string transactionId)
	{
		SaveGameManager.AddTokens(tokens, transactionId);
	}
}
