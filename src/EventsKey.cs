/// <summary>
/// 统计Key
/// </summary>
public class EventsKey
{
    /// <summary>
    /// 任何按钮的点击事件_CLICK TextureButon Button ImageButton
    /// </summary>
    public const string CLICK = "_CLICK";
    /// <summary>
    /// Prefix form, as opposed to the CLICK suffix above; the event name is appended after it.
    /// </summary>
    public const string CLICK_WITH = "CLICK_";
    /// <summary>
    /// BUY
    /// </summary>
    public const string CLICK_PURCHASE = "_CLICK_PURCHASE";
    public const string PURCHASE_SUCCESS = "_PURCHASE_SUCCESS";
    /// <summary>
    /// BUY的礼包
    /// </summary>
    public const string SALEGIFT = "SALEGIFT";
    /// <summary>
    /// 二级跳转方式进商店
    /// </summary>
    public const string JUMPTOCOIN = "JUMPTOCOIN";
    public const string JUMPTOTOKEN = "JUMPTOTOKEN";
    /// <summary>
    /// 视频前缀
    /// </summary>
    public const string VIDEO = "VIDEO";


    public const string VIDEO_DOUBLECOIN = "VIDEO_DOUBLECOIN";
    public const string VIDEO_CHANGEMISSION = "VIDEO_CHANGEMISSION";
    /// <summary>
    /// The spelling is part of the event key; changing it would split the analytics data.
    /// </summary>
    public const string VIDEO_CHANGEMISSION_SCUUESS = "VIDEO_CHANGEMISSION_SCUUESS";
    /// <summary>
    /// 视频复活
    /// </summary>
    public const string VIDEO_RELIVE = "VIDEO_RELIVE";
    /// <summary>
    /// 视频看完
    /// </summary>
    public const string VIDEO_WATCH_FINISHED = "VIDEO_WATCH_FINISHED";
    /// <summary>
    /// 视频未看完，跳过
    /// </summary>
    public const string VIDEO_WATCH_NOFINISHED = "VIDEO_WATCH_NOFINISHED";
    /// <summary>
    /// 无视频资源
    /// </summary>
    public const string VIDEO_NORESOURCE = "VIDEO_NORESOURCE";
    /// <summary>
    /// 视频buffer的用途 例如VIDEO_BUFFER_SHOW VIDEO_BUFFER_BUFF1 VIDEO_BUFFER_BUFF2 VIDEO_BUFFER_BUFF3
    /// </summary>
    public const string VIDEO_BUFFER = "VIDEO_BUFFER_";
    /// <summary>
    /// 侦测视频的用途
    /// </summary>
    public const string USE_FOR = "USE_FOR_";

    /// <summary>
    /// _CLICK Button 点击KT Play按钮
    /// </summary>
    public const string CLICK_KT = "CLICK_KT";
    /// <summary>
    /// _CLICK Button 点击pvp Button
    /// </summary>
    public const string CLICK_PVP = "CLICK_PVP";
    public const string CLICK_SHOP = "CLICK_SHOP";
    public const string CLICK_PHOTOS = "CLICK_PHOTOS";
    public const string CLICK_PROFILE = "CLICK_PROFILE";


    public const string GAME_START = "GAME_START";
    public const string GAME_END = "GAME_END";
    public const string PVP_START = "PVP_START";
    public const string PVP_END = "PVP_END";


    /// <summary>
    ///  _CLICK  TextureButon Button 点击商店恢复购买
    /// </summary>
    public const string CLICK_RESTOREPURCHASE = "CLICK_RESTOREPURCHASE";
    /// <summary>
    /// 分享成功 CLICK_SHARD_解锁项目  CLICK_SHARD_challenge_PenguinPeaks_PickUpMoney
    /// </summary>
    public const string SHARE_SUCCESS = "CLICK_SHARD_";

    /// <summary>
    /// 开始游戏第一次新手指引界面  FIRST_LOGIN_GUIDE_开始游戏第几步
    /// </summary>
    public const string FIRST_LOGIN_GUIDE = "FIRST_LOGIN_GUIDE_";
    /// <summary>
    /// 选择列表界面
    /// </summary>
    public const string ENTER_PLAYER_CHOOSE = "ENTER_PLAYER_CHOOSE";
    /// <summary>
    /// 重命名起名字界面
    /// </summary>
    public const string RENAME_PLAYER = "RENAME_PLAYER";
    /// <summary>
    /// 选择角色诞生地界面
    /// </summary>
    public const string ENTER_BOARD_CHOOSE = "ENTER_BOARD_CHOOSE";
    /// <summary>
    /// 点击了开端动画，CLICK_GUIDE_PIC_+对应的标题如Hit The Black Switch
    /// </summary>
    public const string CLICK_GUIDE_PIC = "CLICK_GUIDE_PIC_";
    /// <summary>
    /// 完成对应的教学关卡 VALDEDOR_TUTORIAL_COMPLETE_PenguinPeaks  VALDEDOR_TUTORIAL_COMPLETE_JurassicLark
    /// </summary>
    public const string VALDEDOR_TUTORIAL_COMPLETE = "VALDEDOR_TUTORIAL_COMPLETE_";
    /// <summary>
    /// 进入游戏
    /// </summary>
    public const string FIRST_ENTERGAME = "FIRST_ENTERGAME";

