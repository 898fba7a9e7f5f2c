using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks who uses a bundle and whether its library is loaded. Loading the library links its
/// assets (clips, meshes, textures) into the objects that use them; unloading unlinks them.
/// </summary>
public class BundleReference
{
	Bundle m_bundle;
	Bundle.PlatformDescriptor m_platform;
	readonly List<string> m_references = new List<string>();
	BundleLibrary m_library;
	bool m_isLoaded;
	bool m_isCached;

	/// <summary>
	/// Returns null for a bundle without a platform descriptor or one excluded from the build.
	/// </summary>
	public static BundleReference Create(Bundle bundle)
	{
		if (!bundle || bundle.platforms == null || bundle.platforms.Count == 0)
		{
			return null;
		}
		Bundle.PlatformDescriptor platform = bundle.platforms[0];
		if (platform.mode == Bundle.Mode.Excluded)
		{
			return null;
		}
		BundleReference reference = new BundleReference();
		reference.m_bundle = bundle;
		reference.m_platform = platform;
		// Resources that ship with the game are always at hand; an asset bundle is only once it
		// has been fetched.
		reference.m_isCached = platform.mode != Bundle.Mode.AssetBundle;
		return reference;
	}

	public Bundle Bundle
	{
		get { return m_bundle; }
	}

	public Bundle.PlatformDescriptor Platform
	{
		get { return m_platform; }
	}

	public bool IsReferenced
	{
		get { return m_references.Count > 0; }
	}

	public bool IsLoaded
	{
		get { return m_isLoaded; }
	}

	public bool IsCached
	{
		get { return m_isCached; }
	}

	string LibraryPath
	{
		get
		{
			string libraryName = string.IsNullOrEmpty(m_platform.assetBundleName) ? m_bundle.name : m_platform.assetBundleName;
			return string.IsNullOrEmpty(m_bundle.basePath) ? libraryName : m_bundle.basePath + "/" + libraryName;
		}
	}

	public void AddReference(string objName)
	{
		if (!m_references.Contains(objName))
		{
			m_references.Add(objName);
		}
	}

	public void RemoveReference(string objName)
	{
		m_references.Remove(objName);
	}

	/// <summary>
	/// Loads and links the library; false when it was already loaded.
	/// </summary>
	public bool Load()
	{
		if (m_isLoaded)
		{
			return false;
		}
		m_library = Resources.Load<BundleLibrary>(LibraryPath);
		m_isLoaded = true;
		m_isCached = true;
		LinkAll();
		return true;
	}

	/// <summary>
	/// Unlinks and drops the library; false when it was not loaded.
	/// </summary>
	public bool Unload()
	{
		if (!m_isLoaded)
		{
			return false;
		}
		if (m_library)
		{
			m_library.UnlinkAll();
		}
		m_library = null;
		m_isLoaded = false;
		return true;
	}

	public void LinkAll(int spareIndex = -1)
	{
		if (m_library)
		{
			m_library.LinkAll(spareIndex);
		}
	}

	/// <summary>
	/// Forgets a fetched asset bundle that is not loaded, so it must be fetched again.
	/// </summary>
	public void ClearCache()
	{
		if (m_platform.mode == Bundle.Mode.AssetBundle && !m_isLoaded)
		{
			m_isCached = false;
		}
	}
}
