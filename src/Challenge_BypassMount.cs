/*
 * Adds one to the count when the player bypasses a mount. The player category must match or be
 * unset, and the interaction category must match the required mount category or that must be
 * unset. The handler is attached only while the challenge is enabled.
 */
using UnityEngine;

public class Challenge_BypassMount : Challenge_Count
{
	[System.Serializable]
	public class BypassMountRequirements
	{
		public string playerCategory;
		public string mountCategory;
	}
	
	public BypassMountRequirements bypassMountRequirements;
	
	void OnPlayerBypassedMount(Player player, InteractionTrigger interaction)
	{
		if (!CheckPlayerCategory(player, bypassMountRequirements.playerCategory))
		{
			return;
		}
		
		if (!string.IsNullOrEmpty(bypassMountRequirements.mountCategory) && bypassMountRequirements.mountCategory != interaction.category)
		{
			return;
		}
		
		IncrementCount(1);
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		Player.BypassedMount += OnPlayerBypassedMount;
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		Player.BypassedMount -= OnPlayerBypassedMount;
	}
}
