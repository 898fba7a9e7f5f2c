/*
 * Assets come from Resources, and each successful load adds one to a count keyed by the asset
 * object, which UnloadAsset lowers again. Bundles passed to AddCommonResourceBundle are loaded
 * only when FinishAddingCommonResourceBundles runs, so all of them must be added before that call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads single assets by path and counts their users. The common resource bundles are
/// registered at start and stay loaded for the whole run.
/// </summary>
public static class AssetManager
{
	const string CommonResourcesReference = "AssetManager";

	static readonly List<BundleReference> s_commonResourceBundles = new List<BundleReference>();
	static readonly Dictionary<Object, int> s_assetUsers = new Dictionary<Object, int>();

	public static void AddCommonResourceBundle(BundleReference bundleReference)
	{
		if (!s_commonResourceBundles.Contains(bundleReference))
		{
			s_commonResourceBundles.Add(bundleReference);
		}
	}

	public static void FinishAddingCommonResourceBundles()
	{
		foreach (BundleReference bundleReference in s_commonResourceBundles)
		{
			bundleReference.AddReference(CommonResourcesReference);
			bundleReference.Load();
		}
	}

	public static T LoadAsset<T>(string path, bool logIfMissing = false) where T : Object
	{
		T asset = Resources.Load<T>(path);
		if (asset == null)
		{
			if (logIfMissing)
			{
				Debug.LogError("Asset not found: " + path);
			}
			return null;
		}
		int users;
		// On a first load TryGetValue leaves users at 0, so the count becomes 1; a third load of
		// the same asset gives 3.
		s_assetUsers.TryGetValue(asset, out users);
		s_assetUsers[asset] = users + 1;
		return asset;
	}

	public static void UnloadAsset(Object asset)
	{
		if (asset == null)
		{
			return;
		}
		int users;
		if (s_assetUsers.TryGetValue(asset, out users))
		{
			// At a count of 1 the entry is removed rather than kept at 0; assets never counted are
			// ignored.
			if (users <= 1)
			{
				s_assetUsers.Remove(asset);
			}
			else
			{
				s_assetUsers[asset] = users - 1;
			}
		}
	}

	public static void UnloadTexture(Material material)
	{
		if (material == null)
		{
			return;
		}
		UnloadAsset(material.mainTexture);
		material.mainTexture = null;
	}
}
