/*
 * Handles notifications as a NotificationManager subclass. It adds a stored device token to
 * outgoing submission data under "apn_token". It also unwraps the "data" entry of a device
 * user-info dictionary into the base class's deep-link processing. Defining LOCAL_DEBUG here keeps
 * this file's calls to the Conditional LocalLog method compiled in.
 */
#define LOCAL_DEBUG

using System.Collections;
using System.Diagnostics;

public class NotificationManager_iOS : NotificationManager 
{
	private bool m_isRegisteringForNotifications = false;
	private string m_deviceToken;

	protected override void DoScheduleLocalNotification(string key, long secondsFromNow, string title, string subtitle, string icon, Hashtable data)
	{
	}

	protected override void DoClearLocalNotification(string key)
	{
	}

	protected override void DoClearAllLocalNotifications()
	{
	}

	protected override void DoAppendDeviceData(Hashtable data)
	{
		// A null or empty token adds no key, so the dictionary is left unchanged.
		if (!string.IsNullOrEmpty(m_deviceToken))
		{
			data["apn_token"] = m_deviceToken;
		}
	}

	protected override void DoCheckForNotifications()
	{
	}

	/// <summary>
	/// Process <see cref="UserInfo"/> dictionary from the device.
	/// </summary>
	/// <param name="dict">The dictionary to parse</param>
	private void ProcessUserInfo(IDictionary dict)
	{
		if (dict.Contains("data"))
		{
			object data = dict["data"];

			if (data is IDictionary)
			{
				// Copying into a new Hashtable gives ProcessExtraData the Hashtable type it
				// requires, whatever IDictionary implementation the device supplied.
				Hashtable dataHash = new Hashtable(data as IDictionary);
				ProcessExtraData(dataHash);
			}
			else
			{
				LocalLogError("Data is of incorrect type: " + data.GetType().Name);
			}
		}
		else
		{
			LocalLog("No data found");
		}
	}

	protected override void Awake()
	{
		base.Awake();
	}

	private void Update()
	{
	}
}
