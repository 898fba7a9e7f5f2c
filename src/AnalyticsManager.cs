using UnityEngine;

/// <summary>
/// Base class for analytics managers.
/// </summary>
public class AnalyticsManager : Singleton<AnalyticsManager>
{
    /// <summary>
    /// Sends a simple, text-only event.
    /// </summary>
    /// <param name="eventName">Event name.</param>
    public static void SendEvent(string eventName)
    {
        if (Instance)
        {
            // Events sent before the singleton exists are dropped silently.
            Instance.DoSendEvent(eventName);
        }
    }
    /// <summary>
    /// Sends an event with key/value parameters.
    /// </summary>
    /// <param name="eventName">Event name.</param>
    /// <param name="keyValueParams">Key value parameters.</param>
    public static void SendEvent(string eventName, params object[] keyValueParams)
    {
        if (Instance)
        {
            Instance.DoSendEvent(eventName, keyValueParams);
        }
    }
    /// <summary>
    /// Sends a transaction with a receipt.
    /// </summary>
    /// <param name="productId">Product identifier.</param>
    /// <param name="cost">Cost.</param>
    /// <param name="currency">Currency.</param>
    /// <param name="receipt">Receipt.</param>
    /// <param name="signature">Signature.</param>
    public static void SendTransaction(string productId, string cost, string currency, string receipt = null, string signature = null)
    {
        if (Instance)
        {
            Instance.DoSendTransaction(productId, cost, currency, receipt, signature);
        }
    }
    /// <summary>
    /// Gets the bucket-valeue for an integer.
    /// </summary>
    /// <param name="value">Value.</param>
    /// <param name="bucketSize">Bucket size.</param>
    public static string GetBucketValue(float value, int bucketSize)
    {
        // With no instance, or on platforms that don't bucket, the raw number is sent as text.
        if (!Instance || !Instance.RequiresBucketing)
        {
            return value.ToString();
        }

        // float.Epsilon is the smallest positive float, so this catches zero and all negative
        // values.
        if (value <= float.Epsilon)
        {
            return "none";
        }

        if (value < bucketSize)
        {
            return "<" + bucketSize;
        }

        // Example with a bucket size of 10: 0 gives "none", 7 gives "<10", and 37.5 gives "30".
        // The bucket size must be positive.
        return (Mathf.FloorToInt(value / bucketSize) * bucketSize).ToString();
    }

    //
    // Behaviour
    //

    /// <summary>
    /// Does this analytics platform require integer bucketing?
    /// </summary>
    protected virtual bool RequiresBucketing { get { return true; } }
    /// <summary>
    /// Do the actual event sending, without any key/value pairs.
    /// </summary>
    /// <param name="eventName">Event name.</param>
    protected virtual void DoSendEvent(string eventName)
    {
    }
    /// <summary>
    /// Do the actual event sending, with key/value pairs.
    /// </summary>
    /// <param name="eventName">Event name.</param>
    /// <param name="keyValueParams">Key value parameters.</param>
    protected virtual void DoSendEvent(string eventName, params object[] keyValueParams)
    {
    }
    /// <summary>
    /// Do the transaction sending.
    /// In some platforms, the receipt and signature are optional.
    /// </summary>
    /// <param name="productId">Product identifier.</param>
    /// <param name="cost">Cost.</param>
    /// <param name="currency">Currency.</param>
    /// <param name="receipt">Receipt.</param>
    /// <param name="signature">Signature.</param>
    protected virtual void DoSendTransaction(string productId, string cost, string currency, string receipt, string signature)
    {
        // The default path sends an ordinary event; the receipt and signature are not included.
        DoSendEvent("transaction",
            "id", productId,
            "cost", cost,
            "currency", currency
        );
    }
    /// <summary>
    /// Set up.
    /// </summary>
    private void Start()
    {
        // Called on the instance directly, so bucketing and the static null checks are not
        // involved.
        DoSendEvent("app_start",
            "build", AppInfo.Build
        );
    }
}
