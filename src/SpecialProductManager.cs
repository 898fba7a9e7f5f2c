/*
 * Static handlers that apply purchase and gift rewards by updating saved progress, live game
 * managers and the matching UI pieces; the class keeps no state of its own.
 */
using UnityEngine;


public class SpecialProductManager
{
    public SpecialProductManager()
    {
    }

    public static void OnMapTryPurchase(string _productID)
    {
        // Sets the try count of the mission shown on the hub missions screen to the button piece's
        // maxCount, then reports the product ID as a BUY_MAP event.
        SaveGameManager.SetTryMapCount(GUIScreen.Get<GUIScreen_HubMainMissions>().CurrentMission.name, GUIPiece_HubMissionAndroidButtons.maxCount);
        Yodo1SDKManager.EventWithJson("BUY_MAP", _productID);
    }

    public static void OnRelivePurchase()
    {
    }

    public static void OnWuDiPurchase()
    {
        // Passes uncappedMaxCombo to IncreaseMaxCombo, then unlocks everything and notifies the
        // super gift piece.
        Singleton<StuntManager>.Instance.IncreaseMaxCombo(Singleton<StuntManager>.Instance.uncappedMaxCombo);
        SaveGameManager.UnlockAll();
        GUIPiece_SuperGift.Get<GUIPiece_SuperGift>().onSuperGiftBught();
    }

    public static void OnCompleteChanllenges()
    {
        // SkipTrack is true only while the items are marked used and the challenges completed, and
        // is set back to false afterwards.
        Yodo1SDKManager.instance.SkipTrack = true;
        ItemManager.Instance.MarkEquippedItemsUsed();
        ChallengeManager.Instance.DebugCompleteAll();
        Yodo1SDKManager.instance.SkipTrack = false;
        // The flag is set and saved only after the challenges are completed.
        SaveGameManager.CompleteChallenges = true;
        SaveGameManager.Save();
    }

    public static void OnUnlockAllMissionGift()
    {
        SaveGameManager.UnlockAllMissionGift();
        // Removes this gift type's button once its reward is saved; the next two handlers follow
        // the same pattern.
        GUIPiece_GiftBagButton.Get<GUIPiece_GiftBagButton>().RemoveButton(GUIPiece_GiftBag.GiftType.UnlockAllMap);
    }

    public static void OnUnlockAllPlayerGift()
    {
        SaveGameManager.UnlockAllPlayerGift();
        GUIPiece_GiftBagButton.Get<GUIPiece_GiftBagButton>().RemoveButton(GUIPiece_GiftBag.GiftType.UnlockAllPlayer);
    }

    public static void OnInfiniteReviveGift()
    {
        SaveGameManager.InfiniteReviveGift();
        GUIPiece_GiftBagButton.Get<GUIPiece_GiftBagButton>().RemoveButton(GUIPiece_GiftBag.GiftType.InfiniteRevive);
    }
}
