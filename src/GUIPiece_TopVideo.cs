/*
 * A top-bar piece for reward videos. Awake and every hide set the revive sprite, background,
 * interval labels and reward label inactive. Each enable shows the ad reward count. The ad button
 * logs a click tagged with whichever of three hub screens is open and then requests a free-token
 * video. ShowRevive ties the revive sprite to a remote switch.
 */
using System;
using UnityEngine;

public class GUIPiece_TopVideo : GUIPiece
{
    public UISprite reviveSprite;
    public UILabel TokenCount;

    public UILabel RewardToken;

    public UILabel IntervalTime;
    public UILabel IntervalText;

    public UISprite spriteBackground;

    protected override void Awake()
    {
        base.Awake();
        reviveSprite.gameObject.SetActive(false);
        spriteBackground.gameObject.SetActive(false);
        IntervalTime.gameObject.SetActive(false);
        IntervalText.gameObject.SetActive(false);
        RewardToken.gameObject.SetActive(false);
    }

    /// <summary>
    /// Repeats the Awake resets, so a reopened piece starts with the same elements hidden.
    /// </summary>
    protected override void OnHidden()
    {
        base.OnHidden();
        reviveSprite.gameObject.SetActive(false);
        spriteBackground.gameObject.SetActive(false);
        IntervalTime.gameObject.SetActive(false);
        IntervalText.gameObject.SetActive(false);
        RewardToken.gameObject.SetActive(false);
    }

    public void OnAdverButtonClicked(GUIButton button)
    {
        // The screens are tested in order and the first open one wins. If none is open, the tag
        // stays empty.
        string clickAtScreen = String.Empty;
        if (GUIScreen.Get<GUIScreen_HubVersus>().IsOpen)
        { 
            clickAtScreen = "GUIScreen_HubVersus";
            // Only the versus and shop screens send this extra CLICK_AD event. The main missions
            // screen only sets the tag.
            Yodo1SDKManager.EventWithJson("CLICK_AD", "PVP");
        }
        else if (GUIScreen.Get<GUIScreen_HubShop>().IsOpen)
        { 
            clickAtScreen = "GUIScreen_HubShop"; 
            Yodo1SDKManager.EventWithJson("CLICK_AD", "SHOP");
        }
        else if (GUIScreen.Get<GUIScreen_HubMainMissions>().IsOpen)
        {
            clickAtScreen = "GUIScreen_HubMainMissions";
        }
        Yodo1SDKManager.EventWithSwitchScreenAndType("VIDEO", Yodo1SDKManager.EventKind.CLICK, clickAtScreen);
        Yodo1SDKManager.ShowAdVideo(Yodo1SDKManager.VideoStatus.FREETOKEN);  
    }

    public void ShowRevive()
    {
        // The sprite is switched off as well as on, so it disappears again when "VideoAd_All" is
        // off.
        bool on = UmengOnlineConfig.GetSwitchByKey("VideoAd_All");
        NGUITools.SetActive(reviveSprite.gameObject, on);
    }

    public void SetRewardSprite(string spriteName)
    {
        reviveSprite.spriteName = spriteName;
    }

    protected override void OnEnable ()
    {
        // The count is refreshed on every enable, not only on the first showing.
        TokenCount.text = Yodo1SDKManager.instance.AdRewardCount().ToString();
    }

}
