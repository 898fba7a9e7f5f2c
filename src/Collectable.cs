using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pickup on the route; the player collects it when it comes within radius.
/// </summary>
public class Collectable : MonoBehaviour
{
	public static List<Collectable> Active = new List<Collectable>();
	public static System.Action<Player, Collectable> OnPlayerCollect;

	public string category = string.Empty;
	public float radius = 1.5f;

	public bool Overlaps(Vector3 position)
	{
		return (position - transform.position).sqrMagnitude <= radius * radius;
	}

	public void Collect(Player player)
	{
		if (OnPlayerCollect != null)
			OnPlayerCollect(player, this);

		OnCollected(player);

		Pool.Despawn(gameObject);
	}

	protected virtual void OnCollected(Player player)
	{
	}

	protected virtual void OnEnable()
	{
		Active.Add(this);
	}

	protected virtual void OnDisable()
	{
		Active.Remove(this);
	}
}
