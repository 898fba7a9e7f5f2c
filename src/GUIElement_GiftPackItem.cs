/// <summary>
/// One entry of a gift pack's contents: the item's icon and name and how many the pack gives.
/// </summary>
public class GUIElement_GiftPackItem : GUIElement_Base
{
	public UISprite iconSprite;
	public UILabel nameLabel;
	public UILabel countLabel;

	public void Init(Item item, int count)
	{
		if (iconSprite)
		{
			iconSprite.spriteName = item.IconName;
		}
		if (nameLabel)
		{
			GUIUtils.SetTerm(nameLabel, item.DisplayName);
		}
		if (countLabel)
		{
			countLabel.text = "x" + count;
		}
	}
}
