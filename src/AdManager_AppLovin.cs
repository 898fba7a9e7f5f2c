/*
 * Registers an ad network manager under id "al" that never offers ads: CanShowAdForZone always
 * says no, and a forced show reports failure straight back.
 */
using UnityEngine;

public class AdManager_AppLovin : AdManager
{
    #region Config

    public string key;
    public string[] ignoredZoneIds;

    #endregion

    public override string Id
    {
        get { return "al"; }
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

    private void Start()
    {
    }
}
