using UnityEngine;
using System.Collections;

/// <summary>
/// Inherits the no-op sending from AnalyticsManager_None and the default bucketing.
/// </summary>
public class AnalyticsManager_Countly : AnalyticsManager_None
{
    public string appKey;
    public string appHost = System.Environment.GetEnvironmentVariable("COUNTLY_URL") ?? OnlineClient.BaseUrl;

    /// <summary>
    /// For testing: 2, For normal games: 60
    /// The approximate interval between sync cycles. Take care when you set this to a very
    /// low number, since it could lead to sluggishness. Default: 60 seconds.
    /// </summary>
    public float updateInterval = 60f;

    /// <summary>
    /// For testing: 3, Default: 10
    /// The event threshold, which, when reached, will trigger an event
    /// sync, if Countly is initialized. Default: 10 events.
    /// </summary>
    public int eventSendThreshold = 10;

    /// <summary>
    /// Maximum number of requests that can be qeued and sent altogether. Default: 1024.
    /// </summary>
    public int queueLimit = 1024;

    /// <summary>
    /// Queue saving method. True: store in PlayerPrefs. False: store in files.
    /// Linux/Mac/Windows: Documents/Company/Product/UnityStorageFiles/..
    /// Android/iOS: Application.persistentDataPath + "/UnityStorageFiles/.."
    /// Default: True.
    /// </summary>    
    public bool queueUsesStorage = true;
}
