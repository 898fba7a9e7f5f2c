/*
 * Grants a login reward by id: "token" adds rewardCount tokens, "coins" adds rewardCount coins,
 * and any other id adds one item.
 */
using UnityEngine;

public class ThirtyReward : LoginReward
{
	[Header("ThirtyReward")]
	public string ability;
	public string describe;

	public void OnReward()
	{
		if (rewardId.Equals("token"))
		{
			SaveGameManager.AddTokens(rewardCount);
		}
		else if (rewardId.Equals("coins"))
		{
			SaveGameManager.AddCoins(rewardCount);
		}
		else
		{
			SaveGameManager.AddRewardItem(rewardId, 1);
		}
	}
}
