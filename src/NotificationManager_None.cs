/*
 * Implements every abstract notification hook as an empty method, so scheduling and clearing
 * requests are silently ignored.
 */
using UnityEngine;

public class NotificationManager_None : NotificationManager
{
	protected override void DoScheduleLocalNotification(string key, long secondsFromNow, string title, string subtitle, string icon, System.Collections.Hashtable data)
	{
	}

	protected override void DoClearLocalNotification(string key)
	{
	}

	protected override void DoClearAllLocalNotifications()
	{
	}
}
