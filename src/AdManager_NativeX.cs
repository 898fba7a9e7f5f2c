using UnityEngine;
using System.Collections.Generic;
using System;

public class AdManager_NativeX : AdManager
{
    #region Config

    [Serializable]
    public class ZoneConfig
    {
        public string zoneName;
        public string apiZoneId;
    }

    [Serializable]
    public class AppConfig
    {
        public string appId;
        public ZoneConfig[] zones;
    }

    public AppConfig appStore;
    public AppConfig googlePlay;
    public AppConfig undefined;

    #endregion

    public override string Id
    {
        get { return "nx"; }
    }

    public GameObject nativeXHandlerPrefab;

    private AdType m_lastAdType;

    protected override bool CanShowAdForZone(string zoneId, AdType adType)
    {
        return false;
    }
    protected override void DoShowAdForZone(string zoneId, AdType adType)
    {
        HandleShowAdFinished(false);
    }
    protected override bool HasRewards()
    {
        return false;
    }
    protected override void DoGetRewards(ref List<Reward> rewards)
    {
    }

    private void OnInitialized()
    {
    }

    private void OnFailedToInitialize()
    {
    }
    /// <summary>
    /// converted is passed through as the shown flag, so a dismissed ad without a conversion
    /// reports false.
    /// </summary>
    private void OnAdDismissed(string zoneId, bool converted)
    {
        // Both ad types should trigger ad succeeded (if we got a reward, else the ad was aborted, and
        // previously stopped the game)
        HandleShowAdFinished(converted);
    }
    /// <summary>
    /// Any failure to show reports false.
    /// </summary>
    private void OnAdFailedToShow(string zoneId)
    {
        // NativeX mailed us to say anything except rewarded video should return false
        HandleShowAdFinished(false);
    }

    protected override void Awake()
    {
        base.Awake();
    }
}
