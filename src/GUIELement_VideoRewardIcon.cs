/// <summary>
/// One map icon in the video reward panel.
/// </summary>
public class GUIELement_VideoRewardIcon : GUIElement_Base
{
	public UISprite iconSprite;

	public void SetIconName(string iconName)
	{
		if (iconSprite)
		{
			iconSprite.spriteName = iconName;
		}
	}
}
