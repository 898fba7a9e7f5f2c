/*
 * Connects the game to the Yodo1 mobile SDK. Awake stores a static instance, initialises the SDK
 * and registers callbacks for ads, product info, sharing, login status and activation codes, and
 * static helpers then serve the rest of the game. Rewarded video and interstitial flows share the
 * static videoStatus field: the show method records which feature asked, and the SDK callback
 * later switches on it to route the result. Most switches and tunings are read from online
 * parameters on every access, and numeric values fall back to defaults when parsing fails. Daily
 * video limits, promotion days and coin rewards are kept through SaveGameManager.
 */
using UnityEngine;
using System.Collections;
using Yodo1JSON;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Awake assigns the static instance, so every static helper that dereferences instance needs this
/// component to have woken first.
/// </summary>
public class Yodo1SDKManager : MonoBehaviour {
	/// <summary>
	/// Online switch strings are compared to this with case-sensitive Equals, so "On" or "ON" count
	/// as off.
	/// </summary>
	private const string ON_VALUE = "on";
	/// <summary>
	/// Picks the suffix that EventWithSwitchScreenAndType appends to an analytics id; NONE adds no
	/// suffix.
	/// </summary>
	public enum EventKind : int
	{
		NONE          = 0,
		CLICK         = 1,
		CLICK_PURCHASE = 2,
		PURCHASE_SUCCESS  =3,
	}

    public static Yodo1SDKManager instance;
    
    /// <summary>
    /// Records which feature asked for the current ad so the SDK callbacks can route the result.
    /// CHANGEMISSION has no case in either callback, so for it only the shared analytics and
    /// failure message run.
    /// </summary>
    public enum VideoStatus : int
    {
		RELIVE		= 0,
		DOUBLECOIN	= 1,
		CHANGEMISSION	= 2,
		BUFFER 		= 3,
		FREETOKEN	 = 4,
    }

    /// <summary>
    /// Shared by both ad callbacks and overwritten by each show request, so the callback acts on
    /// whichever request set it last.
    /// </summary>
    public static VideoStatus videoStatus;

	/// <summary>
	/// Pay maps Message to an SMS purchase and Other to a channel purchase.
	/// </summary>
	public enum PayType : int
	{
		Message		= 0,
		Other		= 1,
	}

	/// <summary>
	/// Compared by exact match in isSupportWechat, ifShowLogin, isUseOPPO and isSupportKT, and used
	/// to build the isSupportKT key; while it is empty none of the fixed codes match.
	/// </summary>
	public static string channelName = string.Empty;
    public static PayType payType = PayType.Message;
    /// <summary>
    /// Overwritten by every GetformatTime(int) call, so it holds the last "mm:ss" string produced.
    /// </summary>
    public string formatTime;
    public bool SkipTrack;
    public int PushCount;
    public Color darkColor = new Color(0.3764706f, 0.3764706f, 0.3764706f);
    public Color lightColor = new Color(1f, 1f, 1f);
    
    /// <summary>
    /// ShowThirdDiscount returns this unchanged.
    /// </summary>
    public static string ThirdDiscount;
    /// <summary>
    /// Seconds left on the rewarded video cooldown. It starts at -1, and CheckCanWatchVideo blocks
    /// only while it is above zero, so no cooldown applies before the first reward.
    /// </summary>
    int Interval_VideoTime = -1;
    /// <summary>
    /// Passed with GameRegionCode into the SDK init config in Awake.
    /// </summary>
    string Yodo1_APP_KEY = "YOUR_APP_KEY";
    string GameRegionCode = "YOUR_REGION_CODE";

    /// <summary>
    /// Set true by QQAndWechatLoginCallback on a success message; nothing in this class sets it
    /// back to false.
    /// </summary>
    bool mIsQQorWechatLogin = false;
	public static bool isClickLoginOut = false;

    /// <summary>
    /// Receives the raw comma-separated message that QQAndWechatLoginCallback got.
    /// </summary>
    public delegate void LoginCallBack(string msg);

    public ArrayList missOrder;

    public delegate void MissOrderCallBack();

    /// <summary>
    /// Raised from the purchase delegate that Pay installs, with the SDK purchase status.
    /// </summary>
    public static event Action<Yodo1U3dConstants.PayEvent> PurchaseCallBack;

    public static event LoginCallBack loginCallBack;

    public static event MissOrderCallBack missOrderCallBack;

    /// <summary>
    /// These fields keep the last parsed online values; their initial values equal the fallbacks
    /// used when parsing fails.
    /// </summary>
    float m_peiAdvertIntervalTime = 10;
    int m_videoAdvertRewardIntervalTime = 60;
    int m_videoAdvertRewardAmount = 100;
    int m_videoAdvertRewardCount = 10;
    int m_ktInterstitialCount = 5;

    //Banner开关
    public bool IsOpenBannerAdvert
    {
        get
        {
            // The online switch is re-read on every access, so a parameter update shows up the
            // next time the property is read.
            return GetOnlineSwitchByKey("BannerAdvertSwitch", false);
        }
    }

    public bool IsOpenFifaMapDefault
    {
        get
        {
            return GetOnlineSwitchByKey("FifaMapIsUsedByDefault", true, true);
        }
    }

    public bool IsOpen369Gift
    {
        get
        {
            return GetOnlineSwitchByKey("369GIFT", false);
        }
    }

