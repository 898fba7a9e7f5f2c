/*
 * Re-skins this location for the current suit type each time
 * MissionEnvironmentModifier.ReloadModifier fires; Awake subscribes Modifier to that event and
 * OnDestroy removes it. Modifier settles m_type and then runs the swap steps in turn. Ice
 * materials get suit-specific cubemaps, and lantern and cabin children are shown only for NewYear.
 * Tree, bundle and rock entries in the Location component's settings are replaced by the variant
 * at the index SwitchSuitType returns. Entries are matched by asset name, so every variant array
 * must list its variants in the same index order. Location.Reload runs last so it sees the
 * rewritten settings.
 */
using System.Collections.Generic;
using UnityEngine;

public class PenguinPeaksEnvironmentModifier : MissionEnvironmentModifierSingleton<PenguinPeaksEnvironmentModifier>
{
	[Header("IceCubeModifier")]
	public IceCube[] iceCubes;

	[Header("LiftPylonModifier")]
	public LiftPylonModifier liftPylonModifier;

	[Header("CabinModifier")]
	public GameObject[] cabin;

	[Header("TreeModifier")]
	public SpawnParams[] trees;

	[Header("BundlesModifier")]
	public BundlesModifier[] bundlesModifier;

	[Header("Rock_StartingModifier")]
	public RocksModifier rocks_Starting;

	[Header("Rock_01Modifier")]
	public RocksModifier rocks_01;

	[Header("Rock_02Modifier")]
	public RocksModifier rocks_02;

	protected override void Modifier(SuitManager.SuitType _suitType = SuitManager.SuitType.None)
	{
		if (Yodo1SDKManager.instance.IsOpenFifaMapDefault)
		{
			// With the default map flag set, None falls back to Football, so a reload without a
			// theme still picks a themed variant.
			m_type = ((_suitType == SuitManager.SuitType.None) ? SuitManager.SuitType.Football : _suitType);
		}
		else
		{
			m_type = _suitType;
		}
		// The base runs first with the settled type, before any step below reads m_type through
		// SwitchSuitType.
		base.Modifier(m_type);
		IceCubeModifier();
		OnLiftPylonModifier();
		CabinModifier();
		TreeModifier();
		BundleModifier();
		RockModifier();
		// Reload comes only after every settings array has been rewritten, and is skipped when no
		// Location instance exists.
		if (Location.Instance)
		{
			Location.Instance.Reload();
		}
	}

	private void IceCubeModifier()
	{
		// The same index selects the tree, bundle and rock variants too, so every variant array
		// must be long enough for it.
		int suitTypeSwitch = SwitchSuitType(m_type);
		for (int i = 0; i < iceCubes.Length; i++)
		{
			iceCubes[i].m_material.SetTexture("_Cube", iceCubes[i].m_cubmaps[suitTypeSwitch]);
		}
	}

	private void OnLiftPylonModifier()
	{
		List<Transform> list = new List<Transform>();
		// Gathers transforms under the lantern object that the finder matches by the name
		// "Guadeng_"; they are shown for NewYear and hidden for every other suit.
		Finder.Find(liftPylonModifier.m_lanternObj.transform, list, new FinderByIteration(new FinderByIterationByName("Guadeng_")));
		for (int i = 0; i < list.Count; i++)
		{
			NGUITools.SetActive(list[i].gameObject, m_type == SuitManager.SuitType.NewYear);
		}
	}

