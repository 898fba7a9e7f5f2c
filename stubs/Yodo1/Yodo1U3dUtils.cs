// Stand-in for the publisher SDK's Yodo1U3dUtils: online parameters (read from a local settings file), device id, channel, share, exit dialog, activation codes, more-games and review pages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class Yodo1U3dUtils
{
	public const string OnlineConfigPathVariable = "YODO1_ONLINE_CONFIG";
	public const string OnlineConfigFileName = "yodo1_online_config.txt";

	/// <summary>
	/// The channel this build is published on.
	/// </summary>
	const string PublishChannelCode = "Yodo1";

	static string s_onlineConfigPath;
	static DateTime s_onlineConfigTime;
	static Dictionary<string, string> s_onlineConfig = new Dictionary<string, string>();

	/// <summary>
	/// The online parameters file: the path in YODO1_ONLINE_CONFIG, else yodo1_online_config.txt in
	/// the streaming assets folder.
	/// </summary>
	public static string OnlineConfigPath
	{
		get
		{
			string path = Environment.GetEnvironmentVariable(OnlineConfigPathVariable);
			return string.IsNullOrEmpty(path) ? Path.Combine(Application.streamingAssetsPath, OnlineConfigFileName) : path;
		}
	}

	/// <summary>
	/// The key=value lines of the online parameters file, read again whenever the file changes;
	/// no file means no parameters.
	/// </summary>
	static Dictionary<string, string> OnlineConfig
	{
		get
		{
			string path = OnlineConfigPath;
			DateTime time = File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
			if (path != s_onlineConfigPath || time != s_onlineConfigTime)
			{
				s_onlineConfigPath = path;
				s_onlineConfigTime = time;
				s_onlineConfig = new Dictionary<string, string>();
				if (time != DateTime.MinValue)
				{
					foreach (string line in File.ReadAllLines(path))
					{
						int equals = line.IndexOf('=');
						if (equals <= 0) continue;
						s_onlineConfig[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
					}
				}
			}
			return s_onlineConfig;
		}
	}

	public static string StringParams(string key, string defaultValue)
	{
		string value;
		return OnlineConfig.TryGetValue(key, out value) ? value : defaultValue;
	}

	/// <summary>
	/// "true"/"on"/"1" and "false"/"off"/"0" (any case) are read; an absent key or other text gives
	/// the default.
	/// </summary>
	public static bool BoolParams(string key, bool defaultValue)
	{
		string value;
		if (!OnlineConfig.TryGetValue(key, out value)) return defaultValue;
		switch (value.ToLowerInvariant())
		{
			case "true":
			case "on":
			case "1":
				return true;
			case "false":
			case "off":
			case "0":
				return false;
			default:
				return defaultValue;
		}
	}

	public static string GetPublishChannelCode()
	{
		return PublishChannelCode;
	}

	/// <summary>
	/// A fixed id for this machine (32 hex digits).
	/// </summary>
	public static string getDeviceId()
	{
		using (MD5 md5 = MD5.Create())
		{
			byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
			StringBuilder sb = new StringBuilder();
			foreach (byte b in hash)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
	}

	public static bool CheckSNSInstalledWithType(Yodo1U3dConstants.Yodo1SNSType type)
	{
		return false;
	}

	/// <summary>
	/// No social app is there to post to: the share delegate hears of a failure on the next frame.
	/// </summary>
	public static void Share(Yodo1U3dShareInfo shareInfo)
	{
		Yodo1U3dSDKCallbacks.Log("Share " + shareInfo.SNSType + " \"" + shareInfo.Title + "\" -> fail");
		Yodo1U3dSDK.ShareDelegate handler = Yodo1U3dSDK.s_shareDelegate;
		Yodo1U3dSDKCallbacks.Post(() =>
		{
			if (handler != null)
			{
				handler(false, shareInfo.SNSType);
			}
		});
	}

	/// <summary>
	/// The exit dialog: the player asked to leave, so it answers {"code":1} (quit confirmed) on the
	/// next frame.
	/// </summary>
	public static void exit(MonoBehaviour caller, Yodo1U3dCallback.onResult callback)
	{
		Yodo1U3dSDKCallbacks.Log("exit -> confirmed");
		Yodo1U3dSDKCallbacks.Post(() =>
		{
			if (callback != null)
			{
				callback("{\"code\":1}");
			}
		});
	}

	/// <summary>
	/// There is no code service: the activation delegate hears the answer (the code is not
	/// accepted) on the next frame.
	/// </summary>
	public static void VerifyActivationCode(string activationCode)
	{
		Yodo1U3dSDKCallbacks.Log("VerifyActivationCode " + activationCode + " -> refused");
		Yodo1U3dSDK.ActivityVerifyDelegate handler = Yodo1U3dSDK.s_activityVerifyDelegate;
		Yodo1U3dSDKCallbacks.Post(() =>
		{
			if (handler != null)
			{
				handler(new Yodo1U3dActivationCodeData());
			}
		});
	}

	/// <summary>
	/// Whether the publisher's more-games page is offered: there is none.
	/// </summary>
	public static bool SwitchMoreGame()
	{
		return false;
	}

	public static void ShowMoreGame()
	{
		Yodo1U3dSDKCallbacks.Log("ShowMoreGame");
	}

	public static void openReviewPage(string extra)
	{
		Yodo1U3dSDKCallbacks.Log("openReviewPage " + extra);
	}
}
