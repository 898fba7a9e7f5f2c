using UnityEngine;

/// <summary>
/// Game-specific input queries for the GUI.
/// </summary>
public static class GUICustomInput
{
	/// <summary>
	/// True while the player holds a press on the screen, which is the jump input of the game.
	/// </summary>
	public static bool IsJumpPressed
	{
		get { return GUIScreenManager.Instance && GUIScreenManager.FallThroughPressCount > 0; }
	}
}
