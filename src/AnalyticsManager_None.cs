using UnityEngine;

/// <summary>
/// Skeleton analytics manager that sends nothing.
/// </summary>
public class AnalyticsManager_None : AnalyticsManager
{
	/// <summary>
	/// Sends nothing, but bucketing stays on by default.
	/// </summary>
	protected override void DoSendEvent(string eventName)
	{
        // Nothing to do here
	}

    protected override void DoSendEvent(string eventName, params object[] keyValueParams)
    {
        // Nothing to do here
    }
}
