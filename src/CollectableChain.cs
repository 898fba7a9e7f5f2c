using UnityEngine;

/// <summary>
/// Prefab of a group of collectables laid out along length metres of the route.
/// </summary>
public class CollectableChain : MonoBehaviour
{
	public float length = 20.0f;
	public float heightAboveGround = 1.0f;
}
