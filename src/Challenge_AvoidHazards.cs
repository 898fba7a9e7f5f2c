/*
 * Accumulates time every frame and resets it when the player hits a hazard of a listed category.
 * With requireDamageDone set, hits that did no damage are ignored. The handler is attached only
 * while the challenge is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class Challenge_AvoidHazards : Challenge_Time
{
	public bool requireDamageDone;
	public List<string> hazardCategories = new List<string>();
	
	void OnHitHazard(Player player, Hazard hazard, Player.HitHazardInfo info)
	{
		if(requireDamageDone && !info.wasDamageDone) {
			return;
		}
		if (hazardCategories.Contains(hazard.category))
		{
			ResetTime();
		}
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		Player.HitHazard += OnHitHazard;
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		Player.HitHazard -= OnHitHazard;
	}
	
	protected override void Update()
	{
		base.Update();
		Increment(Time.deltaTime);
	}
}
