/*
 * Runs a pre-game boost panel with four buffs (blue, coin, score, max), granted one at a time by a
 * weighted random draw. OnShowing resets every buff, the weights and the purchase price step. Each
 * paid click spends coins or tokens according to the next expends entry, then draws a buff through
 * CallbackVedioReward and GetRandom, which marks that buff active and removes its weight. Active
 * state lives in static flags, so SetBoosterBuffer, SetComboBuffer, GetScoreBuffer, GetCoinBuffer
 * and CalculateScore can read it after the panel closes. The GO button hides the panel and starts
 * or restarts the mission, depending on which screen is open.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ArabicSupport;
using UnityEngine;

public class GUIPiece_Yodo1Video : GUIPiece
{
	public GUITransition m_transition;

	public UISprite m_Blue_Back;

	public UISprite m_Blue;

	public GameObject m_BlueEffect;

	public UISprite m_Coin_Back;

	public UISprite m_Coin;

	public GameObject m_CoinEffect;

	public UISprite m_Score_Back;

	public UISprite m_Score;

	public GameObject m_TokenEffect;

	public UISprite m_Max_Back;

	public UISprite m_Max;

	public GameObject m_MaxEffect;

	public GUIButton m_GOButton;

	public GUIButton m_VideoButton;

	public UILabel m_videoLabel;

	public UISprite m_videoButtonSprite;

	public UISprite m_videoIcon;

	/// <summary>
	/// Number of buff slots the loops walk; OnShowing sets it to 4, matching m_buffList.
	/// </summary>
	private int m_bufferCount;

	/// <summary>
	/// These flags are static so the chosen buffs outlive this panel and can be read through the
	/// getters below. Within this class, only ActiveBuffEffect sets them.
	/// </summary>
	public static bool m_blueBuffer;

	public static bool m_coinBuffer;

	public static bool m_scoreBuffer;

	public static bool m_maxBuffer;

	/// <summary>
	/// Caps the number of draws: CallbackVedioReward stops offering more once this many buffs are
	/// active. It defaults to 4 and can be overridden online.
	/// </summary>
	private int m_videoCount;

	private bool m_hasVideo;

	public GUIButton m_AndroidGoinButton;

	public UILabel m_AndroidGoinLabel;

	public GameObject m_AndroidgameObject;

	public UILabel m_AndroidCoinDescribe2;

	public UISprite m_AndroidGoinSprite;

	public UISprite m_AndroidSprite;

	/// <summary>
	/// Index into expends for the next purchase; each successful buy moves it forward by one step.
	/// </summary>
	private int OwnedBuffBuyCount;

	/// <summary>
	/// Keys of buffs not yet granted; a count of 4 means none has been granted.
	/// </summary>
	private Dictionary<string, string> m_bufferDic = new Dictionary<string, string>();

	private string[] m_buffList = new string[]
	{
		"blue",
		"coin",
		"score",
		"max"
	};

	/// <summary>
	/// Draw weight for each buff still on offer, summed by GetRandom. Granted buffs are removed.
	/// </summary>
	private Dictionary<string, int> m_randomDic = new Dictionary<string, int>();

	/// <summary>
	/// Weights by index, walked by GetRandom. A granted buff's entry is set to 0 so its weight
	/// drops out while the indices stay aligned with m_buffList.
	/// </summary>
	private int[] m_randomList = new int[]
	{
		45,
		30,
		15,
		10
	};

	/// <summary>
	/// Purchase steps written as "currency,amount". Currency "1" charges coins and "2" charges
	/// tokens; any other first part marks the end, and its second part is shown as the label.
	/// </summary>
	private string[] expends = new string[]
	{
		"1,30",
		"1,80",
		"2,5",
		"2,10",
		"-----,max"
	};

	protected override void Awake()
	{
		base.Awake();
		this.m_AndroidGoinButton.Clicked += this.AndroidGoinButtonDelegate;
		this.m_VideoButton.Clicked += this.VideoButtonDelegate;
		this.m_GOButton.Clicked += this.GOButtonDelegate;
	}

	public override bool OnBack()
	{
		this.Hide();
		return true;
	}

	protected override void OnShowing()
	{
		base.OnShowing();
		Yodo1DataAnalytics.TrackDplusEvent("SHOW_BUFF_COUNT");
		Yodo1SDKManager.EventWithSwitchScreenAndType("VIDEO_BUFFER_SHOW", Yodo1SDKManager.EventKind.NONE, string.Empty);
		// Styles the video button as available or not, and stores the result in m_hasVideo, which
		// VideoButtonDelegate checks first.
		if (Yodo1SDKManager.HasAdVideo())
		{
			this.m_videoButtonSprite.color = Yodo1SDKManager.instance.lightColor;
			this.m_videoIcon.color = Yodo1SDKManager.instance.lightColor;
			this.m_videoLabel.color = Yodo1SDKManager.instance.lightColor;
			this.m_videoLabel.text = "获得免费祝福";
			this.m_hasVideo = true;
		}
		else
		{
			this.m_videoButtonSprite.color = Yodo1SDKManager.instance.darkColor;
			this.m_videoIcon.color = Yodo1SDKManager.instance.darkColor;
			this.m_videoLabel.color = Yodo1SDKManager.instance.darkColor;
			this.m_videoLabel.text = "现在没有了";
			this.m_hasVideo = false;
		}
		// Purchasing restarts at the first step each time, so expends[0] sets a 30-coin price
		// label with the coin icon.
		this.OwnedBuffBuyCount = 0;
		this.m_AndroidSprite.color = Yodo1SDKManager.instance.lightColor;
		this.ChangeAndroidGoinShow(this.expends[this.OwnedBuffBuyCount]);
		// Only the purchase path is visible, because the video button is hidden every time the
		// panel opens.
		this.m_VideoButton.gameObject.SetActive(false);
		this.m_AndroidGoinButton.gameObject.SetActive(true);
		this.m_AndroidgameObject.SetActive(true);
		this.m_AndroidCoinDescribe2.gameObject.SetActive(false);
		this.m_bufferCount = 4;
		this.m_bufferDic.Clear();
		this.m_randomDic.Clear();
		// Restores the weights that CallbackVedioReward set to zero during the previous showing.
		this.m_randomList = new int[]
		{
			45,
			30,
			15,
			10
		};
		// Rebuilds both maps from scratch, so every buff is on offer again with its starting
		// weight.
		for (int i = 0; i < this.m_bufferCount; i++)
		{
			this.m_bufferDic.Add(this.m_buffList[i], i.ToString());
			this.m_randomDic.Add(this.m_buffList[i], this.m_randomList[i]);
		}
		this.ResetVideoValue();
		this.m_transition.Show();
		this.m_videoCount = 4;
		// When this online parameter is non-empty, it replaces the default cap. It is parsed with
		// int.Parse, so it must be an integer string.
		string uMOnlineParams = Yodo1SDKManager.GetUMOnlineParams("LUCKYVIEW_VIDEO_COUNT");
		if (!string.IsNullOrEmpty(uMOnlineParams))
		{
			this.m_videoCount = int.Parse(uMOnlineParams);
		}
	}

	public void ResetVideoValue()
	{
		for (int i = 0; i < 4; i++)
		{
			this.ActiveBuffEffect(i, false);
		}
	}

	public void AndroidGoinButtonDelegate(GUIButton button)
	{
		// Nothing advances unless the currency was actually spent; a failed check leaves the price
		// step unchanged.
		if (!this.OnAndroidGoinButtonDown(button, this.expends[this.OwnedBuffBuyCount]))
		{
			return;
		}
		this.OwnedBuffBuyCount++;
		// A paid purchase grants a buff through the same path as a finished video.
		this.CallbackVedioReward(true);
		this.ChangeAndroidGoinShow(this.expends[this.OwnedBuffBuyCount]);
	}

	private void ChangeAndroidGoinShow(string data)
	{
		// The first part picks the icon; for example, "2,10" shows the token icon with the label
		// 10.
		string[] parts = data.Split(new char[]
		{
			','
		});
		string currency = parts[0];
		if (currency != null)
		{
			if (!(currency == "1"))
			{
				if (currency == "2")
				{
					this.m_AndroidGoinSprite.spriteName = "gui_icon_token";
				}
				else
				{
					// Any first part other than 1 or 2 ends buying: the price panel is hidden and
					// the finished text is shown in its place.
					this.m_AndroidgameObject.SetActive(false);
					this.m_AndroidCoinDescribe2.text = "已拥有全部效果";
					this.m_AndroidCoinDescribe2.gameObject.SetActive(true);
					this.m_AndroidSprite.color = Yodo1SDKManager.instance.darkColor;
				}
			}
			else
			{
				this.m_AndroidGoinSprite.spriteName = "gui_icon_coin";
			}
		}
		this.m_AndroidGoinLabel.text = parts[1];
	}

	private bool OnAndroidGoinButtonDown(GUIButton button, string data)
	{
		string[] array = data.Split(new char[]
		{
			','
		});
		// The price is converted before the currency is checked, so the second part must be
		// numeric for every entry passed here.
		int num = Convert.ToInt32(array[1]);
		string text = array[0];
		if (text != null)
		{
			if (!(text == "1"))
			{
				if (text == "2")
				{
					// When the player is short, offline play replaces the price panel with a
					// not-enough message, while online play opens a store purchase. Either way, no
					// buff is granted and the step stays the same.
					if (SaveGameManager.Tokens < num)
					{
						if (!Yodo1SDKManager.IsOnlineMode())
						{
							this.m_AndroidgameObject.SetActive(false);
							GUIUtils.SetTerm(this.m_AndroidCoinDescribe2, "COIN2_NOT_ENOUGH");
							this.m_AndroidCoinDescribe2.gameObject.SetActive(true);
							this.m_AndroidSprite.color = Yodo1SDKManager.instance.darkColor;
						}
						else
						{
							Singleton<StoreManager>.Instance.PurchaseProduct("product_token_1", false, "COIN2_NOT_ENOUGH");
						}
						return false;
					}
					Yodo1SDKManager.EventWithJson("COST_TOKEN_ITEM", "buff");
					// Tokens are removed and saved right away, before the buff is drawn.
					SaveGameManager.RemoveTokens(num);
					SaveGameManager.Save();
					return true;
				}
			}
			else
			{
				// Coins follow the same short-balance path as tokens, each with its own message
				// term and store product.
				if (SaveGameManager.Coins < num)
				{
					if (!Yodo1SDKManager.IsOnlineMode())
					{
						this.m_AndroidgameObject.SetActive(false);
						GUIUtils.SetTerm(this.m_AndroidCoinDescribe2, "COIN_NOT_ENOUGH");
						this.m_AndroidCoinDescribe2.gameObject.SetActive(true);
						this.m_AndroidSprite.color = Yodo1SDKManager.instance.darkColor;
					}
					else
					{
						Singleton<StoreManager>.Instance.PurchaseProduct("product_coin_1", false, "COIN2_NOT_ENOUGH");
					}
					return false;
				}
				Yodo1SDKManager.EventWithJson("COST_COIN_ITEM", "buff");
				Yodo1DataAnalytics.TalkingDataOnPurchase("buff", 1, num, Yodo1DataAnalytics.CurrencyType.COIN);
				SaveGameManager.RemoveCoins(num);
				SaveGameManager.Save();
				return true;
			}
		}
		// Unknown currency codes are never charged and grant nothing.
		return false;
	}

	private void OnPurchaseSuccess(string value, string transitionId)
	{
		// Both handlers are unsubscribed whichever one fires, so each subscription handles at most
		// one purchase result.
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= this.OnPurchaseSuccess;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= this.OnPurechaseFailed;
	}

	private void OnPurechaseFailed(string value)
	{
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= this.OnPurchaseSuccess;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= this.OnPurechaseFailed;
	}

	public void VideoButtonDelegate(GUIButton button)
	{
		// m_hasVideo is set in OnShowing, or turned off by CallbackVedioReward once the cap is
		// reached. The SDK is asked again below because availability can change while the panel is
		// open.
		if (!this.m_hasVideo)
		{
			GUIPiece.Get<GUIPiece_Reward>().changeMessageText(GUIUtils.GetTermTranslation("NOVIDEO_TIP_BUFF"));
			GUIPiece.Get<GUIPiece_Reward>().Show(string.Empty);
			return;
		}
		Yodo1SDKManager.EventWithJson("CLICK_AD", "GAME_START");
		if (Yodo1SDKManager.HasAdVideo())
		{
			// Game audio is muted before the ad plays.
			AudioListener.volume = 0f;
			Yodo1SDKManager.ShowAdVideo(Yodo1SDKManager.VideoStatus.BUFFER);
			Yodo1SDKManager.EventWithSwitchScreenAndType("VIDEO_BUFFER_", Yodo1SDKManager.EventKind.NONE, string.Empty);
		}
		else
		{
			GUIPiece.Get<GUIPiece_Reward>().changeMessageText(GUIUtils.GetTermTranslation("NOVIDEO_TIP_BUFF"));
			GUIPiece.Get<GUIPiece_Reward>().Show(string.Empty);
			Yodo1SDKManager.EventWithJson("NO_VIDEO_BUFFER", "NONE_VIDEO");
		}
	}

	private void ActiveBuffEffect(int type, bool active)
	{
		string bluePrefix = "blue";
		string coinPrefix = "coin";
		string scorePrefix = "score";
		string maxPrefix = "max";
		string backPrefix = "icon_back";
		// The active state appends "_active" to the sprite names, so coin becomes coin_active and
		// icon_back becomes icon_back_active.
		string activeSuffix = (!active) ? string.Empty : "_active";
		// Indices 0 to 3 follow m_buffList; any other value returns without changing anything.
		switch (type)
		{
		case 0:
			this.m_Blue.spriteName = bluePrefix + activeSuffix;
			this.m_Blue_Back.spriteName = backPrefix + activeSuffix;
			this.m_BlueEffect.gameObject.SetActive(active);
			GUIPiece_Yodo1Video.m_blueBuffer = active;
			break;
		case 1:
			this.m_Coin.spriteName = coinPrefix + activeSuffix;
			this.m_Coin_Back.spriteName = backPrefix + activeSuffix;
			this.m_CoinEffect.gameObject.SetActive(active);
			GUIPiece_Yodo1Video.m_coinBuffer = active;
			break;
		case 2:
			this.m_Score.spriteName = scorePrefix + activeSuffix;
			this.m_Score_Back.spriteName = backPrefix + activeSuffix;
			this.m_TokenEffect.gameObject.SetActive(active);
			GUIPiece_Yodo1Video.m_scoreBuffer = active;
			break;
		case 3:
			this.m_Max.spriteName = maxPrefix + activeSuffix;
			this.m_Max_Back.spriteName = backPrefix + activeSuffix;
			this.m_MaxEffect.gameObject.SetActive(active);
			GUIPiece_Yodo1Video.m_maxBuffer = active;
			break;
		default:
			return;
		}
	}

	public void CallbackVedioReward(bool finished)
	{
		if (finished)
		{
			Yodo1SDKManager.EventWithSwitchScreenAndType("VIDEO_BUFFER_TOTAL", Yodo1SDKManager.EventKind.NONE, string.Empty);
			int random = this.GetRandom();
			// GetRandom returns 5 when no weight is left; in that case a message piece is shown
			// and nothing is granted.
			if (random == 5)
			{
				GUIPiece.Get<GUIPiece_Reward>().changeMessageText(GUIUtils.GetTermTranslation("MAP_AD_LOADING"));
				GUIPiece.Get<GUIPiece_Reward>().Show(string.Empty);
				return;
			}
			Yodo1SDKManager.EventWithJson("VIDEO_BUFFER_SUCCESS", "SUCCESS");
			this.ActiveBuffEffect(random, true);
			// Removing the key drops the buff from the next total weight, and setting its list
			// entry to 0 stops GetRandom from landing on it again.
			this.m_bufferDic.Remove(this.m_buffList[random]);
			this.m_randomDic.Remove(this.m_buffList[random]);
			// 4 minus the remaining count is the number granted so far, so the first grant logs
			// suffix 1.
			Yodo1SDKManager.EventWithSwitchScreenAndType("CLICK_VIDEO_BUFFER_" + (4 - this.m_bufferDic.Count), Yodo1SDKManager.EventKind.NONE, string.Empty);
			this.m_randomList[random] = 0;
			// With 4 slots, this holds once m_videoCount buffs have been granted: a cap of 2
			// triggers when 2 remain in the map, and a cap of 4 when none remain.
			if (this.m_bufferCount == this.m_bufferDic.Count + this.m_videoCount)
			{
				this.m_videoLabel.text = "现在没有了";
				this.m_hasVideo = false;
			}
			else
			{
				this.m_videoLabel.text = "再来一次";
			}
		}
	}

	public void GOButtonDelegate(GUIButton button)
	{
		GUIScreen_HubMainMissions guiscreen_HubMainMissions = GUIScreen.Get<GUIScreen_HubMainMissions>();
		// A full map means no buff was granted before starting.
		if (this.m_bufferDic.Count == 4)
		{
			Yodo1SDKManager.EventWithSwitchScreenAndType("CLICK_GAME_BEGIN_WITHOUTBUFF", Yodo1SDKManager.EventKind.NONE, string.Empty);
		}
		this.Hide();
		// The first open screen in this order decides how the game starts: the missions screen
		// starts its own game, the title and game-over screens begin a mission, and the rank and
		// pause screens restart it.
		if (GUIScreen.Get<GUIScreen_HubMainMissions>().IsOpen)
		{
			GUIScreen.Get<GUIScreen_HubMainMissions>().StartGame();
		}
		else if (GUIScreen.Get<GUIScreen_Title>().IsOpen)
		{
			Mission.Instance.Begin();
		}
		else if (GUIScreen.Get<GUIScreen_GameOver>().IsOpen)
		{
			Mission.Instance.Begin();
		}
		else if (GUIScreen.Get<GUIScreen_Rank>().IsOpen)
		{
			Mission.Instance.Restart();
		}
		else if (GUIScreen.Get<GUIScreen_GamePause>().IsOpen)
		{
			Mission.Instance.Restart();
		}
		// Two start events record the mirror mode and the difficulty as suffixes.
		Yodo1SDKManager.EventWithJson("GAME_START" + ((!Mission.Instance.MirrorMode) ? "_Nothing" : "_Horizontally"), string.Empty);
		Yodo1SDKManager.EventWithJson("GAME_START" + ((Singleton<RankManager>.Instance.CurrentDifficulty != Difficulty.Easy) ? "_Hard" : "_Easy"), string.Empty);
	}

	public void SetBoosterBuffer()
	{
		GUIScreen.Get<GUIScreen_GameLoad>().SetVideoBufferBooster(GUIPiece_Yodo1Video.m_blueBuffer);
	}

	public void SetComboBuffer()
	{
		GUIPiece.Get<GUIPiece_GameScore>().SetVideoBufferComboMax(GUIPiece_Yodo1Video.m_maxBuffer);
	}

	public float GetScoreBuffer()
	{
		if (GUIPiece_Yodo1Video.m_scoreBuffer)
		{
			// Score multiplier of 1.2 while the score buff is active; CalculateScore applies it.
			return 1.2f;
		}
		return 1f;
	}

	public int GetCoinBuffer()
	{
		if (GUIPiece_Yodo1Video.m_coinBuffer)
		{
			// Returns 1 while the coin buff is active, otherwise 0.
			return 1;
		}
		return 0;
	}

	public int GetRandom()
	{
		// Sums the weights of buffs still in the map; at the start this is 45 + 30 + 15 + 10 =
		// 100.
		int totalWeight = 0;
		for (int i = 0; i < this.m_bufferCount; i++)
		{
			if (this.m_randomDic.ContainsKey(this.m_buffList[i]))
			{
				totalWeight += this.m_randomDic[this.m_buffList[i]];
			}
		}
		// Random.Range with int arguments excludes the maximum, so the roll runs from 0 to
		// totalWeight - 1. With no weight left, both bounds are 0 and it returns 0.
		int roll = UnityEngine.Random.Range(0, totalWeight);
		int cumulativeWeight = 0;
		// Walks the cumulative weights until they pass the roll. With all four present, a roll of
		// 50 passes at 45 + 30 = 75 and picks coin (1). After coin is granted its entry is 0, so
		// the same roll lands on score (2) at 45 + 0 + 15 = 60.
		for (int j = 0; j < this.m_randomList.Length; j++)
		{
			cumulativeWeight += this.m_randomList[j];
			if (cumulativeWeight > roll)
			{
				return j;
			}
		}
		// Reached only when every weight is 0, since a cumulative 0 never exceeds a roll of 0.
		return 5;
	}

	/// <summary>
	/// Rounds up only when the fraction after the point is above one half, so 12.6 gives 13 and 12.5 gives
	/// 12.
	/// </summary>
	public int CalculateScore(float score)
	{
		score *= this.GetScoreBuffer();
		// Invariant culture guarantees the '.' separator that the split relies on. F6 first rounds
		// to six places, so 12.5000004 prints as 12.500000 and is not rounded up.
		string scoreText = score.ToString("F6", CultureInfo.InvariantCulture);
		string[] parts = scoreText.Split(new char[]
		{
			'.'
		});
		int roundUp = 0;
		// The fraction is read as a decimal value, so "12.05" parses as 0.05 and is not
		// rounded up.
		if (parts.Length > 1 && double.Parse("0." + parts[1], CultureInfo.InvariantCulture) > 0.5)
		{
			roundUp = 1;
		}
		// The integer part is parsed as printed; for example, a score of 10 with the buff becomes
		// 12.000000 and returns 12.
		return int.Parse(parts[0]) + roundUp;
	}
}
