using UnityEngine;
using System;

/// <summary>
/// Id "ac" is the key used for queue order and caps in the online config.
/// </summary>
public class AdManager_AdColony : AdManager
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
    public AppConfig amazon;
    public AppConfig undefined;

    #endregion

    public override string Id
    {
        get { return "ac"; }
    }

    AppConfig CurrentAppConfig
    {
        get
        {
            return appStore;
        }
    }

    /// <summary>
    /// Matches on zoneName, the game's zone id, and returns the first match or null. Requires zones
    /// to be assigned.
    /// </summary>
    ZoneConfig GetZoneConfig(string zoneName)
    {
        ZoneConfig[] zones = CurrentAppConfig.zones;
        for(int i = 0; i < zones.Length; i++)
        {
            if (zoneName == zones[i].zoneName)
            {
                return zones[i];
            }
        }

        return null;
    }

    protected override bool CanShowAdForZone(string zoneId, AdType adType)
    {
        // Only video ads are supported
        if (adType != AdType.Video)
        {
            return false;
        }

        GetZoneConfig(zoneId);

        return false;
    }
	/// <summary>
	/// Tries to show an AdColony ad for the specified zone.
    /// If nothing can show, reports the ad as finished
    /// with a false flag.
	/// </summary>
	/// <param name="zoneId">Zone identifier.</param>
	/// <param name="adType">Ad type.</param>
    protected override void DoShowAdForZone(string zoneId, AdType adType)
    {
        bool showResult = false;

        GetZoneConfig(zoneId);

        if (!showResult)
        {
            // Reporting a failed finish releases the base lockout and the caller's callback.
            // Without it, IsShowingAd would stay true.
            HandleShowAdFinished(false);
        }
    }

    /// <summary>
    /// Raised when video ad finished playing
    /// </summary>
    /// <param name="wasShown"> Indicates if video ad was shown or not</param>
    private void OnVideoFinished(bool wasShown)
    {
        // Return the callback value to anything listening in the session
        HandleShowAdFinished(wasShown);
    }

    protected override void Awake()
    {
        base.Awake();
    }
}
