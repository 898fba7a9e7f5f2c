using UnityEngine;

/// <summary>
/// One avatar choice in the player name panel's avatar grid.
/// </summary>
public class GUIElement_HubPlayerAvatar : GUIElement_Base
{
	public UISprite iconSprite;
	public GUIButton button;

	private Item m_avatar;

	public Item Avatar { get { return m_avatar; } }

	public void Setup(Item avatar)
	{
		m_avatar = avatar;
		iconSprite.spriteName = avatar.iconName;
	}
}
