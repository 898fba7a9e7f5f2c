/*
 * Wraps the analytics SDK calls for custom events, purchases, rewards and missions. Custom events
 * go through TrackDplusEvent, which first uses AddBaseData to attach a fixed set of player-state
 * properties with onSaveTrack: currencies, rank, stars, game and relive counts, IAP total,
 * per-item purchase counts and cached mission high scores. It then sends them with onSubmitTrack,
 * so properties are saved before submit for the same event name. The TalkingData* methods each
 * forward to one SDK call, and virtual-currency rewards and purchases are reported only when the
 * currency is COIN. Mission high scores live in a static cache shared by all calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class Yodo1DataAnalytics : MonoBehaviour
{
    public enum CurrencyType
    {
        TOKEN,
        COIN
    }

    public enum VideoStatus
    {
        Video_ScreenTitle = 1,
        Video_GameOver,
        Video_HubVersus
    }

    public static CurrencyType currentType;
    public static VideoStatus videoStatus;

    /// <summary>
    /// Maps each mission id to the score of its first leaderboard entry. AddBaseData fills it on
    /// first use and this class never clears it, so scores recorded after the first fill are not
    /// re-read here.
    /// </summary>
    private static Dictionary<string, int> s_missionHighScore = new Dictionary<string, int>();

    /// <summary>
    /// Missions with an empty leaderboard get no entry. If every leaderboard is empty the cache
    /// stays empty, and this runs again on the next event.
    /// </summary>
    private static void InitMissionHighScore()
    {
        foreach (var mission in Singleton<MissionManager>.Instance.mainMissions)
        {
            if (SaveGameManager.GetMisson(mission.MissionId).Leaderboard.EntryCount > 0)
            {
                s_missionHighScore[mission.MissionId] = SaveGameManager.GetMisson(mission.MissionId).Leaderboard.GetEntry(0).Score;
            }
        }
    }

    private static void AddBaseData(string eventName)
    {
        Yodo1U3dAnalytics.onSaveTrack(eventName, "Base_CoinCount", SaveGameManager.Coins);
        Yodo1U3dAnalytics.onSaveTrack(eventName, "Base_TokenCount", SaveGameManager.Tokens);
        Yodo1U3dAnalytics.onSaveTrack(eventName, "Base_Level", Singleton<RankManager>.Instance.CurrentRank);
        Yodo1U3dAnalytics.onSaveTrack(eventName, "Base_StarCount", ChallengeManager.Instance.TotalCurrentStars);
        Yodo1U3dAnalytics.onSaveTrack(eventName, "Base_GameCount", SaveGameManager.PlayGameCount);
        Yodo1U3dAnalytics.onSaveTrack(eventName, "Base_ReliveTokenCount", SaveGameManager.ReliveTokenCount);
        Yodo1U3dAnalytics.onSaveTrack(eventName, "Base_ReliveIAPCount", SaveGameManager.ReliveIAPCount);
        Yodo1U3dAnalytics.onSaveTrack(eventName, "Base_IAPTotal", SaveGameManager.IAPTotal);

        // Each purchased-item type becomes its own property: for example, key "X" with count 3 is
        // saved as "Base_X" = 3.
        Dictionary<string, int> buyItemInfo = SaveGameManager.BuyItemInfo();
        foreach (var type in buyItemInfo.Keys)
        {
            Yodo1U3dAnalytics.onSaveTrack(eventName, "Base_" + type, buyItemInfo[type]);
        }

        // Loads the cache on first use, and again on later calls while it is still empty.
        if (s_missionHighScore.Count <= 0) InitMissionHighScore();
        foreach (string mission in s_missionHighScore.Keys)
        {
            // For mission id "M1" with score 500, this saves "Base_M1_HighScore" = 500.
            Yodo1U3dAnalytics.onSaveTrack(eventName, "Base_" + mission + "_HighScore", s_missionHighScore[mission]);
        }
    }

    //Track Event
    public static void TrackDplusEvent(string eventName)
    {
        // Base properties must be saved before submit, since submit sends what was saved under
        // this event name.
        AddBaseData(eventName);
        Yodo1U3dAnalytics.onSubmitTrack(eventName);
    }

    /// <summary>
    /// A null property dictionary makes this behave like the non-generic overload. Otherwise each
    /// entry is saved after the base properties, under its own key with no prefix.
    /// </summary>
    public static void TrackDplusEvent<T>(string eventName, Dictionary<string, T> property = null)
    {
        AddBaseData(eventName);

        if (property != null)
        {
            foreach (string key in property.Keys)
            {
                Yodo1U3dAnalytics.onSaveTrack(eventName, key, property[key]);
            }
        }

        Yodo1U3dAnalytics.onSubmitTrack(eventName);
    }

    //Player Level
    public static void TalkingDataSetAccountLevel(int level)
    {
        Yodo1U3dAnalytics.setPlayerLevel(level);
    }

    //充值开始
    // <param> orderId     订单号   </param>
    // <param> iapId       产品Id   </param>
    // <param> currencyAmount     交易金额（单位：元     请勿使用其他币种）  </param>
    // <param> virtualCurrencyAmount      虚拟货币交易数量</param>
    // <param> productName      产品名称</param>
    // <param> payType           付款方式</param>
    public static void TalkingDataOnChargeRequest(string orderId, string iapId, double currencyAmount, double virtualCurrencyAmount, string productName, Yodo1U3dConstants.PayType payType)
    {
        Yodo1U3dAnalytics.onRechargeRequest(
            new Yodo1U3dDMPPay
            {
                OrderId = orderId,
                Coin = virtualCurrencyAmount,
                ProductId = iapId,
                ProductName = productName,
                ProductPrice = currencyAmount,
                PayChannel = payType,
                CurrencyType = "CNY"
            }
        );
    }

    //充值成功
    public static void TalkingDataOnChargeSuccess(string orderId)
    {
        Yodo1U3dAnalytics.onRechargeSuccess(orderId);
    }

    //虚拟货币奖励
    public static void TalkingDataOnReward(double virtualCurrencyAmount, string reason, CurrencyType currency)
    {
        // TOKEN rewards are not reported; only COIN rewards reach the SDK.
        if (currency == CurrencyType.COIN)
        {
            Yodo1U3dAnalytics.onGameReward(virtualCurrencyAmount, reason, 1);
        }
    }

    //虚拟货币消费
    //<param> item        产品名称 </param>
    //<param> number      产品数量</param>
    //<param> price       产品单价</param>
    //<param> currency    虚拟货币类型</param>
    public static void TalkingDataOnPurchase(string item, int number, double price, CurrencyType currency)
    {
        // Follows the same COIN-only rule as TalkingDataOnReward, so TOKEN purchases are dropped.
        if (currency == CurrencyType.COIN)
        {
            Yodo1U3dAnalytics.onPurchanseGamecoin(item, number, price);
        }
    }

    //虚拟货币使用
    //<param> item        产品名称</param>
    //<param> number      产品数量</param>
    //<param> coin        虚拟货币数量</param>
    public static void TalkingDataOnUse(string item, int number, int coin)
    {
        Yodo1U3dAnalytics.onUseItem(item, number, coin);
    }

    //关卡Begin
    //<param> missionId      关卡名/id</param>
    public static void TalkingDataOnBegin(string missionId)
    {
        Yodo1U3dAnalytics.missionBegin(missionId);
    }

    //关卡完成
    //<param> missionId      关卡名/id</param>
    public static void TalkingDataCompleted(string missionId)
    {
        Yodo1U3dAnalytics.missionCompleted(missionId);
    }

    //关卡失败
    //<param> missionId      关卡名/id</param>
    //<param> cause          关卡失败原因</param>
    public static void TalkingDataOnFailed(string missionId, string cause)
    {
        Yodo1U3dAnalytics.missionFailed(missionId, cause);
    }

    //视频奖励
    //<param> reward      数值 </param>
    //<param> type        类型</param>
    public static void TalkingDataVideoReward(int reward, string rewardType, VideoStatus type, CurrencyType currency)
    {
        // Video_ScreenTitle (value 1) picks a reason prefix from whichever hub screen is open,
        // checked in the order Versus, Shop, MainMissions, so the first open one wins. If none is
        // open, nothing is reported. rewardType is joined directly before "REWARD", so "COIN" with
        // the shop open gives "SHOP_COINREWARD".
        switch (type)
        {
            case VideoStatus.Video_ScreenTitle:
                {
                    if (GUIScreen.Get<GUIScreen_HubVersus>().IsOpen)
                    {
                        TalkingDataOnReward(reward, "BATTLE_" + rewardType + "REWARD", currency);
                    }
                    else if (GUIScreen.Get<GUIScreen_HubShop>().IsOpen)
                    {
                        TalkingDataOnReward(reward, "SHOP_" + rewardType + "REWARD", currency);
                    }
                    else if (GUIScreen.Get<GUIScreen_HubMainMissions>().IsOpen)
                    {
                        TalkingDataOnReward(reward, "WORLD_" + rewardType + "REWARD", currency);
                    }
                    break;
                }

            case VideoStatus.Video_GameOver:
                {
                    // Game-over rewards ignore rewardType and currency. They are always reported
                    // as coins under a fixed reason.
                    TalkingDataOnReward(reward, "GAMEOVER_DOUBLECOIN_REWARD", CurrencyType.COIN);
                    break;
                }

            case VideoStatus.Video_HubVersus:
                {
                    TalkingDataOnReward(reward, "PVP_" + rewardType + "REWARD", currency);
                    break;
                }
        }
    }
}
