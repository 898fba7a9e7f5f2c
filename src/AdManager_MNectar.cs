/*
 * Ad network manager registered under id "mn" whose zone checks always refuse, so the shared queue
 * passes over it, and a direct show reports failure at once.
 */
using UnityEngine;
using System;

public class AdManager_MNectar : AdManager
{
    #region Config

    [Serializable]
    public class ZoneConfig
    {
        public string zoneId;
        public string adUnitId;
    }

    [Serializable]
    public class AppConfig
    {
        public ZoneConfig[] zones;
    }

    public AppConfig appStore;
    public AppConfig googlePlay;
    public AppConfig undefined;

    #endregion

    public override string Id
    {
        get { return "mn"; }
    }

    protected override void CacheAdForZone(string zoneId, AdType adType)
    {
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

    /// <summary>
    /// While set, Update reports a failed show on the next frame and clears the flag, so that
    /// failure fires only once.
    /// </summary>
    private bool m_failShowAdNextFrame = false;

    private void Update()
    {
        if (m_failShowAdNextFrame)
        {
            m_failShowAdNextFrame = false;
            HandleShowAdFinished(false);
        }
    }
}
