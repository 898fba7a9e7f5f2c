/*
 * Restarts the distance run whenever the player collects an item whose category is listed; the
 * handler is attached only while the challenge is enabled.
 */
using UnityEngine;

public class Challenge_AvoidCollect : Challenge_Distance
{
	public string[] collectableCategories;

	void OnPlayerCollect(Player player, Collectable collectable)
	{
		foreach (var category in collectableCategories)
		{
			if (collectable.category == category)
			{
				ClearDistance();
				break;
			}
		}
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		Collectable.OnPlayerCollect += OnPlayerCollect;
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		Collectable.OnPlayerCollect -= OnPlayerCollect;
	}
}
