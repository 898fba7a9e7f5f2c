using UnityEngine;

/// <summary>
/// One tab of the shop: its button, icon and "hot" badge. The selected tab stays toggled.
/// </summary>
public class GUIElement_ShopTab : GUIElement_Base
{
	public GUIButton button;

	public UISprite iconSprite;

	public UISprite hotSprite;

	private bool m_isSelected;

	public bool IsSelected
	{
		get { return m_isSelected; }
		set
		{
			m_isSelected = value;
			button.toggleMode = value ? GUIButton.ToggleMode.SelectOnly : GUIButton.ToggleMode.None;
			button.IsSelected = value;
		}
	}
}
