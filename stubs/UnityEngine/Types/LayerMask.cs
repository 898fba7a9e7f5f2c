// Stand-in for the Unity engine: LayerMask, with the project's layer names.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		// The engine's built-in layers; a name asked for that is not yet known gets the next free user layer (8..31).
		static readonly List<string> s_layerNames = new List<string>(new string[] {
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" });

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int index = s_layerNames.IndexOf(layerName);
			if (index >= 0) return index;
			if (s_layerNames.Count >= 32) return -1;
			s_layerNames.Add(layerName);
			return s_layerNames.Count - 1;
		}
	}
}
