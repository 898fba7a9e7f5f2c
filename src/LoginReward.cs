using UnityEngine;

/// <summary>
/// One day's login reward: what it gives ("token", "coins" or an item name) and how many.
/// </summary>
public class LoginReward : MonoBehaviour
{
	[Header("LoginReward")]
	public string rewardId = string.Empty;

	public int rewardCount;
}
