using UnityEngine;

/// <summary>
/// One line of an item's stats on the shop pedestal, with a positive or negative icon and label
/// look.
/// </summary>
public class GUIElement_ShopItemStat : GUIElement_Base
{
	public UILabel descriptionLabel;

	public UISprite iconSprite;

	public string positiveIconSpriteName = "icon_stat_positive";

	public string negativeIconSpriteName = "icon_stat_negative";

	public GUILabelTheme positiveLabelTheme;

	public GUILabelTheme negativeLabelTheme;
}
