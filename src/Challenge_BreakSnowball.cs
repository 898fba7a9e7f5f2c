/*
 * Adds one to the count each time a snowball player breaks on collision, provided its category
 * matches the required one or none is required. The handler is attached only while the challenge
 * is enabled.
 */
using UnityEngine;

public class Challenge_BreakSnowball : Challenge_Count
{
	[System.Serializable]
	public class BreakRequirements
	{
		public string playerCategory;
	}

	public BreakRequirements breakRequirements;

	void OnSnowballBreakOnCollision(Player_Snowball player)
	{
		if (string.IsNullOrEmpty(breakRequirements.playerCategory) || player.category == breakRequirements.playerCategory)
		{
			IncrementCount(1);
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		Player_Snowball.BreakOnCollision += OnSnowballBreakOnCollision;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		Player_Snowball.BreakOnCollision -= OnSnowballBreakOnCollision;
	}
}