    /// <summary>
    /// 每天登陆
    /// </summary>
    public const string DAILY_LOGIN = "DAILY_LOGIN";

    /// <summary>
    /// 视频Buffer 点出Button的次数
    /// </summary>
    public const string VIDEO_BUFFER_SHOW = "VIDEO_BUFFER_SHOW";
    /// <summary>
    /// 显示视频Buffer页面，全部玩家次数总和
    /// </summary>
    public const string VIDEO_BUFFER_TOTAL = "VIDEO_BUFFER_TOTAL";


    /// <summary>
    /// 在显示Buffer页面后点击Buffer 记录#CLICK_VIDEO_BUFFER_XXX的次数
    /// </summary>
    public const string CLICK_VIDEO_BUFFER = "CLICK_VIDEO_BUFFER_";
    /// <summary>
    /// 在点击Buff时选择No thank you家不用buffer Begin的次数
    /// </summary>
    public const string CLICK_GAME_BEGIN_WITHOUTBUFF = "CLICK_GAME_BEGIN_WITHOUTBUFF";

    /// <summary>
    /// 复活的次数
    /// </summary>
    public const string RELIVE = "RELIVE_COUNT";
    /// <summary>
    /// 总的弹出的PUSH
    /// </summary>
    public const string PUSH_GIFT = "PUSH_GIFT";


    /// <summary>
    /// 上班记录KTplay的奖励
    /// </summary>
    public const string KT_REWARD = "KT_REWARD";
    /// <summary>
    /// 礼包的总奖励物品
    /// </summary>
    public const string GIFT_REWARD = "GIFT_REWARD";
    /// <summary>
    /// 游戏获得的奖励（游戏中奖励）
    /// </summary>
    public const string GAME_REWARD = "GAME_REWARD";
    /// <summary>
    /// 视频的奖励
    /// </summary>
    public const string VIDEO_REWARD = "VIDEO_REWARD";
    /// <summary>
    /// 看照片的奖励
    /// </summary>
    public const string PHOTO_REWARD = "PHOTO_REWARD";
    /// <summary>
    /// 升级的奖励
    /// </summary>
    public const string LEVELUP_REWARD = "LEVELUP_REWARD";
    /// <summary>
    /// 每日登陆的奖励spin
    /// </summary>
    public const string DAILY_LOGIN_REWARD = "DAILY_LOGIN_REWARD";
    public const string REDEEM_REWARD = "REDEEM_REWARD";



    /// <summary>
    ///  打开蓝豆礼包
    /// </summary>
    public const string OPEN_QGIFTBAG = "OPEN_QGIFTBAG";
    /// <summary>
    /// 点击购买蓝豆礼包
    /// </summary>
    public const string BUY_QGIFTBAG = "BUY_QGIFTBAG";
    /// <summary>
    /// 购买蓝豆礼包成功
    /// </summary>
    public const string BUY_SUCCESS_QGIFTBAG = "BUY_SUCCESS_QGIFTBAG";

    /// <summary>
    /// 打开三天礼包
    /// </summary>
    public const string OPEN_DAYGIFTBAG = "OPEN_DAYGIFTBAG";
    /// <summary>
    /// 点击购买三天礼包
    /// </summary>
    public const string BUY_DAYGIFTBAG = "BUY_DAYGIFTBAG";
    /// <summary>
    /// 购买三天礼包成功
    /// </summary>
    public const string BUY_SUCCESS_DAYGIFTBAG = "BUY_SUCCESS_DAYGIFTBAG";

    /// <summary>
    /// 打开贵族礼包
    /// </summary>
    public const string OPEN_NOBILITYGIFT = "OPEN_NOBILITYGIFT";
    /// <summary>
    /// 点击购买贵族礼包
    /// </summary>
    public const string BUY_NOBILITYGIFT = "BUY_NOBILITYGIFT";
    /// <summary>
    /// 购买贵族礼包成功
    /// </summary>
    public const string BUY_SUCCESS_NOBILITYGIFT = "BUY_SUCCESS_NOBILITYGIFT";

