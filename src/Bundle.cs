/*
 * Describes an asset bundle as a ScriptableObject holding a base path and a list of per-platform
 * descriptors, each giving its load mode, version, bundle name, remote URL and size.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Bundle : ScriptableObject, System.IComparable {
	[Serializable]
	public class PlatformDescriptor : System.IComparable {
		public Platform platform;
		public Mode mode;
		public int version;
		public string assetBundleName;
		public string remoteURL;
		public int size;

		public int CompareTo (object obj) {
			PlatformDescriptor desc = obj as PlatformDescriptor;
			return(platform.CompareTo(desc.platform));
		}
	}

	public enum Mode {
		CommonResources,
		BundledResources,
		AssetBundle,
		Excluded
	}

	public string basePath;
	public List<PlatformDescriptor> platforms;

	public int CompareTo (object obj) {
		Bundle bundle = obj as Bundle;
		// Bundles sort by asset name.
		return(name.CompareTo(bundle.name));
	}
}
