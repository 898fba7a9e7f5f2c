/*
 * Fills a player summary panel with avatar, name, rank, star and coin counts, then rebuilds one
 * row per linked account. The third row argument is true only where that account equals
 * strikeoutAccount. An unknown avatar leaves the icon unchanged, and an empty name falls back to
 * the default player name.
 */
using UnityEngine;

public class GUILinkConflictPlayer : MonoBehaviour
{
	public UISprite iconSprite;
	
	public UILabel nameLabel;
	
	public UILabel rankLabel;
	
	public UILabel starCountLabel;

	public UILabel coinCountLabel;
	
	public GUIButton button;
	
	public GUIElementList accountList;

	public void Setup(OnlinePlayer player, OnlineAccount strikeoutAccount)
	{
		Item avatarItem = ItemManager.Instance.GetItem("avatar", player.avatar);
		if (avatarItem)
		{
			iconSprite.spriteName = avatarItem.IconName;
		}
		
		nameLabel.text = (!string.IsNullOrEmpty(player.name) ? player.name : SaveGameManager.DefaultPlayerName);
		
		rankLabel.text = player.rank.ToString();

		starCountLabel.text = player.stars.ToString();

		coinCountLabel.text = player.coins.ToString("N0");

		accountList.ClearElements();
		foreach (OnlinePlayer.AccountInfo info in player.accounts)
		{
			GUIElement_AccountLinkConflictAccount element = accountList.AddElement<GUIElement_AccountLinkConflictAccount>();
			element.Setup(info.name, info.account.iconName, info.account == strikeoutAccount);
		}

		accountList.UpdateElementPositions();
	}
}
