/*
 * One tile in the novice login award list. Init fills the icon, name and "x" count from
 * NoviceAwardData; coin and token packs use fixed sprites and category terms, and awards already
 * received are greyed out. SetHighLight restyles a featured tile, with icon scale and rotation
 * chosen by item kind. Selet marks the tile as claimable, and OnClick then claims it once: it
 * hides the award panel, opens the gift panel, switches the tile to the received look and reports
 * an analytics event.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIElement_NoviceAwardItem : GUIElement_Base {

	public UISprite bg;
	public UISprite icon;
	public UISprite recive;
	public UISprite get;
	public UILabel name;
	public UILabel num;
	
	/// <summary>
	/// Stored by Init and read by SetHighLight and OnClick.
	/// </summary>
	NoviceAwardData mNoviceAwardData;
	/// <summary>
	/// Set by Selet; OnClick acts only while it is true.
	/// </summary>
	bool bSelet = false;
	
	public void Init(NoviceAwardData data)
	{
		mNoviceAwardData = data;
		// With no reward item the data is still stored, but no label or sprite is filled in.
		if (data.noviceReward.item != null) {
			string str = GUIUtils.GetTermTranslation(data.noviceReward.item.DisplayName);
			num.text = "x"+ data.num;
			
			if(data.noviceReward.item is Item_CoinPack){
				icon.spriteName = "gui_item_coin";
				GUIUtils.SetTerm(name, "ITEM_CATEGORY_COINS");
			}else if (data.noviceReward.item is Item_TokenPack){
				icon.spriteName = "gui_item_token";
				GUIUtils.SetTerm(name, "ITEM_CATEGORY_TOKENS");
			}else{
				icon.spriteName = data.noviceReward.item.IconName;
				name.text = str;
			}
			
			// Received awards show the received marker, and the background, icon and both labels
			// are tinted to grey (168, 168, 168).
			if(data.Received){
				recive.gameObject.SetActive(true);
				bg.color = GameTools.GetColor(168f,168f,168f);
				icon.color = GameTools.GetColor(168f,168f,168f);
				name.color = GameTools.GetColor(168f,168f,168f);
				num.color = GameTools.GetColor(168f,168f,168f);
			}
		}
	}
	
	public void SetHighLight()
	{
		// A single-quantity award hides its count and moves the icon to (1, 1, 1).
		if (mNoviceAwardData.num == 1) {
			num.gameObject.SetActive (false);
			icon.transform.localPosition = Vector3.one;
		}
		name.color = GameTools.GetColor (255, 255, 153);

		if (mNoviceAwardData.noviceReward.item is Item_Equipment) {
			icon.transform.localScale = new Vector3 (2, 2);
			icon.transform.localEulerAngles = new Vector3 (0, 0, -50);
		} else if (mNoviceAwardData.noviceReward.item is Item_Costume) {
			icon.transform.localScale = new Vector3 (1.5f, 1.5f);
		} else if (ItemManager.Instance.GetItemSet (mNoviceAwardData.noviceReward.item).name.Equals ("scarf")) {
			icon.transform.localEulerAngles = new Vector3 (0, 0, -10);
			icon.transform.localScale = new Vector3 (1.8f, 1.8f);
		} else {
			icon.transform.localScale = new Vector3 (1.8f, 1.8f);
		}
	}

	public void Selet(bool select)
	{
		bSelet = select;
		get.gameObject.SetActive (bSelet);
	}

	public void OnClick()
	{
		// Only a selected, not yet received award can be claimed.
		if (bSelet && mNoviceAwardData != null && !mNoviceAwardData.Received) {
			GUIPiece.Get<GUIPiece_NoviceAward>().Hide();
			GUIPiece.Get<GUIPiece_Gift>().ShowGift(mNoviceAwardData.noviceReward, mNoviceAwardData.TransactionId, string.Empty);
			
			// Clearing bSelet blocks further claims from this tile until Selet(true) is called
			// again.
			bSelet = false;
			get.gameObject.SetActive (bSelet);
			recive.gameObject.SetActive(!bSelet);
			
			var rewardData = new Dictionary<string, int>();
			rewardData.Add("Day",(mNoviceAwardData.index));
			// The award's index is reported under the key "Day".
			Yodo1DataAnalytics.TrackDplusEvent("FRESH_LOGIN_REWARD", rewardData);
		}
	}

}
