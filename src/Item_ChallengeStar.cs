/*
 * Wraps a Challenge as an item that is always unlocked, takes its description from the challenge,
 * and stays available only while a challenge is set and not complete.
 */
using UnityEngine;

public class Item_ChallengeStar : Item
{
	public Challenge Challenge { get; set; }

	public override string Description
	{
		get
		{
			return Challenge.Description;
		}
	}

	public override bool IsAvailable
	{
		get
		{
			return base.IsAvailable && Challenge != null && !Challenge.IsComplete;
		}
	}

	public override bool Unlocked
	{
		get
		{
			return true;
		}
	}
}
