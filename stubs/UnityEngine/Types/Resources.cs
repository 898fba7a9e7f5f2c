// Stand-in for the Unity engine: Resources. The game's art is absent: a texture path gives a blank placeholder
// texture, a component type a blank prefab object (an asset: never in the scene, never wakes) carrying it, an untyped path a blank object.
// The same path and type give the same asset again.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		// A path with a "Texture"/"Textures" folder names a texture.
		static bool IsTexturePath(string path)
		{
			foreach (string part in path.Replace('\\', '/').Split('/'))
			{
				if (string.Equals(part, "Texture", StringComparison.OrdinalIgnoreCase) || string.Equals(part, "Textures", StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}

		static string AssetName(string path)
		{
			string name = path.Replace('\\', '/');
			int slash = name.LastIndexOf('/');
			return slash >= 0 ? name.Substring(slash + 1) : name;
		}

		static Object Create(string path, Type type)
		{
			string name = AssetName(path);
			if (type == null || type == typeof(Object))
				type = IsTexturePath(path) ? typeof(Texture2D) : typeof(GameObject);
			if (type == typeof(Texture))
				type = typeof(Texture2D);

			Object asset;
			if (type == typeof(GameObject))
			{
				asset = EngineLoop.CreatePrefab(name);
			}
			else if (typeof(Component).IsAssignableFrom(type))
			{
				asset = EngineLoop.CreatePrefab(name, type).GetComponent(type);
			}
			else if (type == typeof(Texture2D))
			{
				asset = new Texture2D(4, 4);
			}
			else if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				asset = ScriptableObject.CreateInstance(type);
			}
			else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
			{
				asset = (Object)Activator.CreateInstance(type, true);
			}
			else
			{
				return null;
			}
			asset.name = name;
			return asset;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			string key = systemTypeInstance.FullName + "|" + path;
			Object asset;
			if (s_loaded.TryGetValue(key, out asset) && asset != null)
				return asset;
			asset = Create(path, systemTypeInstance);
			if (asset != null)
				s_loaded[key] = asset;
			return asset;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			List<string> gone = new List<string>();
			foreach (KeyValuePair<string, Object> pair in s_loaded)
			{
				if (pair.Value == null) gone.Add(pair.Key);
			}
			foreach (string key in gone) s_loaded.Remove(key);
			return new AsyncOperation();
		}
	}

	public class AsyncOperation : YieldInstruction
	{
	}
}
