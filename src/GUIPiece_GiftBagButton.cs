/*
 * Builds and manages a column of gift-offer buttons on an NGUI panel, one per gift type, and
 * routes their clicks to the matching gift popup and analytics event. Awake fills the dictionary
 * through Init and AddButton, and each add or remove calls UpdateButtonsPos to re-lay out every
 * button. The static ShowAdvideoButton and HideAdvideoButton entry points fetch the shared
 * instance with GUIPiece.Get, choose which buttons are visible through SetGiftBagButtonActive, and
 * then slide the panel with its transition. The rules for visibility and layout change depending
 * on whether the SDK's 369 gift mode is on. Showing and hiding also restart the burst-ring
 * particles, and a repeating Shake invoke toggles the icon wobble tweens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// The GUIPiece base supplies Awake, OnShowing, OnHiding, Show and Hide; this class overrides the
/// first three.
/// </summary>
public class GUIPiece_GiftBagButton : GUIPiece
{


    /// <summary>
    /// Every button is parented under this transform, so moving the transition moves the whole
    /// column.
    /// </summary>
    public GUITransition transition;
    /// <summary>
    /// Template that is cloned for each button; AddButton expects a Title_Button component on it.
    /// </summary>
    public GameObject buttonSrc;
    /// <summary>
    /// Holds at most one button per gift type; both AddButton and RemoveButton keep it in step with
    /// the scene objects.
    /// </summary>
    private Dictionary<GUIPiece_GiftBag.GiftType,Title_Button> buttonList;
	/// <summary>
	/// Set by SetParenScreentUI; OnButtonClick reads its runtime type to build the analytics screen
	/// name.
	/// </summary>
	private GUIScreen ScreenUI;

    /// <summary>
    /// Phase flag that Shake flips on each call: true means the rotation tweens are running.
    /// </summary>
    private bool act;
    /// <summary>
    /// When true, OnShowing shows the hand icon on the luxury button; the first luxury click clears
    /// it for the rest of this instance's life.
    /// </summary>
    public bool isShowHandIcon = true;
    /// <summary>
    /// Overwritten by each case in UpdateButtonsPos and kept between calls; the starting -300 only
    /// applies if the first button handled falls to the default case.
    /// </summary>
    float btnGap = -300;
    /// <summary>
    /// Length of the icon rotation tween in AddRotation; zero or less snaps the tween to its end
    /// pose.
    /// </summary>
    float duration = 0.12f;
    /// <summary>
    /// Returns the live dictionary rather than a copy, so callers see buttons as they are added and
    /// removed.
    /// </summary>
    public Dictionary<GUIPiece_GiftBag.GiftType, Title_Button> ButtonList
    {
        get
        {
            return buttonList;
        }
    }
    /// <summary>
    /// The dictionary has to exist before Init, because Init adds buttons through AddButton.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        buttonList = new Dictionary<GUIPiece_GiftBag.GiftType, Title_Button>();
        Init();
        // In 369 mode false is passed, which shows only the InfiniteRevive, UnlockAllMap,
        // UnlockAllPlayer and videoAd buttons; otherwise true turns every non-video button on.
        if (Yodo1SDKManager.instance.IsOpen369Gift)
        {
            SetGiftBagButtonActive(false);
        }
        else
        {
            SetGiftBagButtonActive(true);
        }
    }
    /// <summary>
    /// Plays the slide-in and restarts the ring particles; the particle coroutine waits one frame
    /// per particle system, so it finishes after the panel has begun to appear.
    /// </summary>
    protected override void OnShowing()
    {
        base.OnShowing();
        transition.Show();

        StartCoroutine(ParticleActive(true));
        // The luxury button may be absent (not created, or removed), so the null check keeps this
        // from throwing.
        if (isShowHandIcon)
        {
            GUIPiece_GiftBagButton giftButton = GUIPiece.Get<GUIPiece_GiftBagButton>();
            Title_Button btn = giftButton.GetButton(GUIPiece_GiftBag.GiftType.LuxuryGiftBag);
            if (btn != null)
            {
                btn.headIcon.SetActive(true);
            }
        }
    }
    protected override void OnHiding()
    {
        base.OnHiding();
        StartCoroutine(ParticleActive(false));
    }

	/// <summary>
	/// Static entry point, so it works on the shared instance from GUIPiece.Get rather than on any
	/// one object.
	/// </summary>
	public static void ShowAdvideoButton(Vector3 showPos,Vector3 hidePos,GUIScreen screen)
    {
        // The flag here is the reverse of the one in HideAdvideoButton, so a show followed by a
        // hide returns to the same button set that Awake chose.
        if (Yodo1SDKManager.instance.IsOpen369Gift)
        {
            SetGiftBagButtonActive(true, screen);
        }
        else
        {
            SetGiftBagButtonActive(false);
        }

        GUIPiece_GiftBagButton  evt = GUIPiece.Get<GUIPiece_GiftBagButton>();
		evt.transition.showPos = showPos;
		evt.transition.hidePos = hidePos;
		// The positions are assigned before Show so the transition uses them; the parent screen is
		// stored afterwards and is only read when a button is clicked.
		evt.Show (string.Empty);
		evt.SetParenScreentUI<GUIScreen>(screen);
	}

	public static void HideAdvideoButton(Vector3 showPos,Vector3 hidePos)
	{
        if (Yodo1SDKManager.instance.IsOpen369Gift)
        {
            SetGiftBagButtonActive(false);
        }
        else
        {
            SetGiftBagButtonActive(true);
        }

        GUIPiece_GiftBagButton  evt = GUIPiece.Get<GUIPiece_GiftBagButton>();
		evt.transition.showPos = showPos;
		evt.transition.hidePos = hidePos;
		// showDuration stays 0.5 after this, so later shows use it as well.
		evt.transition.showDuration = 0.5f;
		evt.Hide ();
	}

    /// <summary>
    /// Decides visibility per button. If 369 mode is off, every non-video button is set to act and
    /// videoAd is left alone. If it is on, the mission hub hides everything except videoAd and
    /// ignores act. On any other screen, or with no screen, act false shows the three 369 offers
    /// plus videoAd and hides the rest, while act true does the reverse but keeps videoAd shown.
    /// </summary>
    private static void SetGiftBagButtonActive(bool act,GUIScreen screen = null)
    {
        GUIPiece_GiftBagButton giftButton = GUIPiece.Get<GUIPiece_GiftBagButton>();
        foreach (var item in giftButton.ButtonList)
        {
            if (Yodo1SDKManager.instance.IsOpen369Gift)
            {
                if(screen!=null)
                {
                    // This check only runs when a screen is passed, which only ShowAdvideoButton
                    // does.
                    if(screen is GUIScreen_HubMainMissions)
                    {
                        if (item.Key != GUIPiece_GiftBag.GiftType.videoAd)
                        {
                            NGUITools.SetActive(item.Value.gameObject, false);
                        }
                    }
                    else
                    {
                        if (!act)
                        {
                            if (item.Key == GUIPiece_GiftBag.GiftType.InfiniteRevive || item.Key == GUIPiece_GiftBag.GiftType.UnlockAllMap || item.Key == GUIPiece_GiftBag.GiftType.UnlockAllPlayer || item.Key == GUIPiece_GiftBag.GiftType.videoAd)
                            {
                                NGUITools.SetActive(item.Value.gameObject, true);
                            }
                            else
                            {
                                NGUITools.SetActive(item.Value.gameObject, false);
                            }
                        }
                        else
                        {
                            if (item.Key == GUIPiece_GiftBag.GiftType.InfiniteRevive || item.Key == GUIPiece_GiftBag.GiftType.UnlockAllMap || item.Key == GUIPiece_GiftBag.GiftType.UnlockAllPlayer)
                            {
                                NGUITools.SetActive(item.Value.gameObject, false);
                            }
                            else
                            {
                                NGUITools.SetActive(item.Value.gameObject, true);
                            }
                        }
                    }
                }
                else
                {
                    if (!act)
                    {
                        if (item.Key == GUIPiece_GiftBag.GiftType.InfiniteRevive || item.Key == GUIPiece_GiftBag.GiftType.UnlockAllMap || item.Key == GUIPiece_GiftBag.GiftType.UnlockAllPlayer || item.Key== GUIPiece_GiftBag.GiftType.videoAd)
                        {
                            NGUITools.SetActive(item.Value.gameObject, true);
                        }
                        else
                        {
                            NGUITools.SetActive(item.Value.gameObject, false);
                        }
                    }
                    else
                    {
                        if (item.Key == GUIPiece_GiftBag.GiftType.InfiniteRevive || item.Key == GUIPiece_GiftBag.GiftType.UnlockAllMap || item.Key == GUIPiece_GiftBag.GiftType.UnlockAllPlayer)
                        {
                            NGUITools.SetActive(item.Value.gameObject, false);
                        }
                        else
                        {
                            NGUITools.SetActive(item.Value.gameObject, true);
                        }
                    }
                }
            }
            else
            {
                // Outside 369 mode the video button's visibility is never changed here; Init and
                // AddButton decide whether it exists at all.
                if (item.Key != GUIPiece_GiftBag.GiftType.videoAd)
                {
                    NGUITools.SetActive(item.Value.gameObject, act);
                }
            }
        }
    }
    /// <summary>
    /// For each button with an FX_Burst_Ring child, stops and clears each particle system, waits
    /// until end of frame, raises its render queue to 2999, restarts it, and sets emission on or
    /// off to match act, then sets the ring object active or inactive.
    /// </summary>
    IEnumerator ParticleActive(bool act)
    {

        foreach (var item in buttonList.Values)
        {
            Transform Particle = item.transform.Find("FX_Burst_Ring");
            if (Particle != null)
            {
                // GetComponentsInChildren includes the ring object itself, so the root system is
                // handled here and again in the block below.
                ParticleSystem[] pslist = Particle.GetComponentsInChildren<ParticleSystem>();

                if(pslist!=null)
                {
                    for (int i = 0; i < pslist.Length; i++)
                    {
                        pslist[i].Stop(true);
                        pslist[i].Clear();
                        // There is one wait per system, so with several buttons the restart is
                        // spread over several frames.
                        yield return new WaitForEndOfFrame();


                        GameTools.SetRenderQueue<ParticleSystem>(pslist[i], 2999);
                        // Play runs in both states; act is passed as Play's withChildren argument,
                        // and it is the emission flag that stops new particles when act is false.
                        pslist[i].Play(act);
                        var emission = pslist[i].emission;
                        emission.enabled = act;
                    }
                }


                ParticleSystem ps = Particle.GetComponent<ParticleSystem>();
                if (ps != null)
                {
                    ps.Stop(true);
                    ps.Clear();
                    yield return new WaitForEndOfFrame();

                    GameTools.SetRenderQueue<ParticleSystem>(ps, 2999);


                    ps.Play(act);
                    var emission = ps.emission;
                    emission.enabled = act;
                }
                // Turning the object off for act false hides particles that were already emitted.
                Particle.gameObject.SetActive(act);
            }
        }
        yield return null;
    }

    /// <summary>
    /// Walks every GiftType value and adds a button unless a rule skips it. videoAd needs video ads
    /// enabled, QGiftBag is skipped once its save flag is set, and DayGiftBag needs the daily gift
    /// status. SuperGiftBag and WorldCupSoccerGift are always skipped. The three 369 offers need
    /// 369 mode and no matching owned flag.
    /// </summary>
    void Init()
    {
        foreach (GUIPiece_GiftBag.GiftType giftType in System.Enum.GetValues(typeof(GUIPiece_GiftBag.GiftType)))
        {
            if (giftType == GUIPiece_GiftBag.GiftType.videoAd)
            {
                if (!Yodo1SDKManager.instance.IsOpenVideoAdvert) continue;
            }
            else if (giftType==GUIPiece_GiftBag.GiftType.QGiftBag)
            {
                if (SaveGameManager.QGiftBag) continue;
            }
            else if (giftType == GUIPiece_GiftBag.GiftType.DayGiftBag)
            {
                if (!GiftManager.Instance.GetDailyGiftStatus()) continue;
            }
            else if (giftType == GUIPiece_GiftBag.GiftType.SuperGiftBag)
            {
                continue;
            }
            else if (giftType == GUIPiece_GiftBag.GiftType.WorldCupSoccerGift)
            {
                continue;
            }
            // This chain is separate from the one above, so the 369 types pass the first chain
            // unchanged and are filtered only here.
            if (giftType == GUIPiece_GiftBag.GiftType.InfiniteRevive)
            {
                if (!Yodo1SDKManager.instance.IsOpen369Gift) continue;
                if (SaveGameManager.InfiniteRevive) continue;
            }
            else if (giftType == GUIPiece_GiftBag.GiftType.UnlockAllPlayer)
            {
                if (!Yodo1SDKManager.instance.IsOpen369Gift) continue;
                if (SaveGameManager.UnlockAllPlayer)continue;
            }
            else if (giftType == GUIPiece_GiftBag.GiftType.UnlockAllMap)
            {
                if (!Yodo1SDKManager.instance.IsOpen369Gift) continue;
                if (SaveGameManager.UnlockAllMission) continue;
            }
            AddButton(giftType);
        }
        // AddButton has already laid out after each add; this call also covers the case where
        // nothing was added.
        UpdateButtonsPos();
    }

    /// <summary>
    /// Deactivates before Destroy because Unity destroys the object only at the end of the frame,
    /// so the button disappears at once. The remaining buttons are then re-laid out.
    /// </summary>
    public void RemoveButton(GUIPiece_GiftBag.GiftType type)
    {
        if (DictionryUtils.GetValue<GUIPiece_GiftBag.GiftType, Title_Button>(buttonList, type, null) != null)
        {
            Title_Button giftButton = buttonList[type];
            giftButton.gameObject.SetActive(false);
            GameObject.Destroy(giftButton.gameObject);

            buttonList.Remove(type);
            UpdateButtonsPos();
        }
    }

    /// <summary>
    /// Creates one button for a type and lays out the column again. The call does nothing on WeChat
    /// builds, on the shop screen, for videoAd when video ads are off, or when the type already has
    /// a button.
    /// </summary>
    public void AddButton(GUIPiece_GiftBag.GiftType type)
    {

        if (Yodo1SDKManager.isSupportWechat() || GUIScreenManager.CurrentScreen is GUIScreen_HubShop) return;
        if (type == GUIPiece_GiftBag.GiftType.videoAd && !Yodo1SDKManager.instance.IsOpenVideoAdvert) return;
        if (buttonList.ContainsKey(type))
            return;
        GameObject tempButton = (GameObject)GameObject.Instantiate(buttonSrc);
        tempButton.transform.parent = transition.transform;
        // The clone is put on the NGUI layer so the NGUI camera renders it and handles its input.
        tempButton.layer = LayerMask.NameToLayer("NGUI");
        Title_Button giftButton = tempButton.GetComponent<Title_Button>();
        giftButton.Type = type;
        if (type == GUIPiece_GiftBag.GiftType.LuxuryGiftBag)
        {
            AddRotation(giftButton);
            // Started by string name, so renaming LoadParticle would make this call fail at run
            // time instead of at compile time.
            StartCoroutine("LoadParticle", tempButton.transform);
        }

        if (type == GUIPiece_GiftBag.GiftType.SuperGiftBag)
        {
            AddRotation(giftButton);
            StartCoroutine("LoadParticle", tempButton.transform);
        }
        if (!buttonList.ContainsKey(type))
            buttonList.Add(type,giftButton);

        UpdateButtonsPos();

    }

    /// <summary>
    /// Loads the burst-ring prefab from Resources and parents it to the button.
    /// </summary>
    IEnumerator LoadParticle(Transform parent)
    {
        GameObject ParticleObj = (GameObject)GameObject.Instantiate(Resources.Load("FX/FX_Burst_Ring"));
        ParticleObj.transform.parent = parent;
        // Instantiate adds "(Clone)" to the name; renaming the object back lets ParticleActive
        // find it with transform.Find.
        ParticleObj.name = "FX_Burst_Ring";
        yield return null;
    }

    /// <summary>
    /// Places each button at y = orderIndex * btnGap + disY, where each gift-type case sets the
    /// values. Because x, disY and orderIndex are declared once outside the loop, a case that does
    /// not set them keeps what the previous button left. After SuperGiftBag or WorldCupSoccerGift,
    /// for example, x stays -295 for the rest of the pass, so the dictionary's order affects the
    /// layout.
    /// </summary>
    void UpdateButtonsPos()
    {
        float x = 58;
        float y = 0;
        float disY = 0;
        float z = 0;



        int orderIndex = 0;
        foreach (var item in buttonList)
        {
            Title_Button button = item.Value;
            button.transform.parent = transition.transform;

            if (Yodo1SDKManager.instance.IsOpen369Gift)
            {
                button.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

                // In 369 mode, for example, LuxuryGiftBag gives 0*0+73 = 73, InfiniteRevive gives
                // 1*94+0 = 94, and UnlockAllMap gives 0*0-378 = -378.
                switch (item.Key)
                {
                    case GUIPiece_GiftBag.GiftType.videoAd:
                        orderIndex = -1;
                        btnGap = -322;
                        break;
                    case GUIPiece_GiftBag.GiftType.QGiftBag:
                    case GUIPiece_GiftBag.GiftType.DayGiftBag:
                        orderIndex = 1;
                        btnGap = -165;
                        disY = 0;
                        if (Yodo1SDKManager.isSupportWechat())
                        {
                            btnGap = 0;
                        }
                        break;
                    case GUIPiece_GiftBag.GiftType.LuxuryGiftBag:
                        orderIndex = 0;
                        btnGap = 0;
                        disY = 73;
                        break;
                    case GUIPiece_GiftBag.GiftType.InfiniteRevive:
                        orderIndex = 1;
                        btnGap = 94;
                        disY = 0;
                        break;
                    case GUIPiece_GiftBag.GiftType.UnlockAllMap:
                        orderIndex = 0;
                        btnGap = 0;
                        disY = -378;
                        break;
                    case GUIPiece_GiftBag.GiftType.UnlockAllPlayer:
                        orderIndex = 1;
                        btnGap = -137;
                        disY = 0;
                        break;
                    // Types with no case here keep the previous button's btnGap and disY, and use
                    // its orderIndex after the increment below.
                    default:
                        break;
                }
            }
            else
            {
                button.transform.localScale = Vector3.one;
                switch (item.Key)
                {
                    case GUIPiece_GiftBag.GiftType.videoAd:
                        orderIndex = -1;
                        btnGap = -270;
                        break;
                    case GUIPiece_GiftBag.GiftType.QGiftBag:
                    case GUIPiece_GiftBag.GiftType.DayGiftBag:
                        orderIndex = 1;
                        btnGap = -270;
                        if (Yodo1SDKManager.isSupportWechat())
                        {
                            btnGap = 0;
                        }
                        break;
                    case GUIPiece_GiftBag.GiftType.LuxuryGiftBag:
                        orderIndex = 0;
                        btnGap = -270;
                        disY = -10;
                        break;
                    case GUIPiece_GiftBag.GiftType.SuperGiftBag:
                        orderIndex = -1;
                        x = -295;
                        btnGap = -270;
                        break;
                    case GUIPiece_GiftBag.GiftType.WorldCupSoccerGift:
                        orderIndex = -1;
                        x = -295;
                        btnGap = -270;
                        break;
                    default:
                        break;
                }
            }
            // The post-increment only matters for a following default-case button; every named
            // case resets orderIndex. For example, DayGiftBag outside 369 mode with disY 0 gives
            // 1*-270+0 = -270.
            y = orderIndex++ * btnGap + disY;

            button.transform.localPosition = new Vector3(x, y, z);
            // The handler is assigned again on every layout pass, so buttons added later also get
            // it.
            button.actionIndexEvent = OnButtonClick;
        }
    }




    /// <summary>
    /// Turns the stored parent screen into a name for analytics, then opens the popup or video for
    /// the clicked type.
    /// </summary>
    void OnButtonClick(GUIPiece_GiftBag.GiftType type)
    {
        // Stays empty when ScreenUI is null or matches none of the listed screens, and the event
        // names below are then built without a screen suffix.
        string screenName = string.Empty;
        if (ScreenUI is GUIScreen_Hub)
        {
            screenName = "GUIScreen_Hub";
        }
        else if (ScreenUI is GUIScreen_Title)
        {
            screenName = "GUIScreen_Title";
        }
        else if (ScreenUI is GUIScreen_HubVersus)
        {
            screenName = "GUIScreen_HubVersus";
        }
        else if (ScreenUI is GUIScreen_HubShop)
        {
            screenName = "GUIScreen_HubShop";
        }
        else if(ScreenUI is GUIScreen_HubMainMissions)
        {
            screenName = "GUIScreen_HubMainMissions";
        }
        

        switch (type)
        {
            case GUIPiece_GiftBag.GiftType.videoAd:
                if (!Yodo1SDKManager.instance.CheckCanWatchVideo()) return;
                Yodo1SDKManager.EventWithSwitchScreenAndType("VIDEO", Yodo1SDKManager.EventKind.CLICK,screenName);
                Yodo1SDKManager.ShowAdVideo(Yodo1SDKManager.VideoStatus.FREETOKEN);
                break;
            case GUIPiece_GiftBag.GiftType.QGiftBag:
                GUIPiece.Get<GUIPiece_GiftPack>().Init(ItemManager.Instance.GetItem("Item_Gift_Fresh"), GUIPiece_GiftPack.GiftType.CommonGift);
                Yodo1SDKManager.EventWithJson(getOpenTypeToString(type) + screenName, string.Empty);
                break;
            case GUIPiece_GiftBag.GiftType.DayGiftBag:
                GUIPiece.Get<GUIPiece_GiftPack>().Init(ItemManager.Instance.GetItem("Item_Gift_Daily"), GUIPiece_GiftPack.GiftType.CommonGift);
                Yodo1SDKManager.EventWithJson(getOpenTypeToString(type) + screenName, string.Empty);
                break;
            case GUIPiece_GiftBag.GiftType.LuxuryGiftBag:
                // In 369 mode the current screen is backed out before the gift list opens.
                if (Yodo1SDKManager.instance.IsOpen369Gift)
                {
                    GUIScreenManager.CurrentScreen.OnBack();
                }
                GUIPiece.Get<GUIPiece_GiftList>().Show(string.Empty);
                string ts = screenName +"_CLICK_SALEGIFT";
                Yodo1SDKManager.EventWithSwitchScreenAndType("SALEGIFT",Yodo1SDKManager.EventKind.CLICK, screenName);
                Yodo1SDKManager.EventWithJson(ts, string.Empty);
                Yodo1SDKManager.EventWithJson("OPEN_NOBILITYGIFT"+ screenName ,string.Empty);
                Yodo1DataAnalytics.TrackDplusEvent("CLICK_HOME_GIFT");
                // Clearing the flag keeps OnShowing from showing the hand icon again on later
                // shows.
                isShowHandIcon = false;
                GUIPiece_GiftBagButton giftButton = GUIPiece.Get<GUIPiece_GiftBagButton>();
                Title_Button btn = giftButton.GetButton(GUIPiece_GiftBag.GiftType.LuxuryGiftBag);
                btn.headIcon.SetActive(false);
                break;
            case GUIPiece_GiftBag.GiftType.SuperGiftBag:
                GUIPiece.Get<GUIPiece_SuperGift>().Show(string.Empty);
                break;
            case GUIPiece_GiftBag.GiftType.WorldCupSoccerGift:
                GUIPiece.Get<GUIPiece_GiftPack>().Init(ItemManager.Instance.GetItem("Item_Gift_WorldCupSoccerGift"), GUIPiece_GiftPack.GiftType.CommonGift);
                break;
            case GUIPiece_GiftBag.GiftType.InfiniteRevive:
                GUIPiece.Get<GUIPiece_GiftPack>().Init(ItemManager.Instance.GetItem("Item_Product_Func_InfiniteRevive"), GUIPiece_GiftPack.GiftType.SpecialGift);
                break;
            case GUIPiece_GiftBag.GiftType.UnlockAllPlayer:
                GUIPiece.Get<GUIPiece_GiftPack>().Init(ItemManager.Instance.GetItem("Item_Product_Func_UnlockAllPlayer"), GUIPiece_GiftPack.GiftType.SpecialGift);
                break;
            case GUIPiece_GiftBag.GiftType.UnlockAllMap:
                GUIPiece.Get<GUIPiece_GiftPack>().Init(ItemManager.Instance.GetItem("Item_Product_Func_UnlockAllMap"), GUIPiece_GiftPack.GiftType.SpecialGift);
                break;
            default:
                break;
        }

    }


    /// <summary>
    /// Returns the open-event prefix for QGiftBag and DayGiftBag, and an empty string for any other
    /// type.
    /// </summary>
    public string getOpenTypeToString(GUIPiece_GiftBag.GiftType type)
    {
        string giftAwardIosId = string.Empty;
        switch (type)
        {
            case GUIPiece_GiftBag.GiftType.QGiftBag:
                giftAwardIosId = "OPEN_QGIFTBAG";
                break;
            case GUIPiece_GiftBag.GiftType.DayGiftBag:
                giftAwardIosId = "OPEN_DAYGIFTBAG";
                break;
            
        }
        return giftAwardIosId;
    }


    /// <summary>
    /// Returns null instead of throwing when the type has no button.
    /// </summary>
    public Title_Button GetButton(GUIPiece_GiftBag.GiftType type)
    {
        if (buttonList.ContainsKey(type))
            return buttonList[type];
        return null;
    }


    public void SetParenScreentUI<T>(T t) where T : GUIScreen
    {

        this.ScreenUI = t;
    }
    /// <summary>
    /// Returns null when no parent screen has been set; otherwise it casts through object, which
    /// throws InvalidCastException if the stored screen is not a T.
    /// </summary>
    public T GetParentUI<T>() where T : GUIScreen
    {
        if (ScreenUI != null)
        {
            return (T)((object)ScreenUI);
        }
        return null;
    }
    private void AddRotation(Title_Button button)
    {
        // The tween goes on the video icon when the video container is active, and on the normal
        // icon otherwise. It swings ping-pong between 15 and -10 degrees around z.
        TweenRotation tr = UITweener.Begin<TweenRotation>(button.videoAdContain.gameObject.activeSelf?button.videoIcon.gameObject: button.icon.gameObject, duration);
        tr.from = new Vector3(0, 0, 15f);
        tr.to = new Vector3(0, 0, -10f);
        tr.style = UITweener.Style.PingPong;

        if (duration <= 0f)
        {
            tr.Sample(1f, true);
            tr.enabled = false;
        }
        
        // Cancelling first keeps one Shake schedule running even when several buttons call
        // AddRotation.
        CancelInvoke("Shake");
        InvokeRepeating("Shake", 1.5f, 1.5f);
    }

    /// <summary>
    /// Runs every 1.5 seconds, switching all icon tweens on and off so the icons wobble and then
    /// rest in turns. Buttons with no TweenRotation on the chosen icon are skipped.
    /// </summary>
    void Shake()
    {
        act = !act;
        foreach (var item in buttonList.Values)
        {
            TweenRotation tr = item.icon.GetComponent<TweenRotation>();
            if (item.videoAdContain.gameObject.activeSelf)
            {
               tr= item.videoIcon.GetComponent<TweenRotation>();
            }
            if (tr==null)
            {
                continue;
            }
            tr.enabled = act;
            // On the rest phase only the normal icon's rotation is reset to zero; a video icon
            // keeps the angle it had when its tween was turned off.
            if(!act)
            {
                item.icon.transform.localEulerAngles = Vector3.zero;
            }
        }
    }

	
}
