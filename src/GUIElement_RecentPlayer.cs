using UnityEngine;

/// <summary>
/// One recent-player entry: SetupCustom shows the fixed custom icon and localized name, and Setup
/// shows a player's own icon and raw name.
/// </summary>
public class GUIElement_RecentPlayer : GUIElement_Base
{
	public UISprite iconSprite;
	public UILabel nameLabel;
	public GUIButton button;

	[Header("Defaults")]
	public string defaultIconName;
	public string customIconName;
	public string customNameTerm;

	public void SetupCustom()
	{
		iconSprite.spriteName = customIconName;
	   GUIUtils.SetTerm(nameLabel, customNameTerm);
	}
	
	public void Setup(string iconName, string playerName)
	{
		// A null or empty icon name falls back to defaultIconName.
		iconSprite.spriteName = !string.IsNullOrEmpty(iconName) ? iconName : defaultIconName;
		nameLabel.text = playerName;
	}
}
