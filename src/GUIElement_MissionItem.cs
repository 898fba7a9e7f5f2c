using UnityEngine;

/// <summary>
/// Mission item display: setting item shows its iconName plus "circle" and its localized name.
/// </summary>
public class GUIElement_MissionItem : GUIElement_Base
{
	public UISprite icon;
	public UILabel name;
	
	private Item m_item;
	
	public Item item
	{
		set
		{
			m_item = value;
			
			icon.spriteName = m_item.iconName + "circle";
			GUIUtils.SetTerm( name,item.DisplayName);
		}
		get { return m_item; }
	}
}
