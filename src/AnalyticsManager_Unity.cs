/*
 * Analytics manager whose overrides send nothing, transactions included.
 */
using UnityEngine;

/// <summary>
/// Unity analytics manager.
/// </summary>
public class AnalyticsManager_Unity : AnalyticsManager
{
    /// <summary>
    /// Turns bucketing off, so GetBucketValue returns the raw value as text.
    /// </summary>
    protected override bool RequiresBucketing { get { return false; } }

	protected override void DoSendEvent(string eventName)
	{
	}

    protected override void DoSendEvent(string eventName, params object[] keyValueParams)
    {
    }
    protected override void DoSendTransaction(string productId, string cost, string currency, string receipt, string signature)
    {
    }
}