    /// <summary>
    /// 打开地图礼包
    /// </summary>
    public const string OPEN_MAPGIFT = "OPEN_MAPGIFT";
    /// <summary>
    /// 购买主萝卜地图礼包
    /// </summary>
    public const string BUY_MAPGIFT_ZHULUOJI = "BUY_MAPGIFT_ZHULUOJI";
    /// <summary>
    /// 购买下谷地图礼包
    /// </summary>
    public const string BUY_MAPGIFT_XIAGU = "BUY_MAPGIFT_XIAGU";
    /// <summary>
    /// 购买主萝卜地图礼包一次视频
    /// </summary>
    public const string BUY_SUCCESS_MAPGIFT_ZHULUOJI = "BUY_SUCCESS_MAPGIFT_ZHULUOJI";
    /// <summary>
    /// 购买下谷地图礼包一次视频
    /// </summary>
    public const string BUY_SUCCESS_MAPGIFT_XIAGU = "BUY_SUCCESS_MAPGIFT_XIAGU";

    /// <summary>
    /// 游戏界面死亡弹出复活界面 点击真实复活
    /// </summary>
    public const string GAMEDEAD_RELIVE_CLICK = "GAMEDEAD_RELIVE_CLICK";
    /// <summary>
    /// 游戏界面死亡弹出复活界面 点击真实复活成功
    /// </summary>
    public const string GAMEDEAD_RELIVE_SECESS = "GAMEDEAD_RELIVE_SECESS";


    /// <summary>
    /// 点击加金币二级跳转 CLICK_COIN_JUMP_加金币的位置
    /// </summary>
    public const string CLICK_COIN_JUMP = "CLICK_COIN_JUMP";
    /// <summary>
    /// 点击加金币二级跳转 CLICK_TOKEN_JUMP_加金币的位置
    /// </summary>
    public const string CLICK_TOKEN_JUMP = "CLICK_TOKEN_JUMP";
    /// <summary>
    /// 进入教学界面例如TUTORIAL_PAGE_PenguinPeaks TUTORIAL_PAGE_JurassicLark TUTORIAL_PAGE_TwisterCanyon
    /// </summary>
    public const string TUTORIAL_PAGE = "TUTORIAL_PAGE";
    /// <summary>
    /// 进入教学界面例如YODO1_TUTORIAL_PenguinPeaks  VALDEDOR_TUTORIAL_JurassicLark
    /// </summary>
    public const string VALDEDOR_TUTORIAL = "VALDEDOR_TUTORIAL";



    /// <summary>
    /// 游戏总次数
    /// </summary>
    public const string GAME_COUNT = "GAME_COUNT";
    /// <summary>
    /// 玩家等级
    /// </summary>
    public const string USER_LEVEL = "USER_LEVEL";
    /// <summary>
    /// 玩家完成的挑战总数
    /// </summary>
    public const string CHALLENGE = "CHALLENGE";
    /// <summary>
    /// 消耗Token买挑战次数
    /// </summary>
    public const string COST_TOKEN_ITEM = "COST_TOKEN_ITEM";
    /// <summary>
    /// 消耗coin买道具
    /// </summary>
    public const string COST_COIN_ITEM = "COST_COIN_ITEM";
    /// <summary>
    /// 消耗星星解锁
    /// </summary>
    public const string STAR_UNLOCK_ITEM = "STAR_UNLOCK_ITEM";

    /// <summary>
    /// 花费token购买Booster
    /// </summary>
    public const string BUY_BOOSTER = "BUY_BOOSTER";
    /// <summary>
    /// 创建多人房间次数
    /// </summary>
    public const string PVP_CREATE = "PVP_CREATE";
    /// <summary>
    /// 加入多人房间次数
    /// </summary>
    public const string PVP_JOIN = "PVP_JOIN";
    /// <summary>
    /// 进入多人模式的sence 总人数
    /// </summary>
    public const string PVP = "PVP";
    /// <summary>
    ///  PVP_PLAYER_NUMBER_1_WIN  d.PVP_PLAYER_NUMBER_1_LOSE     PVP_PLAYER_NUMBER 2 WIN....
    /// </summary>
    public const string PVP_PLAYER_NUMBER = "PVP_PLAYER_NUMBER";

    public const string USE_ITEM_BEGIN = "USE_ITEM_BEGIN";
    /// <summary>
    /// Same string as RELIVE above.
    /// </summary>
    public const string RELIVE_COUNT = "RELIVE_COUNT";
    public const string USE_ITEM_PLAYING = "USE_ITEM_PLAYING";
    /// <summary>
    /// 主线任务拿金币
    /// </summary>
    public const string MISSION_COIN = "MISSION_COIN";
    /// <summary>
    /// 主线任务拿token
    /// </summary>
    public const string MISSION_TOKEN = "MISSION_TOKEN";

