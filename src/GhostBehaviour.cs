using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks a ghost following the player; Instances holds the active ones.
/// </summary>
public class GhostBehaviour : MonoBehaviour
{
	public static List<GhostBehaviour> Instances = new List<GhostBehaviour>();

	void OnEnable()
	{
		Instances.Add(this);
	}

	void OnDisable()
	{
		Instances.Remove(this);
	}
}
