// Stand-in for Prime31's EtceteraAndroid plugin: the device's local notifications and native share sheet; there is no device here, so scheduled notifications are kept in a list and the share is only logged.
using System;
using System.Collections.Generic;

public static class EtceteraAndroid
{
	public class Notification
	{
		public int id;
		public long secondsFromNow;
		public string title;
		public string subtitle;
		public string tickerText;
	}

	static readonly List<Notification> s_scheduled = new List<Notification>();
	static int s_lastId;

	/// <summary>
	/// The notifications scheduled and not yet cancelled, oldest first.
	/// </summary>
	public static IReadOnlyList<Notification> ScheduledNotifications
	{
		get { return s_scheduled; }
	}

	/// <summary>
	/// Schedules a local notification; returns its id, which cancelNotification takes.
	/// </summary>
	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText)
	{
		s_lastId++;
		s_scheduled.Add(new Notification { id = s_lastId, secondsFromNow = secondsFromNow, title = title, subtitle = subtitle, tickerText = tickerText });
		Console.Error.WriteLine("[EtceteraAndroid] scheduleNotification " + s_lastId + " in " + secondsFromNow + "s \"" + title + "\"");
		return s_lastId;
	}

	public static void cancelNotification(int notificationId)
	{
		s_scheduled.RemoveAll(n => n.id == notificationId);
		Console.Error.WriteLine("[EtceteraAndroid] cancelNotification " + notificationId);
	}

	public static void cancelAllNotifications()
	{
		s_scheduled.Clear();
		Console.Error.WriteLine("[EtceteraAndroid] cancelAllNotifications");
	}

	public static void shareWithNativeShareIntent(string text, string subject, string chooserText, string fullPathToImage)
	{
		Console.Error.WriteLine("[EtceteraAndroid] shareWithNativeShareIntent \"" + subject + "\" " + fullPathToImage);
	}
}
