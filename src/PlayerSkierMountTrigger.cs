using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A rideable character on the slope: a player landing on it from the air mounts it, becoming
/// mountPrefab for a while.
/// </summary>
public class PlayerSkierMountTrigger : MonoBehaviour
{
	public static List<PlayerSkierMountTrigger> Active = new List<PlayerSkierMountTrigger>();

	public string mountCategory = string.Empty;
	public Player mountPrefab;
	public float radius = 2.0f;

	public bool Overlaps(Vector3 position)
	{
		return (position - transform.position).sqrMagnitude <= radius * radius;
	}

	void OnEnable()
	{
		Active.Add(this);
	}

	void OnDisable()
	{
		Active.Remove(this);
	}
}
