/*
 * Awards a score when a player bypasses a mount, matching the interaction's category rather than
 * the player's. Only the first matching descriptor counts. The handler stays on the static event
 * only while this component is enabled.
 */
using UnityEngine;

public class Stunt_BypassMount : Stunt
{
	public MountDescriptor[] mountDescriptors;

	[System.Serializable]
	public class MountDescriptor
	{
		public string category = "yeti";
		public string description = "Yeti dodger!";
		public int score = 100;
	}

	void OnPlayerBypassedMount(Player player, InteractionTrigger interaction)
	{
		for (int i=0; i<this.mountDescriptors.Length; ++i)
		{
			if (interaction.category == this.mountDescriptors[i].category)
			{
				MountDescriptor desc = this.mountDescriptors[i];
				this.Manager.AddScore(desc.score, desc.description);
				break;
			}
		}
	}

	protected override void OnEnable()
	{
		Player.BypassedMount += this.OnPlayerBypassedMount;
	}

	protected override void OnDisable()
	{
		Player.BypassedMount -= this.OnPlayerBypassedMount;
	}
}
