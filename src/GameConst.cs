/// <summary>
/// Groups fixed strings, numbers and positions used across the game into nested types: language
/// names, layer names, prefab resource paths, default title-model positions, a tutorial reward
/// count, booster item names, leaderboard paging and tip text keys. Callers read them by nesting
/// path, such as GameConst.LAYERS.Terrain, and match on the exact string values. A value must
/// therefore be changed together with any data that uses it.
/// </summary>
public class GameConst
{
    public struct LANGUAGE
    {
        /// <summary>
        /// Values are full display names, and English and Chinese include a region in parentheses,
        /// so comparisons must match that text exactly.
        /// </summary>
        public const string English = "English (United States)";
        public const string French = "French";
        public const string Italian = "Italian";
        public const string German = "German";
        public const string Spanish = "Spanish";
        public const string Chinese = "Chinese (PRC)";
    }
    public struct LAYERS
    {
        public const string Actor_Player = "Actor_Player";
        public const string Actor_NPC = "Actor_NPC";
        public const string Actor_PlayerTumble = "Actor_PlayerTumble";
        public const string Actor_PlayerRail = "Actor_PlayerRail";

        public const string Trigger_Player = "Trigger_Player ";
        public const string Trigger_NPC = "Trigger_NPC";
        public const string Trigger_Actor = "Trigger_Actor";

        public const string Hazard = "Hazard";

        public const string Platform_Player = "Platform_Player";
        public const string Platform_PlayerRail = "Platform_PlayerRail";
        public const string Platform_Actor = "Platform_Actor ";
        public const string Terrain = "Terrain";
        public const string Cave = "Cave";
        public const string CoinMagnet = "CoinMagnet";
        public const string Bridge = "Bridge";

        public const string CameraHeightTest = "CameraHeightTest";

        public const string NGUI = "NGUI";
        public const string NGUI_Background = "NGUI_Background";
        public const string GUI_Scene = "GUI_Scene";

        public const string Postcard = "Postcard";
        public const string Sky = "Sky";
    }
    public struct PATH
    {
        public struct ADVERT_REVIVE
        {
            /// <summary>
            /// These paths share the Yodo1Extend folder prefix of the row prefab path that
            /// ElementListController loads with Resources.Load.
            /// </summary>
            public const string GUIElement_Advert_Revive = "Yodo1Extend/GUIElement_Advert_Revive";
            public const string GUIElement_Token_Revive = "Yodo1Extend/GUIElement_Token_Revive";
        }
        public struct TITLE_MODEL 
        {
            public const string title_model_CN = "Title_Model/title_model_CN";
            public const string title_model_EN = "Title_Model/title_model_EN";
            public const string title_model_Main_CN= "Title_Model/title_model_Main_CN";
            public const string title_model_Main_EN = "Title_Model/title_model_Main_EN";
        }
    }
    /// <summary>
    /// 默认位置
    /// </summary>
    public class POSISSION
    {
        /// <summary>
        /// Static fields rather than constants, because a Vector3 cannot be const; any code can
        /// reassign them, and the change affects every later reader.
        /// </summary>
        public static UnityEngine.Vector3 Title_Model = new UnityEngine.Vector3(35,231,1273);
        public static UnityEngine.Vector3 Title_Model_Main = new UnityEngine.Vector3(-1.53f, -0.1f, 5.58f);
    }
    public struct RewardCount
    {
        public const int TutorialReward = 18;
    }

    public struct ITEMBOOSTER 
    {
        /// <summary>
        /// Each public booster name begins with this prefix.
        /// </summary>
        private const string ItemBooster = "Item_Booster_";
        public const string Item_Booster_PocketRocket = "Item_Booster_PocketRocket";
        public const string Item_Booster_CoinMagnet = "Item_Booster_CoinMagnet";
        public const string Item_Booster_SuperBlueBoost = "Item_Booster_SuperBlueBoost";
    }

    /// <summary>
    /// A request from StartIndex with LeaderBoardCount covers 20 entries, beginning at position 0.
    /// </summary>
    public struct LEADERBOARD
    {
        /// <summary>
        /// 排行榜默认玩家起始
        /// </summary>
        public const int StartIndex = 0;

        /// <summary>
        /// 排行榜默认请求数量
        /// </summary>
        public const int LeaderBoardCount = 20;
    }

    public struct Tip
    {
        /// <summary>
        /// The value differs from the constant's name; lookups use COIN2_NOT_ENOUGH, so renaming
        /// the constant alone changes nothing at runtime.
        /// </summary>
        public const string TOKEN_NOT_ENOUGH = "COIN2_NOT_ENOUGH";
        public const string COIN_NOT_ENOUGH = "COIN_NOT_ENOUGH";
        public const string TIP_BUY_SHOP = "TIP_BUY_SHOP";
        public const string TIP_BUY_TOKEN_DIRECT = "TIP_BUY_TOKEN_DIRECT";
        public const string TITLE_CANNOT_BUY = "TITLE_CANNOT_BUY";
        public const string DES_CANNOT_BUY = "DES_CANNOT_BUY";
        public const string TOKEN_BUY_FAILED = "TOKEN_BUY_FAILED";
        public const string DES_TOKEN_BUY_FAILED = "DES_TOKEN_BUY_FAILED";
        public const string DES_TOKEN_BUY_SCESS = "DES_TOKEN_BUY_SCESS";
        /// <summary>
        /// TIP_SURE and TIP_BUY map to the shorter keys SURE and BUY.
        /// </summary>
        public const string TIP_SURE = "SURE";
        public const string TIP_BUY = "BUY";

        public const string GIFT_FAIL = "GIFT_FAIL";
        public const string GIFT_FAIL_DES = "GIFT_FAIL_DES";
        public const string ITEM_LOCK_TIP = "ITEM_LOCK_TIP";
        public const string ITEM_LOCK_TIP_STAR = "ITEM_LOCK_TIP_STAR";
        public const string ITEM_LOCK_TIP_ITEM = "ITEM_LOCK_TIP_ITEM";

    }
   
}
