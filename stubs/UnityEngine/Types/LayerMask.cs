// Stand-in for the Unity engine: LayerMask, a bit mask of layers, with the project's layer names.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		int m_Mask;

		// The engine's built-in layers; a name asked for that is not yet known gets the next free user layer (8..31).
		static readonly List<string> s_layerNames = new List<string>(new string[] {
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" });

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int index = s_layerNames.IndexOf(layerName);
			if (index >= 0) return index;
			if (s_layerNames.Count >= 32) return -1;
			s_layerNames.Add(layerName);
			return s_layerNames.Count - 1;
		}

		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer >= s_layerNames.Count) return string.Empty;
			return s_layerNames[layer];
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer != -1) mask |= 1 << layer;
			}
			return mask;
		}
	}
}
