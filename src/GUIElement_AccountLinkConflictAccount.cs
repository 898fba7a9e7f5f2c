using UnityEngine;

/// <summary>
/// One linked account listed under a profile on the account link conflict screen; the account
/// being linked is drawn struck out.
/// </summary>
public class GUIElement_AccountLinkConflictAccount : GUIElement_Base
{
	public UISprite iconSprite;
	public UILabel nameLabel;
	public GameObject strikeoutObject;

	public void Setup(string accountName, string iconName, bool isStruckOut)
	{
		nameLabel.text = accountName;
		iconSprite.spriteName = iconName;
		strikeoutObject.SetActive(isStruckOut);
	}
}
