/*
 * Counts time spent in the desired player category, and resets it whenever the player leaves that
 * category or is absent.
 */
using UnityEngine;

public class Challenge_AvoidMounts : Challenge_Time
{
	public string desiredCategory = "skier";
	
	protected override void Update()
	{
		base.Update();
		
		if (Player.Instance && Player.Instance.Category == desiredCategory)
		{
			Increment(Time.deltaTime);
		}
		else
		{
			ResetTime();
		}
	}
}
