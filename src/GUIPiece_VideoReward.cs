/*
 * A reward popup for videos. Showing plays the transition, then fills the list with one icon for
 * each unlocked main mission, shows the coin block and hides the token block. SetValue writes the
 * amount into the coin label. Closing hides the piece and then runs the optional A_close callback.
 */
using System;
using UnityEngine;

public class GUIPiece_VideoReward : GUIPiece
{
    public Action A_close;

    public GUITransition m_transition;

    public GUIButton closeButton;
    public UILabel tokenCount;
    public UILabel mapCount;
    public GUIElementList itemSetList;

    public GameObject tokenObj;
    public GameObject coinObj;

    public UILabel coinCount;

    protected override void Awake()
    {
        base.Awake();
        closeButton.Clicked += OnCloseDelegate;
    }

    protected override void OnShowing()
    {
        base.OnShowing();
        m_transition.Show();
        Init();
    }

    public void SetValue(int token)
    {
        int iceUnLockCount = Yodo1SDKManager.instance.GetUnlockedMission();

        int curUnlockCount = token / Yodo1SDKManager.instance.GetUnlockedMission();

        // "[ffdd71]" is an NGUI color tag that tints the amount that follows it.
        coinCount.text = "[ffdd71]"+token.ToString();

        mapCount.gameObject.SetActive(false);
    }

    public void Init()
    {
        // The list is cleared first so repeated showings do not stack icons.
        itemSetList.ClearElements();
        foreach(Mission mission in MissionManager.Instance.mainMissions)
        {
            if (mission.Unlocked)
            { 
                GUIELement_VideoRewardIcon elem = itemSetList.AddElement<GUIELement_VideoRewardIcon>();
                elem.SetIconName(GameTools.GetLocationCircleIcon(mission));
            }
        }
        itemSetList.UpdateElementPositions();

        tokenObj.SetActive(false);
        coinObj.SetActive(true); 
    }

    public void OnCloseDelegate(GUIButton button)
    {
        Hide();
        // The callback runs after Hide, and only when one is assigned.
        if (A_close != null)
        {
            A_close();
        }
    }
}
