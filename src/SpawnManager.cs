/*
 * GetInstance lazily builds one persistent manager per layer. Each frame of a running mission,
 * Update derives a horizon spawnAheadDistance past the player's x. It pops queued spawns whose
 * route distance has reached that horizon, advances each repeating entry's next world x, then
 * despawns what lies behind the player. Queued spawns keep route distances, turned into world x
 * only when due, while repeat positions are kept as world x and are shifted when the location
 * origin moves. Stopping the mission or unloading the location clears everything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One instance per SpawnLayer. Places queued spawns when the run reaches their distance, places the
/// location's repeating spawn params ahead of the player while a run is going, and despawns what the
/// player has left far behind.
/// </summary>
public class SpawnManager : MonoBehaviour
{
	[Flags]
	public enum SpawnFlags
	{
		None = 0,
		IgnoreDistance = 1
	}

	[Serializable]
	public class QueuedSpawn
	{
		public SpawnParams spawnParams;
		public SpawnFlags flags = SpawnFlags.None;
		public float distance;
	}

	/// <summary>
	/// How far ahead of the player things appear, and how far behind they are removed.
	/// </summary>
	public float spawnAheadDistance = 60.0f;
	public float despawnBehindDistance = 60.0f;

	/// <summary>
	/// Shared by all layers; a stored instance that Unity has destroyed is replaced on the next
	/// lookup.
	/// </summary>
	static Dictionary<SpawnLayer, SpawnManager> s_instances = new Dictionary<SpawnLayer, SpawnManager>();

	SpawnLayer m_layer;
	List<QueuedSpawn> m_queue = new List<QueuedSpawn>();
	List<GameObject> m_spawned = new List<GameObject>();
	/// <summary>
	/// Next world x for each repeating entry, keyed by the SpawnParams object itself.
	/// </summary>
	Dictionary<SpawnParams, float> m_nextRepeatDistance = new Dictionary<SpawnParams, float>();

	public static SpawnManager GetInstance(SpawnLayer layer)
	{
		SpawnManager instance;

		// The !instance test also catches an instance whose object was destroyed.
		if (!s_instances.TryGetValue(layer, out instance) || !instance)
		{
			GameObject instanceObject = new GameObject("SpawnManager_" + layer);
			// The manager outlives scene loads, and so do the event subscriptions made in
			// OnEnable.
			DontDestroyOnLoad(instanceObject);
			instance = instanceObject.AddComponent<SpawnManager>();
			instance.m_layer = layer;
			s_instances[layer] = instance;
		}

		return instance;
	}

	/// <summary>
	/// Spawns spawnParams once the run has covered distance metres.
	/// </summary>
	public void QueueSpawn(SpawnParams spawnParams, SpawnFlags flags, float distance)
	{
		if (!spawnParams)
			return;

		m_queue.Add(new QueuedSpawn { spawnParams = spawnParams, flags = flags, distance = distance });
		// Keeping the nearest first lets UpdateQueue check only the head; List.Sort is not stable,
		// so equal distances may swap order.
		m_queue.Sort(delegate(QueuedSpawn a, QueuedSpawn b) { return a.distance.CompareTo(b.distance); });
	}

	/// <summary>
	/// Spawns at once at the given pose. Without IgnoreDistance nothing is spawned behind the player's
	/// despawn range.
	/// </summary>
	public GameObject ManualSpawn(SpawnParams spawnParams, Vector3 position, Quaternion rotation, SpawnFlags flags)
	{
		if (!spawnParams || !spawnParams.prefab)
			return null;

		// With the player at x 200 and despawnBehindDistance 60, any x below 140 is refused.
		if ((flags & SpawnFlags.IgnoreDistance) == 0 && Player.Instance && position.x < Player.Instance.transform.position.x - despawnBehindDistance)
			return null;

		GameObject instance = Pool.Spawn(spawnParams.prefab, position, rotation);

		// Only a non-null result is tracked for later despawning.
		if (instance)
			m_spawned.Add(instance);

		return instance;
	}

	/// <summary>
	/// Despawns everything this layer has placed and forgets its queue.
	/// </summary>
	public void Clear()
	{
		foreach (GameObject spawned in m_spawned)
			Pool.Despawn(spawned);

		m_spawned.Clear();
		m_queue.Clear();
		m_nextRepeatDistance.Clear();
	}

	GameObject SpawnOnGround(SpawnParams spawnParams, float x, SpawnFlags flags)
	{
		Vector3 position = new Vector3(x, 0.0f, 0.0f);
		Vector2 normal = Vector2.up;
		// The ground height is written into position.y before the entry's offset is added.
		PhysicsManager.Instance.GetGroundHeightAndNormal(position.x, out position.y, out normal);
		position.y += spawnParams.terrainHeightOffset;

		Quaternion rotation = spawnParams.matchSlopeRotation ? GeometryUtils.QuaternionFromUp(normal) : Quaternion.identity;

		return ManualSpawn(spawnParams, position, rotation, flags);
	}

	float DistanceToWorldX(float distance)
	{
		float originOffset = Location.Instance ? Location.Instance.AccumulatedOriginOffset.x : 0.0f;
		// With StartPos.x 10, an accumulated offset of 500 and distance 100, this gives 610.
		// Mission.Instance is not checked here; Update checks it first.
		return Mission.Instance.StartPos.x + originOffset + distance;
	}

	SpawnParams[] RepeatingSpawnParams
	{
		get
		{
			if (!Location.Instance || Location.Instance.spawnSettings == null)
				return null;

			return m_layer == SpawnLayer.Game ? Location.Instance.spawnSettings.spawnParams : Location.Instance.spawnSettings.npcSpawnParams;
		}
	}

	void UpdateQueue(float aheadX)
	{
		// A loop, so several spawns that fall due in the same frame are all placed.
		while (m_queue.Count > 0 && DistanceToWorldX(m_queue[0].distance) <= aheadX)
		{
			QueuedSpawn queuedSpawn = m_queue[0];
			m_queue.RemoveAt(0);
			// IgnoreDistance is added so a due spawn is never refused by the behind check.
			SpawnOnGround(queuedSpawn.spawnParams, DistanceToWorldX(queuedSpawn.distance), queuedSpawn.flags | SpawnFlags.IgnoreDistance);
		}
	}

	void UpdateRepeatingSpawns(float aheadX)
	{
		SpawnParams[] spawnParamsList = RepeatingSpawnParams;

		if (spawnParamsList == null)
			return;

		foreach (SpawnParams spawnParams in spawnParamsList)
		{
			if (!spawnParams)
				continue;

			float nextX;

			if (!m_nextRepeatDistance.TryGetValue(spawnParams, out nextX))
			{
				// The first time an entry is seen, it is placed one random spacing past the
				// horizon; with aheadX 260 and spacing 50 to 150, that is 310 to 410.
				nextX = aheadX + UnityEngine.Random.Range(spawnParams.minSpacing, spawnParams.maxSpacing);
				m_nextRepeatDistance[spawnParams] = nextX;
			}

			if (nextX <= aheadX)
			{
				SpawnOnGround(spawnParams, nextX, SpawnFlags.None);
				// At most one spawn per entry per frame; the step is at least 1 even if the
				// spacings are zero or negative.
				m_nextRepeatDistance[spawnParams] = nextX + Mathf.Max(1.0f, UnityEngine.Random.Range(spawnParams.minSpacing, spawnParams.maxSpacing));
			}
		}
	}

	void OnLocationOriginChanged(Vector3 offset)
	{
		// Spawned objects and repeat positions shift together; queued spawns need no shift because
		// DistanceToWorldX reads the accumulated offset.
		Pool.Shift(m_spawned, offset);

		List<SpawnParams> keys = new List<SpawnParams>(m_nextRepeatDistance.Keys);
		foreach (SpawnParams key in keys)
			m_nextRepeatDistance[key] += offset.x;
	}

	void OnMissionStopped()
	{
		Clear();
	}

	void OnEnable()
	{
		Location.OriginChanged += OnLocationOriginChanged;
		Mission.Stopped += OnMissionStopped;
		Location.Unloaded += Clear;
	}

	void OnDisable()
	{
		Location.OriginChanged -= OnLocationOriginChanged;
		Mission.Stopped -= OnMissionStopped;
		Location.Unloaded -= Clear;
	}

	void Update()
	{
		if (!Mission.Instance || !Mission.Instance.IsRunning || !Player.Instance)
			return;

		float playerX = Player.Instance.transform.position.x;
		float aheadX = playerX + spawnAheadDistance;

		UpdateQueue(aheadX);
		UpdateRepeatingSpawns(aheadX);
		// Everything left of playerX minus despawnBehindDistance is handed back to the pool.
		Pool.DespawnBehind(m_spawned, playerX - despawnBehindDistance);
	}
}