    /// <summary>
    /// KT页面与Adn交互按钮点击闪屏出现次数
    /// </summary>
    public const string CLICK_AD = "CLICK_AD";
    /// <summary>
    /// 闹市区页面与Adn交互按钮点击闪屏出现次数
    /// </summary>
    public const string SHOW_AD_DOOR = "SHOW_AD_DOOR";
    public const string AD_STATE = "AD_STATE";
    /// <summary>
    /// 闹市区进入商店页面的次数
    /// </summary>
    public const string SHOW_SHOP = "SHOW_SHOP";
    /// <summary>
    /// 闹市区进入道具商店页面的次数
    /// </summary>
    public const string SHOW_ITEM = "SHOW_ITEM";

    /// <summary>
    /// 闹市区进入多人页面的次数
    /// </summary>
    public const string SHOW_PVP = "SHOW_PVP";
    /// <summary>
    /// 闹市区的木头房子页面被点击的次数
    /// </summary>
    public const string PRESS_WOODHOME = "PRESS_WOODHOME";
    /// <summary>
    /// 完成教学关卡的获取的物品奖励次数
    /// </summary>
    public const string REWARD_TUTORIAL = "REWARD_TUTORIAL";

    public const string BUY_MAP = "BUY_MAP";
    /// <summary>
    /// PUSH 礼包界面附带的购买成功的次数BUY_PUSH_BUY_SECESS_"MapGift_XiaGu" BUY_PUSH_BUY_SECESS_"MapGift_ZhuLuoBo"
    /// </summary>
    public const string SHOP_PUSH_BUY_SECESS = "SHOP_PUSH_BUY_SECESS";
    /// <summary>
    /// 成功的次数
    /// </summary>
    public const string OPEN_KTPLAY = "OPEN_KTPLAY";
    /// <summary>
    ///  成功的次数
    /// </summary>
    public const string OPEN_SHARE = "OPEN_SHARE";
    /// <summary>
    /// 没视频资源 
    /// </summary>
    public const string OPEN_SALE = "OPEN_SALE";
    /// <summary>
    /// 没视频资源
    /// </summary>
    public const string NO_VIDEO_BUFFER = "NO_VIDEO_BUFFER";
    /// <summary>
    /// 看玩视频bffer
    /// </summary>
    public const string VIDEO_BUFFER_SUCCESS = "VIDEO_BUFFER_SUCCESS";
    public const string OPEN_GIFT_LIST = "OPEN_GIFT_LIST";

    /// <summary>
    /// 获取设备信息统计
    /// </summary>
    public const string PAYMENT_DeviceModel = "PAYMENT_DeviceModel";
    public const string PAYMENT_System = "PAYMENT_System";

    /// <summary>
    /// AD看视频奖励次数
    /// </summary>
    public const string ADVIEW_REWARD_COUNT = "ADVIEW_REWARD_COUNT";

    /// <summary>
    /// 点击Title setting
    /// </summary>
    public const string CLICK_TITLE_SETTING = "CLICK_TITLE_SETTING";
    public const string CLICK_TITLE_PROFILE = "CLICK_TITLE_PROFILE";
    public const string CLICK_TITLE_PVP = "CLICK_TITLE_PVP";

    public const string CLICK_TITLE_MAP = "CLICK_TITLE_MAP";//点击标题地图
    public const string CLICK_TITLE_SHOP = "CLICK_TITLE_SHOP";
    public const string CLICK_TITLE_SHOP_ITEM = "CLICK_TITLE_SHOP_ITEM";
    public const string CLICK_TITLE_Challenges = "CLICK_TITLE_Challenges";
    public const string CLICK_SHOP_Challenges_BUY = "CLICK_SHOP_Challenges_BUY";





    /// <summary>
    /// 点击款物品下面加号后面的价格
    /// </summary>
    public const string CLICK_OVER_SHOPBUTTON = "CLICK_OVER_SHOPBUTTON";

    /// <summary>
    /// 点击难度选择界面的Hard开始游戏按钮
    /// </summary>
    public const string CLICK_NEWGAME_HARD = "CLICK_NEWGAME_HARD";

    /// <summary>
    /// 点击难度选择界面的Easy开始游戏按钮
    /// </summary>
    public const string CLICK_NEWGAME_EASY = "CLICK_NEWGAME_EASY";

    //推送礼包点击事件，MapGift_ZhuLuoBo， MapGift_XiaGu
    public const string CLICK_MAP_GIFTBUTTON = "CLICK_MAP_GIFTBUTTON";

    public const string CLICK_BUYMAPBUTTON = "CLICK_BUYMAPBUTTON";

    public const string CLICK_SHOW_ChooseDifficulty = "CLICK_SHOW_ChooseDifficulty";

}
