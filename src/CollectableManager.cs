/*
 * Each Update lays items at m_nextSpawnX until it passes the player by spawnAheadDistance, but
 * only while a mission runs and player and physics exist. After each item the point advances by
 * the item's length plus a random gap. With chain prefabs, a random chain is laid. Otherwise a row
 * of coinsPerRow coins is laid, and its middle coin becomes a token every rowsPerToken rows.
 * m_spawned holds everything laid: it is despawned behind the player, shifted when the location
 * origin moves, and cleared when the mission stops or the location unloads.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays collectables along the route ahead of the player during a run: the mission's chain prefabs
/// when it has any, otherwise rows of plain coins with a token now and then.
/// </summary>
public class CollectableManager : Singleton<CollectableManager>
{
	public float spawnAheadDistance = 60.0f;
	public float despawnBehindDistance = 30.0f;
	public float minGap = 30.0f;
	public float maxGap = 80.0f;
	public int coinsPerRow = 5;
	public float coinSpacing = 2.0f;
	public float heightAboveGround = 1.0f;
	public int rowsPerToken = 10;

	List<CollectableChain> m_chainPrefabs = new List<CollectableChain>();
	List<GameObject> m_spawned = new List<GameObject>();
	/// <summary>
	/// NaN means no spawn point yet; the next Update places the first one minGap past the player.
	/// </summary>
	float m_nextSpawnX = float.NaN;
	/// <summary>
	/// Rows laid since the last DespawnAll, counted for the token rule.
	/// </summary>
	int m_rowCount;
	Collectable_Coin m_coinTemplate;
	Collectable_Token m_tokenTemplate;

	public void AddChainPrefabs(List<CollectableChain> chainPrefabs)
	{
		if (chainPrefabs == null)
			return;

		foreach (CollectableChain chainPrefab in chainPrefabs)
		{
			// Skips null and already added prefabs, so each chain has one entry in the random
			// pick.
			if (chainPrefab && !m_chainPrefabs.Contains(chainPrefab))
				m_chainPrefabs.Add(chainPrefab);
		}
	}

	/// <summary>
	/// Forgets the chain prefabs and despawns everything laid so far.
	/// </summary>
	public void Clear()
	{
		m_chainPrefabs.Clear();
		DespawnAll();
	}

	void DespawnAll()
	{
		foreach (GameObject spawned in m_spawned)
			Pool.Despawn(spawned);

		m_spawned.Clear();
		// Back to NaN so the next run starts relative to the player, not at an old position.
		m_nextSpawnX = float.NaN;
		m_rowCount = 0;
	}

	float GroundHeight(float x)
	{
		float height;
		PhysicsManager.Instance.GetGroundHeight(new Vector2(x, 0.0f), out height);
		return height;
	}

	/// <summary>
	/// Creates one inactive template object under the manager on first use and reuses it
	/// afterwards; because the template is inactive, SpawnAt activates each spawned item.
	/// </summary>
	T GetTemplate<T>(ref T template, string templateName, string category) where T : Collectable
	{
		if (!template)
		{
			GameObject templateObject = new GameObject(templateName);
			templateObject.transform.parent = transform;
			templateObject.SetActive(false);
			template = templateObject.AddComponent<T>();
			template.category = category;
		}

		return template;
	}

	float SpawnAt(float x)
	{
		if (m_chainPrefabs.Count > 0)
		{
			CollectableChain chainPrefab = m_chainPrefabs[Random.Range(0, m_chainPrefabs.Count)];
			CollectableChain chain = Pool.Spawn(chainPrefab, new Vector3(x, GroundHeight(x) + chainPrefab.heightAboveGround), Quaternion.identity);

			if (chain)
				m_spawned.Add(chain.gameObject);

			// Returns the chain's length so the next spawn point starts after it.
			return chainPrefab.length;
		}

		m_rowCount++;

		for (int i = 0; i < coinsPerRow; i++)
		{
			float coinX = x + i * coinSpacing;
			Vector3 position = new Vector3(coinX, GroundHeight(coinX) + heightAboveGround);
			Collectable collectable;

			// Example: with rowsPerToken 10 and coinsPerRow 5, rows 10, 20 and so on get a token
			// at index 2; rowsPerToken 0 turns tokens off.
			if (rowsPerToken > 0 && m_rowCount % rowsPerToken == 0 && i == coinsPerRow / 2)
				collectable = Pool.Spawn(GetTemplate(ref m_tokenTemplate, "Collectable_Token", "token"), position, Quaternion.identity);
			else
				collectable = Pool.Spawn(GetTemplate(ref m_coinTemplate, "Collectable_Coin", "coin"), position, Quaternion.identity);

			if (collectable)
			{
				collectable.gameObject.SetActive(true);
				m_spawned.Add(collectable.gameObject);
			}
		}

		// Example: 5 coins with spacing 2 advance the spawn point by 10.
		return coinsPerRow * coinSpacing;
	}

	void Update()
	{
		if (!Mission.Instance || !Mission.Instance.IsRunning || !Player.Instance || !PhysicsManager.Instance)
			return;

		float playerX = Player.Instance.transform.position.x;

		if (float.IsNaN(m_nextSpawnX))
			m_nextSpawnX = playerX + minGap;

		// Example: player at 0, minGap 30 and a look-ahead of 60: the first item goes at 30. The
		// next point is at least 30 + 10 + 30 = 70, which is past 60, so the loop stops.
		while (m_nextSpawnX <= playerX + spawnAheadDistance)
		{
			float length = SpawnAt(m_nextSpawnX);
			m_nextSpawnX += length + Random.Range(minGap, maxGap);
		}

		Pool.DespawnBehind(m_spawned, playerX - despawnBehindDistance);
	}

	void OnLocationOriginChanged(Vector3 offset)
	{
		// Objects and spawn point move by the same offset, so the spacing ahead stays unbroken.
		Pool.Shift(m_spawned, offset);

		if (!float.IsNaN(m_nextSpawnX))
			m_nextSpawnX += offset.x;
	}

	void OnMissionStopped()
	{
		DespawnAll();
	}

	void OnEnable()
	{
		// OnDisable removes the same three handlers from the static events.
		Location.OriginChanged += OnLocationOriginChanged;
		Mission.Stopped += OnMissionStopped;
		Location.Unloaded += DespawnAll;
	}

	void OnDisable()
	{
		Location.OriginChanged -= OnLocationOriginChanged;
		Mission.Stopped -= OnMissionStopped;
		Location.Unloaded -= DespawnAll;
	}
}
