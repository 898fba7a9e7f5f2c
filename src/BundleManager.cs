/*
 * Keeps one BundleReference per configured bundle and loads or unloads them according to the named
 * references that callers add and remove on lists of bundles. UpdateReferences unloads
 * unreferenced bundles, relinks every reference if any unloaded, and then loads the referenced
 * ones. While a named scope is open, add and remove calls skip that pass, and it runs instead when
 * the latest open scope ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BundleManager: MonoBehaviour {
	/// <summary>
	/// Set in Awake and used by other classes to reach the manager.
	/// </summary>
	public static BundleManager	Instance;

	public List<Bundle> bundles = new List<Bundle>();

	/// <summary>
	/// Each reference that gets a reference added or is force-linked is moved to the end, so the
	/// list runs from least to most recently used.
	/// </summary>
	private List<BundleReference> m_bundleReferences = new List<BundleReference>();
	/// <summary>
	/// Open scope names in the order they were opened, with no duplicates.
	/// </summary>
	private List<string> m_referenceScopes = new List<string>();

	public BundleReference FindBundle (Bundle bundle) {
		// Returns null when Awake created no reference for the bundle.
		return(m_bundleReferences.Find(b => b.Bundle == bundle));
	}

	/// <summary>
	/// An empty list counts as cached, and a bundle without a reference makes the result false.
	/// IsLoaded works the same way.
	/// </summary>
	public bool IsCached (IList<Bundle> bundles) {
		foreach(Bundle bundle in bundles) {
			BundleReference bundleReference = FindBundle(bundle);
			if(bundleReference == null || !bundleReference.IsCached) {
				return(false);
			}
		}
		return(true);
	}

	public bool IsLoaded (IList<Bundle> bundles) {
		foreach(Bundle bundle in bundles) {
			BundleReference bundleReference = FindBundle(bundle);
			if(bundleReference == null || !bundleReference.IsLoaded) {
				return(false);
			}
		}
		return(true);
	}

	public void BeginReferenceScope (string scopeName) {
		// Reopening an already open scope does nothing, so it keeps its original position.
		if(m_referenceScopes.Contains(scopeName)) {
			return;
		}
		m_referenceScopes.Add(scopeName);
	}

	public void EndReferenceScope (string scopeName) {
		if(m_referenceScopes.Count == 0 || !m_referenceScopes.Contains(scopeName)) {
			return;
		}

		// Ending a scope that is not the latest only drops it, without updating, because a later
		// scope is still open.
		if(m_referenceScopes[m_referenceScopes.Count - 1] != scopeName) {
			m_referenceScopes.Remove(scopeName);
			return;
		}

		// Ending the latest scope runs the deferred pass, even if earlier scopes remain open.
		m_referenceScopes.RemoveAt(m_referenceScopes.Count - 1);
		UpdateReferences();
	}

	public void AddReference (IList<Bundle> bundles, UnityEngine.Object obj, bool allowNoScope = false) {
		AddReference(bundles, obj.name, allowNoScope);
	}

	public void AddReference (IList<Bundle> bundles, string objName, bool allowNoScope = false) {
		// A null list skips the bookkeeping but still triggers the pass when no scope is open.
		if(bundles != null) {
			foreach(Bundle bundle in bundles) {
				BundleReference bundleReference = FindBundle(bundle);
				if(bundleReference != null) {
					bundleReference.AddReference(objName);

					// move to end of list
					m_bundleReferences.Remove(bundleReference);
					m_bundleReferences.Add(bundleReference);
				}
			}
		}
		// Outside any scope the load and unload pass runs immediately. Inside one, it waits for
		// EndReferenceScope.
		if(m_referenceScopes.Count == 0) {
			UpdateReferences();
		}
	}

	public void RemoveReference (IList<Bundle> bundles, UnityEngine.Object obj, bool allowNoScope = false) {
		RemoveReference(bundles, obj.name, allowNoScope);
	}

	public void RemoveReference (IList<Bundle> bundles, string objName, bool allowNoScope = false) {
		if(bundles != null) {
			foreach(Bundle bundle in bundles) {
				BundleReference bundleReference = FindBundle(bundle);
				if(bundleReference != null) {
					bundleReference.RemoveReference(objName);
				}
			}
		}
		if(m_referenceScopes.Count == 0) {
			UpdateReferences();
		}
	}

	/// <summary>
	/// Passes _spareIndex to the LinkAll of each found reference, so -1 keeps regular meshes and
	/// any other index selects spare slots.
	/// </summary>
	public void ForceLink (IList<Bundle> bundles, int _spareIndex = -1) {
		foreach(Bundle bundle in bundles) {
			BundleReference bundleReference = FindBundle(bundle);
			if(bundleReference != null) {
				bundleReference.LinkAll(_spareIndex);

				// move to end of list
				m_bundleReferences.Remove(bundleReference);
				m_bundleReferences.Add(bundleReference);
			}
		}
	}

	public void LinkAll () {
		foreach(BundleReference bundleReference in m_bundleReferences) bundleReference.LinkAll();
	}

	public void ClearCachedBundles () {
		foreach(BundleReference bundleReference in m_bundleReferences) bundleReference.ClearCache();
	}

	public void ValidateBundleList (List<Bundle> bundles) {
	}

	/// <summary>
	/// Unloads run first. If any bundle actually unloaded, every reference is relinked before the
	/// referenced ones are loaded.
	/// </summary>
	void UpdateReferences () {
		bool unloaded = false;
		foreach(BundleReference bundleReference in m_bundleReferences) {
			if(!bundleReference.IsReferenced) {
				if(bundleReference.Unload()) {
					unloaded = true;
				}
			}
		}
		if(unloaded) {
			LinkAll();
		}
		foreach(BundleReference bundleReference in m_bundleReferences) {
			if(bundleReference.IsReferenced) {
				bundleReference.Load();
			}
		}
	}

	void Start () {
	}

	void Awake() {
		Instance = this;
		foreach(Bundle bundle in bundles) {
            // Create may return null. Such a bundle gets no reference, so FindBundle returns null
            // and the other methods skip it.
            BundleReference bundleReference = BundleReference.Create(bundle);
            if(bundleReference != null) {
            	m_bundleReferences.Add(bundleReference);
            	if(bundleReference.Platform.mode == Bundle.Mode.CommonResources) {
                	AssetManager.AddCommonResourceBundle(bundleReference);
            	}
            }
		}
        // Called once, after every common-resource reference has been registered.
        AssetManager.FinishAddingCommonResourceBundles();
	}
}