	private void CabinModifier()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < cabin.Length; i++)
		{
			// Matches from all cabins collect in one list before any are toggled.
			Finder.Find(cabin[i].transform, list, new FinderByIteration(new FinderByIterationByName("newyear")));
		}
		for (int j = 0; j < list.Count; j++)
		{
			NGUITools.SetActive(list[j].gameObject, m_type == SuitManager.SuitType.NewYear);
		}
	}

	private void TreeModifier()
	{
		int suitTypeSwitch = SwitchSuitType(m_type);
		Location location = GetComponent<Location>();
		for (int i = 0; i < location.spawnSettings.spawnParams.Length; i++)
		{
			// An entry matches if its name equals any variant's name, so a variant swapped in by
			// an earlier reload is recognised and swapped again.
			if (IsMyTree(location.spawnSettings.spawnParams[i]))
			{
				location.spawnSettings.spawnParams[i] = trees[suitTypeSwitch];
			}
		}
	}

	/// <summary>
	/// Linear name comparison against every tree variant; returns false when trees is empty.
	/// </summary>
	private bool IsMyTree(SpawnParams _spawnParams)
	{
		for (int i = 0; i < trees.Length; i++)
		{
			if (_spawnParams.name == trees[i].name)
			{
				return true;
			}
		}
		return false;
	}

	private void BundleModifier()
	{
		int suitTypeSwitch = SwitchSuitType(m_type);
		Location location = GetComponent<Location>();
		for (int i = 0; i < bundlesModifier.Length; i++)
		{
			for (int j = 0; j < location.assetSettings.environmentBundles.Length; j++)
			{
				// The break stops the search at the first environment bundle whose name contains
				// m_bundlesType. Because this is a substring test, a type string that appears
				// inside an unrelated bundle name also matches that bundle.
				if (IsMyBundle(location.assetSettings.environmentBundles[j], bundlesModifier[i].m_bundlesType))
				{
					location.assetSettings.environmentBundles[j] = bundlesModifier[i].m_bundles[suitTypeSwitch];
					break;
				}
			}
		}
	}

	private bool IsMyBundle(Bundle _srcBundle, string _desBundleType)
	{
		if (_srcBundle.name.Contains(_desBundleType))
		{
			return true;
		}
		return false;
	}

	private void RockModifier()
	{
		int suitTypeSwitch = SwitchSuitType(m_type);
		Location location = GetComponent<Location>();
		// The break replaces only the first initial queued spawn that matches a starting rock,
		// while every matching entry in spawnParams below is replaced.
		for (int i = 0; i < location.spawnSettings.initialQueuedSpawns.Length; i++)
		{
			if (IsMyRock(location.spawnSettings.initialQueuedSpawns[i].spawnParams, rocks_Starting.m_rocks))
			{
				location.spawnSettings.initialQueuedSpawns[i].spawnParams = rocks_Starting.m_rocks[suitTypeSwitch];
				break;
			}
		}
		for (int j = 0; j < location.spawnSettings.spawnParams.Length; j++)
		{
			// rocks_01 is checked before rocks_02, so a name found in both sets takes the rocks_01
			// variant.
			if (IsMyRock(location.spawnSettings.spawnParams[j], rocks_01.m_rocks))
			{
				location.spawnSettings.spawnParams[j] = rocks_01.m_rocks[suitTypeSwitch];
			}
			else if (IsMyRock(location.spawnSettings.spawnParams[j], rocks_02.m_rocks))
			{
				location.spawnSettings.spawnParams[j] = rocks_02.m_rocks[suitTypeSwitch];
			}
		}
	}

	private bool IsMyRock(SpawnParams _srcRock, SpawnParams[] _desRocks)
	{
		for (int i = 0; i < _desRocks.Length; i++)
		{
			if (_srcRock.name == _desRocks[i].name)
			{
				return true;
			}
		}
		return false;
	}

	protected override void Awake()
	{
		base.Awake();
		// Removing the handler in OnDestroy keeps the static event from calling a destroyed
		// instance.
		MissionEnvironmentModifier.ReloadModifier += Modifier;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		MissionEnvironmentModifier.ReloadModifier -= Modifier;
	}

	[System.Serializable]
	public class IceCube
	{
		public Material m_material;
		public Cubemap[] m_cubmaps;
	}

	[System.Serializable]
	public class LiftPylonModifier
	{
		public GameObject m_lanternObj;
	}

	[System.Serializable]
	public class BundlesModifier
	{
		public string m_bundlesType;
		public Bundle[] m_bundles;
	}

	[System.Serializable]
	public class RocksModifier
	{
		public SpawnParams[] m_rocks;
	}
}
