/*
 * Android notification manager that stores each scheduled local notification id in PlayerPrefs
 * under the caller's key, so a later clear with that key cancels the matching notification. Remote
 * registration callbacks keep the registration id, which DoAppendDeviceData adds to device data as
 * "gcm_id"; a successful registration also asks OnlineManager to update the device so the new id
 * gets sent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NotificationManager_Android : NotificationManager
{
    [Tooltip("This is found on the google developers console")]
    public string projectNumber;

    /// <summary>
    /// Set to empty after a failed registration, which DoAppendDeviceData treats the same as never
    /// registered.
    /// </summary>
    private string m_registrationId;

    private void Start()
    {
    }

    #region NotificationManager

    protected override void DoScheduleLocalNotification(
        string key,
        long secondsFromNow,
        string title,
        string subtitle,
        string icon,
        System.Collections.Hashtable data
    )
    {
        // The id is kept under the key, where DoClearLocalNotification looks for it.
        PlayerPrefs.SetInt(key, EtceteraAndroid.scheduleNotification(secondsFromNow, title, subtitle, title));
    }
    protected override void DoClearLocalNotification(string key)
    {
        // Clear a particular notification, if found
        if (!string.IsNullOrEmpty(key))
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so an unknown key cancels id 0.
            int id = PlayerPrefs.GetInt(key);
            EtceteraAndroid.cancelNotification(id);
        }
    }
    protected override void DoClearAllLocalNotifications()
    {
        EtceteraAndroid.cancelAllNotifications();
    }
    protected override void DoAppendDeviceData(System.Collections.Hashtable data)
    {
        // Append the Android registration ID (if we have it)
        if (!string.IsNullOrEmpty(m_registrationId))
        {
            data["gcm_id"] = m_registrationId;
        }
    }

    #endregion

    #region Remote notification event listeners

    void OnRemoteNotificationReceived(Dictionary<string,object> data)
    {
        // Copied into a Hashtable, the type ProcessExtraData takes.
        ProcessExtraData(new System.Collections.Hashtable(data));
    }
    void OnRemoteRegistrationSucceeded(string registrationId)
    {
        m_registrationId = registrationId;
        OnlineManager.Instance.UpdateDevice();
    }
    void OnRemoteRegistrationFailed(string error)
    {
        m_registrationId = string.Empty;
    }
    void OnRemoteUnregistrationSucceeded()
    {
    }
    void OnRemoteUnregistrationFailed(string error)
    {
    }

    #endregion

    #region Own functionality

    protected override void DoCheckForNotifications()
    {
    }

    #endregion

    protected override void Awake()
    {
        base.Awake();
    }
}
