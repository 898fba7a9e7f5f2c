/// <summary>
/// Holds the string keys used to look up remote switches and settings, plus a static helper that
/// asks the SDK manager for a switch's state by key. Callers pass one of these constants to
/// GetSwitchByKey, and the key text, not the constant's name, is what gets looked up.
/// </summary>
public class UmengOnlineConfig
{
	private const string ON_VALUE="on";
	/// <summary>
	/// A plain number rather than a lookup key; the key with the matching name is
	/// RATING_MinRunsSinceLastRating just below.
	/// </summary>
	public const int MinRunsSinceLastRating = 2;
	public const string SWITCH_RATING="Rating_Switch";
	public const string RATING_MinRunsSinceLastRating="RATING_MinRunsSinceLastRating";
	public const string SWITCH_VIDEO_AD_ALL="VideoAd_All";
	public const string SWITCH_KT_NOTIFICATION_ROUND4="KT_Notification_round4";
	public const string SWITCH_KT_NOTIFICATION_DAY_ONCE="KT_Notification_day_once";
	public const string SWITCH_COMMUNITY="Yodo1SDK_KTPlay";
	public const string SWITCH_MORE="Yodo1SDK_GMG";
	/// <summary>
	/// Holds the same text as SHOW_KT_REDEMPTION, so both constants read the same switch.
	/// </summary>
	public const string SWITCH_KT_REDEMPTION="KT_REDEMPTION";
	public const string SNS_Share_Reward="SNS_ShareReward";	
	public const string AdVideo_Reward_Type="AdVideoRewardType";
	public const string SWITCH_ShowVideo_Reward= "IsShowReward";
	public const string SWITCH_SNS= "Switch_SNS";
	
	public const string SWITCH_GMG_OPEN_INTERVAL="Yodo1SDK_GMG_Interval";
	public const string SWITCH_GMG_FORCEPOP="Yodo1SDK_GMG_FORCEPOP";
	
	/// <summary>
	/// Key text must match exactly as spelled here; changing the spelling changes which setting is
	/// read.
	/// </summary>
	public const string Interstital_Interval_Count="Interstital_Interval_Count";
	public const string Interval_AdVideo_Time="Interval_AdVideo_Time";
	
	public const string KT_REDEMPT_HOME="KT_REDEMPT_HOME";  //评论++++
	public const string KUAIWEN_SHOW="KUAIWEN_SHOW";  // 快闻
	public const string SHOW_KT_COMMUNITY="KT_COMMUNITY";//硬件社区  点击次数
	public const string SHOW_KT_NOTIFICATION_DAY_ONCE="KT_NOTIFICATION";//  每天显示硬件图标
	public const string SHOW_KT_REDEMPTION="KT_REDEMPTION";//  1次
	public const string SHOW_PAY_DISCOUNT="PAY_DISCOUNT";//  1天跳出选择支付界面1次
	public const string SHOW_KT_REDEMPTION_TXWX="KT_REDEMPTION_TXWX";  //腾讯评论
	
	
	
	
	public const string SWITCH_Nobility_Gift="SWITCH_Nobility_Gift";  //贵族
	
	public const string SWITCH_Map_Gift="SWITCH_Map_Gift";  //选关
	
	
	public const string KT_InterstitialNotification="KT_InterstitialNotification";
	public const string KT_InterstitialCount="KT_InterstitialCount";
	
	public const string FullScreenAd="FullScreenAd";
	
	public const string PushItemGameCountRequired="PushItemGameCountRequired";
	public const string PushItemSwitch="PushItemSwitch";
	public const string PushMapSwitch="PushMapSwitch";

	public const string GetNobilityGiftPrice="GetNobilityGiftPrice";
	public const string GetCurrentGift="GetCurrentGift";
	public const string DelayPushTime="DelayPushTime";
	
	public const string SWITCH_PUSH_GIFT="SWITCH_PUSH_GIFT";
	public const string SWITCH_OPEN_LUCKYVIEW="SWITCH_OPEN_LUCKYVIEW";
	public const string LUCKYVIEW_VIDEO_COUNT="LUCKYVIEW_VIDEO_COUNT";
	public const string CANWATCHVIDEOCOUNT= "CANWATCHVIDEOCOUNT";
	public const string ADVIDEO_REWARD_COUNT="ADVIDEO_REWARD_COUNT";
	
	public const string ITEM_GIFT_NEWSPURT="ITEM_GIFT_NEWSPURT";
	/// <summary>
	/// The value differs from the constant name, e.g. ITEM_GIFT_DAILY looks up
	/// "ITEM_PRODUCT_DAILY_GIFT"; the map, new year and nobility gift keys below follow the same
	/// pattern.
	/// </summary>
	public const string ITEM_GIFT_DAILY="ITEM_PRODUCT_DAILY_GIFT";
	public const string ITEM_GIFT_MAP="ITEM_PRODUCT_MAP_GIFT";
	public const string ITEM_GIFT_NEWYEAR="ITEM_PRODUCT_NEWYEAR_GIFT";
	public const string ITEM_GIFT_NOBILITY="ITEM_PRODUCT_NOBILITY_GIFT";
	
	public const string ITEM_COLLECTION_HALLOWEEN="ITEM_COLLECTION_HALLOWEEN"; // 万圣节道具
	public const string ITEM_COLLECTION_XMAS="ITEM_COLLECTION_XMAS"; // 圣诞道具

	public const string ITEM_GIFT_SIXONE="ITEM_GIFT_SIXONE";

	public const string ITEM_GIFT_SEVENCOLOR="ITEM_GIFT_SEVENCOLOR";

	public const string EVENT_REWARD="EVENT_REWARD";//周年庆物品获得

	public const string GIFTLIST_ORDER = "GIFTLIST_ORDER";
	public const string SUPERGIFT_SWITCH = "SUPERGIFT_SWITCH";

	public const string OnlineMode="OnlineMode";

	public const string GIFT_CORNER_BAR_1 = "GIFT_CORNER_BAR_1";
	public const string GIFT_CORNER_BAR_3 = "GIFT_CORNER_BAR_3";
	public const string GIFT_CORNER_BAR_SPRING = "GIFT_CORNER_BAR_SPRING";
	
   public static    bool  GetSwitchByKey(string key)
   {
	   // Returns whatever the SDK manager reports for the key as a bool; this class adds no
	   // caching or default of its own.
	   return Yodo1SDKManager.GetSwitchByKey(key);
   }

   public static void debugPrint()
   {
   }
}
