/*
 * Ad network manager registered under id "ss" that holds per-store app keys, but CanShowAdForZone
 * refuses every zone, so the shared queue never picks it and a direct show reports failure.
 */
using UnityEngine;
using System;

public class AdManager_Supersonic : AdManager
{
    #region Config

    [Serializable]
    public class AppConfig
    {
        public string appKey;
    }

    public AppConfig appStore;
    public AppConfig googlePlay;
    public AppConfig amazon;
    public AppConfig undefined;

    #endregion

    public override string Id
    {
        get { return "ss"; }
    }

    private bool m_isShowingVideo;
    private bool m_wasVideoRewarded;

    /// <summary>
    /// Always resolves to the App Store entry, whichever store the build targets.
    /// </summary>
    AppConfig CurrentAppConfig
    {
        get
        {
            return appStore;
        }
    }

    protected override bool CanShowAdForZone(string zoneId, AdType adType)
    {
        return false;
    }
    protected override void DoShowAdForZone(string zoneId, AdType adType)
    {
        HandleShowAdFinished(false);
    }

    protected override void Awake()
    {
        base.Awake();
    }
}
