/*
 * A popup shown when the player lacks tokens. It offers a free-token video ad, a trip to the shop
 * on the Android default token pack, or closing. The button handlers are wired once in Awake
 * rather than on each show.
 */
using UnityEngine;

public class GUIPiece_NoToken : GUIPiece
{

    public GUIButton adverButton;
    public GUIButton shopButton;

    public Item defaultTokenPack;
    public Item AndroidDefaultTokenPack;

    public GUIButton closeButton;

    void OnAdverButtonClicked(GUIButton button)
    {
        Yodo1SDKManager.ShowAdVideo(Yodo1SDKManager.VideoStatus.FREETOKEN);
    }

    void OnShopButtonClicked(GUIButton button)
    {
        GUIScreen_HubShop shopScreen = GUIScreen.Get<GUIScreen_HubShop>();
        shopScreen.SetPruductTabs(true);
        shopScreen.SelectItem(AndroidDefaultTokenPack);
        GUIScreen.Get<GUIScreen_HubScreenTransition>().TransitionTo(shopScreen,"shop");
        GUIPiece.Get<GUIPiece_NoToken>().Hide();
    }

    void OnCloseButtonClicked(GUIButton button)
    {
        GUIPiece.Get<GUIPiece_NoToken>().Hide();
    }

    protected override void Awake()
    {
        base.Awake();
        // The VideoAd_All switch decides the ad button's fate: when on, the button is wired; when
        // off, it is hidden. Each button is null-checked, so one missing from the scene is
        // skipped.
        if (UmengOnlineConfig.GetSwitchByKey("VideoAd_All"))
        {
            if (adverButton)
            {
                adverButton.Clicked += OnAdverButtonClicked;
            }
        }else{
            if (adverButton)
                adverButton.gameObject.SetActive(false);
        }
        if (shopButton)
        {
            shopButton.Clicked += OnShopButtonClicked;
        }
        if (closeButton)
        {
            closeButton.Clicked += OnCloseButtonClicked;
        }
    }

}
