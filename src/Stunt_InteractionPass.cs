/*
 * Awards a score when an interaction trigger reports that it was passed, using the first
 * descriptor whose category equals the trigger's category. Triggers with no matching descriptor
 * score nothing. The handler is attached to the static Passed event only while this component is
 * enabled.
 */
using UnityEngine;

public class Stunt_InteractionPass : Stunt
{
	public InteractionDescriptor[] interactionDescriptors;

	[System.Serializable]
	public class InteractionDescriptor
	{
		public string category = "snowman";
		public string description = "Hit and run!";
		public int score = 100;
	}

	void OnInteractionPassed(InteractionTrigger trigger, Player sourcePlayer)
	{
		for (int i=0; i<this.interactionDescriptors.Length; ++i)
		{
			if (trigger.category == this.interactionDescriptors[i].category)
			{
				InteractionDescriptor desc = this.interactionDescriptors[i];
				this.Manager.AddScore(desc.score, desc.description);
				break;
			}
		}
	}

	protected override void OnEnable()
	{
		InteractionTrigger.Passed += this.OnInteractionPassed;
	}

	protected override void OnDisable()
	{
		InteractionTrigger.Passed -= this.OnInteractionPassed;
	}
}
