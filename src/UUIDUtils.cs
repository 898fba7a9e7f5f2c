using System;
using UnityEngine;

public static class UUIDUtils
{
	private const string DeviceIdKey = "unique_device_id";

	public static string GenerateUUID()
	{
		return Guid.NewGuid().ToString();
	}

	/// <summary>
	/// An id made once for this install and kept in PlayerPrefs.
	/// </summary>
	public static string GetUniqueDeviceId()
	{
		string deviceId = PlayerPrefs.GetString(DeviceIdKey, string.Empty);
		if (string.IsNullOrEmpty(deviceId))
		{
			deviceId = GenerateUUID();
			PlayerPrefs.SetString(DeviceIdKey, deviceId);
			PlayerPrefs.Save();
		}
		return deviceId;
	}
}
