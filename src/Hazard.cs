using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Something that hurts the player on contact (rocks, trees); players test it in their own update.
/// </summary>
public class Hazard : MonoBehaviour
{
	public static List<Hazard> Active = new List<Hazard>();

	public string category = string.Empty;
	public float radius = 1.0f;

	/// <summary>
	/// Fraction of speed the player keeps after a damaging hit.
	/// </summary>
	public float speedMultiplier = 0.5f;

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