    public bool IsOpenThirdPay
    {
        get
        {
            return GetOnlineSwitchByKey("SupportThirdPaySwitch", false, true);
        }
    }

    public bool IsOpenVideoAdvert
    {
        get
        {
            return GetOnlineSwitchByKey("VideoAdvertSwitch", false, true);
        }
    }

    public bool IsOpenPauseAdvert
    {
        get
        { 
            return GetOnlineSwitchByKey("PauseAdvertSwitch", false);
        }
    }

    public bool IsOpenEndAdvert
    {
        get
        {
            return GetOnlineSwitchByKey("EndAdvertSwitch", false);
        }
    }

    public bool IsOpenIapAdvert
    {
        get
        {
            return GetOnlineSwitchByKey("IapAdvertSwitch", false);
        }
    }

    public float PEIAdvertIntervalTime
    {
        get
        {
            // A missing key yields "10"; a non-numeric value such as "abc" makes float.Parse
            // throw, and the catch restores 10. float.Parse uses the current culture, so "7.5"
            // reads as 7.5 only where '.' is the decimal separator.
            string timeStr = GetOnlineStringByKey("PEIAdvertIntervalTime", "10", "10");
            try {
                m_peiAdvertIntervalTime = float.Parse(timeStr);
            }
            catch {
                m_peiAdvertIntervalTime = 10;
            }
            return m_peiAdvertIntervalTime;
        }
    }

    public int VideoAdvertRewardIntervalTime
    {
        get
        {
            // int.Parse rejects fractional text, so "1.5" falls back to 60 seconds rather than
            // rounding.
            string timeStr = GetOnlineStringByKey("VideoAdvertRewardIntervalTime", "60", "60");
            try {
                m_videoAdvertRewardIntervalTime = int.Parse(timeStr);
            }
            catch {
                m_videoAdvertRewardIntervalTime = 60;
            }
            return m_videoAdvertRewardIntervalTime;
        }
    }

    public int VideoAdvertRewardAmount
    {
        get
        {
            string amountStr = GetOnlineStringByKey("VideoAdvertRewardAmount", "100", "100");
            try {
                m_videoAdvertRewardAmount = int.Parse(amountStr);
            }
            catch {
                m_videoAdvertRewardAmount = 100;
            }
            return m_videoAdvertRewardAmount;
        }
    }

    public int VideoAdvertRewardCount
    {
        get
        {
            // Read by GetVideoWatchedCount to set the daily allowance, and only when the stored
            // allowance is zero or below.
            string countStr = GetOnlineStringByKey("VideoAdvertRewardCount", "10", "10");
            try {
                m_videoAdvertRewardCount = int.Parse(countStr);
            }
            catch {
                m_videoAdvertRewardCount = 10;
            }
            return m_videoAdvertRewardCount;
        }
    }

    public bool IsOpenKTInterstitalNotification
    {
        get
        {
            return GetOnlineSwitchByKey("KTInterstitialNotificationSwitch", false);
        }
    }

    public int KTInterstitialCount
    {
        get
        {
            // Parsed the same way as the other counters; invalid text gives 5.
            string countStr = GetOnlineStringByKey("KTInterstitialCount", "5", "5");
            try {
                m_ktInterstitialCount = int.Parse(countStr);
            }
            catch {
                m_ktInterstitialCount = 5;
            }
            return m_ktInterstitialCount;
        }
    }

    public bool IsOpenPushGiftAtTheDeath
    {
        get
        {
            return GetOnlineSwitchByKey("PushGiftAtTheDeathSwitch", false, true);
        }
    }

    public bool IsOpenPushGiftAtTheTitle
    {
        get
        {
            return GetOnlineSwitchByKey("PushGiftAtTheTitleSwitch", false, true);
        }
    }

    public bool IsOpenPushGiftBeforeStartGame
    {
        get
        {
            return GetOnlineSwitchByKey("PushGiftBeforeStartGameSwitch", false, true);
        }
    }

    public bool IsOpenLuckyView
    {
        get
        {
            return GetOnlineSwitchByKey("LuckyViewSwitch", false, true);
        }
    }

    public bool IsOnlyOtherPay
    {
        get
        {
            return GetOnlineSwitchByKey("OnlyOtherPaySwitch", false);
        }
    }

    void Awake()
    {
        // Set before anything else so that SDK callbacks and static helpers registered or used
        // later can reach this component.
        instance = this;

        //读取渠道包名定义信息，实现初始化Yodo1 Mobile SDK
    Yodo1U3dInitConfig config = new Yodo1U3dInitConfig(){AppKey=Yodo1_APP_KEY, RegionCode=GameRegionCode,GameType=Yodo1U3dConstants.GameType.OFFLINE};
    // The SDK is initialised before the user is submitted and before any delegate or banner
    // setting is registered.
    Yodo1U3dSDK.InitWithConfig(config);

        //标记玩家信息初始化
        Yodo1U3dUser user = new Yodo1U3dUser();
        // The device id serves as the player id submitted to the SDK account.
        user.PlayerId = Yodo1U3dUtils.getDeviceId();
        Yodo1U3dAccount.SubmitUser(user);

        //插屏广告回调接口
        Yodo1U3dAdvert.SetInterstitialAdDelegate(InterstitialAdDelegate);
        //视频广告回调接口
        Yodo1U3dAdvert.SetRewardVideoDelegate(RewardVideoDelegate);
        //IAP商品信息获取回调
        Yodo1U3dPayment.SetRequestProductsInfoDelegate(RequestProductsInfoDelegate);
        //游戏分享回调
        Yodo1U3dSDK.setShareDelegate(ShareDelegate);
        //清游登录回调
        Yodo1U3dSDK.setGameCenterLoginStatusDelegate(GameCenterLoginStatusDelegate);
        //激活码
        Yodo1U3dSDK.setActivityVerifyDelegate(ActivityVerifyDelegate);
        //Banner条设置
        Yodo1U3dAdvert.SetBannerAlign(Yodo1U3dConstants.BannerAdAlign.BannerAdAlignHorizontalCenter | Yodo1U3dConstants.BannerAdAlign.BannerAdAlignBottom);
    }

