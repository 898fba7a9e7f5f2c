/*
 * Restarts the distance run when the player triggers an effect of a listed category. The handler
 * is attached on enable and removed on disable, so events count only while the challenge is
 * active.
 */
using UnityEngine;

public class Challenge_AvoidTriggerEffect : Challenge_Distance
{
	public string[] effectCategories;
	
	void OnPlayerTriggerEffect(Player player, EffectTrigger effectTrigger)
	{
		foreach (var category in effectCategories)
		{
			if (effectTrigger.effectCategory == category)
			{
				ClearDistance();
				break;
			}
		}
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		EffectTrigger.OnPlayerTriggerEffect += OnPlayerTriggerEffect;
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		EffectTrigger.OnPlayerTriggerEffect -= OnPlayerTriggerEffect;
	}
}
