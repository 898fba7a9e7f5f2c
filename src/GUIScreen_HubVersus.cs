using UnityEngine;

/// <summary>
/// The versus (player against player) screen opened from the title menu.
/// </summary>
public class GUIScreen_HubVersus : GUIScreen
{
	public override bool OnBack()
	{
		return GUIScreenManager.PopScreen();
	}
}
