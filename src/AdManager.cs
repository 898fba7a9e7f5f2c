using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

using Debug = UnityEngine.Debug;

/// <summary>
/// Abstract base class for classes that handle specific ad networks.
/// </summary>
public abstract class AdManager : MonoBehaviour
{
    #region Static

    /// <summary>
    /// Raised with no arguments by HandleAdLoaded, so listeners cannot tell which zone or network
    /// loaded.
    /// </summary>
    public static System.Action AdLoaded;

    /// <summary>
    /// Gets the list of instances.
    /// </summary>
    /// <value>The list of instances.</value>
    public static List<AdManager> Instances
    {
        // This is the live registry list, in Awake order, not a copy. Changes made through it
        // affect every static lookup here.
        get { return s_instances; }
    }
    /// <summary>
    /// Is any ad currently showing?
    /// This operates as a lockout so that you cannot show ads of multiple types at once.
    /// </summary>
    public static bool IsShowingAd
    {
        // Set in ShowAd once a network is picked, and cleared only by HandleShowAdFinished.
        get { return s_isShowingAd; }
    }
    /// <summary>
    /// Sets the ad configuration.
    /// </summary>
    /// <param name="config">Ad configuration.</param>
    public static void SetConfig(OnlineAdsConfig config)
    {
        // Fill the queue in order
        if (config.Queue.Count > 0)
        {
            // The queue is rebuilt only when the config lists at least one id. An empty list keeps
            // the current order, including any capping moves. Ids with no registered instance are
            // dropped, and registered managers left out of the list drop out of the queue.
            s_queue.Clear();

            foreach (string id in config.Queue)
            {
                // Find returns the first match, so if two instances report the same Id, only the
                // earlier-registered one is queued.
                AdManager manager = s_instances.Find((AdManager i) => { return i.Id == id; });
                if (manager)
                {
                    s_queue.Add(manager);
                }
            }
        }

        // Set the caps for each network
        foreach (KeyValuePair<string, OnlineAdManagerConfig> pair in config.ManagerConfigDict)
        {
            // Keys with no matching instance are ignored. View counts are kept, so a lowered cap
            // applies from the next show.
            AdManager manager = s_instances.Find((AdManager i) => { return i.Id == pair.Key; });
            if (manager)
            {
                manager.m_cycleCap = pair.Value.cycleCap;
                manager.m_sessionCap = pair.Value.sessionCap;
            }
        }

        // Set the cycle flag
        s_cycle = config.Cycle;

        // Set the ignored zone ids
        s_ignoredZones.Clear();
        // Ignored zones are replaced wholesale on every call, not merged.
        s_ignoredZones.AddRange(config.IgnoredZones);
    }
    /// <summary>
    /// Do we have pending rewards?
    /// </summary>
    public static bool HasPendingRewards()
    {
        // Per-network rewards are checked before rewards queued centrally.
        for (int i = 0; i < s_instances.Count; i++)
        {
            AdManager manager = s_instances[i];
            if (manager.HasRewards())
            {
                return true;
            }
        }

        if (s_pendingRewards.Count > 0)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Retrieve rewards that have been offered by the player.
    /// </summary>
    /// <returns>The rewards.</returns>
    public static List<Reward> GetRewards()
    {
        // The same shared list is returned on every call and cleared on the next one, so callers
        // must copy it before calling again. Central pending rewards come first, then each
        // instance appends its own in registration order.
        s_claimedRewards.Clear();
        s_claimedRewards.AddRange(s_pendingRewards);
        s_pendingRewards.Clear();

        for (int i = 0; i < s_instances.Count; i++)
        {
            AdManager manager = s_instances[i];
            manager.DoGetRewards(ref s_claimedRewards);
        }

        return s_claimedRewards;
    }
    /// <summary>
    /// Caches the ad, where available
    /// </summary>
    /// <param name="zoneId">Zone identifier.</param>
    public static void CacheAd(string zoneId, AdType adType)
    {
        // Ignored zones stop out immediately
        if (s_ignoredZones.Contains(zoneId))
        {
            return;
        }

        // Otherwise we iterate through all instances, seeing if the ad can be cached
        foreach (AdManager instance in s_queue)
        {
            // Every queued network is asked to cache, not just the first. A network dropped from
            // the queue by its session cap is no longer asked.
            instance.CacheAdForZone(zoneId, adType);
        }
    }
    /// <summary>
    /// Raises the ad loaded event.
    /// This is intended to be used by ad managers, when they need to declare
    /// that a new ad has loaded.
    /// </summary>
    /// <param name="zoneId">Zone identifier.</param>
    protected static void HandleAdLoaded(string zoneId)
    {
        // zoneId is not forwarded to listeners.
        if (AdLoaded != null)
        {
            AdLoaded();
        }
    }
    /// <summary>
    /// Is any issue preventing us from showing an ad right now?
    /// <param name="zoneId">Zone identifier.</param>
    /// </summary>
    public static bool CanShowAd(string zoneId, AdType adType)
    {
        // Ignored zones stop out immediately - even on TV
        if (s_ignoredZones.Contains(zoneId))
        {
            return false;
        }

        // Android TV can't show ads
        if (PlatformUtils.IsAndroidTV())
        {
            return false;
        }

        // Picks the first capable network in queue order, the same rule ShowAd uses.
        var instance = s_queue.Find((AdManager i) => { return i.CanShowAdForZone(zoneId, adType); });

        #region Analytics event reporting

        // Sends one ad_request per zone change, so polling the same zone every frame reports once.
        // ShowAd resets the last requested zone, so the next request after a show reports again.
        if (zoneId != s_lastRequestedZoneId)
        {
            AnalyticsManager.SendEvent("ad_request",
                "zone", zoneId,
                "network", instance ? instance.GetType().Name : "none"
            );

            s_lastRequestedZoneId = zoneId;
            if (!s_isShowingAd)
            {
                s_lastShownInstance = instance;
            }
        }

        #endregion

        return instance != null;
    }
    /// <summary>
    /// Tries to show an ad of the specified type.
    /// </summary>
    /// <param name="zoneId">Zone identifier.</param>
    /// <param name="adType">Ad type.</param>
    public static void ShowAd(string zoneId, AdType adType, ShowAdFinishedDelegate callback)
    {
        StaticLocalLog("Asked to show an ad! ID = {0}, type = {1}", zoneId, adType);

        // Shortcut for ignored zones
        if (s_ignoredZones.Contains(zoneId))
        {
            // Ignored zones still get a false callback, so callers waiting on it are released.
            if (callback != null)
            {
                callback(false);
            }
            return;
        }

        // Find an instance that can show this zone and ad type
        for (int i = 0; i < s_queue.Count; i++)
        {
            AdManager instance = s_queue[i];
            if (instance.CanShowAdForZone(zoneId, adType))
            {
                #region Analytics event reporting

                AnalyticsManager.SendEvent("ad_start",
                    "zone_id", zoneId,
                    "ad_type", adType,
                    "source", instance.name
                );

                // All lockout and callback state is set before DoShowAdForZone, because managers
                // may call HandleShowAdFinished synchronously from inside it. Setting it
                // afterwards would leave IsShowingAd stuck true and lose the callback.
                s_adCallback = callback;

                s_isShowingAd = true;

                s_lastShowAdType = adType;
                s_lastRequestedZoneId = null;

                s_lastShownZoneId = zoneId;
                s_lastShownInstance = instance;

                #endregion

                #region Session/cycle capping system

                // Increment instance-level views
                instance.m_sessionViews++;
                instance.m_cycleViews++;

                // A negative session cap means unlimited (the default is -1). Example: with a cap
                // of 3, the third view removes the network for the rest of the session, unless
                // SetConfig rebuilds the queue.
                if (instance.m_sessionCap >= 0 && instance.m_sessionViews >= instance.m_sessionCap)
                {
                    // Instance is session capped - removing it from the queue
                    s_queue.RemoveAt(i);
                }
                else if (s_cycle && instance.m_cycleViews >= instance.m_cycleCap)
                {
                    // Instance is cycle capped - move it to the end of the queue
                    s_queue.RemoveAt(i);
                    // Cycle views only ever grow, so once the cap is reached the network moves to
                    // the back after every later view. With the default cap of 1, each view
                    // rotates the queue. Changing the list mid-loop is fine because the method
                    // returns straight after.
                    s_queue.Add(instance);
                }

                #endregion

                // Go show the ad, and notify the instance so that they know
                instance.DoShowAdForZone(zoneId, adType);
                return;
            }
        }

        // Nothing could play - notifying callback
        if (callback != null)
        {
            callback(false);
        }
    }
    /// <summary>
    /// Raises the show video finished event.
    /// This is intended to be used by ad managers.
    /// </summary>
    /// <param name="shown">Whether the ad was shown.</param>
    protected static void HandleShowAdFinished(bool shown)
    {
        // The lockout is cleared even when no callback is registered.
        s_isShowingAd = false;

        if (s_adCallback != null)
        {
            AnalyticsManager.SendEvent("ad_finish",
                "zone_id", s_lastShownZoneId,
                "ad_type", s_lastShowAdType,
                "source", s_lastShownInstance.name,
                "shown", shown
            );

            // The callback is cleared before it is invoked, so a callback that calls ShowAd again
            // can register a new one without it being wiped.
            ShowAdFinishedDelegate callback = s_adCallback;
            s_adCallback = null;
            callback(shown);
        }
    }

    #endregion

    #region Private/Protected data and functions for AdManager

    /// <summary>
    /// Registration order comes from Awake and sets the default queue order until SetConfig
    /// supplies one.
    /// </summary>
    private static List<AdManager> s_instances = new List<AdManager>();
    private static List<AdManager> s_queue = new List<AdManager>();
    /// <summary>
    /// Cycling is on by default, so the cycle cap applies before any config arrives.
    /// </summary>
    private static bool s_cycle = true;
    private static List<string> s_ignoredZones = new List<string>();
    private static List<Reward> s_pendingRewards = new List<Reward>();
    private static List<Reward> s_claimedRewards = new List<Reward>();
    private static bool s_isShowingAd = false;
    private static AdType s_lastShowAdType = AdType.None;
    private static string s_lastRequestedZoneId = null;
    private static string s_lastShownZoneId = null;
    private static AdManager s_lastShownInstance = null;
    private static ShowAdFinishedDelegate s_adCallback;
    private static ShowOfferFinishedDelegate s_offerCallback;

    /// <summary>
    /// Handles the show offer reward received event.
    /// This is somewhat like an incentivised ad, but instead of showing the reward
    /// immediately, the player has to click to receive it.
    /// </summary>
    /// <param name="rewardName">Reward name.</param>
    /// <param name="rewardAmount">Reward amount.</param>
    protected void HandleOfferRewardReceived(string rewardName, int rewardAmount)
    {
    }
    /// <summary>
    /// Caches the ad, where available
    /// </summary>
    /// <param name="zoneId">Zone identifier.</param>
    protected virtual void CacheAdForZone(string zoneId, AdType adType) {}
    /// <summary>
    /// Override to "attach" a zone to this ad manager.
    /// </summary>
    /// <param name="zoneId">Zone identifier.</param>
    protected virtual bool CanShowAdForZone(string zoneId, AdType adType) { return false; }
    /// <summary>
    /// Do whatever is needed to show an ad in a zone.
    /// Then notify this instance that the ad has finished showing.
    /// </summary>
    /// <param name="zoneId">Zone identifier.</param>
    protected virtual void DoShowAdForZone(string zoneId, AdType adType) {}
    /// <summary>
    /// Are we holding on to any in-game rewards?
    /// </summary>
    protected virtual bool HasRewards() { return false; }
    /// <summary>
    /// Retrieve any rewards, passing them into the passed list.
    /// </summary>
    /// <param name="rewards">Rewards map.</param>
    protected virtual void DoGetRewards(ref List<Reward> rewards) {}
    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected virtual void Awake()
    {
        // Each manager joins both the registry and the queue, so a manager is available before any
        // config is set.
        s_instances.Add(this);
        s_queue.Add(this);
    }

    /// <summary>
    /// Log with the conditional compilation symbol to allow local logging
    /// without building the app in debug mode
    /// </summary>
    /// <param name="format">Format.</param>
    /// <param name="args">Arguments.</param>
    [Conditional("LOCAL_DEBUG")]
    protected void LocalLog(string format, params object[] args)
    {
    }
    /// <summary>
    /// Perform a local log statically
    /// </summary>
    /// <param name="format">Format.</param>
    /// <param name="args">Arguments.</param>
    [Conditional("LOCAL_DEBUG")]
    protected static void StaticLocalLog(string format, params object[] args)
    {
    }

    #endregion

    #region Abstract properties

    /// <summary>
    /// Unique ID of the ad manager.
    /// </summary>
    public abstract string Id { get; }

    #endregion

    #region Types

    public delegate void ShowAdFinishedDelegate(bool shown);
    public delegate void ShowOfferFinishedDelegate();

    #endregion

    #region Session/cycle capping system

    // caps can be changed by online data
    private int m_cycleCap = 1;
    /// <summary>
    /// -1 means no session cap.
    /// </summary>
    private int m_sessionCap = -1;

    private int m_cycleViews = 0;
    private int m_sessionViews = 0;

    #endregion
}
