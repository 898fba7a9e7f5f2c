using UnityEngine;

/// <summary>
/// What to spawn along the route and how to place it on the ground.
/// </summary>
public class SpawnParams : MonoBehaviour
{
	public GameObject prefab;
	public float terrainHeightOffset = 0.0f;
	public bool matchSlopeRotation = false;

	/// <summary>
	/// Distance between two spawns of this entry along the route.
	/// </summary>
	public float minSpacing = 50.0f;
	public float maxSpacing = 150.0f;
}
