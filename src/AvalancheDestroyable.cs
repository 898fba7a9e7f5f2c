using UnityEngine;

/// <summary>
/// A world object that breaks apart when the avalanche, a jump pad or a player smashes it.
/// </summary>
public class AvalancheDestroyable : MonoBehaviour
{
	public GameObject destroyEffect;

	public static System.Action<AvalancheDestroyable, Player> Destroyed;

	/// <summary>
	/// Spawns the effect and returns the object to the pool; destroyer may be null.
	/// </summary>
	public void Destroy(Player destroyer)
	{
		if (destroyEffect)
			Pool.Spawn(destroyEffect, transform.position, transform.rotation);

		if (Destroyed != null)
			Destroyed(this, destroyer);

		Pool.Despawn(gameObject);
	}
}