    /// <summary>
    /// A single pending slot: a second VerifyActivationCode call before the result arrives replaces
    /// the first callback, so only the latest caller is answered.
    /// </summary>
    System.Action<Yodo1U3dActivationCodeData> activationCodeCallback;

    public void VerifyActivationCode(string _activationCode, System.Action<Yodo1U3dActivationCodeData> _callback)
    {
        activationCodeCallback = _callback;
        Yodo1U3dUtils.VerifyActivationCode(_activationCode);
    }
    void ActivityVerifyDelegate(Yodo1U3dActivationCodeData data)
    {
        // The callback is cleared after one use, so an SDK result with no pending request is
        // ignored.
        if (activationCodeCallback != null)
        {
            activationCodeCallback(data);
            activationCodeCallback = null;
        }
    }

    //视频广告回调接口
    void RewardVideoDelegate(Yodo1U3dConstants.AdEvent adEvent)
    {
        // Undoes the mute that ShowAdVideo applied before showing the video, whatever the outcome.
        AudioListener.volume = 1;
        int addCount = 0;

        // Finished and unfinished views are logged as separate analytics events for every status.
        EventWithSwitchScreenAndType(adEvent == Yodo1U3dConstants.AdEvent.AdEventFinish?"VIDEO_WATCH_FINISHED":"VIDEO_WATCH_NOFINISHED", EventKind.NONE, string.Empty);

        // Event codes below zero, or above 5 for any status other than RELIVE, show a failure
        // message and log AD_STATE FAIL. The switch below still runs, so with code 6 and
        // DOUBLECOIN the player sees the message and the game-over screen also gets false.
        if ((int)adEvent < 0 || ((int)adEvent > 5 && videoStatus != VideoStatus.RELIVE))
        {
            GUIPiece.Get<GUIPiece_Reward>().changeMessageText(GUIUtils.GetTermTranslation("REWARD_VIDEO_FAIL"));
            GUIPiece.Get<GUIPiece_Reward>().Show(string.Empty);
            EventWithJson("AD_STATE", "FAIL");
        }

        // Each screen callback gets true only for AdEventFinish; every other event counts as not
        // rewarded.
        switch (videoStatus)
        {
            case VideoStatus.BUFFER:
                GUIPiece.Get<GUIPiece_Yodo1Video>().CallbackVedioReward(adEvent == Yodo1U3dConstants.AdEvent.AdEventFinish);
                break;
            case VideoStatus.DOUBLECOIN:
                GUIScreen.Get<GUIScreen_GameOver>().CallbackVedioReward(adEvent == Yodo1U3dConstants.AdEvent.AdEventFinish);
                break;
            case VideoStatus.RELIVE:
                GUIScreen.Get<GUIScreen_GameDead>().CallbackVedioReward(adEvent == Yodo1U3dConstants.AdEvent.AdEventFinish);
                break;
            case VideoStatus.FREETOKEN:
                // A finished FREETOKEN video grants AdRewardCount coins, restarts the cooldown,
                // adds one to today's watched count, resets the gift button's ad watch and shows
                // the reward popup.
                if (adEvent == Yodo1U3dConstants.AdEvent.AdEventFinish)
                {
                    addCount = AdRewardCount();
                    SaveGameManager.AddCoins(addCount, string.Empty);
                    Yodo1DataAnalytics.TalkingDataOnReward(addCount, "VIDEO_REWARD", Yodo1DataAnalytics.CurrencyType.TOKEN);
                    EventWithJson("ADVIEW_REWARD_COUNT", string.Empty);
                    instance.resetVedioTimeInterval();
                    instance.SetVideoWatchedCount();
                    GUIPiece_GiftBagButton GiftBag = GUIPiece.Get<GUIPiece_GiftBagButton>();
                    if (GiftBag)
                    {
                        Title_Button GiftBtn = GiftBag.GetButton(GUIPiece_GiftBag.GiftType.videoAd);
                        if (GiftBtn != null) GiftBtn.ResetAdWatch();
                    }
                    GUIPiece.Get<GUIPiece_VideoReward>().SetValue(addCount);
                    GUIPiece.Get<GUIPiece_VideoReward>().Show(string.Empty);
                }
                break;
        }

        // Progress is saved after every video callback, whichever branch ran.
        SaveGameManager.Save();
    }
    //插屏广告回调
    void InterstitialAdDelegate(Yodo1U3dConstants.AdEvent adEvent)
    {
        // Only AdEventShowSuccess while videoStatus is FREETOKEN grants anything here. This
        // mirrors the video reward path but logs the reward as COIN and saves inside the branch.
        switch (adEvent)
        {       
            default:
                break;
            case Yodo1U3dConstants.AdEvent.AdEventShowSuccess:
                if (videoStatus == VideoStatus.FREETOKEN)
                {
                    int addCount = AdRewardCount();
                    SaveGameManager.AddCoins(addCount, string.Empty);
                    Yodo1DataAnalytics.TalkingDataOnReward(addCount, "VIDEO_REWARD", Yodo1DataAnalytics.CurrencyType.COIN);
                    instance.resetVedioTimeInterval();
                    instance.SetVideoWatchedCount();
                    GUIPiece_GiftBagButton GiftBag = GUIPiece.Get<GUIPiece_GiftBagButton>();
                    if (GiftBag)
                    {
                        Title_Button GiftBtn = GiftBag.GetButton(GUIPiece_GiftBag.GiftType.videoAd);
                        if (GiftBtn != null) GiftBtn.ResetAdWatch();
                    }
                    EventWithJson("ADVIEW_REWARD_COUNT", string.Empty);
                    // AdRewardCount is evaluated again here instead of reusing addCount.
                    GUIPiece.Get<GUIPiece_VideoReward>().SetValue(AdRewardCount());
                    GUIPiece.Get<GUIPiece_VideoReward>().Show(string.Empty);
                    SaveGameManager.Save();
                }
                break;
        }
    }
    /// <summary>
    /// ShareDelegate invokes this with the share result; the share type is not passed on.
    /// </summary>
    public Action<bool> ShareCallback;

