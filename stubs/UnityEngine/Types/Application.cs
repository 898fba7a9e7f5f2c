// Stand-in for the Unity engine: Application. Data folders come from settings (GAME_PERSISTENT_DATA_PATH,
// GAME_STREAMING_ASSETS_PATH) with defaults beside the program; Quit() asks the frame loop to stop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16
	}

	public static class Application
	{
		static string FolderSetting(string variable, string defaultName)
		{
			string path = Environment.GetEnvironmentVariable(variable);
			if (string.IsNullOrEmpty(path))
				path = Path.Combine(AppContext.BaseDirectory, defaultName);
			return Path.GetFullPath(path);
		}

		public static string persistentDataPath
		{
			get
			{
				string path = FolderSetting("GAME_PERSISTENT_DATA_PATH", "PersistentData");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string streamingAssetsPath { get { return FolderSetting("GAME_STREAMING_ASSETS_PATH", "StreamingAssets"); } }

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;

		public static string version
		{
			get
			{
				Assembly entry = Assembly.GetEntryAssembly();
				Version v = entry != null ? entry.GetName().Version : null;
				return v != null ? v.ToString() : "1.0";
			}
		}

		// The pages the game asked to open, in order (no browser here).
		public static readonly List<string> OpenedUrls = new List<string>();

		public static void OpenURL(string url) { OpenedUrls.Add(url); }

		public static void Quit() { EngineLoop.RequestQuit(); }
	}
}
