using UnityEngine;

/// <summary>
/// Rides with the local player and pulls coins and tokens within radius towards it.
/// </summary>
public class MagnetBackpack : MonoBehaviour
{
	public float radius = 10.0f;
	public float pullSpeed = 40.0f;

	void Update()
	{
		if (!Player.Instance)
			return;

		Vector3 playerPosition = Player.Instance.transform.position;
		transform.position = playerPosition;

		float step = pullSpeed * Time.deltaTime;

		foreach (Collectable collectable in Collectable.Active.ToArray())
		{
			if (!(collectable is Collectable_Coin) && !(collectable is Collectable_Token))
				continue;

			Vector3 position = collectable.transform.position;

			if ((position - playerPosition).sqrMagnitude <= radius * radius)
				collectable.transform.position = Vector3.MoveTowards(position, playerPosition, step);
		}
	}
}
