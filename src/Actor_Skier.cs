using UnityEngine;

/// <summary>
/// An actor with a visual model, sliding down the slope at its physics speed.
/// </summary>
public class Actor_Skier : Actor
{
	public ModelRenderer model;
}
