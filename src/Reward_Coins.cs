/// <summary>
/// A reward of coins.
/// </summary>
public class Reward_Coins : Reward
{
	public int coins;

	/// <summary>
	/// An ad network makes its rewards at run time, with no model set: the coin pack's stands in, as
	/// the login rewards show coins.
	/// </summary>
	public override GUIModel Model
	{
		get { return model ? model : ItemManager.Instance.GetItem("Item_Product_CoinPack1").model; }
	}

	public override string AnalyticsDescription
	{
		get { return "coins+" + coins; }
	}

	public override void GiveToPlayer(string transactionId)
	{
		SaveGameManager.AddCoins(coins, transactionId);
	}
}
