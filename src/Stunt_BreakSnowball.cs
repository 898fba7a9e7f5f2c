/*
 * Awards a score when a snowball player breaks on collision, using the first descriptor whose
 * category equals the player's category. A player whose category matches no descriptor scores
 * nothing. Manager must be set before the event fires.
 */
using UnityEngine;

public class Stunt_BreakSnowball : Stunt
{
	public SnowballDescriptor[] snowballDescriptors;

	[System.Serializable]
	public class SnowballDescriptor
	{
		public string category = "snowball";
		public string description = "Strike!";
		public int score = 1000;
	}

	void OnBreakOnCollision(Player_Snowball player)
	{
		for (int i=0; i<this.snowballDescriptors.Length; ++i)
		{
			if (player.Category == this.snowballDescriptors[i].category)
			{
				SnowballDescriptor desc = this.snowballDescriptors[i];
				this.Manager.AddScore(desc.score, desc.description);
				break;
			}
		}
	}

	protected override void OnEnable()
	{
		Player_Snowball.BreakOnCollision += this.OnBreakOnCollision;
	}

	protected override void OnDisable()
	{
		// Unsubscribing matters because the static event would otherwise keep calling a disabled
		// stunt.
		Player_Snowball.BreakOnCollision -= this.OnBreakOnCollision;
	}
}
