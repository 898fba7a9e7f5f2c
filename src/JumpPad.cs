/*
 * When a collider enters this trigger, adds pushVelocity, rotated into world space, to its Actor
 * and destroys its AvalancheDestroyable.
 */
using UnityEngine;

public class JumpPad : MonoBehaviour
{
	public Vector2	pushVelocity = new Vector2(0,10);

	void OnTriggerEnter2D(Collider2D collider)
	{
		Actor actor = collider.GetComponent<Actor>();
		if (actor)
		{
			actor.Velocity += (Vector2)transform.TransformDirection(pushVelocity);
		}

		AvalancheDestroyable destroyable = collider.GetComponent<AvalancheDestroyable>();
		if(destroyable)
		{
			destroyable.Destroy(collider.GetComponent<Player>());
		}
	}
}
