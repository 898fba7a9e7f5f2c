/*
 * Keeps one player's persistent record in memory and on disk: currency and item balances, a
 * transaction ledger, per-device balances, keyed properties and strings, challenges, missions with
 * leaderboards and medals, friends, rewards, gifts, payments and many counters and flags. Most
 * mutators bump m_modifications, and Save writes only while it is non-zero, going from ToHashtable
 * to JSON, then gzip, then MixUpData. Load reverses that chain, and FromHashtable clears
 * everything, refills the fields and calls PostLoad to rebuild coin, token and item totals from
 * device balances and the replayed ledger. ApplyLocalChanges folds a second SaveGame into this one
 * by keeping larger values and applying transactions it has not seen. High scores and mission
 * ratings go out as online tasks and are marked submitted by later calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

using UnityEngine;

public class SaveGame {
    /// <summary>
    /// Cap used by TrimRecentPlayerNames: after duplicates are removed, entries from index 5 onward
    /// are cut off.
    /// </summary>
    public const int MaxRecentPlayerNames = 5;
    /// <summary>
    /// XOR key for ApplyMixBytes. Only its first Length characters are used, each cast to a byte
    /// and XORed with the byte at the same position. Changing this string stops UnmixUpData from
    /// undoing files written with the previous string.
    /// </summary>
    private const string MixHeadersData = "aNM4klvW9cvlqJxkl2nFp5kBa7d2CmXoqlA0fn2Kdjeuhyasd3mBwFk6NxaUqalgo3fn7xHsqN4bz7Dkbu2Ns9QcJ5n2JwvaHwF6e1IsRnXh7q3osKcyrgB4";

    /// <summary>
    /// Scratch buffers shared by every SaveGame instance, reused on each Save so the JSON text and
    /// its bytes are not reallocated every time; Save clears the builder before encoding.
    /// </summary>
    private static StringBuilder s_jsonStringBuffer = new StringBuilder(1000);
    /// <summary>
    /// Passed by ref to CompressionUtils.GetBytesBuffered, which fills it and may replace it; only
    /// the first s_jsonBytesSize bytes hold the current save.
    /// </summary>
    private static byte[] s_jsonBytes;
    private static int s_jsonBytesSize;

    /// <summary>
    /// Count of changes since the last successful Save or ClearIsModified. Save skips writing while
    /// it is zero, and IsModified reports whether it is above zero.
    /// </summary>
    private int m_modifications;
    public String m_MapGift48Key = "gift48Purchase";
    public String m_MapGift52Key = "gift52Purchase";
    /// <summary>
    /// The mixed, compressed bytes of the last file Save wrote, exposed through CompressedBytes; it
    /// stays null until a Save succeeds.
    /// </summary>
    private byte[] m_compressedBytes;
    /// <summary>
    /// ToHashtable writes into this table rather than a fresh one, and FromHashtable replaces it
    /// with the loaded table. Keys this class never reads are therefore carried into the next save,
    /// and ApplyLocalChanges copies over keys it lacks.
    /// </summary>
    private Hashtable m_data = new Hashtable();
    private bool m_removeAd;
    /// <summary>
    /// Map from key to int, written with SetMapGiftArr, saved under "MapGiftArr", and merged in
    /// ApplyLocalChanges by keeping the larger value per key.
    /// </summary>
    private Dictionary<String, int> m_MapGiftArr = new Dictionary<String, int>();

    private int m_lastShowBasicPromotion;
    private int m_ThirtyDay;
    private int m_currentLogin;
    private int test;
    private int m_Login_Success;
    private bool m_GetReward;
    private bool m_CanAppendingReward;
    private bool m_KTRedempUsed;
    private int m_mission_gameCount;
    private int m_mission_pauseCount;
    private int m_coins;
    private int m_tokens;
    private int m_currentMissionTotalCoins;
    private int m_currentMissionTotalTokens;
    private bool m_IsNobilityGift;
    private int m_fristShare;
    private int m_PenguinPeaksCount;
    private int m_JurassicLarkCount;
    private int m_TwisterCanyonCount;
    private int m_MonsterMountainCount;
    private int m_NorthPoleCount;
    private int m_playGameCount;
    private int m_PushMapCount;
    private bool m_hasUsedRedemptionCode;
    private bool m_TutorialReward;
    private bool m_QGiftBag;
    private string m_BoughtedNewPlayerGift;
    private string m_videoCountKey;
    private string m_PromotionKey;
    private int m_hasWatchedVideoCount;
    private bool m_WorldCupGift;
    /// <summary>
    /// Starts at -1 and ClearAll sets it back to -1, but FromHashtable reads 0 when the
    /// "CanWatchVideoCount" key is absent.
    /// </summary>
    private int m_canWatchVideoCount = -1;
    private bool m_replayCheckOn;
    private int m_ReliveTokenCount;
    private int m_ReliveIAPCount;
    private float m_IAPTotal;
    private String m_GetGiftTime;
    private int m_freeResurge;
    private bool m_completeChallenges;
    private bool m_unlockAllPlayer;
    private bool m_unlockAllMission;
    private bool m_infiniteRevive;
    private Dictionary<string, int> m_tryMapCount = new Dictionary<string, int>();
    /// <summary>
    /// Returns 0 for a key that was never set.
    /// </summary>
    public int GetTryMapCount(string key) {
        int count;
        if (m_tryMapCount.TryGetValue(key, out count)) {
            return count;
        }
        return 0;
    }
    /// <summary>
    /// Does not increment m_modifications, so the new value reaches disk only when some other
    /// change makes Save write.
    /// </summary>
    public void SetTryMapCount(string key, int value)
    {
            m_tryMapCount[key] = value;
    }
    /// <summary>
    /// Saved under "m_isTryMap" and reloaded with a direct cast of each value to bool; ClearAll
    /// empties it.
    /// </summary>
    private Dictionary<string, bool> m_isTryMap = new Dictionary<string, bool>();
    private string m_id = String.Empty;
    private string m_installDate = String.Empty;
    /// <summary>
    /// Ledger of coin, token and item changes. PostLoad replays it in order on top of the summed
    /// device balances to rebuild m_coins, m_tokens and every item count, and transaction ids are
    /// how callers avoid granting the same thing twice.
    /// </summary>
    private List<SaveGameTransaction> m_transactions = new List<SaveGameTransaction>();
    /// <summary>
    /// One entry per device id and PlayerPrefs instance id, holding coins and tokens added outside
    /// the ledger by AddCoinsToCurrentDevice and AddTokensToCurrentDevice; PostLoad sums them into
    /// the totals.
    /// </summary>
    private List<SaveGameDevice> m_devices = new List<SaveGameDevice>();
    private Dictionary<string, int> m_properties = new Dictionary<string, int>();
    /// <summary>
    /// Kept sorted by calling Sort after each insert in SetString, which depends on how
    /// SaveGameString compares; lookups still scan with Find.
    /// </summary>
    private List<SaveGameString> m_strings = new List<SaveGameString>();
    /// <summary>
    /// Entries are created on demand by GetItem, so a lookup of an unknown name also adds it.
    /// </summary>
    private Dictionary<string, SaveGameItem> m_items = new Dictionary<string, SaveGameItem>();
    private Dictionary<string, SaveGameChallenge> m_challenges = new Dictionary<string, SaveGameChallenge>();
    private List<SaveGameMission> m_missions = new List<SaveGameMission>();
    private List<SaveGameFriend> m_friends = new List<SaveGameFriend>();
    private List<string> m_recentPlayerNames = new List<string>();
    private List<string> m_viewedNewsItemIds = new List<string>();
    private List<SaveGamePendingReward> m_pendingRewards = new List<SaveGamePendingReward>();
    private List<String> m_giftItem = new List<string>();
    private List<SaveEventRewardData> m_eventRewardDataList = new List<SaveEventRewardData>();
    /// <summary>
    /// Transactions from ApplyLocalChanges that could not be applied. The list is cleared at the
    /// start of each merge and is not written by ToHashtable.
    /// </summary>
    private List<SaveGameTransaction> m_discardedTransactions = new List<SaveGameTransaction>();
    private Dictionary<String, int> m_BuyItemInfo = new Dictionary<string, int>();

    /// <summary>
    /// Store purchase records keyed by orderID; saved under "Payments" through
    /// SaveGameUtils.DictionaryToHashtable.
    /// </summary>
    private Dictionary<String, PaymentStoreElement> m_payments = new Dictionary<string, PaymentStoreElement>();

    /// <summary>
    /// Record of one store purchase. It has two pairs of serializers writing the same six keys:
    /// public ToHashtable and FromHashtable, and the protected Save and Load overrides of
    /// SaveGameElement. productType is stored as its int value.
    /// </summary>
    public class PaymentStoreElement : SaveGameElement<PaymentStoreElement> {
        public String orderID;
        public String itemCode;
        public String amount;
        public String currencyCode;
        public String trxReceipt;

        public ProductType productType;

        public PaymentStoreElement() {
        }

        /// <summary>
        /// Builds a new element from the five string fields.
        /// </summary>
        public PaymentStoreElement Copy() {
            return new PaymentStoreElement {
                orderID = orderID,
                itemCode = itemCode,
                amount = amount,
                currencyCode = currencyCode,
                trxReceipt = trxReceipt
            };
        }

        /// <summary>
        /// Always reports false; one payment record is never combined with another.
        /// </summary>
        public bool Merge(PaymentStoreElement other) {
            return false;
        }

        public Hashtable ToHashtable() {
            return new Hashtable {
                { "orderID", orderID },
                { "itemCode", itemCode },
                { "amount", amount },
                { "currencyCode", currencyCode },
                { "trxReceipt", trxReceipt },
                { "productType", (int)productType }
            };
        }

        /// <summary>
        /// Missing string keys become empty strings, and a missing "productType" becomes the enum
        /// member with value 0.
        /// </summary>
        public void FromHashtable(Hashtable data) {
            orderID = HashtableUtils.GetString(data, "orderID", String.Empty);
            itemCode = HashtableUtils.GetString(data, "itemCode", String.Empty);
            amount = HashtableUtils.GetString(data, "amount", String.Empty);
            currencyCode = HashtableUtils.GetString(data, "currencyCode", String.Empty);
            trxReceipt = HashtableUtils.GetString(data, "trxReceipt", String.Empty);
            productType = (ProductType)HashtableUtils.GetInt(data, "productType", 0);
        }

        /// <summary>
        /// Copies all six fields, including productType.
        /// </summary>
        protected override void CopyFrom(PaymentStoreElement other) {
            orderID = other.orderID;
            itemCode = other.itemCode;
            amount = other.amount;
            currencyCode = other.currencyCode;
            trxReceipt = other.trxReceipt;

            productType = other.productType;
        }

        /// <summary>
        /// Like Merge, always reports false, so merging never changes a payment record.
        /// </summary>
        protected override bool MergeFrom(PaymentStoreElement other) {

            return false;
        }

        /// <summary>
        /// Writes into the caller's table under the same key names that Load reads back.
        /// </summary>
        protected override void Save(Hashtable data) {
            data [ "orderID" ] = orderID;
            data [ "itemCode" ] = itemCode;
            data [ "amount" ] = amount;
            data [ "currencyCode" ] = currencyCode;
            data [ "trxReceipt" ] = trxReceipt;

            data [ "productType" ] = (int)productType;
        }

        protected override void Load(Hashtable data) {
            orderID = HashtableUtils.GetString(data, "orderID", String.Empty);
            itemCode = HashtableUtils.GetString(data, "itemCode", String.Empty);
            amount = HashtableUtils.GetString(data, "amount", String.Empty);
            currencyCode = HashtableUtils.GetString(data, "currencyCode", String.Empty);
            trxReceipt = HashtableUtils.GetString(data, "trxReceipt", String.Empty);

            productType = (ProductType)HashtableUtils.GetInt(data, "productType", 0);
        }
    }

    /// <summary>
    /// Ignores a name already in the list, and only an actual addition counts as a change.
    /// </summary>
    public void AddGiftItemBought(string item) {
        if (!m_giftItem.Contains(item)) {
            m_giftItem.Add(item);
            ++m_modifications;
        }
    }

    /// <summary>
    /// A gift counts as owned if its own name is in m_giftItem or, for the first nine names
    /// checked, if a paired product name is. For example "Item_Gift_Daily" is true when the list
    /// holds "Item_Product_Daily_gift". The match is exact and case-sensitive, and item must not be
    /// null because Equals is called on it.
    /// </summary>
    public bool GetGiftItemStatus(string item) {
        if (item.Equals("Item_Gift_Daily")) {
            return m_giftItem.Contains(item) || m_giftItem.Contains("Item_Product_Daily_gift");
        } else if (item.Equals("Item_Gift_Fresh")) {
            return m_giftItem.Contains(item) || m_giftItem.Contains("Item_Product_fresh_gift");
        } else if (item.Equals("Item_Gift_Map")) {
            return m_giftItem.Contains(item) || m_giftItem.Contains("Item_Product_Map_Gift");
        } else if (item.Equals("Item_Gift_Jurassic")) {
            return m_giftItem.Contains(item) || m_giftItem.Contains("Item_Product_Map_Jurassic_gift");
        } else if (item.Equals("Item_Gift_NewSpurt")) {
            return m_giftItem.Contains(item) || m_giftItem.Contains("Item_Product_Map_NewSpurt_gift");
        } else if (item.Equals("Item_Gift_SixOne")) {
            return m_giftItem.Contains(item) || m_giftItem.Contains("Item_Product_Map_SixOne_gift");
        } else if (item.Equals("Item_Gift_Twister")) {
            return m_giftItem.Contains(item) || m_giftItem.Contains("Item_Product_Map_Twister_gift");
        } else if (item.Equals("Item_Gift_NewYear")) {
            return m_giftItem.Contains(item) || m_giftItem.Contains("Item_Product_NewYear_gift");
        } else if (item.Equals("Item_Gift_Nobility")) {
            return m_giftItem.Contains(item) || m_giftItem.Contains("Item_Product_Nobility_gift");
        } else if (item.Equals("Item_Gift_WorldCupSoccerGift")) {
            return m_giftItem.Contains(item);
        } else {
            return m_giftItem.Contains(item);
        }
    }


    /// <summary>
    /// Keyed by orderID, so a second element with the same orderID replaces the first; a null
    /// orderID makes the Dictionary indexer throw.
    /// </summary>
    public void AddPaymentElement(PaymentStoreElement element) {
        m_payments[ element.orderID ] = element;
        ++m_modifications;
    }

    /// <summary>
    /// Counts as a change even when no entry had that orderID.
    /// </summary>
    public void RemovePaymentElement(string orderID) {
        m_payments.Remove(orderID);
        ++m_modifications;
    }

    /// <summary>
    /// Returns the live dictionary; edits made through it are not counted until
    /// AddExternalModification or canSave is called.
    /// </summary>
    public Dictionary<String, PaymentStoreElement> GetPaymentRestoreDic() {
        return m_payments;
    }

    /// <summary>
    /// This and most of the setters below increment m_modifications on every assignment, even when
    /// the value does not change, so any write makes the next Save go to disk.
    /// </summary>
    public int ReliveIAPCount {
        get { return m_ReliveIAPCount; }
        set {
            m_ReliveIAPCount = value;
            ++m_modifications;
        }
    }

    public int ReliveTokenCount {
        get { return m_ReliveTokenCount; }
        set {
            m_ReliveTokenCount = value;
            ++m_modifications;
        }
    }

    public float IAPTotal {
        get { return m_IAPTotal; }
        set {
            m_IAPTotal = value;
            ++m_modifications;
        }
    }

    public bool ReplayCheckOn {
        get { return m_replayCheckOn; }
        set {
            m_replayCheckOn = value;
            ++m_modifications;
        }
    }

    public bool CompleteChallenges {
        get { return m_completeChallenges; }
        set {
            m_completeChallenges = value;
            ++m_modifications;
        }
    }

    public bool UnlockAllPlayer {
        get { return m_unlockAllPlayer; }
        set {
            m_unlockAllPlayer = value;
            ++m_modifications;
        }
    }

    public bool UnlockAllMission {
        get { return m_unlockAllMission; }
        set {
            m_unlockAllMission = value;
            ++m_modifications;
        }
    }

    public bool InfiniteRevive {
        get { return m_infiniteRevive; }
        set {
            m_infiniteRevive = value;
            ++m_modifications;
        }
    }

    public int LoginSuccess {
        get { return m_Login_Success; }
        set {
            m_Login_Success = value;
            ++m_modifications;
        }
    }

    public bool GetReward {
        get { return m_GetReward; }
        set {
            m_GetReward = value;
            ++m_modifications;
        }
    }

    public bool CanAppendingReward {
        get { return m_CanAppendingReward; }
        set {
            m_CanAppendingReward = value;
            ++m_modifications;
        }
    }

    public bool KTRedempUsed {
        get { return m_KTRedempUsed; }
        set {
            m_KTRedempUsed = value;
            ++m_modifications;
        }
    }

    /// <summary>
    /// Live dictionary of per-item totals built up by AddRewardItem; edits made directly through it
    /// are not counted as changes.
    /// </summary>
    public Dictionary<String, int> BuyItemInfo {
        get { return m_BuyItemInfo; }
    }


    /// <summary>
    /// Held only in memory: this and CurrentMissionTotalTokens are not written by ToHashtable, and
    /// their setters do not count as a change.
    /// </summary>
    public int CurrentMissionTotalCoins {
        get { return m_currentMissionTotalCoins; }
        set { m_currentMissionTotalCoins = value; }
    }

    public int CurrentMissionTotalTokens {
        get { return m_currentMissionTotalTokens; }
        set { m_currentMissionTotalTokens = value; }
    }

    public bool HasUsedRedemptionCode {
        get { return m_hasUsedRedemptionCode; }
        set {
            m_hasUsedRedemptionCode = value;
            ++m_modifications;
        }
    }

    /// <summary>
    /// Saved under "ShowBasicPromotion", but setting it does not count as a change, so it is
    /// written only along with other changes.
    /// </summary>
    public int ShowBasicPromotion {
        get { return m_lastShowBasicPromotion; }
        set { m_lastShowBasicPromotion = value; }
    }


    /// <summary>
    /// Saved and loaded as "MissionGameCount", but the setter does not count as a change;
    /// MissionPauseCount behaves the same way.
    /// </summary>
    public int MissionGameCount {
        get { return m_mission_gameCount; }
        set { m_mission_gameCount = value; }
    }

    public int ThirtyDay {
        get { return m_ThirtyDay; }
        set {
            m_ThirtyDay = value;
            ++m_modifications;
        }
    }

    public int CurrentLogin {
        get { return m_currentLogin; }
        set {
            m_currentLogin = value;
            ++m_modifications;
        }
    }

    /// <summary>
    /// The setter swaps in the caller's list itself, and later calls such as AddEventRewardData
    /// then modify that list.
    /// </summary>
    public List<SaveEventRewardData> EventRewardDataList {
        get { return m_eventRewardDataList; }
        set {
            m_eventRewardDataList = value;
            ++m_modifications;
        }
    }

    public int Test {
        get { return test; }
        set {
            test = value;
            ++m_modifications;
        }
    }
    public int MissionPauseCount {
        get { return m_mission_pauseCount; }
        set { m_mission_pauseCount = value; }
    }

    public int IsFristShare {
        get { return m_fristShare; }
        set {
            m_fristShare = value;
            ++m_modifications;
        }
    }

    public int PlayGameCount {
        get { return m_playGameCount; }
        set {
            m_playGameCount = value;
            ++m_modifications;
        }
    }

    public int PenguinPeaksCount {
        get { return m_PenguinPeaksCount; }
        set {
            m_PenguinPeaksCount = value;
            ++m_modifications;
        }
    }

    public int JurassicLarkCount {
        get { return m_JurassicLarkCount; }
        set {
            m_JurassicLarkCount = value;
            ++m_modifications;
        }
    }

    public int TwisterCanyonCount {
        get { return m_TwisterCanyonCount; }
        set {
            m_TwisterCanyonCount = value;
            ++m_modifications;
        }
    }

    public int MonsterMountainCount {
        get { return m_MonsterMountainCount; }
        set {
            m_MonsterMountainCount = value;
            ++m_modifications;
        }
    }

    public int NorthPoleCount {
        get { return m_NorthPoleCount; }
        set {
            m_NorthPoleCount = value;
            ++m_modifications;
        }
    }

    public int PushMapCount {
        get { return m_PushMapCount; }
        set {
            m_PushMapCount = value;
            ++m_modifications;
        }
    }

    public bool IsNobilityGift {
        get { return m_IsNobilityGift; }
        set {
            m_IsNobilityGift = value;
            ++m_modifications;
        }
    }

    public bool TutorialReward {
        get { return m_TutorialReward; }
        set {
            m_TutorialReward = value;
            ++m_modifications;
        }
    }

    /// <summary>
    /// Drives Save: false here means Save returns false without writing.
    /// </summary>
    public bool IsModified {
        get { return m_modifications > 0; }
    }

    /// <summary>
    /// Null until the first successful Save.
    /// </summary>
    public byte[] CompressedBytes {
        get { return m_compressedBytes; }
    }

    public bool RemoveAd {
        get { return m_removeAd; }
        set {
            m_removeAd = value;
            ++m_modifications;
        }
    }

    public bool QGiftBag {
        get { return m_QGiftBag; }
        set {
            m_QGiftBag = value;
            ++m_modifications;
        }
    }

    public bool WorldCupGift {
        get { return m_WorldCupGift; }
        set {
            m_WorldCupGift = value;
            ++m_modifications;
        }
    }

    /// <summary>
    /// Saved and loaded under the key "QuitGameTime", not under a key matching this property's
    /// name.
    /// </summary>
    public string HasBoughtedNewPlayerGift {
        get { return m_BoughtedNewPlayerGift; }
        set {
            m_BoughtedNewPlayerGift = value;
            ++m_modifications;
        }
    }

    public string VideoCountKey {
        get { return m_videoCountKey; }
        set {
            m_videoCountKey = value;
            ++m_modifications;
        }
    }

    public string PromotionKey {
        get { return m_PromotionKey; }
        set {
            m_PromotionKey = value;
            ++m_modifications;
        }
    }

    public int CanWatchedVideoCount {
        get { return m_canWatchVideoCount; }
        set {
            m_canWatchVideoCount = value;
            ++m_modifications;
        }
    }

    public int HasWatchedVideoCount {
        get { return m_hasWatchedVideoCount; }
        set {
            m_hasWatchedVideoCount = value;
            ++m_modifications;
        }
    }

    /// <summary>
    /// Saved under "FreeResurgeCount", but the setter does not count as a change; GiftTime behaves
    /// the same way.
    /// </summary>
    public int FreeResurge {
        get { return m_freeResurge; }
        set {
            m_freeResurge = value;
        }
    }

    public String GiftTime {
        get { return m_GetGiftTime; }
        set { m_GetGiftTime = value; }
    }

    /// <summary>
    /// Read-only: the total changes only through ledger transactions, device additions, merges and
    /// PostLoad.
    /// </summary>
    public int Coins {
        get { return m_coins; }
    }

    public int Tokens {
        get { return m_tokens; }
    }

    public String Id {
        get { return m_id; }
    }

    public String InstallDate {
        get { return m_installDate; }
    }

    /// <summary>
    /// Missions, Friends, RecentPlayerNames and ViewedNewsItemIds return the live lists, so direct
    /// edits bypass the modification count.
    /// </summary>
    public List<SaveGameMission> Missions {
        get { return m_missions; }
    }

    public List<SaveGameFriend> Friends {
        get { return m_friends; }
    }

    public List<String> RecentPlayerNames {
        get { return m_recentPlayerNames; }
    }

    public List<String> ViewedNewsItemIds {
        get { return m_viewedNewsItemIds; }
    }

    /// <summary>
    /// Stamps the current UTC time as the install date, so a new save is never without one;
    /// ApplyLocalChanges keeps the earlier of two dates.
    /// </summary>
    public SaveGame() {
        ResetInstallDate();
    }

    /// <summary>
    /// Lets callers that changed objects handed out by reference, such as items or live lists, make
    /// sure the next Save writes.
    /// </summary>
    public void AddExternalModification() {
        ++m_modifications;
    }

    /// <summary>
    /// Counts a change only when the id actually differs; SetInstallDate follows the same rule.
    /// </summary>
    public void SetId(String id) {
        if (m_id != id) {
            m_id = id;
            ++m_modifications;
        }
    }

    public void SetInstallDate(String installDate) {
        if (m_installDate != installDate) {
            m_installDate = installDate;
            ++m_modifications;
        }
    }

    /// <summary>
    /// Changes both the current device's stored balance and the running total, with no transaction
    /// and no sign check. Because PostLoad sums device balances back in, the amount survives a
    /// reload: a device at 10 with a total of 50 becomes 15 and 55 after adding 5.
    /// </summary>
    public void AddCoinsToCurrentDevice(int coins) {
        GetOrCreateCurrentDevice().coins += coins;
        m_coins += coins;
        ++m_modifications;
    }

    public void AddTokensToCurrentDevice(int tokens) {
        GetOrCreateCurrentDevice().tokens += tokens;
        m_tokens += tokens;
        ++m_modifications;
    }

    /// <summary>
    /// Linear scan of the ledger by id.
    /// </summary>
    public bool HasTransaction(String transactionId) {
        return m_transactions
            .Find(t => t.id == transactionId) != null;
    }

    /// <summary>
    /// Rejects a negative cost, an empty item name and a zero count; a negative count is allowed. A
    /// given transactionId that is already in the ledger makes the call a silent no-op, so
    /// replaying the same purchase does nothing. Example: cost 30, item "X", count 2 records coins
    /// -30 and itemCount 2, and ProcessTransaction applies both when at least 30 coins are
    /// available.
    /// </summary>
    public void CoinBuyItem(int coinCost, String itemName, int itemCount,
            String transactionId) {
        if (coinCost < 0) {
            return;
        }

        if (String.IsNullOrEmpty(itemName)) {
            return;
        }

        if (itemCount == 0) {
            return;
        }

        if (!String.IsNullOrEmpty(transactionId)) {
            if (HasTransaction(transactionId)) {
                return;
            }
        } else {
            transactionId = GenerateUniqueTransactionId();
        }

        // The cost is stored negated, so ProcessTransaction sees a spend and checks the balance.
        SaveGameTransaction transaction = new SaveGameTransaction();

        transaction.id = transactionId;
        transaction.coins = -coinCost;
        transaction.itemName = itemName;
        transaction.itemCount = itemCount;

        m_transactions.Add(transaction);
        ProcessTransaction(transaction);
        ++m_modifications;
    }

    /// <summary>
    /// Token-priced version of CoinBuyItem, with the same checks and the same no-op on a repeated
    /// id.
    /// </summary>
    public void TokenBuyItem(int tokenCost, String itemName, int itemCount, String transactionId) {
        if (tokenCost < 0) {
            return;
        }
        if (String.IsNullOrEmpty(itemName)) {
            return;
        }
        if (itemCount == 0) {
            return;
        }
        if (!String.IsNullOrEmpty(transactionId)) {
            if (HasTransaction(transactionId)) {
                return;
            }
        } else {
            transactionId = GenerateUniqueTransactionId();
        }

        SaveGameTransaction transaction = new SaveGameTransaction();
        transaction.id = transactionId;
        transaction.tokens = -tokenCost;
        transaction.itemName = itemName;
        transaction.itemCount = itemCount;

        m_transactions.Add(transaction);
        ProcessTransaction(transaction);
        ++m_modifications;
    }

    /// <summary>
    /// Always makes a fresh id, so each call is a new consumption. The count is stored negated, and
    /// ProcessTransaction refuses it if the item's count would drop below zero.
    /// </summary>
    public void ConsumeItem(String itemName, int itemCount) {
        if (String.IsNullOrEmpty(itemName)) {
            return;
        }

        if (itemCount <= 0) {
            return;
        }

        SaveGameTransaction transaction = new SaveGameTransaction();

        transaction.id = GenerateUniqueTransactionId();
        transaction.itemName = itemName;
        transaction.itemCount = -itemCount;

        m_transactions.Add(transaction);
        ProcessTransaction(transaction);
        ++m_modifications;
    }

    /// <summary>
    /// Besides the ledger entry, adds itemCount to the running total for itemName in m_BuyItemInfo.
    /// For example, a stored 3 plus a reward of 2 becomes 5. A repeated transactionId returns
    /// before either change is made.
    /// </summary>
    public void AddRewardItem(String itemName, int itemCount, String transactionId, int tryCount = 0) {
        if (String.IsNullOrEmpty(itemName)) {
            return;
        }

        if (itemCount <= 0) {
            return;
        }

        if (!String.IsNullOrEmpty(transactionId)) {
            if (HasTransaction(transactionId)) {
                return;
            }
        } else {
            transactionId = GenerateUniqueTransactionId();
        }

        SaveGameTransaction transaction = new SaveGameTransaction();
        transaction.id = transactionId;
        transaction.itemName = itemName;
        transaction.itemCount = itemCount;
        // Reads the current total, or 0 for a name not yet recorded, so the stored value is the
        // sum of all rewards for that name.
        int itemCurrentNum = m_BuyItemInfo.ContainsKey(itemName) ? m_BuyItemInfo[itemName] : 0;
        DictionryUtils.AddOrPeplace(m_BuyItemInfo, itemName, itemCurrentNum+itemCount);
        m_transactions.Add(transaction);
        ProcessTransaction(transaction);
        ++m_modifications;
    }

    /// <summary>
    /// A negative amount is ignored. A transaction id already in the ledger makes the call a no-op,
    /// which keeps a reward granted with a fixed id from being paid twice.
    /// </summary>
    public void AddCoins(int coins, String transactionId) {
        if (coins < 0) {
            return;
        }

        if (!String.IsNullOrEmpty(transactionId)) {
            if (m_transactions.Find(t => t.id == transactionId)
                    != null) {
                return;
            }
        } else {
            transactionId = GenerateUniqueTransactionId();
        }

        SaveGameTransaction transaction = new SaveGameTransaction();

        transaction.id = transactionId;
        transaction.coins = coins;

        m_transactions.Add(transaction);
        ProcessTransaction(transaction);
        ++m_modifications;
    }

    /// <summary>
    /// Checks the balance before recording anything, so an overdraft leaves no trace. With 20
    /// coins, removing 25 returns without a change.
    /// </summary>
    public void RemoveCoins(int coins) {
        if (coins < 0) {
            return;
        }

        if (m_coins - coins < 0) {
            return;
        }

        SaveGameTransaction transaction = new SaveGameTransaction();

        transaction.id = GenerateUniqueTransactionId();
        transaction.coins = -coins;

        m_transactions.Add(transaction);
        ProcessTransaction(transaction);
        ++m_modifications;
    }

    /// <summary>
    /// Token version of AddCoins, with the same rules on negative amounts and repeated ids.
    /// </summary>
    public void AddTokens(int tokens, String transactionId) {
        if (tokens < 0) {
            return;
        }

        if (!String.IsNullOrEmpty(transactionId)) {
            if (m_transactions.Find(t => t.id == transactionId)
                    != null) {
                return;
            }
        } else {
            transactionId = GenerateUniqueTransactionId();
        }

        SaveGameTransaction transaction = new SaveGameTransaction();

        transaction.id = transactionId;
        transaction.tokens = tokens;

        m_transactions.Add(transaction);
        ProcessTransaction(transaction);
        ++m_modifications;
    }

    /// <summary>
    /// Token version of RemoveCoins: it returns without a change if the balance would go below
    /// zero.
    /// </summary>
    public void RemoveTokens(int tokens) {
        if (tokens < 0) {
            return;
        }

        if (m_tokens - tokens < 0) {
            return;
        }

        SaveGameTransaction transaction = new SaveGameTransaction();

        transaction.id = GenerateUniqueTransactionId();
        transaction.tokens = -tokens;

        m_transactions.Add(transaction);
        ProcessTransaction(transaction);
        ++m_modifications;
    }

    /// <summary>
    /// Only a new key or a different value counts as a change.
    /// </summary>
    public void SetProperty(String key, int value) {
        int oldValue;
        if (m_properties.TryGetValue(key, out oldValue)) {
            if (value == oldValue) {
                return;
            }
        }

        m_properties[key] = value;
        ++m_modifications;
    }

    /// <summary>
    /// Same rule as SetProperty, applied to m_MapGiftArr.
    /// </summary>
    public void SetMapGiftArr(String key, int value) {
        int oldValue;
        if (m_MapGiftArr.TryGetValue(key, out oldValue)) {
            if (value == oldValue) {
                return;
            }
        }

        m_MapGiftArr[key] = value;
        ++m_modifications;
    }

    public int GetProperty(String key) {
        return GetProperty(key, 0);
    }

    /// <summary>
    /// A missing key returns defaultValue; the single-argument overload passes 0.
    /// </summary>
    public int GetProperty(String key, int defaultValue) {
        int value;

        if (m_properties.TryGetValue(key, out value)) {
            return value;
        } else {
            return defaultValue;
        }
    }

    public int GetMapGiftIndex(String key) {
        return GetMapGiftIndex(key, 0);
    }

    public int GetMapGiftIndex(String key, int defaultValue) {
        int value;

        if (m_MapGiftArr.TryGetValue(key, out value)) {
            return value;
        } else {
            return defaultValue;
        }
    }

    public bool HasProperty(String key) {
        return m_properties.ContainsKey(key);
    }

    public bool HasMapGift(String key) {
        return m_MapGiftArr.ContainsKey(key);
    }

    public void DeleteProperty(String key) {
        if (m_properties.ContainsKey(key)) {
            m_properties.Remove(key);
            ++m_modifications;
        }
    }

    public void DeleteMapGift(String key) {
        if (m_MapGiftArr.ContainsKey(key)) {
            m_MapGiftArr.Remove(key);
            ++m_modifications;
        }
    }

    /// <summary>
    /// Setting the same value returns early without touching the timestamp. A new key is appended
    /// and the list re-sorted. Every real change stamps the current Unix time on the entry.
    /// </summary>
    public void SetString(String key, String value) {
        SaveGameString data = m_strings.Find(s => s.key == key);

        if (data != null) {
            if (data.value == value) {
                return;
            }
        } else {
            data = new SaveGameString();

            data.key = key;

            m_strings.Add(data);
            m_strings.Sort();
        }

        int timestamp = TimeUtils.GetCurrentUnixTimestamp();

        data.value = value;
        data.timestamp = timestamp;
        ++m_modifications;
    }

    public String GetString(String key) {
        return GetString(key, String.Empty);
    }

    /// <summary>
    /// A missing key returns defaultValue; the single-argument overload passes an empty string.
    /// </summary>
    public String GetString(String key, String defaultValue) {
        SaveGameString data = m_strings.Find(s => s.key == key);

        if (data != null) {
            return data.value;
        } else {
            return defaultValue;
        }
    }

    public bool HasString(String key) {
        SaveGameString data = m_strings.Find(s => s.key == key);

        return data != null;
    }

    /// <summary>
    /// Counts a change only when an entry was found and removed.
    /// </summary>
    public void DeleteString(String key) {
        SaveGameString data = m_strings.Find(s => s.key == key);

        if (data != null) {
            m_strings.Remove(data);
            ++m_modifications;
        }
    }

    /// <summary>
    /// Never returns null: an unknown name gets a new, empty SaveGameItem stored under it. That
    /// insertion is not counted as a change.
    /// </summary>
    public SaveGameItem GetItem(String itemName) {
        SaveGameItem item;

        if (!m_items.TryGetValue(itemName, out item)) {
            item = new SaveGameItem();

            m_items[itemName] = item;
        }

        return item;
    }

    /// <summary>
    /// Creates and stores a default challenge on first use, so every challenge getter and setter
    /// works for names never seen before.
    /// </summary>
    private SaveGameChallenge GetChallenge(String challengeName) {
        SaveGameChallenge challenge;

        if (!m_challenges.TryGetValue(challengeName, out challenge)) {
            challenge = new SaveGameChallenge();

            m_challenges[challengeName] = challenge;
        }

        return challenge;
    }

    /// <summary>
    /// Counts a change only when the stored value differs; the isNew and isFinalised setters follow
    /// the same rule.
    /// </summary>
    public void SetChallengeValue(String challengeName, int value) {
        SaveGameChallenge challenge = GetChallenge(challengeName);

        if (value != challenge.value) {
            challenge.value = value;
            ++m_modifications;
        }
    }

    public int GetChallengeValue(String challengeName) {
        return GetChallenge(challengeName).value;
    }

    public void SetChallengeIsNew(String challengeName, bool isNew) {
        SaveGameChallenge challenge = GetChallenge(challengeName);

        if (isNew != challenge.isNew) {
            challenge.isNew = isNew;
            ++m_modifications;
        }
    }

    public bool GetChallengeIsNew(String challengeName) {
        return GetChallenge(challengeName).isNew;
    }

    public void SetChallengeIsFinalised(String challengeName,
            bool isFinalised) {
        SaveGameChallenge challenge = GetChallenge(challengeName);

        if (isFinalised != challenge.isFinalised) {
            challenge.isFinalised = isFinalised;
            ++m_modifications;
        }
    }

    public bool GetChallengeIsFinalised(String challengeName) {
        return GetChallenge(challengeName).isFinalised;
    }

    /// <summary>
    /// Finds the mission by id or creates it. An existing mission whose units or sorting differ
    /// from the arguments is updated to match, so the returned mission always uses the given units
    /// and sorting.
    /// </summary>
    public SaveGameMission CreateMission(String missionId,
            LeaderboardUnits units, LeaderboardSorting sorting) {
        SaveGameMission mission = m_missions.Find(m
            => m.Id == missionId);

        if (mission == null) {
            mission = new SaveGameMission(missionId, units, sorting);

            m_missions.Add(mission);
            ++m_modifications;
        }

        // Also runs right after creation, and then adds no change because the constructor was
        // given the same units and sorting.
        if (mission.Leaderboard.Units != units
                || mission.Leaderboard.Sorting != sorting) {
            mission.Leaderboard.Units = units;
            mission.Leaderboard.Sorting = sorting;
            ++m_modifications;
        }

        return mission;
    }

    public SaveGameMission GetMission(String missionId) {
        SaveGameMission mission = m_missions.Find(m
            => m.Id == missionId);

        return mission;
    }

    public SaveGameLeaderboard GetLeaderboard(String missionId) {
        SaveGameMission mission = GetMission(missionId);

        return mission != null ? mission.Leaderboard : null;
    }

    /// <summary>
    /// Returns false and adds nothing when CreateMission has not been called for missionId.
    /// </summary>
    public bool AddLeaderboardEntry(String missionId,
            SaveGameLeaderboardEntry entry) {
        SaveGameLeaderboard leaderboard = GetLeaderboard(missionId);

        if (leaderboard != null) {
            leaderboard.AddEntry(entry);
            ++m_modifications;

            // Submits the leaderboard's top entry after each added entry.
            SubmitHighScore(missionId, leaderboard.GetHeightScore());
            return true;
        }

        return false;
    }

    /// <summary>
    /// Queues a submission for each mission whose first leaderboard entry is not yet marked as
    /// submitted; missions with empty leaderboards are skipped.
    /// </summary>
    public void SubmitHighScores() {
        foreach (SaveGameMission mission in m_missions) {
            if (mission.Leaderboard.EntryCount > 0) {
                SaveGameLeaderboardEntry entry
                            = mission.Leaderboard.GetEntry(0) as SaveGameLeaderboardEntry;

                if (!entry.IsSubmitted) {
                    SubmitHighScore(mission.Id, entry);
                }
            }
        }
    }

    /// <summary>
    /// Looks up an existing submit task for the same mission first, so at most one such task from
    /// this class is queued per mission.
    /// </summary>
    private void SubmitHighScore(String missionId,
                                 SaveGameLeaderboardEntry entry) {
        OnlineTask_SubmitHighScore task
                    = OnlineManager.Instance.FindTask<OnlineTask_SubmitHighScore>(t
                                => t.MissionId == missionId);

        if (task != null) {
            // A pending task sends the newest best; one already sent waits for its answer.
            if (task.Status == OnlineTaskStatus.OnlineTaskStatus_Pending) {
                task.Score = entry.Score;
                task.Difficulty = entry.Difficulty;
            }
        } else {
            OnlineManager.Instance.AddTask(new OnlineTask_SubmitHighScore(missionId,
                        entry.Score, entry.Difficulty, entry.ExtraData), null);
        }
    }

    /// <summary>
    /// Marks the first entry only when its score equals the one confirmed. If that entry has since
    /// been replaced by 500 and the reply confirms 450, nothing changes, and the next
    /// SubmitHighScores sends 500.
    /// </summary>
    public void SetHighScoreSubmitted(String missionId, int score) {
        SaveGameMission mission = GetMission(missionId);

        if (mission != null && mission.Leaderboard.EntryCount > 0) {
            SaveGameLeaderboardEntry entry
                        = mission.Leaderboard.GetEntry(0) as SaveGameLeaderboardEntry;

            if (!entry.IsSubmitted && entry.Score == score) {
                entry.IsSubmitted = true;
                ++m_modifications;
            }
        }
    }

    /// <summary>
    /// Returns null when the mission does not exist; otherwise finds the medal or adds a new one.
    /// </summary>
    public SaveGameMedal CreateMedal(String missionId, String medalId) {
        SaveGameMission mission = GetMission(missionId);

        if (mission != null) {
            SaveGameMedal medal = mission.Medals.Find(m
                => m.Id == medalId);

            if (medal == null) {
                medal = new SaveGameMedal(medalId);

                mission.Medals.Add(medal);
                ++m_modifications;
            }

            return medal;
        }

        return null;
    }

    /// <summary>
    /// Unlike CreateMedal this never adds a medal; it returns null if the mission or medal is
    /// missing.
    /// </summary>
    public SaveGameMedal GetMedal(String missionId, String medalId) {
        SaveGameMission mission = GetMission(missionId);
        SaveGameMedal medal = null;

        if (mission != null) {
            medal = mission.Medals.Find(m
                                        => m.Id == medalId);
        }

        return medal;
    }

    /// <summary>
    /// Quietly does nothing for a missing medal or an unchanged value.
    /// </summary>
    public void SetMedalIsFinalised(String missionId, String medalId,
                                    bool isFinalised) {
        SaveGameMedal medal = GetMedal(missionId, medalId);

        if (medal != null && medal.IsFinalised != isFinalised) {
            medal.IsFinalised = isFinalised;
            ++m_modifications;
        }
    }

    public bool GetMedalIsFinalised(String missionId, String medalId) {
        SaveGameMedal medal = GetMedal(missionId, medalId);

        return medal != null ? medal.IsFinalised : false;
    }

    /// <summary>
    /// Adds a new starting mount to the mission when none has this id, and counts that as a change.
    /// </summary>
    public SaveGameStartingMount GetStartingMount(String missionId,
            String startingMountId) {
        SaveGameMission mission = GetMission(missionId);

        SaveGameStartingMount startingMount = mission != null ? mission.StartingMounts.Find(m
            => m.Id == startingMountId) : null;

        if (startingMount == null) {
            startingMount = new SaveGameStartingMount(startingMountId);

            mission.StartingMounts.Add(startingMount);
            ++m_modifications;
        }

        return startingMount;
    }

    public void SetStartingMountIsFinalised(String missionId,
                                            String startingMountId, bool isFinalised) {
        SaveGameStartingMount startingMount
                    = GetStartingMount(missionId, startingMountId);

        if (startingMount.IsFinalised != isFinalised) {
            startingMount.IsFinalised = isFinalised;
            ++m_modifications;
        }
    }

    public bool GetStartingMountIsFinalised(String missionId,
                                            String startingMountId) {
        SaveGameStartingMount startingMount
                    = GetStartingMount(missionId, startingMountId);

        return startingMount.IsFinalised;
    }

    public int GetMissionRating(String missionId) {
        SaveGameMission mission = GetMission(missionId);

        if (mission != null) {
            return mission.Rating;
        }

        return 0;
    }

    /// <summary>
    /// Rating is assigned first, and RatingRequiresSubmit is checked afterwards; only when that
    /// flag is set does the call count a change and queue a submission.
    /// </summary>
    public void SetMissionRating(String missionId, int rating) {
        SaveGameMission mission = GetMission(missionId);

        if (mission != null) {
            mission.Rating = rating;

            if (mission.RatingRequiresSubmit) {
                ++m_modifications;
                SubmitMissionRating(mission);
            }
        }
    }

    public void SubmitMissionRatings() {
        foreach (SaveGameMission mission in m_missions) {
            if (mission.RatingRequiresSubmit) {
                SubmitMissionRating(mission);
            }
        }
    }

    /// <summary>
    /// Keeps a single rating task per mission id; a new task is created only when none is queued.
    /// </summary>
    private void SubmitMissionRating(SaveGameMission mission) {
        OnlineTask_SubmitMissionRating task
                    = OnlineManager.Instance.FindTask<OnlineTask_SubmitMissionRating>(t
                                => t.MissionId == mission.Id);

        if (task != null) {
            // If task is pending, then update rating value
            // Otherwise we're waiting for response and shouldn't do anything
            if (task.Status == OnlineTaskStatus.OnlineTaskStatus_Pending) {
                task.Rating = mission.Rating;
            }
        } else {
            task = new OnlineTask_SubmitMissionRating(mission.Id, mission.Rating);

            OnlineManager.Instance.AddTask(task, null);
        }
    }

    /// <summary>
    /// Clears the pending flag only when the confirmed rating matches the current one, so a reply
    /// for an older rating leaves the newer one waiting for submission.
    /// </summary>
    public void SetMissionRatingSubmitted(String missionId, int rating) {
        SaveGameMission mission = GetMission(missionId);

        if (mission != null) {
            if (mission.RatingRequiresSubmit && mission.Rating == rating) {
                mission.RatingRequiresSubmit = false;
                ++m_modifications;
            }
        }
    }

    /// <summary>
    /// Keeps the maximum: a shorter or equal distance is ignored.
    /// </summary>
    public void UpdateBestDistance(String missionId, int distance) {
        SaveGameMission mission = GetMission(missionId);

        if (mission != null) {
            if (distance > mission.BestDistance) {
                mission.BestDistance = distance;
                ++m_modifications;
            }
        }
    }

    public int GetBestDistance(String missionId) {
        SaveGameMission mission = GetMission(missionId);

        return mission != null ? mission.BestDistance : 0;
    }

    /// <summary>
    /// Ignores empty ids, the local player's own id and ids already present.
    /// </summary>
    public void AddFriend(String playerId, String playerName) {
        if (String.IsNullOrEmpty(playerId) || playerId == OnlineManager.Instance.LastPlayerId) {
            return;
        }

        if (m_friends.Find(f => f.id == playerId) == null) {
            SaveGameFriend friend = new SaveGameFriend();

            friend.id = playerId;

            m_friends.Add(friend);
            ++m_modifications;
        }
    }

    public void RemoveFriend(String playerId) {
        SaveGameFriend friend = m_friends.Find(f
            => f.id == playerId);

        if (friend != null) {
            m_friends.Remove(friend);
            ++m_modifications;
        }
    }

    /// <summary>
    /// First removes later copies of any name, keeping the first one, then cuts the list to
    /// MaxRecentPlayerNames. For example [A,B,A,C,D,E,F] becomes [A,B,C,D,E,F] and then
    /// [A,B,C,D,E]. Only the cut counts as a change.
    /// </summary>
    private void TrimRecentPlayerNames() {
        for (int i = 0; i < m_recentPlayerNames.Count; ++i) {
            int j = i + 1;

            while (j < m_recentPlayerNames.Count) {
                if (m_recentPlayerNames[j] == m_recentPlayerNames[i]) {
                    m_recentPlayerNames.RemoveAt(j);
                } else {
                    ++j;
                }
            }
        }

        if (m_recentPlayerNames.Count > MaxRecentPlayerNames) {
            m_recentPlayerNames.RemoveRange(MaxRecentPlayerNames,
                                            m_recentPlayerNames.Count - MaxRecentPlayerNames);
            ++m_modifications;
        }
    }

    /// <summary>
    /// Unicode surrogates are stripped first, and the cleaned name is moved to the front, so the
    /// list stays newest first.
    /// </summary>
    public void AddRecentPlayerName(String playerName) {
        String newPlayerName
                    = StringUtils.StripUnicodeSurrogates(playerName);

        m_recentPlayerNames.Remove(newPlayerName);
        m_recentPlayerNames.Insert(0, newPlayerName);
        ++m_modifications;

        TrimRecentPlayerNames();
    }

    /// <summary>
    /// Adds a copy only when no stored entry Equals data. A new entry with Index 0 empties the list
    /// first, so it starts a fresh sequence.
    /// </summary>
    public void AddEventRewardData(SaveEventRewardData data) {
        SaveEventRewardData findData = EventRewardDataList.Find(m
                        => m.Equals(data));

        if (findData == null) {
            if (data.Index == 0) {
                if (EventRewardDataList != null) {
                    EventRewardDataList.Clear();
                }
            }
            findData = data.Copy();
            EventRewardDataList.Add(findData);
            ++m_modifications;
        }
    }

    /// <summary>
    /// Falls back to AddEventRewardData when there is no match; otherwise only SignTimes is
    /// updated, and only when it differs.
    /// </summary>
    public void ModifyEventRewardData(SaveEventRewardData data) {
        SaveEventRewardData findData = EventRewardDataList.Find(m
                        => m.Equals(data));

        if (findData == null) {
            AddEventRewardData(data);
            return;
        }

        if (findData.SignTimes != data.SignTimes) {
            findData.SignTimes = data.SignTimes;
            ++m_modifications;
        }
    }

    public List<SaveEventRewardData> GetEventRewardData() {
        return EventRewardDataList;
    }

    /// <summary>
    /// Ignores ids already recorded.
    /// </summary>
    public void MarkNewsItemViewed(String newsItemId) {
        if (!m_viewedNewsItemIds.Contains(newsItemId)) {
            m_viewedNewsItemIds.Add(newsItemId);
            ++m_modifications;
        }
    }

    public bool HasPendingRewards() {
        return m_pendingRewards.Count > 0;
    }

    public List<SaveGamePendingReward> GetPendingRewards() {
        return m_pendingRewards;
    }

    public bool HasPendingReward(String transactionId) {
        return m_pendingRewards.Find(r
                                     => r.transactionId == transactionId) != null;
    }

    public SaveGamePendingReward GetPendingReward(String transactionId) {
        return m_pendingRewards.Find(r
                                     => r.transactionId == transactionId);
    }


    /// <summary>
    /// An empty transactionId is rejected, and a second reward with an id already pending is
    /// ignored, so each id can be pending only once.
    /// </summary>
    public void AddPendingReward(String transactionId, String itemName,
                                 int itemCount, String reason, bool receive) {
        if (String.IsNullOrEmpty(transactionId)) {
            return;
        }

        SaveGamePendingReward pendingReward
                    = m_pendingRewards.Find(r
                                            => r.transactionId == transactionId);

        if (pendingReward != null) {
            return;
        }

        pendingReward = new SaveGamePendingReward();

        pendingReward.transactionId = transactionId;
        pendingReward.itemName = itemName;
        pendingReward.itemCount = itemCount;
        pendingReward.reason = reason;
        pendingReward.receive = receive;

        m_pendingRewards.Add(pendingReward);
        ++m_modifications;
    }

    /// <summary>
    /// Counts a change only when a matching reward was removed.
    /// </summary>
    public void RemovePendingReward(String transactionId) {
        SaveGamePendingReward pendingReward
                    = m_pendingRewards.Find(r
                                            => r.transactionId == transactionId);

        if (pendingReward != null) {
            m_pendingRewards.Remove(pendingReward);
            ++m_modifications;
        }
    }

    /// <summary>
    /// Puts the save back to defaults and leaves it unmodified. FromHashtable relies on this call,
    /// so any field not reset here keeps its earlier value when an empty table is loaded.
    /// </summary>
    public void ClearAll() {
        m_id = String.Empty;
        ResetInstallDate();

        // Zeroes coins and tokens together with the ledger, devices and items they are derived
        // from.
        ClearTransactions();
        clearContinueLogin();
        m_devices.Clear();
        m_properties.Clear();
        m_strings.Clear();
        m_items.Clear();
        m_challenges.Clear();
        m_missions.Clear();
        m_friends.Clear();
        m_recentPlayerNames.Clear();
        m_viewedNewsItemIds.Clear();
        m_pendingRewards.Clear();
        m_BuyItemInfo.Clear();
        m_ReliveIAPCount = 0;
        m_ReliveTokenCount = 0;
        m_IAPTotal = 0f;
        m_giftItem.Clear();
        // Assigned through the property, which counts a change; ClearIsModified further down
        // zeroes the counter, so it must stay after every setter call here.
        this.IsNobilityGift = false;
        this.m_QGiftBag = false;
        this.m_BoughtedNewPlayerGift = null;
        this.m_videoCountKey = null;
        this.m_PromotionKey = null;
        this.m_hasWatchedVideoCount = 0;
        this.m_canWatchVideoCount = -1;
        // This is static state shared outside this object, not a field of the save.
        Yodo1TutorialManager.Step = Yodo1TutorialManager.Yodo1TutorialStep.Yodo1TutorialStep_Jump;
        this.m_GetReward = true;
        m_CanAppendingReward = false;
        this.m_freeResurge = 0;
        this.m_tryMapCount.Clear();
        this.m_isTryMap.Clear();
        ClearIsModified();
        // Runs after ClearIsModified and empties the table ToHashtable writes into, so keys kept
        // from an earlier load are dropped.
        m_data.Clear();
    }

    /// <summary>
    /// The "s" format is the sortable yyyy-MM-ddTHH:mm:ss pattern, which lets ApplyLocalChanges
    /// order two dates with a plain string comparison.
    /// </summary>
    private void ResetInstallDate() {
        m_installDate = DateTime.UtcNow.ToString("s");
    }

    /// <summary>
    /// The totals are cleared along with devices, ledger and items because they are derived from
    /// them; clearing only some of them would break the sums PostLoad rebuilds.
    /// </summary>
    public void ClearTransactions() {
        m_coins = 0;
        m_tokens = 0;

        m_transactions.Clear();
        m_devices.Clear();
        m_items.Clear();
    }

    public void ClearIsModified() {
        m_modifications = 0;
    }

    /// <summary>
    /// Key names for the fields written and read under these constants in ToHashtable and
    /// FromHashtable; both sides must use the same string.
    /// </summary>
    const string KEY_BuyItemInfo = "m_BuyItemInfo";
    const string KEY_ReliveIAPCount = "m_ReliveIAPCount";
    const string KEY_ReliveTokenCount = "m_ReliveTokenCount";
    const string KEY_IAPTotal = "m_IAPTotal";

    /// <summary>
    /// Writes every field into m_data under fixed keys and copies the collections into ArrayList
    /// and Hashtable values that MiniJSON can encode. Each key must match the one FromHashtable
    /// reads, or that value resets on load.
    /// </summary>
    private Hashtable ToHashtable() {
        if (m_data == null) {
            m_data = new Hashtable();
        }

        m_data ["save_game_id"] = m_id;
        m_data ["install_date"] = m_installDate;
        m_data ["coins"] = m_coins;
        m_data ["tokens"] = m_tokens;
        // Element objects are converted by SaveGameUtils.ListToArrayList, and dictionaries by
        // DictionaryToHashtable.
        m_data ["transactions"]
                    = SaveGameUtils.ListToArrayList(m_transactions);
        m_data ["devices"] = SaveGameUtils.ListToArrayList(m_devices);
        m_data ["properties"] = new Hashtable(m_properties);
        m_data ["strings"] = SaveGameUtils.ListToArrayList(m_strings);
        m_data ["items"] = SaveGameUtils.DictionaryToHashtable(m_items);
        m_data ["challenges"]
                    = SaveGameUtils.DictionaryToHashtable(m_challenges);
        m_data ["missions"] = SaveGameUtils.ListToArrayList(m_missions);
        m_data ["friends"] = SaveGameUtils.ListToArrayList(m_friends);
        m_data ["recent_player_names"]
                    = new ArrayList(m_recentPlayerNames);
        m_data ["news"] = new ArrayList(m_viewedNewsItemIds);
        m_data ["pending_rewards"]
                    = SaveGameUtils.ListToArrayList(m_pendingRewards);
        m_data [KEY_BuyItemInfo] = new Hashtable(m_BuyItemInfo);
        m_data [KEY_ReliveIAPCount] = m_ReliveIAPCount;
        m_data [KEY_ReliveTokenCount] = m_ReliveTokenCount;
        m_data [KEY_IAPTotal] = m_IAPTotal;
        m_data ["giftItem"] = new ArrayList(m_giftItem);
        m_data ["valdedor_tutorial_progress"]
                    = (int)Yodo1TutorialManager.Step;
        m_data ["remove_ad"] = m_removeAd;
        m_data ["GetReward"] = m_GetReward;
        m_data ["CanAppendingReward"] = m_CanAppendingReward;
        m_data ["MapGiftArr"] = new Hashtable(m_MapGiftArr);
        m_data ["eventRewardDataList"]
                    = SaveGameUtils.ListToArrayList(m_eventRewardDataList);
        m_data ["ThirtyDay"] = m_ThirtyDay;
        m_data ["currentLogin"] = m_currentLogin;
        m_data ["test"] = test;
        m_data ["MissionGameCount"] = m_mission_gameCount;
        m_data ["MissionPauseCount"] = m_mission_pauseCount;
        m_data ["ShowBasicPromotion"] = m_lastShowBasicPromotion;
        m_data ["fristShare"] = m_fristShare;
        m_data ["PlayGameCount"] = m_playGameCount;
        m_data ["PenguinPeaksCount"] = m_PenguinPeaksCount;
        m_data ["JurassicLarkCount"] = m_JurassicLarkCount;
        m_data ["TwisterCanyonCount"] = m_TwisterCanyonCount;
        m_data ["MonsterMountainCount"] = m_MonsterMountainCount;
        m_data ["NorthPoleCount"] = m_NorthPoleCount;
        m_data ["QGiftBag"] = m_QGiftBag;
        // The key name differs from the field's; FromHashtable reads the same "QuitGameTime" key
        // back.
        m_data ["QuitGameTime"] = m_BoughtedNewPlayerGift;
        m_data ["WorldCupGift"] = m_WorldCupGift;
        m_data ["VideoCountKey"] = m_videoCountKey;
        m_data ["PromotionKey"] = m_PromotionKey;
        m_data ["CanWatchVideoCount"] = m_canWatchVideoCount;
        m_data ["HasWatchedVideoCount"] = m_hasWatchedVideoCount;
        m_data ["NobilityGift"] = m_IsNobilityGift;
        m_data ["HasUsedRedemptionCode"] = m_hasUsedRedemptionCode;
        m_data ["TutorialReward"] = m_TutorialReward;
        m_data ["ReplayCheckOn"] = m_replayCheckOn;
        m_data ["LoginSuccess"] = m_Login_Success;
        m_data ["CompleteChallenges"] = m_completeChallenges;
        m_data ["UnlockAllPlayer"] = m_unlockAllPlayer;
        m_data ["UnlockAllMission"] = m_unlockAllMission;
        m_data ["InfiniteRevive"] = m_infiniteRevive;
        m_data [ "Payments" ] = SaveGameUtils.DictionaryToHashtable(m_payments);
        m_data ["PushMapCount"] = m_PushMapCount;
        m_data ["KTRedempUsed"] = m_KTRedempUsed;
        m_data ["KTRedempUsed"] = m_KTRedempUsed;
        // Takes the name from static SaveGameManager state rather than from a field; FromHashtable
        // writes it back there.
        m_data ["PlayerName"] = SaveGameManager.LocalPlayerName;
        m_data ["FreeResurgeCount"] = m_freeResurge;
        m_data ["GetGiftTime"] = m_GetGiftTime;
        m_data ["m_tryMapCount"] = new Hashtable(m_tryMapCount);
        m_data ["m_isTryMap"] = new Hashtable(m_isTryMap);
        return m_data;
    }

    /// <summary>
    /// Begins with ClearAll, so anything missing from data ends at its default. An empty table
    /// stops there without calling PostLoad. Totals are not read back from "coins" and "tokens";
    /// PostLoad rebuilds them from devices and transactions.
    /// </summary>
    private void FromHashtable(Hashtable data)
    {
        ClearAll();

        if (data.Count == 0) {
            return;
        }

        m_fristShare = HashtableUtils.GetInt(data, "fristShare", 0);
        m_IsNobilityGift
                    = HashtableUtils.GetBool(data, "NobilityGift", false);
        // Read again a few lines below with the same key and default, so the second read decides.
        m_id = HashtableUtils.GetString(data, "save_game_id",
                                        String.Empty);
        m_playGameCount = HashtableUtils.GetInt(data, "PlayGameCount", 0);
        m_PenguinPeaksCount
                    = HashtableUtils.GetInt(data, "PenguinPeaksCount", 0);
        m_JurassicLarkCount
                    = HashtableUtils.GetInt(data, "JurassicLarkCount", 0);
        m_TwisterCanyonCount
                    = HashtableUtils.GetInt(data, "TwisterCanyonCount", 0);
        m_MonsterMountainCount
                    = HashtableUtils.GetInt(data, "MonsterMountainCount", 0);
        m_NorthPoleCount
                    = HashtableUtils.GetInt(data, "NorthPoleCount", 0);
        m_id = HashtableUtils.GetString(data, "save_game_id",
                                        String.Empty);
        m_installDate
                    = HashtableUtils.GetString(data, "install_date",
                                               String.Empty);
        SaveGameUtils.ListFromArrayList(m_transactions,
                                        HashtableUtils.GetArrayList(data, "transactions"));
        SaveGameUtils.ListFromArrayList(m_devices,
                                        HashtableUtils.GetArrayList(data, "devices"));

        foreach (DictionaryEntry entry
                    in HashtableUtils.GetHashtable(data, "properties")) {
            // Numbers come back from MiniJSON as boxed doubles, so they are unboxed as double and
            // then truncated to int; a value boxed as any other type would throw
            // InvalidCastException.
            m_properties[(String)entry.Key] = (int)(double)entry.Value;
        }
        foreach (DictionaryEntry entry
                    in HashtableUtils.GetHashtable(data, "MapGiftArr")) {
            m_MapGiftArr[(String)entry.Key] = (int)(double)entry.Value;
        }
        SaveGameUtils.ListFromArrayList(m_strings,
                                        HashtableUtils.GetArrayList(data, "strings"));
        SaveGameUtils.DictionaryFromHashtable(m_items,
                                              HashtableUtils.GetHashtable(data, "items"));
        SaveGameUtils.DictionaryFromHashtable(m_challenges,
                                              HashtableUtils.GetHashtable(data, "challenges"));
        SaveGameUtils.ListFromArrayList(m_missions,
                                        HashtableUtils.GetArrayList(data, "missions"));
        SaveGameUtils.ListFromArrayList(m_friends,
                                        HashtableUtils.GetArrayList(data, "friends"));


        foreach (DictionaryEntry entry
                    in HashtableUtils.GetHashtable(data, KEY_BuyItemInfo)) {
            // Same double-to-int unboxing as for properties, for the per-item totals.
            m_BuyItemInfo[(String)entry.Key] = (int)(double)entry.Value;
        }
        m_ReliveIAPCount = HashtableUtils.GetInt(data, KEY_ReliveIAPCount, 0);
        m_ReliveTokenCount = HashtableUtils.GetInt(data, KEY_ReliveTokenCount, 0);
        // Read as a float with a default of 0 when the key is absent.
        m_IAPTotal = HashtableUtils.GetFloat(data, KEY_IAPTotal, 0.0f);
        // Each element is cast to String, and empty or null names are skipped.
        foreach (String playerName
                    in HashtableUtils.GetArrayList(data,
                            "recent_player_names")) {
            if (!String.IsNullOrEmpty(playerName)) {
                m_recentPlayerNames.Add(playerName);
            }
        }

        foreach (String newsItemId
                    in HashtableUtils.GetArrayList(data, "news")) {
            if (!String.IsNullOrEmpty(newsItemId)) {
                m_viewedNewsItemIds.Add(newsItemId);
            }
        }

        SaveGameUtils.ListFromArrayList(m_pendingRewards,
                                        HashtableUtils.GetArrayList(data, "pending_rewards"));

        // The saved step is restored into the static tutorial state, and a missing key gives the
        // enum member with value 0.
        Yodo1TutorialManager.Step =
                    (Yodo1TutorialManager.Yodo1TutorialStep)HashtableUtils.GetInt(data, "valdedor_tutorial_progress", 0);

        // A saved step equal to RotateDone is advanced to the next enum value.
        if (Yodo1TutorialManager.Step == Yodo1TutorialManager.Yodo1TutorialStep.Yodo1TutorialStep_RotateDone) {
            Yodo1TutorialManager.Step = Yodo1TutorialManager.Step + 1;
        }
        m_removeAd = HashtableUtils.GetBool(data, "remove_ad", false);
        m_lastShowBasicPromotion
                    = HashtableUtils.GetInt(data, "ShowBasicPromotion", 0);
        m_mission_gameCount = HashtableUtils.GetInt(data, "MissionGameCount", 0);
        m_ThirtyDay = HashtableUtils.GetInt(data, "ThirtyDay", 0);
        m_currentLogin = HashtableUtils.GetInt(data, "currentLogin", 0);
        test = HashtableUtils.GetInt(data, "test", 0);
        m_mission_pauseCount = HashtableUtils.GetInt(data, "MissionPauseCount", 0);
        m_QGiftBag = HashtableUtils.GetBool(data, "QGiftBag", false);
        // Read from "QuitGameTime", the key ToHashtable writes this field under.
        m_BoughtedNewPlayerGift = HashtableUtils.GetString(data, "QuitGameTime", String.Empty);
        m_WorldCupGift = HashtableUtils.GetBool(data, "WorldCupGift", false);
        m_videoCountKey = HashtableUtils.GetString(data, "VideoCountKey", String.Empty);
        m_PromotionKey = HashtableUtils.GetString(data, "PromotionKey", String.Empty);

        // The default of 0 here differs from the -1 that ClearAll sets when the key is absent.
        m_canWatchVideoCount
                    = HashtableUtils.GetInt(data, "CanWatchVideoCount", 0);
        m_hasWatchedVideoCount
                    = HashtableUtils.GetInt(data, "HasWatchedVideoCount", 0);
        m_TutorialReward = HashtableUtils.GetBool(data,
                           "TutorialReward", false);
        m_replayCheckOn = HashtableUtils.GetBool(data, "ReplayCheckOn", false);
        m_Login_Success = HashtableUtils.GetInt(data, "LoginSuccess", 0);
        m_GetReward = HashtableUtils.GetBool(data, "GetReward", false);
        m_CanAppendingReward = HashtableUtils.GetBool(data, "CanAppendingReward", false);
        m_hasUsedRedemptionCode = HashtableUtils.GetBool(data,
                                  "HasUsedRedemptionCode", false);
        m_PushMapCount = HashtableUtils.GetInt(data, "PushMapCount", 0);
        m_KTRedempUsed = HashtableUtils.GetBool(data, "KTRedempUsed", false);

        m_completeChallenges = HashtableUtils.GetBool(data, "CompleteChallenges", false);
        m_unlockAllPlayer = HashtableUtils.GetBool(data, "UnlockAllPlayer", false);
        m_unlockAllMission = HashtableUtils.GetBool(data, "UnlockAllMission", false);
        m_infiniteRevive = HashtableUtils.GetBool(data, "InfiniteRevive", false);
        m_freeResurge = HashtableUtils.GetInt(data, "FreeResurgeCount", 0);
        m_GetGiftTime = HashtableUtils.GetString(data, "GetGiftTime", String.Empty);

        foreach (DictionaryEntry entry
                    in HashtableUtils.GetHashtable(data, "m_tryMapCount"))
        {
            m_tryMapCount[(String)entry.Key] = (int)(double)entry.Value;
        }
        foreach (DictionaryEntry entry
                    in HashtableUtils.GetHashtable(data, "m_isTryMap"))
        {
            // Values are unboxed straight to bool, as written by ToHashtable.
            m_isTryMap[(String)entry.Key] = (bool)entry.Value;
        }
        SaveGameUtils.DictionaryFromHashtable(m_payments,
                         HashtableUtils.GetHashtable(data, "Payments"));
        SaveGameUtils.ListFromArrayList(m_eventRewardDataList,
                                        HashtableUtils.GetArrayList(data, "eventRewardDataList"));

        // These flags add their gift names to m_giftItem, so GetGiftItemStatus reports those gifts
        // as owned even when the saved list lacks them.
        if (m_IsNobilityGift) {
            m_giftItem.Add("Item_Gift_Nobility");
        }

        if (m_QGiftBag) {
            m_giftItem.Add("Item_Gift_Fresh");
        }

        if (m_WorldCupGift) {
            m_giftItem.Add("Item_Gift_WorldCupSoccerGift");
        }

        foreach (String item in HashtableUtils.GetArrayList(data, "giftItem")) {
            if (!String.IsNullOrEmpty(item)) {
                m_giftItem.Add(item);
            }
        }

        // Keeps the loaded table as the base for the next ToHashtable, which carries unknown keys
        // through.
        m_data = data;
        SaveGameManager.LocalPlayerName = HashtableUtils.GetString(data, "PlayerName", String.Empty);

        // Must run after every collection above is filled, since it recomputes totals from devices
        // and transactions.
        PostLoad();
    }

    private void SwapValues(ref byte a, ref byte b) {
        byte c = a;
        a = b;
        b = c;
    }

    /// <summary>
    /// Swap first, then XOR. UnmixUpData applies the same two steps in reverse order, and each step
    /// undoes itself, so the pair round-trips.
    /// </summary>
    private void MixUpData(ref byte[] data) {
        SwapMixBytes(ref data);
        ApplyMixBytes(ref data);
    }

    private void UnmixUpData(ref byte[] data) {
        ApplyMixBytes(ref data);
        SwapMixBytes(ref data);
    }

    /// <summary>
    /// Fixed pair swaps, each applied once, so running them twice restores the input. Data shorter
    /// than 8 bytes is left as is, and data of 8 to 15 bytes has only its first block swapped.
    /// Example: byte 0 and byte 5 trade places.
    /// </summary>
    private void SwapMixBytes(ref byte[] data) {
        if (data.Length >= 8) {
            SwapValues(ref data[0], ref data[5]);
            SwapValues(ref data[1], ref data[7]);
            SwapValues(ref data[2], ref data[4]);
            SwapValues(ref data[3], ref data[6]);
        }

        if (data.Length >= 16) {
            SwapValues(ref data[8], ref data[15]);
            SwapValues(ref data[9], ref data[12]);
            SwapValues(ref data[10], ref data[14]);
            SwapValues(ref data[11], ref data[13]);
        }
    }

    private void ApplyMixBytes(ref byte[] data) {
        // Only the first min(data length, key length) bytes are XORed, and the rest are left
        // unchanged; each key character is cast to byte, keeping its low 8 bits.
        for (int i = 0; i < Mathf.Min(data.Length, MixHeadersData.Length); ++i) {
            data[i] ^= (byte)MixHeadersData[i];
        }
    }

    /// <summary>
    /// Merges localSaveGame into this save. It keeps the earlier install date and reconciles device
    /// balances, applies ledger entries it has not seen, and keeps the larger of each property and
    /// map gift value. Strings, items, challenges, missions, friends and pending rewards are merged
    /// through SaveGameUtils, new recent names and news ids are added, and missing m_data keys are
    /// copied over. Each accepted change adds to m_modifications.
    /// </summary>
    public void ApplyLocalChanges(SaveGame localSaveGame) {
        // Ordinal-style comparison of the sortable "s" strings; the earlier date wins.
        if (localSaveGame.InstallDate.CompareTo(InstallDate) < 0) {
            SetInstallDate(localSaveGame.InstallDate);
        }

        // Device metadata is refreshed first so the current device used in the comparison exists
        // and is up to date.
        SaveGameDevice currentDevice = UpdateCurrentDevice();

        foreach (SaveGameDevice localSaveGameDevice
                    in localSaveGame.m_devices) {
            // Device matching relies on SaveGameDevice.Equals.
            if (localSaveGameDevice.Equals(currentDevice)) {
                int coinsDelta = localSaveGameDevice.coins
                                 - currentDevice.coins;
                int tokensDelta = localSaveGameDevice.tokens
                                  - currentDevice.tokens;

                // The local copy of the current device is taken only if neither balance is lower.
                // Here coins 100 and tokens 5 against local 120 and 5 gives deltas 20 and 0, so
                // the local device replaces it and 20 coins are added. Local 90 and 10 gives a
                // coin delta of -20, so the whole device is skipped despite the extra tokens.
                if (coinsDelta < 0 || tokensDelta < 0) {
                    continue;
                } else if (coinsDelta > 0 || tokensDelta > 0) {
                    m_devices.Remove(currentDevice);
                    m_devices.Add(localSaveGameDevice);

                    m_coins += coinsDelta;
                    m_tokens += tokensDelta;
                    ++m_modifications;
                }
            } else {
                // Other devices: an unknown one is added with its full balances, and a known one
                // is raised per currency only where the local value is higher.
                SaveGameDevice device = m_devices.Find(d
                                        => d.Equals(localSaveGameDevice));

                if (device == null) {
                    m_devices.Add(localSaveGameDevice);

                    m_coins += localSaveGameDevice.coins;
                    m_tokens += localSaveGameDevice.tokens;

                    ++m_modifications;
                } else {
                    int coinsDelta = localSaveGameDevice.coins
                                     - device.coins;
                    int tokensDelta = localSaveGameDevice.tokens
                                      - device.tokens;

                    if (coinsDelta > 0) {
                        m_coins += coinsDelta;
                        device.coins = localSaveGameDevice.coins;
                        ++m_modifications;
                    }

                    if (tokensDelta > 0) {
                        m_tokens += tokensDelta;
                        device.tokens = localSaveGameDevice.tokens;

                        ++m_modifications;
                    }
                }
            }
        }

        // Transactions not already in the ledger, found with Contains and so with
        // SaveGameTransaction.Equals, are applied; those refused by ProcessTransaction are set
        // aside for one more pass.
        m_discardedTransactions.Clear();

        foreach (SaveGameTransaction transaction
                    in localSaveGame.m_transactions) {
            if (!m_transactions.Contains(transaction)) {
                if (ProcessTransaction(transaction)) {
                    m_transactions.Add(transaction);
                    ++m_modifications;
                } else {
                    m_discardedTransactions.Add(transaction);
                }
            }
        }

        // The retry pass starts only after every new transaction has had its first attempt, so
        // spends listed before the grants that cover them can still go through. Entries before the
        // index are not tried again after a later one succeeds.
        int index = 0;

        // The index only moves on when a retry fails. A transaction that succeeds is added to
        // m_transactions and taken out of m_discardedTransactions, so it is applied once.
        while (index < m_discardedTransactions.Count) {
            SaveGameTransaction transaction
                        = m_discardedTransactions[index];

            if (ProcessTransaction(transaction)) {
                m_transactions.Add(transaction);
                m_discardedTransactions.RemoveAt(index);
                ++m_modifications;
            } else {
                ++index;
            }
        }

        // For each key the larger value wins, and a key only the local save has is added.
        foreach (KeyValuePair<String, int> p in localSaveGame.m_properties) {
            int value;

            if (!m_properties.TryGetValue(p.Key, out value)
                    || p.Value > value) {
                m_properties[p.Key] = p.Value;
                ++m_modifications;
            }
        }
        foreach (KeyValuePair<String, int> p in localSaveGame.m_MapGiftArr) {
            int value;
            if (!m_MapGiftArr.TryGetValue(p.Key, out value)
                        || p.Value > value) {
                m_MapGiftArr[p.Key] = p.Value;
                ++m_modifications;
            }
        }

        // MergeList and MergeDictionary return how many entries they changed, and each positive
        // count is added to m_modifications.
        int stringModifications
                    = SaveGameUtils.MergeList(m_strings, localSaveGame.m_strings);

        if (stringModifications > 0) {
            m_modifications += stringModifications;
        }

        int itemModifications
                    = SaveGameUtils.MergeDictionary(m_items,
                            localSaveGame.m_items);

        if (itemModifications > 0) {
            m_modifications += itemModifications;
        }

        int challengeModifications
                    = SaveGameUtils.MergeDictionary(m_challenges,
                            localSaveGame.m_challenges);

        if (challengeModifications > 0) {
            m_modifications += challengeModifications;
        }

        int missionModifications
                    = SaveGameUtils.MergeList(m_missions,
                            localSaveGame.m_missions);

        if (missionModifications > 0) {
            m_modifications += missionModifications;
        }

        int friendModifications
                    = SaveGameUtils.MergeList(m_friends,
                            localSaveGame.m_friends);

        if (friendModifications > 0) {
            m_modifications += friendModifications;
        }

        // Names only the local save has are inserted at the front in the local order, then the
        // list is de-duplicated and cut to MaxRecentPlayerNames.
        int insertIndex = 0;

        foreach (String playerName
                    in localSaveGame.m_recentPlayerNames) {
            if (!m_recentPlayerNames.Contains(playerName)) {
                m_recentPlayerNames.Insert(insertIndex++, playerName);
                ++m_modifications;
            }
        }

        TrimRecentPlayerNames();

        foreach (String newsItemId
                    in localSaveGame.m_viewedNewsItemIds) {
            if (!m_viewedNewsItemIds.Contains(newsItemId)) {
                m_viewedNewsItemIds.Add(newsItemId);
                ++m_modifications;
            }
        }

        int pendingRewardModifications
                    = SaveGameUtils.MergeList(m_pendingRewards,
                            localSaveGame.m_pendingRewards);

        if (pendingRewardModifications > 0) {
            m_modifications += pendingRewardModifications;
        }

        // Keys already in m_data keep this save's values; only keys it lacks are copied from the
        // local table.
        if (m_data == null) {
            m_data = new Hashtable(localSaveGame.m_data);
            ++m_modifications;
        } else if (localSaveGame.m_data != null) {
            foreach (DictionaryEntry entry in localSaveGame.m_data) {
                if (!m_data.ContainsKey(entry.Key)) {
                    m_data.Add(entry.Key, entry.Value);
                    ++m_modifications;
                }
            }
        }
    }

    /// <summary>
    /// Writes only when something changed. Returns false when nothing changed, when JSON encoding
    /// fails or when any exception is thrown, and in those cases the counter is kept so a later
    /// call can retry. The counter is reset only after the file is written.
    /// </summary>
    public bool Save(String path) {
        try {
            if (m_modifications == 0) {
                return false;
            }

            // Updates the current device's player name, model, OS and store before they are
            // serialized.
            UpdateCurrentDevice();
            // Empties the shared builder left over from the previous Save.
            s_jsonStringBuffer.Remove(0, s_jsonStringBuffer.Length);

            // Serialize save game
            if (!MiniJSON.jsonEncode(ToHashtable(), s_jsonStringBuffer)) {
                return false;
            }

            // Compress save game
            s_jsonBytesSize
                        = CompressionUtils.GetBytesBuffered(s_jsonStringBuffer.ToString(), ref s_jsonBytes);
            // s_jsonBytes may be longer than the text, so only the s_jsonBytesSize bytes reported
            // by GetBytesBuffered are compressed.
            m_compressedBytes
                        = CompressionUtils.CompressBinaryGzip(s_jsonBytes,
                                s_jsonBytesSize);

            // Obfuscate save game
            MixUpData(ref m_compressedBytes);

            // Replaces the whole file in a single write.
            System.IO.File.WriteAllBytes(path, m_compressedBytes);
            ClearIsModified();
            return true;
        } catch (Exception) {
            return false;
        }
    }

    /// <summary>
    /// Returns false for a missing file or any read error; the byte overload handles decoding.
    /// </summary>
    public bool Load(String path) {
        try {
            if (!File.Exists(path)) {
                return false;
            }

            byte[] compressedBytes = System.IO.File.ReadAllBytes(path);

            return Load(compressedBytes);
        } catch (Exception) {
            return false;
        }
    }

    /// <summary>
    /// The parameter shares the field's name and hides it, so the field is not touched. Unmixing
    /// changes the caller's array contents in place. Gzip failures are reported as
    /// "save_game_load_fail_zip" and any other failure as "save_game_load_fail", and both return
    /// false.
    /// </summary>
    public bool Load(Byte[] m_compressedBytes) {
        try {
            // Un-obfuscate save game
            UnmixUpData(ref m_compressedBytes);

            string jsonString = null;

            // If gzip rejects the unmixed bytes, they are mixed again to restore the original
            // bytes, and the check below retries on them, which reads a file stored without
            // mixing. A second gzip failure reaches the outer handler.
            try {
                jsonString
                            = CompressionUtils.DecompressTextGzip(m_compressedBytes);
            } catch (Ionic.Zlib.ZlibException) {
                // Try to decompress without un-obfuscating first
                MixUpData(ref m_compressedBytes);
            }

            if (String.IsNullOrEmpty(jsonString)) {
                jsonString
                            = CompressionUtils.DecompressTextGzip(m_compressedBytes);
            }

            // A load that reaches this point replaces the whole state through FromHashtable.
            FromHashtable(MiniJsonExtensions.hashtableFromJson(jsonString));

            return true;
        } catch (Ionic.Zlib.ZlibException e) {
            AnalyticsManager.SendEvent("save_game_load_fail_zip", e.ToString());
            return false;
        } catch (Exception e) {
            AnalyticsManager.SendEvent("save_game_load_fail", e.ToString());
            return false;
        }
    }

    /// <summary>
    /// Runs after loading: trims recent names, drops missions and pending rewards whose id is
    /// empty, and rebuilds the totals. Coins and tokens start at the sum of device balances, and
    /// the ledger is then replayed in order. Devices holding 30 and 20 coins with transactions +100
    /// and -40 give 110.
    /// </summary>
    private void PostLoad() {
        TrimRecentPlayerNames();

        int missionModifications = m_missions.RemoveAll(m
                                   => String.IsNullOrEmpty(m.Id));

        if (missionModifications > 0) {
            m_modifications += missionModifications;
        }

        m_coins = 0;
        m_tokens = 0;

        // Item counts are zeroed rather than loaded, so only ledger replay sets them.
        foreach (KeyValuePair<string, SaveGameItem> p in m_items) {
            p.Value.Count = 0;
        }

        m_devices.ForEach(device => {
            m_coins += device.coins;
            m_tokens += device.tokens;
        });

        // The result is ignored: a transaction the balance cannot cover at its point in the list
        // is skipped and leaves no effect.
        m_transactions.ForEach(t => ProcessTransaction(t));

        int pendingRewardModifications
                    = m_pendingRewards.RemoveAll(r
                                                 => String.IsNullOrEmpty(r.transactionId));

        if (pendingRewardModifications > 0) {
            m_modifications += pendingRewardModifications;
        }
    }

    /// <summary>
    /// Formats a random int in hex as eight digits, after the prefix, and retries up to 100 times
    /// while the id is taken in the ledger; after that it falls back to a UUID. With prefix "iap_"
    /// a result looks like "iap_1A2B3C4D".
    /// </summary>
    public String GenerateUniqueTransactionId(String prefix = "") {
        for (int retryCount = 0; retryCount < 100; ++retryCount) {
            String transactionId = prefix
                                   + UnityEngine.Random.Range(Int32.MinValue,
                                           Int32.MaxValue).ToString("X8");

            if (m_transactions.Find(t => t.id == transactionId) == null) {
                return transactionId;
            }
        }

        return prefix + UUIDUtils.GenerateUUID();
    }

    /// <summary>
    /// All three checks run before anything changes, so a refused transaction leaves the balances
    /// untouched, and only negative amounts can be refused. With 20 coins, coins -30 returns false;
    /// coins +30 always passes.
    /// </summary>
    private bool ProcessTransaction(SaveGameTransaction transaction) {
        if (transaction.coins < 0 && m_coins + transaction.coins < 0) {
            return false;
        }

        if (transaction.tokens < 0
                && m_tokens + transaction.tokens < 0) {
            return false;
        }

        // GetItem also creates an entry for an unknown item during this check.
        if (transaction.itemCount < 0 && (GetItem(transaction.itemName).Count
                                          + transaction.itemCount) < 0) {
            return false;
        }

        m_coins += transaction.coins;
        m_tokens += transaction.tokens;

        // Items change only for a non-zero count, so pure currency transactions add no item entry.
        if (transaction.itemCount != 0) {
            GetItem(transaction.itemName).Count += transaction.itemCount;
        }

        return true;
    }

    /// <summary>
    /// Refreshes the descriptive fields of this device's entry each time and returns it; balances
    /// are left untouched.
    /// </summary>
    private SaveGameDevice UpdateCurrentDevice() {
        SaveGameDevice device = GetOrCreateCurrentDevice();

        device.playerName = SaveGameManager.LocalPlayerName;
        device.deviceModel = UnityEngine.SystemInfo.deviceModel;
        device.deviceName = UnityEngine.SystemInfo.deviceName;
        device.deviceOS = UnityEngine.SystemInfo.operatingSystem;
        device.deviceStore = AppInfo.StoreName;

        return device;
    }

    private SaveGameDevice GetOrCreateCurrentDevice() {
        // GetInt returns 0 when the key is absent, so 0 means no id has been stored yet. The
        // random id is drawn from 1 upward and is never 0, which keeps it from looking unset.
        // Clearing PlayerPrefs gives a new id and so a new device entry.
        int deviceInstanceId = UnityEngine.PlayerPrefs.GetInt("device_instance_id");

        if (deviceInstanceId == 0) {
            deviceInstanceId = UnityEngine.Random.Range(1, Int32.MaxValue);
            UnityEngine.PlayerPrefs.SetInt("device_instance_id",
                                           deviceInstanceId);
        }

        return GetOrCreateDevice(UUIDUtils.GetUniqueDeviceId(), deviceInstanceId);
    }

    /// <summary>
    /// Matches on both ids. A new device is added without counting a change; callers such as Save
    /// and the coin adders count their own.
    /// </summary>
    private SaveGameDevice GetOrCreateDevice(String deviceId,
            int deviceInstanceId) {
        SaveGameDevice device = m_devices.Find(d
        => d.id == deviceId && d.instanceId == deviceInstanceId);

        if (device == null) {
            device = new SaveGameDevice();

            device.id = deviceId;
            device.instanceId = deviceInstanceId;

            m_devices.Add(device);
        }

        return device;
    }

    /// <summary>
    /// The Conditional attribute drops every call unless LOCAL_DEBUG is defined, so its arguments
    /// are not evaluated.
    /// </summary>
    [System.Diagnostics.Conditional("LOCAL_DEBUG")]
    private static void LocalLog(String format, params object[] args) {
    }

    /// <summary>
    /// Resets the login-streak state: ThirtyDay goes back to 1, GetReward to true and the event
    /// reward list is emptied.
    /// </summary>
    private void clearContinueLogin() {
        m_currentLogin = 0;
        m_Login_Success = 0;
        m_GetReward = true;
        m_CanAppendingReward = false;
        m_ThirtyDay = 1;
        m_eventRewardDataList.Clear();
    }
    /// <summary>
    /// Like AddExternalModification, forces the next Save to write.
    /// </summary>
    public void canSave() {
        ++this.m_modifications;
    }
}
