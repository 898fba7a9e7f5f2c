using UnityEngine;

/// <summary>
/// The player's profile screen in the hub.
/// </summary>
public class GUIScreen_HubProfile : GUIScreen
{
	public override bool OnBack()
	{
		return GUIScreenManager.PopScreen();
	}
}
