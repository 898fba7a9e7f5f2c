/// <summary>
/// Runs the death screen, which offers the player a revive while game time slows down and a
/// countdown runs. Awake subscribes OnStateUpdated to the state machine, and OnUpdate drives it
/// each frame. The default path slows time, counts down, waits, speeds time back up, and finally
/// tells the mission the screen is done. A revive paid with tokens, a video ad, a free revive or a
/// store purchase jumps straight to Finishing and pops the screen. PauseTime and ResetTime freeze
/// and restart the countdown around pop-ups and purchases. Store handlers are added just before a
/// purchase and removed again by whichever outcome arrives.
/// </summary>
public class GUIScreen_GameDead : GUIScreen
{
	public UnityEngine.GameObject iOS_Obj;
	public UnityEngine.GameObject Android_Obj;
	public GUITransition transition;
	private GUIButton advertButton;
	public GUIElement_GameBooster tokenBooster;
	public GUIElement_GameBooster adBooster;
	public UIGrid boosterList;
	public GUIButton CloseButton;
	public GUITransition secondChanceTransition;
	public UnityEngine.Transform timerPivot;
	[UnityEngine.HeaderAttribute("Second chance Android")]
	public UnityEngine.Transform timerPivotAndroid;
	/// <summary>
	/// The game speed held during the countdown: SlowingDown eases from 1 down to this value and
	/// SpeedingUp eases back up from it.
	/// </summary>
	public float timeScale = 0.15f;
	public float slowDownDuration = 1f;
	public float waitDuration = 1f;
	public float speedUpDuration = 1f;
	public float finishDuration = 1f;
	[UnityEngine.HeaderAttribute("Second chance")]
	public float secondChanceDuration = 3f;
	public float timerShakeAngle = 7f;
	public float timerShakeOffset = 5f;
	public UISprite fillSprite;
	public UISprite fillSpriteAndroid;
	public UnityEngine.GameObject AndroidBuyContainer;
	private Yodo1AndroidPay androidPay;
	public UITexture iconTexture;
	/// <summary>
	/// Number of free revives, compared against the saved FreeResurge counter.
	/// </summary>
	public int DefaultCount = 1;
	/// <summary>
	/// Runs scoring below this can revive for tokens; at or above it, the revive goes through the
	/// paid relive product.
	/// </summary>
	public int LimitScore = 100000;
	/// <summary>
	/// Token price of a revive; OnOpening overwrites it with the relive product's TokenCost on
	/// every opening.
	/// </summary>
	private int useTokenCoin = 20;
	public UnityEngine.GameObject bulaBulaObj;
	public UITexture bubulaBackGroundTexture;
	public UITexture bubulaDesTexture;
	public UILabel bulaBulaLabelDes;
	public UnityEngine.GameObject blueBoost;
	public GUIButton buyButton;
	public UILabel tokenLabel;
	public UISprite tokenIcon;
	private SimpleStateMachine<GUIScreen_GameDead.State> m_stateMachine = new SimpleStateMachine<GUIScreen_GameDead.State>();
	public bool UseResurge;
	public System.Action<Item_Booster> SecondChanceUsed;
	public System.Action Finished;
	/// <summary>
	/// Receives the reward video's outcome. On failure, it shows a tip whose button calls ResetTime
	/// and returns to the countdown. On success, it finishes the same way as the other revives and
	/// records the ad revive on the mission.
	/// </summary>
	public void CallbackVedioReward(bool finished)
	{
		if (!finished)
		{
			GameTools.PopWindows(string.Empty, "REWARD_VIDEO_FAIL", ResetTime, null, GUIPiece_Tip.ETipType.singleButton);
			m_stateMachine.SetState(GUIScreen_GameDead.State.WaitingForSecondChance, false);
			return;
		}
		m_stateMachine.SetState(GUIScreen_GameDead.State.Finishing, false);
		TimeScaleManager.SetTimeScale("game_dead", 1f);
		GUIScreenManager.PopScreen();
		Mission.Instance.OnAdvertReviceUsed(adBooster.BoosterItem);
		Mission.Instance.HasUsedAdvertRevice = true;
		// Also undoes the PauseTime that OnAdvertButtonClicked applied before the video started.
		ResetTime();
	}
	/// <summary>
	/// Returns true only when there is no Player instance.
	/// </summary>
	public override bool UpdateCameraTarget(float deltaTime, float elapsedTime, CameraTarget initialTarget, ref CameraTarget currentTarget)
	{
		if (!Player.Instance)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Undoes the click and close handlers that OnOpening adds and releases both description
	/// textures, so reopening does not stack handlers.
	/// </summary>
	public override void OnClosing()
	{
		base.OnClosing();
		tokenBooster.button.Clicked -= OnTokenButtonClicked;
		adBooster.button.Clicked -= OnAdvertButtonClicked;
		bubulaBackGroundTexture.mainTexture = null;
		bubulaDesTexture.mainTexture = null;
		GUIPiece.Get<GUIPiece_VideoReward>().A_close -= ResetTime;
	}
	public override void OnOpening()
	{
		base.OnOpening();
		useTokenCoin = ItemManager.Instance.GetItem("Item_Product_Func_relive_2").TokenCost;
		// Every opening restarts the sequence at SlowingDown.
		m_stateMachine.SetState(GUIScreen_GameDead.State.SlowingDown, false);
		Yodo1SDKManager.EventWithJson("SHOW_AD_DOOR", "GAME_DEAD");
		ItemSet costumeSet = ItemManager.Instance.GetItemSet("costume");
		Item_Costume costume = costumeSet.EquippedItem as Item_Costume;
		iconTexture.mainTexture = AssetManager.LoadAsset<UnityEngine.Texture2D>("Textures/" + costume.imageName, false);
		SaveGameLeaderboardEntry bestEntry = SaveGameManager.GetLeaderboard(Mission.Instance.MissionId).GetHeightScore();
		// Stays 0 when the leaderboard has no entry, so a first run always gets the best-score
		// text.
		int bestScore = 0;
		if (bestEntry != null)
		{
			bestScore = bestEntry.Score;
		}
		if (Mission.Instance.Score < bestScore)
		{
			// For example, a best of 1200 and a score of 900 passes 300 into the translated format
			// string.
			bulaBulaLabelDes.text = string.Format(GUIUtils.GetTermTranslation("GAME_DEAD_NORMAL_SCORE"), bestScore - Mission.Instance.Score);
		}
		else
		{
			bulaBulaLabelDes.text = GUIUtils.GetTermTranslation("GAME_DEAD_BEST_SCORE");
		}
		// Infinite revive, or unused free revives with third-party payment on, shows buyButton.
		// Once the free revives are used, runs below the best score keep buyButton and the rest
		// show the pay container. With third-party payment off, no branch runs and buyButton keeps
		// what Awake set.
		if (SaveGameManager.InfiniteRevive)
		{
			buyButton.gameObject.SetActive(true);
			AndroidBuyContainer.SetActive(false);
		}
		else if (SaveGameManager.FreeResurge < DefaultCount && Yodo1SDKManager.instance.IsOpenThirdPay)
		{
			buyButton.gameObject.SetActive(true);
			AndroidBuyContainer.SetActive(false);
		}
		else if (SaveGameManager.FreeResurge >= DefaultCount && Yodo1SDKManager.instance.IsOpenThirdPay)
		{
			if (Mission.Instance.Score < bestScore)
			{
				buyButton.gameObject.SetActive(true);
				AndroidBuyContainer.SetActive(false);
			}
			else
			{
				buyButton.gameObject.SetActive(false);
				AndroidBuyContainer.SetActive(true);
			}
		}
		// Picks the description texture and token-cost display using the same free-revive and
		// score checks as OnAndroidRelive.
		AndroidOpen();
		// Both revive boosters bring the player back on the mission's second-chance booster; their
		// clicks are removed again in OnClosing.
		tokenBooster.BoosterItem = Mission.Instance.secondChanceBoosters[0];
		adBooster.BoosterItem = Mission.Instance.secondChanceBoosters[0];
		tokenBooster.button.Clicked += OnTokenButtonClicked;
		adBooster.button.Clicked += OnAdvertButtonClicked;
		bubulaBackGroundTexture.mainTexture = UnityEngine.Resources.Load("Texture/yodo1_gui_bulabula_background") as UnityEngine.Texture;
		// ResetTime also runs when the video reward piece closes.
		GUIPiece.Get<GUIPiece_VideoReward>().A_close += ResetTime;
	}
	public override void OnOpened()
	{
		base.OnOpened();
		boosterList.Reposition();
	}
	public void delegateDo()
	{
	}
	/// <summary>
	/// Restarts the countdown with 5 units via ResetStartTime and restores normal speed. Tips, the
	/// coin pop-up and the video piece use it as their close callback.
	/// </summary>
	private void ResetTime()
	{
		secondChanceDuration = 5f;
		m_stateMachine.ResetStartTime();
		TimeScaleManager.SetTimeScale("game_dead", 1f);
	}
	private void PauseTime()
	{
		// A limit of 10000 keeps the countdown from expiring while the game is frozen behind a
		// pop-up or a pending purchase.
		secondChanceDuration = 10000f;
		TimeScaleManager.SetTimeScale("game_dead", 0f);
	}
	/// <summary>
	/// Both store handlers are attached before the purchase starts, and each handler detaches both,
	/// so only one outcome is handled per purchase.
	/// </summary>
	public void BuyTokenDirect()
	{
		GUIPiece.Get<GUIPiece_Yodo1Loading>().Show(string.Empty);
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded += OnBuyTokenSucess;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed += OnBuyTokenFailed;
		Singleton<StoreManager>.Instance.PurchaseProduct("product_token_1", false, string.Empty);
	}
	public void OnBuyTokenSucess(string s, string transitionId)
	{
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= OnBuyTokenSucess;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= OnBuyTokenFailed;
		GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();
		GameTools.PopWindows(string.Empty, "DES_TOKEN_BUY_SCESS", ResetTime, null, GUIPiece_Tip.ETipType.singleButton);
	}
	public void OnBuyTokenFailed(string s)
	{
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= OnBuyTokenSucess;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= OnBuyTokenFailed;
		GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();
		GameTools.PopWindows("TOKEN_BUY_FAILED", "DES_TOKEN_BUY_FAILED", ResetTime, null, GUIPiece_Tip.ETipType.singleButton);
	}
	private void OnTokenButtonClicked(GUIButton button)
	{
		// If the cost exceeds the tokens held, this opens the coin/token pop-up, which offers
		// BuyTokenDirect or ResetTime on close, and pauses the countdown behind it.
		if (Mission.Instance.GetSecondchanceCost() > SaveGameManager.Tokens)
		{
			GUIPiece.Get<GUIPiece_HubGetCoins>().ShowCoinOrToken(true, BuyTokenDirect, ResetTime);
			PauseTime();
			return;
		}
		// Restores audio, which the video path sets to 0.
		UnityEngine.AudioListener.volume = 1f;
		m_stateMachine.SetState(GUIScreen_GameDead.State.Finishing, false);
		TimeScaleManager.SetTimeScale("game_dead", 1f);
		GUIScreenManager.PopScreen();
		Mission.Instance.OnTokenChanceUsed(tokenBooster.BoosterItem);
		Yodo1DataAnalytics.TalkingDataOnPurchase("TOKEN_RELIVE", 1, Mission.Instance.GetSecondchanceCost(), Yodo1DataAnalytics.CurrencyType.TOKEN);
		Yodo1DataAnalytics.TalkingDataOnPurchase("USE_FOR_RELIVE", 1, Mission.Instance.GetSecondchanceCost(), Yodo1DataAnalytics.CurrencyType.TOKEN);
	}
	private void BeginWaiting()
	{
		// The countdown panel starts full before the waiting state begins.
		secondChanceTransition.Show();
		fillSprite.fillAmount = 1f;
		m_stateMachine.SetState(GUIScreen_GameDead.State.WaitingForSecondChance, false);
	}
	/// <summary>
	/// All durations here are compared against stateRealTime, not stateGameTime.
	/// </summary>
	private void OnStateUpdated(GUIScreen_GameDead.State state, float stateRealTime, float stateGameTime)
	{
		switch (state)
		{
		case GUIScreen_GameDead.State.SlowingDown:
			if (stateRealTime < slowDownDuration)
			{
				// With timeScale 0.15 and slowDownDuration 1, at 0.5 this gives Lerp(1, 0.15, 0.5)
				// = 0.575.
				TimeScaleManager.SetTimeScale("game_dead", UnityEngine.Mathf.Lerp(1f, timeScale, stateRealTime / slowDownDuration));
			}
			else
			{
				TimeScaleManager.SetTimeScale("game_dead", timeScale);
				BeginWaiting();
			}
			break;
		// Nothing advances here; the state is left only by CallbackVedioReward.
		case GUIScreen_GameDead.State.ShowVideo:
			break;
		case GUIScreen_GameDead.State.WaitingForSecondChance:
			if (stateRealTime < secondChanceDuration)
			{
				// For example, with secondChanceDuration 5, at 2 the fill is 1 - 0.4 = 0.6.
				fillSpriteAndroid.fillAmount = UnityEngine.Mathf.Clamp01(1f - stateRealTime / secondChanceDuration);
				// The timer gets a new random tilt within ±timerShakeAngle degrees and an offset
				// within ±timerShakeOffset on every update.
				timerPivotAndroid.localRotation = UnityEngine.Quaternion.AngleAxis(UnityEngine.Random.Range(-timerShakeAngle, timerShakeAngle), UnityEngine.Vector3.forward);
				timerPivotAndroid.localPosition = new UnityEngine.Vector3(UnityEngine.Random.Range(-timerShakeOffset, timerShakeOffset), UnityEngine.Random.Range(-timerShakeOffset, timerShakeOffset));
			}
			else
			{
				// The countdown expired without a revive, so the fill is reset and the panel
				// hidden before the short wait.
				fillSpriteAndroid.fillAmount = 1f;
				secondChanceTransition.Hide();
				m_stateMachine.SetState(GUIScreen_GameDead.State.WaitingForABit, false);
			}
			break;
		case GUIScreen_GameDead.State.WaitingForABit:
			if (stateRealTime >= waitDuration)
			{
				m_stateMachine.SetState(GUIScreen_GameDead.State.SpeedingUp, false);
			}
			break;
		case GUIScreen_GameDead.State.SpeedingUp:
			if (stateRealTime < speedUpDuration)
			{
				// This mirrors SlowingDown in reverse: with the defaults, at 0.5 the scale is
				// 0.575 again.
				TimeScaleManager.SetTimeScale("game_dead", UnityEngine.Mathf.Lerp(timeScale, 1f, stateRealTime / speedUpDuration));
			}
			else
			{
				TimeScaleManager.SetTimeScale("game_dead", 1f);
				m_stateMachine.SetState(GUIScreen_GameDead.State.Finishing, false);
			}
			break;
		case GUIScreen_GameDead.State.Finishing:
			// Once finishDuration has passed, the mission is told on each update that stays in
			// Finishing.
			if (stateRealTime >= finishDuration)
			{
				Mission.Instance.OnDeadScreenFinished();
			}
			if (GUIPiece.Get<GUIPiece_Reward>().IsShown)
			{
				GUIPiece.Get<GUIPiece_Reward>().Hide();
			}
			break;
		}
	}
	public override void OnUpdate()
	{
		base.OnUpdate();
		m_stateMachine.UpdateState();
	}
	/// <summary>
	/// Declining the revive skips the remaining states: normal speed is restored and the mission
	/// finishes immediately.
	/// </summary>
	private void OnCloseButton(GUIButton button)
	{
		TimeScaleManager.SetTimeScale("game_dead", 1f);
		Mission.Instance.OnDeadScreenFinished();
	}
	/// <summary>
	/// Awake passes false, so the Android layout is the one shown.
	/// </summary>
	private void UseiOSUI(bool use)
	{
		Android_Obj.gameObject.SetActive(!use);
		iOS_Obj.gameObject.SetActive(use);
	}
	protected override void Awake()
	{
		base.Awake();
		// These handlers are added once per instance, unlike the booster clicks, which OnOpening
		// and OnClosing add and remove.
		m_stateMachine.StateUpdated += OnStateUpdated;
		UseiOSUI(false);
		CloseButton.Clicked += OnCloseButton;
		buyButton.Clicked += OnAndroidReliveButtonClick;
		// buyButton starts visible only when third-party payment is off; OnOpening may change this
		// afterwards.
		buyButton.gameObject.SetActive(!Yodo1SDKManager.instance.IsOpenThirdPay);
		if (Yodo1SDKManager.instance.IsOpenThirdPay)
		{
			// With third-party payment on, a pay widget is instantiated from resources under
			// AndroidBuyContainer and initialised for revives.
			androidPay = UnityEngine.Object.Instantiate<Yodo1AndroidPay>(UnityEngine.Resources.Load<Yodo1AndroidPay>("Yodo1Extend/Yodo1AndroidPay1"));
			androidPay.transform.parent = AndroidBuyContainer.transform;
			androidPay.transform.localPosition = UnityEngine.Vector3.one;
			androidPay.Init(Yodo1AndroidPay.AndroidPayType.RELIVE);
		}
	}
	/// <summary>
	/// A successful paid revive counts the purchase, detaches both store handlers, grants and saves
	/// a SuperBlueBoost, then finishes the same way AndroidRelive does.
	/// </summary>
	private void OnAndroidBuySccess(string s, string trainsitionId)
	{
		SaveGameManager.ReliveIAPCount++;
		ResetTime();
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= OnAndroidBuySccess;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= OnAndroidBuyFailed;
		GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();
		Yodo1SDKManager.EventWithJson("GAMEDEAD_RELIVE_SECESS", string.Empty);
		SaveGameManager.AddRewardItem("Item_Booster_SuperBlueBoost", 1, string.Empty);
		SaveGameManager.Save();
		UnityEngine.AudioListener.volume = 1f;
		m_stateMachine.SetState(GUIScreen_GameDead.State.Finishing, false);
		TimeScaleManager.SetTimeScale("game_dead", 1f);
		GUIScreenManager.PopScreen();
		Mission.Instance.OnAnroidChanceUsed(Mission.Instance.secondChanceBoosters[0]);
		GUIPiece.Get<GUIPiece_GameProp>().Refresh();
	}
	private void OnAndroidBuyFailed(string s)
	{
		GameTools.PopWindows("YODO1_TIP_BACK_TITLE", "DES_TOKEN_BUY_FAILED", ResetTime, null, GUIPiece_Tip.ETipType.singleButton);
		Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded -= OnAndroidBuySccess;
		Singleton<StoreManager>.Instance.OnPurchaseProductFailed -= OnAndroidBuyFailed;
		GUIPiece.Get<GUIPiece_Yodo1Loading>().Hide();
	}
	public void OnAndroidReliveButtonClick(GUIButton button)
	{
		if (SaveGameManager.InfiniteRevive)
		{
			// Infinite revive skips every cost check.
			AndroidRelive();
			UseResurge = true;
		}
		else
		{
			OnAndroidRelive();
		}
	}
	/// <summary>
	/// Tries a free revive while FreeResurge &lt; DefaultCount, then a token revive below
	/// LimitScore, and otherwise a paid product. For example, with DefaultCount 1, FreeResurge 1,
	/// score 50000 and 15 tokens against a cost of 20, it takes the not-enough-tokens path.
	/// </summary>
	private void OnAndroidRelive()
	{
		if (SaveGameManager.FreeResurge < DefaultCount)
		{
			AndroidRelive();
			SaveGameManager.FreeResurge++;
		}
		else if (Mission.Instance.Score < LimitScore)
		{
			if (SaveGameManager.Tokens < useTokenCoin)
			{
				// Offline, the tip's button ends the mission; online, a token purchase starts and
				// the countdown pauses.
				if (!Yodo1SDKManager.IsOnlineMode())
				{
					GameTools.PopWindows(string.Empty, "COIN2_NOT_ENOUGH", () =>
					{
						TimeScaleManager.SetTimeScale("game_dead", 1f);
						Mission.Instance.OnDeadScreenFinished();
					});
				}
				else
				{
					Singleton<StoreManager>.Instance.PurchaseProduct("product_token_1", false, "COIN2_NOT_ENOUGH");
					PauseTime();
				}
				// Returning here leaves UseResurge unchanged.
				return;
			}
			SaveGameManager.RemoveTokens(useTokenCoin);
			AndroidRelive();
			SaveGameManager.ReliveTokenCount++;
		}
		else
		{
			// The loading indicator and pause stay up until OnAndroidBuySccess or
			// OnAndroidBuyFailed hides them.
			GUIPiece.Get<GUIPiece_Yodo1Loading>().Show(string.Empty);
			PauseTime();
			Singleton<StoreManager>.Instance.OnPurchaseProductSucceeded += OnAndroidBuySccess;
			Singleton<StoreManager>.Instance.OnPurchaseProductFailed += OnAndroidBuyFailed;
			Singleton<StoreManager>.Instance.PurchaseProduct(Item_Product_Func.PRODUCT_FUNC_RELIVE, false, string.Empty);
			Yodo1SDKManager.EventWithJson("GAMEDEAD_RELIVE_CLICK", string.Empty);
		}
		// This is set even while the purchase is still pending.
		UseResurge = true;
	}
	/// <summary>
	/// Shared revive finish: a SuperBlueBoost is granted and saved unless infinite revive is on,
	/// then the screen pops and the mission uses its first second-chance booster.
	/// </summary>
	private void AndroidRelive()
	{
		ResetTime();
		if (!SaveGameManager.InfiniteRevive)
		{
			SaveGameManager.AddRewardItem("Item_Booster_SuperBlueBoost", 1, string.Empty);
			SaveGameManager.Save();
		}
		UnityEngine.AudioListener.volume = 1f;
		m_stateMachine.SetState(GUIScreen_GameDead.State.Finishing, false);
		TimeScaleManager.SetTimeScale("game_dead", 1f);
		GUIScreenManager.PopScreen();
		Mission.Instance.OnAnroidChanceUsed(Mission.Instance.secondChanceBoosters[0]);
		GUIPiece.Get<GUIPiece_GameProp>().Refresh();
	}
	/// <summary>
	/// Uses the same order as OnAndroidRelive to choose the description texture and whether the
	/// token cost is visible; blueBoost is hidden only under infinite revive.
	/// </summary>
	private void AndroidOpen()
	{
		if (SaveGameManager.InfiniteRevive)
		{
			bubulaDesTexture.mainTexture = UnityEngine.Resources.Load("Texture/yodo1_gui_bulabula_des2") as UnityEngine.Texture;
			tokenLabel.gameObject.SetActive(false);
			tokenIcon.gameObject.SetActive(false);
			blueBoost.SetActive(false);
		}
		else
		{
			blueBoost.SetActive(true);
			if (SaveGameManager.FreeResurge < DefaultCount)
			{
				bubulaDesTexture.mainTexture = UnityEngine.Resources.Load("Texture/yodo1_gui_bulabula_des2") as UnityEngine.Texture;
				tokenLabel.gameObject.SetActive(false);
				tokenIcon.gameObject.SetActive(false);
			}
			else
			{
				// The label text is set even in the branch that hides it.
				tokenLabel.text = useTokenCoin.ToString();
				if (Mission.Instance.Score < LimitScore)
				{
					bubulaDesTexture.mainTexture = UnityEngine.Resources.Load("Texture/yodo1_gui_bulabula_des1") as UnityEngine.Texture;
					tokenLabel.gameObject.SetActive(true);
					tokenIcon.gameObject.SetActive(true);
				}
				else
				{
					bubulaDesTexture.mainTexture = UnityEngine.Resources.Load("Texture/yodo1_gui_bulabula_des") as UnityEngine.Texture;
					tokenLabel.gameObject.SetActive(false);
					tokenIcon.gameObject.SetActive(false);
				}
			}
		}
	}
	private void OnAdvertButtonClicked(GUIButton button)
	{
		// Pausing first stops the countdown from expiring while the video plays or the tip is
		// open.
		PauseTime();
		Yodo1SDKManager.EventWithJson("CLICK_AD", "GAME_DEAD");
		Yodo1SDKManager.EventWithSwitchScreenAndType("VIDEO_RELIVE", Yodo1SDKManager.EventKind.CLICK, string.Empty);
		if (Yodo1SDKManager.HasAdVideo())
		{
			// Audio is muted for the video and set back to 1 by the revive paths.
			UnityEngine.AudioListener.volume = 0f;
			Yodo1SDKManager.ShowAdVideo(Yodo1SDKManager.VideoStatus.RELIVE);
			advertButton = button;
			m_stateMachine.SetState(GUIScreen_GameDead.State.ShowVideo, false);
		}
		else
		{
			GameTools.PopWindows(string.Empty, "NONE_VIDEO", videoCallBack);
		}
	}
	private void videoCallBack()
	{
		ResetTime();
	}
	/// <summary>
	/// The default order is SlowingDown, WaitingForSecondChance, WaitingForABit, SpeedingUp,
	/// Finishing; revives jump to Finishing, and ShowVideo waits for the video result.
	/// </summary>
	private enum State
	{
		SlowingDown = 0,
		ShowVideo = 1,
		WaitingForSecondChance = 2,
		WaitingForABit = 3,
		SpeedingUp = 4,
		Finishing = 5,
	}
}
