using UnityEngine;

/// <summary>
/// Returning false from CollisionTest means the actor passes through and the object breaks; true
/// means a normal solid hit.
/// </summary>
public class BreakableCollisionHandler: CollisionHandler
{
	[TooltipAttribute("Should this only break if player is airbourne?")]
	public bool airCollisionOnly = false;

	[TooltipAttribute("Max speed of the actor along the normal of the collision before breaking")]
	public float maxNormalSpeed = 50.0f;						// Max speed in the direction of the normal of the collision before breaking

	[TooltipAttribute("Max angle from the collision normal to the world up vector before breaking. A value of 180 or greater will mean this can't be broken based on angle")]
	public float maxNormalAngle = 30.0f;						// Max angle from the collision normal to the world up vector before breaking. Values >= 180 are ignored.

	[TooltipAttribute("Optional effect to spawn when broken")]
	public GameObject breakEffect = null;						// Optional effect to spawn when broken

	[TooltipAttribute("Optional hazard that will be hit when broken")]
	public Hazard hazard = null;								// Optional hazard that will be hit when broken

	[TooltipAttribute("Once broken can this be collided with again by the same actor?")]
	public bool enableCollisionOnExit = false;					// Once broken can this be collided with again by the same actor?

	// If not null this object's destroyable will be destroyed when broken
	[TooltipAttribute("The root game objec that contains a Destroyable component")]
	public AvalancheDestroyable destroyableOwner = null;

	// Destroy this object is always broken, otherwise category rules apply.
	[TooltipAttribute("Always destroy this object when broken. Requires a Destroyable Owner")]
	public bool alwaysDestroy = false;

	/// <summary>
	/// A trigger is only needed when re-collision after exit is allowed, because TriggerExit
	/// restores collision with the main collider.
	/// </summary>
	protected override bool CreateTriggerOnAwake
	{
		get
		{
			return enableCollisionOnExit;
		}
	}

	public override bool CollisionTest(Actor actor, Actor.ContactInfo contactInfo)
	{
		// Did we hit while air borne?
		if(airCollisionOnly && actor.OnGround)
		{
			// On the ground so don't break
			return true;
		}

		// Check against max normal speed
		if(contactInfo.normalSpeed > maxNormalSpeed)
		{
			return false;
		}

		// Check against max normal angle to world up
		float angle = Mathf.Atan2(contactInfo.normal.x, contactInfo.normal.y) * Mathf.Rad2Deg - transform.eulerAngles.z;
		angle = Mathf.Abs(GeometryUtils.NormaliseAngle180(angle));
		if(maxNormalAngle < 180.0f && angle > maxNormalAngle)
		{
			return false;
		}

		// Actors that break this category on touch break it once the angle reaches their own
		// threshold.
		if(actor.basePhysics.breakOnTouchCategories.Contains(category) == true
			&& angle >= actor.basePhysics.breakOnTouchNormalAngleThreshold)
		{
			return false;
		}

		// Does this hit pass the player rule then return the player rule
		Player player = actor.GetComponent<Player>();
		// The player's own rule can break it even when every other test passes.
		if(player && player.ShouldBreak(this, contactInfo))
		{
			return false;
		}

		return true;
	}

	public override void CollisionIgnore(Actor actor, Actor.ContactInfo contactInfo)
	{
		base.CollisionIgnore (actor, contactInfo);

		// Spawn Break effect
		if (breakEffect)
		{
			Quaternion rotation = GeometryUtils.QuaternionFromUp(contactInfo.normal);
			Pool.Spawn(breakEffect, contactInfo.position, rotation);
		}

		// Hit the hazard if required
		if(hazard)
		{
			Player player = actor.GetComponent<Player>();
			if(player)
			{
				player.Hit(hazard);
			}
		}

		// Only destroyed when forced or when the actor's destroy categories include this category,
		// and only if an owner is set.
		if(alwaysDestroy || actor.basePhysics.destroyOnBreakCategories.Contains(category) == true)
		{
			// Tell destroyable owner to destroy itself
			if(destroyableOwner)
			{
				destroyableOwner.Destroy(actor.GetComponent<Player>());
			}
		}
	}
}
