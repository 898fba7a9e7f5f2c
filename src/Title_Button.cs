/*
 * A title or gift-bag button that sets its look from a gift type or a name string and passes
 * clicks to two optional callbacks. For the video-ad type it switches to the ad layout and shows
 * either a countdown or the ad reward count, checking again when the countdown calls back.
 */
using System;
using UnityEngine;

/// <summary>
/// 礼物包 点击按钮射箭头
/// </summary>
public class Title_Button : GUIButton
{
	public GameObject Contain;
	public UILabel iconName;
	public UISprite icon;
	public UISprite videoIcon;
	public GameObject headIcon;
	public GameObject videoAdContain;
	public UILabel TokenCountlabel;
	public UISprite TokenSprite;
	public UILabel Timerlabel;
	public UILabel namelabel;
	private GUIPiece_GiftBag.GiftType type;
	public Action action;
	public Action<GUIPiece_GiftBag.GiftType> actionIndexEvent;

	public GUIPiece_GiftBag.GiftType Type
	{
		get
		{
			return type;
		}
		set
		{
			type = value;
			// Setting Type also renames the object, e.g. a type printing as videoAd gives
			// "button_videoAd"; other types get sprite "icon_giftbag_" plus the type and term
			// "Gift_" plus the type.
			name = "button_" + type;
			if (type == GUIPiece_GiftBag.GiftType.videoAd)
			{
				Contain.SetActive(false);
				videoAdContain.SetActive(true);
				TokenSprite.spriteName = "gui_icon_coin";
				TokenCountlabel.color = new Color(245 / 255f, 208 / 255f, 64 / 255f);
				TokenCountlabel.effectColor = new Color(109 / 255f, 74 / 255f, 11 / 255f);
				ResetAdWatch();
			}
			else
			{
				string naem = "Gift_" + type;
				icon.spriteName = "icon_giftbag_" + type;
				GUIUtils.SetTerm(iconName, naem);
			}

		}
	}
	/// <summary>
	/// 初始化 
	/// </summary>
	/// <param name="str">按钮图片 和名字 </param>
	public void Init(string str)
	{
		// Example: str "shop" names the object "shop_Button", sets term "TITLE_SHOP" and sprite
		// "icon_shop".
		base.name = str + "_Button";
		string name = "title_" + str;
		GUIUtils.SetTerm(iconName, name.ToUpper());
		icon.spriteName = "icon_" + str;
	}

	public void OnClick()
	{
		// Both callbacks run in turn, each only if set; the indexed one receives the current Type.
		if (action != null)
		{
			action();
		}
		if (actionIndexEvent != null)
		{
			actionIndexEvent(Type);
		}
	}


	/// <summary>
	/// 设置icon
	/// </summary>
	/// <returns>icon名字</returns>
	/// <param name="str">礼物包名字</param>
	private string SetIcon(string str, bool lbl)
	{
		string ss = string.Empty;
		ss = "icon_" + str;
		return ss;
	}


	/// <summary>
	/// 跟新广告按钮
	/// </summary>
	/// <returns><c>true</c>, if ad watch was reset, <c>false</c> otherwise.</returns>
	public bool ResetAdWatch()
	{
		// Returns true only while a countdown is shown, which needs at least one watched video and
		// a positive interval; in every other case the label shows the ad reward count.
		if (Yodo1SDKManager.instance.GetVideoWatchedCount() > 0)
		{
			if (Yodo1SDKManager.instance.videoTimeInterval > 0)
			{
				ReSetLabel(false, Yodo1SDKManager.instance.GetformatTime(Yodo1SDKManager.instance.videoTimeInterval));
				// The callback reruns this method, which rechecks the watched count and interval
				// and picks the label again.
				Yodo1SDKManager.instance.GetformatTime(Timerlabel, Yodo1SDKManager.instance.videoTimeInterval, () =>
				{
					ResetAdWatch();
				});
				return true;
			}
			else
			{
				ReSetLabel(true, Yodo1SDKManager.instance.AdRewardCount().ToString());
			}
		}
		else
		{
			ReSetLabel(true, Yodo1SDKManager.instance.AdRewardCount().ToString());
		}
		return false;
	}

	void ReSetLabel(bool act, string str)
	{
		// Writes to the videoAd button held by the gift bag button piece and falls back to this
		// button's own labels if that button is missing; if the piece itself is not found, nothing
		// changes.
		GUIPiece_GiftBagButton piece = GUIPiece.Get<GUIPiece_GiftBagButton>();
		if (piece)
		{
			Title_Button button = piece.GetButton(GUIPiece_GiftBag.GiftType.videoAd);
			if (button != null && button.transform != null)
			{
				button.namelabel.gameObject.SetActive(act);
				button.TokenCountlabel.gameObject.SetActive(act);
				button.Timerlabel.gameObject.SetActive(!act);
				button.TokenSprite.spriteName = "gui_icon_coin";
				button.TokenCountlabel.color = new Color(245 / 255f, 208 / 255f, 64 / 255f);
				if (act)
				{
					button.TokenCountlabel.text = str;
				}
				else
				{
					button.Timerlabel.text = str;
				}

			}
			else
			{
				namelabel.gameObject.SetActive(act);
				TokenCountlabel.gameObject.SetActive(act);
				Timerlabel.gameObject.SetActive(!act);

				if (act)
				{
					TokenCountlabel.text = str;
				}
				else
				{
					Timerlabel.text = str;
				}
			}





		}
	}
}
