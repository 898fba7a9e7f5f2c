using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// The static methods forward to the single Instance. The deep link queue is static, so it is
/// shared by every instance.
/// </summary>
public abstract class NotificationManager: Singleton<NotificationManager>
{
	protected NotificationManager() { }

	// Perform schedule with derived class specific behaviors
	protected abstract void DoScheduleLocalNotification(string key, long secondsFromNow, string title, string subtitle, string icon, Hashtable data);

	// Perform clear with derived class specific behaviors
	protected abstract void DoClearLocalNotification(string key);

	// Perform clear all with derived class specific behaviors
	protected abstract void DoClearAllLocalNotifications();

	/// <summary>
	/// Schedule a local notification.
	/// </summary>
	/// <param name="key">The type of notification to schedule.</param>
	/// <param name="secondsFromNow">When to fire the notification.</param>
	/// <param name="title">Title.</param>
	/// <param name="subtitle">Subtitle.</param>
	/// <param name="icon">Interpreted by each plugin.</param>
	/// <param name="data">
	/// Optional data to request upon notification. Accepted types
	/// are Boolean, Int8, Int16, Int32, Int64, Single, Double, String, List, HashTable
	/// </param>
	public static void ScheduleLocalNotification(string key, long secondsFromNow, string title, string subtitle, string icon, Hashtable data)
	{
		// Without an instance the request is only logged; it is dropped, not queued.
		if (Instance)
		{
			Instance.DoScheduleLocalNotification(key, secondsFromNow, title, subtitle, icon, data);
		}
		else
		{
			LocalLogError("No instance for ScheduleLocalNotification");
		}
	}

	/// <summary>
	/// Clear a local notification by key
	/// </summary>
	/// <param name='key'>The key to clear</param>
	public static void ClearLocalNotification(string key)
	{
		if (Instance)
		{
			Instance.DoClearLocalNotification(key);
		}
		else
		{
			LocalLogError("No instance for ClearLocalNotification");
		}
	}

	/// <summary>
	/// Clear all local notifications.
	/// </summary>
	public static void ClearAllLocalNotifications()
	{
		if (Instance)
		{
			Instance.DoClearAllLocalNotifications();
		}
		else
		{
			LocalLogError("No instance for ClearAllLocalNotifications");
		}
	}

	/// <summary>
	/// Is there a valid deep link to open.
	/// </summary>
	/// <returns><c>true</c> if a valid deep link is avaliable, <c>false</c> otherwise.</returns>
	public static bool CanOpenDeepLink()
	{
		// True if any queued link can open now, not only the first one.
		return s_deepLinks.Find(d => d.CanOpen) != null;
	}

	/// <summary>
	/// Open the next valid deep link.
	/// </summary>
	/// <returns><c>true</c> if a link was opened, <c>false</c> otherwise.</returns>
	public static bool OpenNextDeepLink()
	{
		// While the GUI is blocked nothing is removed, so links wait for a later call.
		if (!GUIScreenManager.IsBlocked)
		{
			while (s_deepLinks.Count > 0)
			{
				DeepLink link = s_deepLinks[0];
				// Links that cannot open are discarded during the scan. The first openable link is
				// opened and later ones stay queued. If none can open, the queue ends up empty.
				s_deepLinks.RemoveAt(0);

				if (link.CanOpen)
				{
					AnalyticsManager.SendEvent("open_deep_link", "type", link.GetType().Name);
					link.Open();
					return true;
				}
			}

			return false;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Clear all deep links.
	/// </summary>
	public static void ClearDeepLinks()
	{
		s_deepLinks.Clear();
	}

	/// <summary>
	/// Called to append device-specific data to submission dictionaries.
	/// </summary>
	/// <param name="data">The dictionary that will be submitted to our servers.</param>
	public static void AppendDeviceData(Hashtable data)
	{
		if (Instance)
		{
			Instance.DoAppendDeviceData(data);
		}
	}

	protected virtual void DoAppendDeviceData(Hashtable data) { }

	/// <summary>
	/// Called from OnApplicationFocus to determine whether we should
	/// check for new notifications. This is implemented as a separate
	/// method from from <see cref="ProcessExtraData"/> so we don't
	/// block notifications received on initial boot.
	/// </summary>
	protected virtual void DoCheckForNotifications() { }

	/// <summary>
	/// Processes remotely received notification info.
	/// </summary>
	/// <param name="data">Data.</param>
	protected void ProcessExtraData(Hashtable data)
	{
		string url = HashtableUtils.GetString(data, "url", string.Empty);

		// Only notifications within 5 seconds of regaining focus are kept. Until the first focus
		// event the end time is 0, so every notification is discarded.
		if (Time.realtimeSinceStartup >= m_checkForNotificationsEndTime)
		{
			LocalLog("Discarding expired notification with URL {0}", url);
			return;
		}

		// s_lastOpenedDeepLinkUrl is set when a link is queued. Because of this, a repeat of the
		// most recently queued URL is skipped even after it has been opened or discarded.
		if (url == s_lastOpenedDeepLinkUrl)
		{
			LocalLog("Already opened {0}", url);
			return;
		}

		// A URL that is already waiting in the queue is also skipped.
		if (s_deepLinks.Find(d => d.Url == url) == null)
		{
			DeepLink link = DeepLink.CreateFromUrl(url);

			if (link != null)
			{
				if (link.IsValid)
				{
					s_lastOpenedDeepLinkUrl = link.Url;
					s_deepLinks.Add(link);
				}
				else
				{
					LocalLog("Invalid URL {0}", url);
				}
			}
			else
			{
				LocalLog("Failed to create link with {0}", url);
			}
		}
		else
		{
			LocalLog("Dupe {0}", url);
			return;
		}
	}

	private void OnApplicationFocus(bool focused)
	{
		if (focused)
		{
			// Each focus gain restarts the window. For example, focus at 100s accepts
			// notifications until 105s of real time.
			m_checkForNotificationsEndTime = Time.realtimeSinceStartup + CheckForNotificationsDuration;
			DoCheckForNotifications();
		}
	}

	/// <summary>
	/// Calls to this are removed unless LOCAL_DEBUG is defined in the calling file, and their
	/// arguments are then not evaluated.
	/// </summary>
	[Conditional("LOCAL_DEBUG")]
	protected static void LocalLog(string format, params object[] args)
	{
	}

	protected static void LocalLogError(string format, params object[] args)
	{
	}

	private const float CheckForNotificationsDuration = 5f;

	private static string s_lastOpenedDeepLinkUrl;
	private static List<DeepLink> s_deepLinks = new List<DeepLink>();
	private float m_checkForNotificationsEndTime;
}
