/*
 * Holds one location's asset, spawn and environment settings and manages the single live copy of
 * it, loaded by name. Load destroys any previous copy and instantiates the new one. OnInstantiated
 * then takes bundle and item-set references, builds the sky dome and other prefabs, applies
 * lightmaps, gravity and drag, and raises Loaded. OnDestroy releases those references and raises
 * Unloaded. Each frame, Update spawns title-screen NPCs while the title screen is open, shifts the
 * world origin once the camera passes 10000 units in x, and reapplies gravity from the modifiable
 * setting so any change to it reaches Physics2D within a frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Location : MonoBehaviour
{
    [Serializable]
    public class AssetSettings
    {
        public Bundle[] environmentBundles;
        public string[] actorItemSetNames;
    }

    [Serializable]
    public class SpawnSettings
    {
        public TerrainChunkSet initialChunkSet;
        public SpawnManager.QueuedSpawn[] initialQueuedSpawns;
        public SpawnParams[] spawnParams;
        public SpawnParams[] npcSpawnParams;
        public SpawnParams[] npcTitleSpawnParams;
        public SpawnParams[] cloudSpawnParams;

        public SpawnParams distanceMarkerSpawnParams;
        public SpawnParams bestDistanceSign;
        public BackgroundObject[] backgroundObjects;
        public Threat threatPrefab;

        public float playerSpawnHeightOffset = 3;
        public FloatRange npcTitleSpawnDelay = new FloatRange(2, 10);
        public float npcTitleSpawnPosition = -25.0f;

        public List<Powerup> powerups = new List<Powerup>();
    }

    [Serializable]
    public class EnvironmentSettings
    {
        public CameraSettings cameraSettings;
        public Vector3 titlePivotOffset;
        public SkyDome skyDomePrefab;
        public GameObject[] otherPrefabs;
        public float terrainLightmapScale = 0;
        public Texture2D[] lightmaps = null;

        /// <summary>
        /// OnInstantiated and every Update read this through its float conversion; LowGravity
        /// registers a callback on it while active.
        /// </summary>
        public ModifiableFloat gravity = -50.0f;
        public float lateralDragMultiplier = 1.0f;

        public float backgroundObjectLightmapScale = 1.0f;
    }

    public AssetSettings assetSettings;
    public SpawnSettings spawnSettings;
    public EnvironmentSettings environmentSettings;
    public Player deadPlayerPrefab;

    [Tooltip("Run the game with this location to automatically populate preallocations list")]
    public Pool.Preallocation[] preallocations;

    public static Location Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// RecentreOrigin raises these in a fixed order: PreOriginChanged, then OriginChanged with the
    /// shift, then PostOriginChanged. LowGravity uses the Pre/Post pair to switch its particle
    /// simulation space around the shift.
    /// </summary>
    public static Action PreOriginChanged;
    public static Action<Vector3> OriginChanged;
    public static Action PostOriginChanged;

    /// <summary>
    /// Sum of every delta applied by RecentreOrigin; Reload sets it back to zero.
    /// </summary>
    public Vector2 AccumulatedOriginOffset
    {
        get { return m_accumulatedOriginOffset; }
    }

    /// <summary>
    /// Update compares only the camera's positive x against this, so moving left or vertically
    /// never triggers a recentre.
    /// </summary>
    private const float RecentreOriginThresholdDistance = 10000.0f;

    public static Action Loaded;
    public static Action Unloaded;

    private List<GameObject> m_instances = new List<GameObject>();
    private float m_titleSpawnTimer;
    /// <summary>
    /// Shuffled bag of title spawn entries; it is refilled only when empty and is cleared each time
    /// the title screen opens.
    /// </summary>
    private List<SpawnParams> m_titleSpawnQueue = new List<SpawnParams>();

    private Vector2 m_accumulatedOriginOffset;

    /// <summary>
    /// Opens a bundle reference scope named after the location; OnInstantiated closes it after
    /// adding the new copy's references. The old copy is destroyed immediately, so its OnDestroy
    /// releases its references before the next asset loads. If no asset is found, nothing is
    /// instantiated. Once the copy exists, the source asset is unloaded.
    /// </summary>
    public static void Load(string locationName)
    {
        BundleManager.Instance.BeginReferenceScope(locationName);

        if (Instance)
            DestroyImmediate(Instance.gameObject);

        Location location = AssetManager.LoadAsset<Location>("Locations/" + locationName);

        if (!location)
            return;

        Instance = Instantiate(location);
        Instance.name = location.name;
        Instance.OnInstantiated();

        AssetManager.UnloadAsset(location);
    }

    /// <summary>
    /// Load replaces Instance with a new object, which raises Loaded from OnInstantiated before
    /// this method raises it again.
    /// </summary>
    public void Reload()
    {
        Unloaded();
        Load(Instance.name);
        m_accumulatedOriginOffset = Vector2.zero;
        Loaded();
    }

    public Player GetDeadPlayerPrefab()
    {
        return deadPlayerPrefab;
    }

    /// <summary>
    /// Places the threat at the given x on the extrapolated terrain height and parents it to the
    /// location, so it is destroyed along with the location.
    /// </summary>
    public void SpawnThreat(float posX)
    {
        if (!spawnSettings.threatPrefab)
            return;

        Vector3 position = new Vector3(posX, 0);
        position.y = Terrain.Instance.GetExtrapolatedHeight(position.x);

        Threat newThreat = Instantiate(spawnSettings.threatPrefab, position, Quaternion.identity);
        newThreat.transform.parent = transform;
    }

    /// <summary>
    /// Moves the world so the camera's rounded position becomes the origin. For example, a camera
    /// at (10000.6, 42.3) gives a delta of (-10001, -42), so the shift is always whole units. The
    /// offset is added before OriginChanged, so its listeners read the updated total.
    /// </summary>
    public void RecentreOrigin()
    {
        Vector2 position = MainCamera.Instance.transform.position;
        Vector2 delta = new Vector2(-Mathf.Round(position.x), -Mathf.Round(position.y));

        if (PreOriginChanged != null)
            PreOriginChanged();

        m_accumulatedOriginOffset += delta;

        if (OriginChanged != null)
            OriginChanged(delta);

        if (PostOriginChanged != null)
            PostOriginChanged();
    }

    /// <summary>
    /// Counts down a random delay and, when it runs out, spawns one queued NPC on the ground at
    /// npcTitleSpawnPosition. An empty queue is refilled with two copies of each title entry the
    /// current starting mount does not exclude, then shuffled, so each entry appears twice per
    /// cycle in random order. If no entry is eligible, the method returns without resetting the
    /// timer, so the check repeats every frame.
    /// </summary>
    private void UpdateTitleSpawns()
    {
        if (Instance.spawnSettings.npcSpawnParams.Length == 0)
            return;

        m_titleSpawnTimer -= Time.deltaTime;

        if (m_titleSpawnTimer > 0)
            return;

        SpawnParams[] spawnParamsList = Instance.spawnSettings.npcTitleSpawnParams;

        if (spawnParamsList.Length == 0)
            return;

        if (m_titleSpawnQueue.Count == 0)
        {
            // A null starting mount excludes nothing.
            StartingMount startingMount = Mission.Instance.GetCurrentStartingMount();

            foreach (SpawnParams spawnParams in Instance.spawnSettings.npcTitleSpawnParams)
            {
                if (!startingMount || !startingMount.excludeTitleSpawnParams.Contains(spawnParams))
                {
                    for (int i = 0; i < 2; i++)
                        m_titleSpawnQueue.Add(spawnParams);
                }
            }

            ListUtils.Shuffle(m_titleSpawnQueue);
        }

        if (m_titleSpawnQueue.Count == 0)
            return;
        
        SpawnParams spawnParamss = m_titleSpawnQueue[0];
        m_titleSpawnQueue.RemoveAt(0);

        Vector3 spawnPosition = new Vector3(spawnSettings.npcTitleSpawnPosition, 0, 0);
        Vector2 normal = Vector2.up;
        // Samples the ground height and normal at the spawn x; the entry's terrain offset is added
        // on top, and the normal sets the tilt when matchSlopeRotation is on.
        PhysicsManager.Instance.GetGroundHeightAndNormal(spawnPosition.x, out spawnPosition.y, out normal);
        spawnPosition.y += spawnParamss.terrainHeightOffset;

        Quaternion spawnRotation = Quaternion.identity;

        if (spawnParamss.matchSlopeRotation)
            spawnRotation = GeometryUtils.QuaternionFromUp(normal);

        SpawnManager.GetInstance(SpawnLayer.NPCs).ManualSpawn(spawnParamss, spawnPosition, spawnRotation, SpawnManager.SpawnFlags.IgnoreDistance);
        // A fresh random delay from npcTitleSpawnDelay starts only after a successful spawn.
        m_titleSpawnTimer = spawnSettings.npcTitleSpawnDelay.GetRandomValue();
    }

    /// <summary>
    /// Adds this copy's references inside the scope Load opened, then closes it. Only the sky dome
    /// is recorded in m_instances. Lightmaps are replaced only when the settings list some. Loaded
    /// is raised last, so its listeners see gravity and drag already applied.
    /// </summary>
    private void OnInstantiated()
    {
        BundleManager.Instance.AddReference(assetSettings.environmentBundles, this);

        foreach (string actorItemSetName in assetSettings.actorItemSetNames)
            ItemManager.Instance.GetItemSet(actorItemSetName).AddReference(this);

        BundleManager.Instance.EndReferenceScope(name);

        m_instances.Add(TransformUtils.Instantiate(environmentSettings.skyDomePrefab, transform).gameObject);

        foreach (GameObject prefab in environmentSettings.otherPrefabs)
            TransformUtils.Instantiate(prefab, transform);

        if (environmentSettings.lightmaps != null && environmentSettings.lightmaps.Length > 0)
        {
            LightmapData[] lightmapData = new LightmapData[environmentSettings.lightmaps.Length];

            for (int i = 0; i < environmentSettings.lightmaps.Length; i++)
                lightmapData[i] = new LightmapData() { lightmapColor = environmentSettings.lightmaps[i] };

            LightmapSettings.lightmapsMode = LightmapsMode.NonDirectional;
            LightmapSettings.lightmaps = lightmapData;
        }

        // The timer is primed only when there are title entries; otherwise it starts at zero.
        if (Instance.spawnSettings.npcTitleSpawnParams.Length > 0)
            m_titleSpawnTimer = spawnSettings.npcTitleSpawnDelay.GetRandomValue();

        Physics2D.gravity = new Vector2(0, environmentSettings.gravity);
        PhysicsManager.Instance.LateralDragMultiplier = environmentSettings.lateralDragMultiplier;

        // OnDestroy removes this handler, so both must reach the same title screen.
        GUIScreen.Get<GUIScreen_Title>().Opening += OnTitleScreenOpening;

        Loaded();
    }

    /// <summary>
    /// Releases the references taken in OnInstantiated. During application quit, it skips clearing
    /// lightmaps and raising Unloaded.
    /// </summary>
    private void OnDestroy()
    {
        GUIScreen.Get<GUIScreen_Title>().Opening -= OnTitleScreenOpening;

        BundleManager.Instance.RemoveReference(assetSettings.environmentBundles, this);

        foreach (string actorItemSetName in assetSettings.actorItemSetNames)
            ItemManager.Instance.GetItemSet(actorItemSetName).RemoveReference(this);

        if (!GameManager.HasApplicationQuit)
        {
            LightmapSettings.lightmaps = new LightmapData[0];
            Unloaded();
        }
    }

    private void OnTitleScreenOpening(GUIScreen screen)
    {
        // Clearing forces the next spawn to build a freshly shuffled queue for the current
        // starting mount.
        m_titleSpawnQueue.Clear();
    }

    private void Update()
    {
        if (GUIScreen.Get<GUIScreen_Title>().IsOpen)
            UpdateTitleSpawns();

        if (MainCamera.Instance.transform.position.x > RecentreOriginThresholdDistance)
            RecentreOrigin();

        Physics2D.gravity = new Vector2(0, environmentSettings.gravity);
    }
}
