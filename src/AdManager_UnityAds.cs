/*
 * Ad network manager with id "ua" holding zone pairs; it overrides no ad behaviour, so the base
 * refuses every zone.
 */
using UnityEngine;
using System;

public class AdManager_UnityAds : AdManager
{
    #region Config

    [Serializable]
    public class ZoneConfig
    {
        public string zoneName;
        public string apiZoneId;
    }

    #endregion

    public override string Id
    {
        get { return "ua"; }
    }

    public ZoneConfig[] zones;
}
