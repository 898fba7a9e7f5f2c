/// <summary>
/// A reward of tokens.
/// </summary>
public class Reward_Tokens : Reward
{
	public int tokens;

	/// <summary>
	/// An ad network makes its rewards at run time, with no model set: the token pack's stands in, as
	/// the login rewards show tokens.
	/// </summary>
	public override GUIModel Model
	{
		get { return model ? model : ItemManager.Instance.GetItem("Item_Product_TokenPack1").model; }
	}

	public override string AnalyticsDescription
	{
		get { return "tokens+" + tokens; }
	}

	public override void GiveToPlayer(string transactionId)
	{
		SaveGameManager.AddTokens(tokens, transactionId);
	}
}
