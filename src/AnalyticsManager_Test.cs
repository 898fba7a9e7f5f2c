/*
 * Analytics manager for testing that, when printLogs is set, formats each key/value event into one
 * string.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// Skeleton analytics manager for testing, formatting the events it receives.
/// </summary>
public class AnalyticsManager_Test : AnalyticsManager
{
    public bool printLogs = true;

	protected override void DoSendEvent(string eventName)
	{
	}

    protected override void DoSendEvent(string eventName, params object[] keyValueParams)
    {
        if (printLogs)
        {
            StringBuilder sb = new StringBuilder("Analytics event: " + eventName);
            // Steps two at a time and stops before Length - 1, so a trailing unpaired key is
            // skipped: 5 params give 2 pairs.
            for (int i = 0; i < keyValueParams.Length - 1; i += 2)
            {
                sb.AppendFormat(", {0} = {1}", keyValueParams[i], keyValueParams[i + 1]);
            }
        }
    }
}
