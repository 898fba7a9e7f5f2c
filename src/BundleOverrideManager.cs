/*
 * Adds references, keyed by this object's name, to extra bundle sets that online config flags
 * switch on. On each config change it drops its old references, gathers without duplicates the
 * bundles of every set whose flag is on, and references them again. It also relinks those bundles
 * when a location loads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BundleOverrideManager : Singleton<BundleOverrideManager> {
    [Serializable]
    public class BundleSet {
        public string   onlineFlag;
        public Bundle[] bundles;
    }

    public BundleSet[]  bundleSets;

    private List<Bundle>    m_bundles = new List<Bundle>();


    private void OnConfigChanged() {
        // The scope keeps the manager from running its load and unload pass between the remove and
        // the add.
        BundleManager.Instance.BeginReferenceScope(name);

        if(m_bundles.Count > 0) {
            BundleManager.Instance.RemoveReference(m_bundles, name);
            m_bundles.Clear();
        }

        foreach(BundleSet bundleSet in bundleSets) {
            if(OnlineManager.Instance.GetConfigFlag(bundleSet.onlineFlag)) {
                ListUtils.AddRangeUnique(m_bundles, bundleSet.bundles);
            }
        }

        if(m_bundles.Count > 0) {
            BundleManager.Instance.AddReference(m_bundles, name);
        }

        BundleManager.Instance.EndReferenceScope(name);
    }

    private void OnLocationLoaded() {
        if(m_bundles.Count > 0) {
            BundleManager.Instance.ForceLink(m_bundles);
        }
    }

    void Start() {
        OnlineManager.Instance.ConfigChanged += OnConfigChanged;
        Location.Loaded += OnLocationLoaded;

        // Runs once at start so the current flags apply before any change event arrives.
        OnConfigChanged();
    }

    protected override void OnDestroy () {
        OnlineManager.Instance.ConfigChanged -= OnConfigChanged;
        Location.Loaded -= OnLocationLoaded;

        if(m_bundles.Count > 0) {
            // Removes the references on teardown so the manager can unload these bundles.
            BundleManager.Instance.RemoveReference(m_bundles, name, true);
        }
    }


}