    void ShareDelegate(bool result, Yodo1U3dConstants.Yodo1SNSType shareType)
    {
        ShareCallback(result);
    }

    void RequestProductsInfoDelegate(bool success, List<Yodo1U3dProductData> products)
    {
        if (products != null)
        {
            foreach (Yodo1U3dProductData data in products)
            {
            } 
        }
                
    }

    /// <summary>
    /// "__Internal" binds to native code linked into the player build; SaveSharePhotoToAlbum calls
    /// it.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _savePhotoToAlbum(string imageName, string obj, string callbackMethod);

    /// <summary>
    /// Compared against the first comma-separated field of the login callback message.
    /// </summary>
    public const string QQWechatLogin_SUCCESS = "success";

    /// <summary>
    /// Each request stores its new delegate here, replacing the one before.
    /// </summary>
    static Yodo1U3dPaymentDelegate.RestorePurchasesDelegate restorePurchasesDelegate;

    static Yodo1U3dPaymentDelegate.LossOrderIdPurchasesDelegate lossOrderIdPurchasesDelegate;
    static Yodo1U3dPaymentDelegate.PurchaseDelegate purchaseDelegate; 

    public void restorePurchases()
    {
        // Every restored product is reported to StoreManager as a purchase using the local item's
        // MoneyCost, followed by a restore-succeeded call, so three products fire
        // restore-succeeded three times. A null list reports failure with the success flag in the
        // text; an empty list reports nothing.
        restorePurchasesDelegate = new Yodo1U3dPaymentDelegate.RestorePurchasesDelegate(delegate(bool success, List<Yodo1U3dProductData> products)
        {
            if (products != null)
            {
                foreach (Yodo1U3dProductData data in products)
                {
                    Item product = ItemManager.Instance.FindProduct(data.ProductId);
                    if(StoreManager.Instance != null)
                    {
                        StoreManager.Instance.HandlePurchaseProductSucceeded(data.ProductId,product.MoneyCost.ToString(), "￥", data.OrderId, null, null);
                        StoreManager.Instance.HandleRestoreTransactionsSucceeded();
                    }
                }   
            }
            else
            {
                if(StoreManager.Instance != null)
                {
                    StoreManager.Instance.HandleRestoreTransactionsFailed("resultCode:"+success);
                }
            }
        });
        // The delegate is registered before the restore starts so the result reaches this handler.
        Yodo1U3dPayment.SetRestorePurchasesDelegate(restorePurchasesDelegate);
        Yodo1U3dPayment.RestorePurchases();
    }

    public void QueryLossOrder()
    {
        // Lost orders are replayed as purchase successes using the price the SDK reports; a null
        // list does nothing and no completion call follows.
        lossOrderIdPurchasesDelegate = new Yodo1U3dPaymentDelegate.LossOrderIdPurchasesDelegate(delegate(bool success, List<Yodo1U3dProductData> products)
        {
            if (products != null)
            {
                foreach (Yodo1U3dProductData data in products)
                {
                    if(StoreManager.Instance != null)
                    {
                        StoreManager.Instance.HandlePurchaseProductSucceeded(data.ProductId,data.Price.ToString(),"￥", data.OrderId,null,null);
                    }
                }   
            }
        });
        Yodo1U3dPayment.SetLossOrderIdPurchasesDelegate(lossOrderIdPurchasesDelegate);
        Yodo1U3dPayment.QueryLossOrder();
    }
    
    //游戏中心登录回调
    void GameCenterLoginStatusDelegate(bool available)
    {
        if (available)
        {
        }
        else
        {
        }
    }

