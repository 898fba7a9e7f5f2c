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

	public enum SystemLanguage
	{
		Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
		Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
		Greek = 16, Hebrew = 17, Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22,
		Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29,
		Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36,
		Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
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
		public static string dataPath { get { return Path.GetFullPath(AppContext.BaseDirectory); } }
		public static string temporaryCachePath
		{
			get
			{
				string path = Path.Combine(Path.GetTempPath(), "GameCache");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return true; } }
		public static bool runInBackground { get; set; }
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

		public static string identifier { get { return "com.game." + productName; } }
		public static string productName
		{
			get
			{
				Assembly entry = Assembly.GetEntryAssembly();
				return entry != null ? entry.GetName().Name : "Game";
			}
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "zh": return SystemLanguage.ChineseSimplified;
					case "ja": return SystemLanguage.Japanese;
					case "ko": return SystemLanguage.Korean;
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "es": return SystemLanguage.Spanish;
					case "it": return SystemLanguage.Italian;
					case "pt": return SystemLanguage.Portuguese;
					case "ru": return SystemLanguage.Russian;
					default: return SystemLanguage.English;
				}
			}
		}

		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		// The pages the game asked to open, in order (no browser here).
		public static readonly List<string> OpenedUrls = new List<string>();

		public static void OpenURL(string url) { OpenedUrls.Add(url); }

		public static void Quit() { EngineLoop.RequestQuit(); }
	}
}
