using UnityEngine;

/// <summary>
/// A list entry that is just a sprite.
/// </summary>
public class GUIElement_Sprite : GUIElement_Base
{
	public UISprite sprite;
}