    //显示视频广告
    public static void ShowAdVideo(VideoStatus status)
    {
            // Status is stored before the FREETOKEN gate, so even a refused request changes how
            // the next ad callback is routed.
            videoStatus = status;
        if ((status == VideoStatus.FREETOKEN) && !instance.CheckCanWatchVideo())
        {
            return;
        }
        // HasAdVideo also logs the no-resource analytics events when no video is ready.
        if (HasAdVideo())
        {
            // All game audio is muted while the video plays; RewardVideoDelegate sets the volume
            // back to 1.
            AudioListener.volume = 0;

            //显示视频广告
            Yodo1U3dAdvert.ShowRewardVideo();
        }
        else
        {
            string tipsMessage = "暂无广告，稍候再试";
            GUIPiece.Get<GUIPiece_Reward>().changeMessageText(tipsMessage);
            GUIPiece.Get<GUIPiece_Reward>().Show(string.Empty);
        }
    }

    /// <summary>
    /// Checks the daily allowance first and the cooldown second; each failure shows its own
    /// localized message and returns false.
    /// </summary>
    public bool CheckCanWatchVideo()
    {
        string tips = string.Empty;
        // This call can also reset the daily counters when the day has changed.
        if (GetVideoWatchedCount() <= 0)
        {
            tips = GUIUtils.GetTermTranslation("NONE_VIDEO_ANDROID");
            GUIPiece.Get<GUIPiece_Reward>().changeMessageText(tips);
            GUIPiece.Get<GUIPiece_Reward>().Show(string.Empty);
            return false;
        }
        if (instance.videoTimeInterval > 0)
        {
            tips = GUIUtils.GetTermTranslation("Time_Interval_Text_ANDROID");
            GUIPiece.Get<GUIPiece_Reward>().changeMessageText(tips);
            GUIPiece.Get<GUIPiece_Reward>().Show(string.Empty);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the views left today. When IsPassDay reports that the stored day key has passed,
    /// watched resets to 0 and the allowance to -1, which the next check refills from the online
    /// count. Example: allowance 10 and 3 watched gives 7; on a new day it gives 10 - 0 = 10.
    /// </summary>
    public int GetVideoWatchedCount()
    {
        // The key stays empty until SetVideoWatchedCount first stores a timestamp, so no day reset
        // happens before then.
        if (!string.IsNullOrEmpty(SaveGameManager.VideoCountKey))
        {
            if (GiftManager.Instance.IsPassDay(SaveGameManager.VideoCountKey))
            {
                SaveGameManager.HasWatchedVideoCount = 0;
                SaveGameManager.CanWatchVideoCount = -1;
            }
        }
        if(SaveGameManager.CanWatchVideoCount<=0)
        {
            // Once stored, the allowance is kept, so a new online count takes effect only after a
            // day reset.
            SaveGameManager.CanWatchVideoCount = VideoAdvertRewardCount;
        }
        return SaveGameManager.CanWatchVideoCount - SaveGameManager.HasWatchedVideoCount;
    }

    public static void SaveSharePhotoToAlbum(string imageName)
    {
        // Passes this GameObject's name and a callback method name so the native side can report
        // back.
        _savePhotoToAlbum(imageName, instance.gameObject.name, "CallbackAlbumDelegate");
    }

    /// <summary>
    /// The default RELIVE status makes InterstitialAdDelegate grant nothing. FREETOKEN shows only
    /// if at least one of the pause, end or IAP advert switches is on.
    /// </summary>
    public static void showInterstitialAd(VideoStatus vidStatus = VideoStatus.RELIVE)
    {
        videoStatus = vidStatus;
        if (vidStatus == VideoStatus.FREETOKEN && !SwitchFullScreenAd())
        {
            return;
        }
        Yodo1U3dAdvert.ShowInterstitialAd();
    }

	/// <summary>
	/// Sends one custom event whose payload is a single label-to-"1" pair. An empty label becomes
	/// "default", so EventWithJson("AD_STATE", "FAIL") sends {"FAIL":"1"} under AD_STATE.
	/// </summary>
	public static void EventWithJson(string eventId, string label = "")
	{

		if(string.IsNullOrEmpty(label))
		{
			label = "default";
		}
		Dictionary<string, string> eventData = new Dictionary<string, string>();
		eventData.Add(label, "1");
		Yodo1U3dAnalytics.customEvent(eventId, eventData);
	}

	/// <summary>
	/// Joins eventId, a suffix for the kind, and "IN_" plus the screen when one is given, with no
	/// separator before IN_. Example: ("SHOP", CLICK, "TITLE") gives "SHOP_CLICKIN_TITLE", sent
	/// with the default label. A kind outside the four cases leaves the id empty.
	/// </summary>
	public static void EventWithSwitchScreenAndType(string eventId, EventKind eventKind, string switchScreen = "")
	{
		string eventPrefix = string.Empty;
		string switchScreenType = string.Empty;
		if(!string.IsNullOrEmpty(switchScreen))
		{
			switchScreenType = "IN_"+ switchScreen;
		}

		switch (eventKind)
		{
		case EventKind.CLICK:
            eventPrefix = eventId + "_CLICK" + switchScreenType;
			break;

		case EventKind.CLICK_PURCHASE:
            eventPrefix = eventId + "_CLICK_PURCHASE" + switchScreenType;
			break;

		case EventKind.PURCHASE_SUCCESS:
            eventPrefix = eventId + "_PURCHASE_SUCCESS" + switchScreenType;
			break;

		case EventKind.NONE:
            eventPrefix = eventId + switchScreenType;
			break;
		}
        EventWithJson(eventPrefix, string.Empty);
	}

	public static bool CheckIfOtherPaytypeOnly(float MoneyCost)
	{
		// True only for that publish channel code and a cost of at least 15, so 14.99 gives false
		// and 15 gives true.
		return (Yodo1U3dUtils.GetPublishChannelCode().Equals("XIAOMI") && MoneyCost >= 15.0f);
	}

	public static bool isSupportWechat()
	{
        if ("TXWX".Equals(channelName))
        {
            return true;
        }
        return false;
	}
    
    public static string GetUMOnlineParams(string key)
	{
        // A null default is passed, and null becomes an empty string so callers such as
        // IsOnlineMode can call Equals on the result.
        string StringParams = Yodo1U3dUtils.StringParams(key, null);
		return StringParams == null ? string.Empty : StringParams;
	}

    public void resetVedioTimeInterval()
    {
        // The cooldown length is read from online parameters when the reset happens, so a later
        // parameter change affects only the next reset.
        Interval_VideoTime = VideoAdvertRewardIntervalTime;
        StartCoroutine(DoCountDown());
    }
    /// <summary>
    /// WaitForSeconds runs on scaled time, so the cooldown stops while Time.timeScale is 0.
    /// </summary>
    IEnumerator DoCountDown()
    {
        while (this.Interval_VideoTime > 0)
        {
            yield return new WaitForSeconds(1);
            Interval_VideoTime--;
        }
    }

    /// <summary>
    /// Decrements before each wait and then shows the new value. Starting at 3 the label reads
    /// 00:02, 00:01 and 00:00 one second apart before action runs; a timer of 0 or below runs
    /// action at once.
    /// </summary>
    IEnumerator DoCountDown(UILabel label, int timer, Action action = null)
    {
        while(timer >= 1)
        {
            timer--;
            yield return new WaitForSeconds(1);
            label.text = GetformatTime(timer);
        }
        if(action != null)
        {
            action();
        }
    }
    /// <summary>
    /// Minutes and seconds are zero-padded to at least two digits: 125 gives "02:05", and 6000
    /// gives "100:00" because d2 sets a minimum width, not a maximum.
    /// </summary>
    public string GetformatTime(int timer)
    {
        formatTime = string.Empty;
        int minutes = timer / 60;
        int temp = timer % 60;
        string minutesText = minutes.ToString("d2");
        string tempText = temp.ToString("d2");

        formatTime += minutesText;
        formatTime += ":";
        formatTime += tempText;
        return formatTime;
    }
    public void GetformatTime(UILabel label, int timer, Action action = null)
    {
        StartCoroutine(DoCountDown(label, timer, action));
    }
    /// <summary>
    /// Reads -1 before the first reset and 0 once a countdown has finished.
    /// </summary>
    public int videoTimeInterval
    {
        get
        {
            return Interval_VideoTime;
        }
    }

    public void SetVideoWatchedCount()
    {
        // Stores the current time as the day key that GetVideoWatchedCount checks for a day
        // change, then counts one view and saves.
        SaveGameManager.VideoCountKey = DateTime.Now.ToString();
        SaveGameManager.HasWatchedVideoCount++;
        SaveGameManager.Save();
    }

    public int GetVideoCount()
    {
        return VideoAdvertRewardAmount;
    }

    /// <summary>
    /// Reward equals the per-view amount times the unlocked main missions: 100 with 4 unlocked
    /// gives 400, and 0 when none are unlocked or MissionManager is absent.
    /// </summary>
    public int AdRewardCount()
    {
        int coinCount = GetVideoCount();
        int MissionCount = GetUnlockedMission();
        return MissionCount * coinCount;
    }

    public int GetUnlockedMission()
    {
        int count = 0;
        if(MissionManager.Instance != null)
        {
            foreach(Mission m in MissionManager.Instance.mainMissions)
            {
                if(m.Unlocked)
                    count++;
            }
        }
        return count;
    }

    //    判断是否需要插屏广告
    public static bool SwitchFullScreenAd()
    {
        // Static, but it reads switches through instance, so Awake must have run.
        return (instance.IsOpenPauseAdvert || instance.IsOpenEndAdvert || instance.IsOpenIapAdvert);
    }

    public static bool IsOnlineMode()
    {
        // Only an exact "on" value counts; a missing parameter reads as empty and gives false.
        return GetUMOnlineParams("OnlineMode").Equals(ON_VALUE);
    }

    public static string ShowThirdDiscount()
    {
        return ThirdDiscount;
    }

    public static void QQAndWechatLogin(string logintype)
    {
        // The text must be the numeric value of a LoginType; non-numeric text makes int.Parse
        // throw FormatException, which is not caught here.
        Yodo1U3dConstants.LoginType loginType = (Yodo1U3dConstants.LoginType)int.Parse(logintype);
        Yodo1U3dAccount.Login(loginType, null);
    }

    public static void QQAndWechatLogout()
    {
        Yodo1U3dAccount.Logout();
    }

    public static bool HasAdVideo()
    {
        bool videoState = Yodo1U3dAdvert.VideoIsReady();
        if (!videoState)
        {
            EventWithSwitchScreenAndType("VIDEO_NORESOURCE", EventKind.NONE, string.Empty);
            EventWithJson("AD_STATE", "NO_AD");
        }
        return videoState;
    }

        /// <summary>
        /// Returns true at most once per day: the first call ever, or the first after IsPassDay
        /// reports a new day, stores the current time and saves; later calls that day return false.
        /// </summary>
        public bool GetPromotionStatus()
        {
            if (string.IsNullOrEmpty(SaveGameManager.PromotionKey))
            {
                SaveGameManager.PromotionKey = DateTime.Now.ToString();
                SaveGameManager.Save();
                return true;
            }
            if (GiftManager.Instance.IsPassDay(SaveGameManager.PromotionKey))
            {
                SaveGameManager.PromotionKey = DateTime.Now.ToString();
                SaveGameManager.Save();
                return true;
            }
            return false;
        }

    public static bool IsInstalledWithType(Yodo1U3dConstants.Yodo1SNSType type)
    {
        return Yodo1U3dUtils.CheckSNSInstalledWithType(type);
    }

    public static void PostStatus(string status, Yodo1U3dConstants.Yodo1SNSType snstype, string imageName, string appIcon)
    {
        // Title, QR text, URL and logo are fixed; status becomes the description, imageName the
        // image and appIcon the QR logo.
        Yodo1U3dShareInfo shareInfo = new Yodo1U3dShareInfo()
        {
            SNSType = snstype,
            Title = "滑雪大冒险2",
            Desc = status,
            Image = imageName,
            QrLogo = appIcon,
            QrText = "长按识别二维码 \n求挑战！求带走！",
            Url = ShareURL,
            GameLogo = "sharelogo.png",
            GameLogoX =0,
            QrTextX = 0,
            QrImageX = 0,
        };
        
        Yodo1U3dUtils.Share(shareInfo);
    }

    public static void ShowMoreGame()
    {
        Yodo1U3dUtils.ShowMoreGame();
    }

    private static string ShareURL = "http://share.example/games/ski-safari2/";

    public static void ShowLogin()
    {
        Yodo1U3dAccount.Login(Yodo1U3dConstants.LoginType.Channel, null);
    }

    public static bool ifShowLogin()
    {
        if (channelName.Equals("360"))
        {
            return true;
        }

        return false;
    }

    public static bool IfShowRedeem()
    {
        // The online parameter named after the publish channel holds a redeem version, and each
        // version has its own PlayerPrefs flag. Example: value "v2" checks key
        // "v2_Redeem_Version", and GetInt returns 0 for a missing key, so redeem shows until
        // SetRedeemUsed marks it.
        string key = "Redeem_Version_" + Yodo1U3dUtils.GetPublishChannelCode();
        string redeemVersion = GetUMOnlineParams(key);
        if (string.IsNullOrEmpty(redeemVersion))
        {
            return false;
        }
        redeemVersion = redeemVersion + "_Redeem_Version";
        int usedRedeem = PlayerPrefs.GetInt(redeemVersion);
        if (usedRedeem > 0)
        {
            return false;
        }
        return true;
    }

    public static void SetRedeemUsed()
    {
        string key = "Redeem_Version_" + Yodo1U3dUtils.GetPublishChannelCode();
        string redeemVersion = GetUMOnlineParams(key);
        // The key is derived the same way as in IfShowRedeem; an empty parameter gives the key
        // "_Redeem_Version".
        redeemVersion = redeemVersion + "_Redeem_Version";
        PlayerPrefs.SetInt(redeemVersion, 1);
        PlayerPrefs.Save();
    }

    public static void AddRedeemReward()
    {
        string key = "Redeem_Reward_" + Yodo1U3dUtils.GetPublishChannelCode();
        string redeemReward = GetUMOnlineParams(key);
        // Parses a comma-separated list: "token_50,coin_200,hat" adds 50 tokens and 200 coins,
        // then grants the item "hat" if ItemManager finds it. A non-numeric amount makes int.Parse
        // throw.
        string[] redeemRewards = redeemReward.Split(new char[]{','});
        foreach (string reward in redeemRewards)
        {
            if (reward.Contains("token_"))
            {
                string amount = reward.Replace("token_", string.Empty);
                SaveGameManager.AddTokens(int.Parse(amount), string.Empty);
            }
            else if (reward.Contains("coin_"))
            {
                string amount = reward.Replace("coin_", string.Empty);
                SaveGameManager.AddCoins(int.Parse(amount), string.Empty);
            }
            else
            {
                Item item = ItemManager.Instance.GetItem(reward);
                if (item != null)
                {
                    ShopValueManager.instance.AddItemRewards(item);
                }
            }
        }
    }

    /// <summary>
    /// Channel codes checked by isUseOPPO with exact, case-sensitive matching against channelName.
    /// </summary>
    private static string[] isOPPO = {
        //OPPO渠道
        "WANDOUJIA", "ANZHI", "OPPO", "BDOFF91", "BDOFFDK", "BDYYZX", "BDOFFTB", "4399", "YOUKUTUDOU", "UC", "TXYYB", "TXDZZX", "TXYYSC", "TXNBQD2", "TXQQLLQ", "TXSJJL",
        "TXSP", "TXDZSD", "TXYXZX", "TXTMSZX", "TXTMSSD", "SSSRF", "SGSSJS", "SG", "SGSS", "SGLLQ", "SSYXDT", "AppChina", "YYC", "Yodo1", "PPSYY", "3533ALL",
        "PPTV", "YOUYI", "MPZS", "TTYXZX", "SYTX", "H2345", "Sohu", "JTSS", "FL", "NDUO", "Sina", "FX", "LEYU", "PC6", "ZYW",
        "LZ", "JiangY", "MTHZ", "KWYY", "BFYY", "CCYX", "ALY", "DDYXZX", "XYZS", "LeshiTV", "JLYX", "MUZHIWAN", "Dcn", "LQ", "NMZS", "3G",
        "MY", "TLT", "37SYou",
        "KG", "PP", "YW", "YW2", "YW3", "YW4", "YW5", "YW6", "ZCSX", "QMHL"
    };

    public static bool isUseOPPO()
    {
        foreach (string tempChannelName in isOPPO)
        {
            if (channelName.Equals(tempChannelName))
            {
                return true;
            }
        }
        return false;
    }

    public static bool getIsMusic()
    {
        return true;
    }

    public static bool isShowShare()
    {
        // These three publish channel codes hide sharing; all other codes show it.
        if (Yodo1U3dUtils.GetPublishChannelCode().Equals("360") || Yodo1U3dUtils.GetPublishChannelCode().Equals("MTHZ") || Yodo1U3dUtils.GetPublishChannelCode().Equals("Gionee"))
        {
            return false;
        }
        return true;
    }

    public void QQAndWechatLoginCallback(string msg)
    {
        // Only the text before the first comma is compared with "success", and the listeners get
        // the full message whether or not login succeeded.
        string[] strings = msg.Split(new[]{','}, StringSplitOptions.None);
        if (QQWechatLogin_SUCCESS.Equals(strings[0]))
        {
            mIsQQorWechatLogin = true;
        }
        if (loginCallBack != null)
        {
            loginCallBack(msg);
        }
    }

    public bool isQQorWechatLogin()
    {
        return mIsQQorWechatLogin;
    }

    public static string GetWsitchByKeyValue(string key)
    {
        // Null and empty parameter values both come back as an empty string.
        string StringParams = Yodo1U3dUtils.StringParams(key, null);
        if (string.IsNullOrEmpty(StringParams))
        {
            return string.Empty;
        }
        return StringParams;
    }

    public void ShowExitGame()
    {
        Yodo1U3dUtils.exit(this, new Yodo1U3dCallback.onResult(exitCallback));
    }

    void exitCallback(string msg)
    {
        // The reply is JSON; the game quits only when its "code" is "1", and a reply without
        // "code" throws KeyNotFoundException.
        Dictionary<string, object> dictionary = (Dictionary<string, object>)Yodo1JSON.JSONObject.Deserialize(msg);
        string codeStr = dictionary["code"].ToString();
        if (codeStr.Equals("1"))
        {
            Application.Quit();
        }
    }

    public static void Pay(string _productId)
    {
        // Only the status reaches PurchaseCallBack; order id, product id and extra data are
        // dropped.
        purchaseDelegate = new Yodo1U3dPaymentDelegate.PurchaseDelegate((status, orderId, productId, extra, payType) =>
        {
            PurchaseCallBack(status);
        });
        // The delegate is registered before the purchase starts so the result reaches this
        // handler.
        Yodo1U3dPayment.SetPurchaseDelegate(purchaseDelegate);
        // The online only-other-pay switch forces a channel purchase before payType is even
        // checked.
        if(instance.IsOnlyOtherPay)
        {
            Yodo1U3dPayment.Purchase(_productId, Yodo1U3dConstants.PayType.PayTypeChannel, null);
        }
        else if (Yodo1SDKManager.payType == PayType.Other)
        {
            Yodo1U3dPayment.Purchase(_productId, Yodo1U3dConstants.PayType.PayTypeChannel, null);
        }
        else
        {
            Yodo1U3dPayment.Purchase(_productId, Yodo1U3dConstants.PayType.PayTypeSMS, null);
        }
    }

    public static bool isShowMoreGame()
    {
        return Yodo1U3dUtils.SwitchMoreGame();
    }

    public static bool isSupportKT()
    {
        // The switch key is built from channelName, and a missing parameter reads as "off".
        string key = "SupportKT_"+channelName;
        string StringParams = Yodo1U3dUtils.StringParams(key, "off");
        if(string.Equals(ON_VALUE, StringParams))
        {
            return true;
        }
        return false;
    }

    public static bool GetSwitchByKey(string key)
    {
        // Returns true only for an exact "on"; a missing parameter gives "off" and so false.
        string switchStr = Yodo1U3dUtils.StringParams(key, "off");
        if (!string.IsNullOrEmpty(switchStr))
        {
            if (switchStr.Equals(ON_VALUE))
            {
                return true;
            }
        }
        return false;
    }

    public static void ShowRate()
    {
        Yodo1U3dUtils.openReviewPage ("");
    }

    public float GetPrice(string productID)
    {
        return -1;
    }

    public void ShowBanner()
    {
        Yodo1U3dAdvert.ShowBanner();
    }

    public void HideBanner()
    {
        Yodo1U3dAdvert.HideBanner();
    }

    public static bool GetOnlineSwitchByKey(string key, bool defaultValue, bool editorDefaultValue = false)
    {
        // Online switches are read through the SDK's boolean parameter lookup, with defaultValue
        // used when the key is missing.
        return Yodo1U3dUtils.BoolParams(key, defaultValue);
    }

    public static string GetOnlineStringByKey(string key, string defaultValue, string editorDefaultValue = null)
    {
        // Every numeric tuning property gets its text from here, with defaultValue returned for a
        // missing key.
        return Yodo1U3dUtils.StringParams(key, defaultValue);
    }
}
