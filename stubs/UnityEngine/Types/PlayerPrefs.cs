// Stand-in for the Unity engine: PlayerPrefs, kept in a JSON file under Application.persistentDataPath,
// written on Save() and on each change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Defines no float values, HasKey, DeleteKey or DeleteAll, all of which Unity's PlayerPrefs
	/// has.
	/// </summary>
	public static class PlayerPrefs
	{
		public const string FileName = "PlayerPrefs.json";

		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store s_store;
		static string s_path;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

		// The store follows the data folder, so a changed GAME_PERSISTENT_DATA_PATH reads that folder's prefs.
		static Store Current
		{
			get
			{
				string path = FilePath;
				if (s_store == null || s_path != path)
				{
					s_path = path;
					s_store = null;
					if (File.Exists(path))
					{
						try { s_store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path)); }
						catch (JsonException) { s_store = null; }
					}
					if (s_store == null) s_store = new Store();
				}
				return s_store;
			}
		}

		public static void Save()
		{
			Store store = Current;
			File.WriteAllText(s_path, JsonSerializer.Serialize(store));
		}

		static void RemoveKey(Store store, string key)
		{
			store.ints.Remove(key);
			store.strings.Remove(key);
		}

		public static void SetInt(string key, int value)
		{
			Store store = Current;
			RemoveKey(store, key);
			store.ints[key] = value;
			// Writes to disk at once, while Unity keeps changes in memory until Save() or quit.
			Save();
		}

		public static void SetString(string key, string value)
		{
			Store store = Current;
			RemoveKey(store, key);
			store.strings[key] = value ?? string.Empty;
			Save();
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Current.ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Current.strings.TryGetValue(key, out value) ? value : defaultValue;
		}
	}
}
