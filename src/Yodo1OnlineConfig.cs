/// <summary>
/// Defines the key strings for online-config values, each paired with a matching DefaultValue
/// constant. Feature and advert switches have bool defaults, while intervals, amounts and counts
/// have string defaults that callers must parse into numbers before use.
/// </summary>
public class Yodo1OnlineConfig
{
    //FifaMap新手引导默认展示

    public const string FifaMapIsUsedByDefault = "FifaMapIsUsedByDefault";

    /// <summary>
    /// This is the only default in this class that is true; every other switch default is false.
    /// </summary>
    public const bool FifaMapIsUsedByDefaultDefaultValue = true;

    //主页签到

    public const string Open369Gift = "369GIFT";
    public const bool Open369GiftDefaultValue = false;

    //横幅广告开关
    public const string BannerAdvertSwitch = "BannerAdvertSwitch";
    public const bool BannerAdvertSwitchDefaultValue = false;

    //三方支付开关
    public const string SupportThirdPaySwitch = "SupportThirdPaySwitch";
    public const bool SupportThirdPaySwitchDefaultValue = false;
    
    //视频广告开关
    public const string VideoAdvertSwitch = "VideoAdvertSwitch";
    public const bool VideoAdvertSwitchDefaultValue = false;

    //暂停广告开关
    public const string PauseAdvertSwitch = "PauseAdvertSwitch";
    public const bool PauseAdvertSwitchDefaultValue = false;

    //局内广告开关
    public const string EndAdvertSwitch = "EndAdvertSwitch";
    public const bool EndAdvertSwitchDefaultValue = false;

    //IAPx3广告开关
    public const string IapAdvertSwitch = "IapAdvertSwitch";
    public const bool IapAdvertSwitchDefaultValue = false;
    
    //插屏广告时间间隔
    public const string PEIAdvertIntervalTime = "PEIAdvertIntervalTime";
    /// <summary>
    /// Numeric defaults such as this one are strings: "10" must be parsed to 10 before it can be
    /// used as an interval.
    /// </summary>
    public const string PEIAdvertIntervalTimeDefaultValue = "10";
    
    //视频复活间隔时间
    public const string VideoAdvertRewardIntervalTime = "VideoAdvertRewardIntervalTime";
    public const string VideoAdvertRewardIntervalTimeDefaultValue = "60";

    //视频奖励金币数
    public const string VideoAdvertRewardAmount = "VideoAdvertRewardAmount";
    public const string VideoAdvertRewardAmountDefaultValue = "100";
    
    //视频复活次数上限
    public const string VideoAdvertRewardCount = "VideoAdvertRewardCount";
    /// <summary>
    /// This count is also a string, so it must be parsed before comparing against a number of
    /// revives.
    /// </summary>
    public const string VideoAdvertRewardCountDefaultValue = "10";
    
    //激励点击局内替换入口是否开启
    public const string KTInterstitialNotificationSwitch = "KTInterstitialNotificationSwitch";
    public const bool KTInterstitialNotificationSwitchDefaultValue = false;
    
    //激励点击局内替换入口出现频率次数
    public const string KTInterstitialCount = "KTInterstitialCount";
    /// <summary>
    /// The default frequency "5" is likewise a string and needs parsing before use as a count.
    /// </summary>
    public const string KTInterstitialCountDefaultValue = "5";

    //死亡页推送礼包开关
    public const string PushGiftAtTheDeathSwitch = "PushGiftAtTheDeathSwitch";
    public const bool PushGiftAtTheDeathSwitchDefaultValue = false;

    //主页面推送礼包开关
    public const string PushGiftAtTheTitleSwitch = "PushGiftAtTheTitleSwitch";
    public const bool PushGiftAtTheTitleSwitchDefaultValue = false;

    //开始游戏之前推送礼包开关
    public const string PushGiftBeforeStartGameSwitch = "PushGiftBeforeStartGameSwitch";
    public const bool PushGiftBeforeStartGameSwitchDefaultValue = false;

    //是否开启幸运转盘
    public const string LuckyViewSwitch = "LuckyViewSwitch";
    public const bool LuckyViewSwitchDefaultValue = false;

    //是否开启第三方价格展示
    public const string OnlyOtherPaySwitch = "OnlyOtherPaySwitch";
    /// <summary>
    /// The key name and the comment describe different things, so the key string itself is what
    /// must match the remote config.
    /// </summary>
    public const bool OnlyOtherPaySwitchDefaultValue = false;
}
