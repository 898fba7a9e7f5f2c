/*
 * Moves a circular body each frame with its own integration. While grounded, it eases horizontal
 * speed toward TargetSpeed and sits on the height PhysicsManager.Instance reports at its x. While
 * airborne, gravity pulls it down until it reaches the ground no faster upward than the slope
 * would carry it. Take-off and landing raise LeftGroundCallback and LandedCallback. After each
 * move, UpdateContacts tests the circle against every enabled collider outside its own hierarchy
 * and keeps m_touchingColliders, so enter and exit handlers run only when a touch starts or ends.
 * Colliders in m_ignoredColliders skip solid-contact handling, but triggers still fire for them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A body that moves over the slope in its own code (the engine stand-in simulates no physics):
/// gravity while airborne, sliding along the ground while grounded, landing and take-off reported
/// through LeftGroundCallback and LandedCallback.
/// </summary>
[RequireComponent(typeof(CircleCollider2D))]
public class Actor : MonoBehaviour
{
	[Serializable]
	public class BasePhysics
	{
		public float maxSpeed = 20.0f;
		/// <summary>
		/// Change in horizontal speed per second while grounded; with 10 and a 0.02 s frame, speed
		/// moves at most 0.2 toward TargetSpeed.
		/// </summary>
		public float acceleration = 10.0f;
		/// <summary>
		/// Multiplies gravity only while airborne; grounded motion never reads it.
		/// </summary>
		public float gravityScale = 1.0f;
		public List<string> breakOnTouchCategories = new List<string>();
		public float breakOnTouchNormalAngleThreshold = 0.0f;
		public List<string> destroyOnBreakCategories = new List<string>();
	}

	public class ContactInfo
	{
		public Vector2 position;
		public Vector2 normal = Vector2.up;
		/// <summary>
		/// Speed into the surface, the negated dot of velocity and normal; falling at (0, -10) onto
		/// flat ground gives 10.
		/// </summary>
		public float normalSpeed;
	}

	/// <summary>
	/// Used only when Physics2D.gravity.y is exactly zero.
	/// </summary>
	public const float DefaultGravity = -50.0f;

	public BasePhysics basePhysics = new BasePhysics();

	public System.Action<Actor> LeftGroundCallback;
	public System.Action<Actor, ContactInfo> LandedCallback;

	Vector2 m_velocity;
	bool m_onGround = true;
	/// <summary>
	/// Vertical velocity left at the end of the previous step; Update compares against it to notice
	/// an upward push applied between frames.
	/// </summary>
	float m_groundVelocityY;
	bool m_isBurning;
	Collider2D m_lastGroundContactCollider;
	CollisionHandler m_lastGroundContactCollisionHandler;
	List<Collider2D> m_ignoredColliders = new List<Collider2D>();
	/// <summary>
	/// Colliders touched last step; a collider's enter or exit handlers run only when its
	/// membership here changes.
	/// </summary>
	List<Collider2D> m_touchingColliders = new List<Collider2D>();

	public Vector2 Velocity
	{
		get { return m_velocity; }
		set { m_velocity = value; }
	}

	public bool OnGround
	{
		get { return m_onGround; }
	}

	public bool IsBurning
	{
		get { return m_isBurning; }
		set { m_isBurning = value; }
	}

	public Collider2D LastGroundContactCollider
	{
		get { return m_lastGroundContactCollider; }
	}

	public CollisionHandler LastGroundContactCollisionHandler
	{
		get { return m_lastGroundContactCollisionHandler; }
	}

	public PhysicsMaterial2D LastGroundContactMaterial
	{
		get { return m_lastGroundContactCollider ? m_lastGroundContactCollider.sharedMaterial : null; }
	}

	/// <summary>
	/// Stops (or restores) contacts between this actor and a collider.
	/// </summary>
	public void IgnoreCollision(Collider2D collider, bool ignore)
	{
		if (!collider)
			return;

		if (ignore)
		{
			if (!m_ignoredColliders.Contains(collider))
				m_ignoredColliders.Add(collider);
		}
		else
		{
			m_ignoredColliders.Remove(collider);
		}
	}

	public bool IsCollisionIgnored(Collider2D collider)
	{
		return m_ignoredColliders.Contains(collider);
	}

	/// <summary>
	/// Leaves the ground with an upward push.
	/// </summary>
	public void Jump(float speed)
	{
		// Downward speed is dropped before adding, so a jump of 12 while falling at -5 gives 12,
		// while rising at 3 it gives 15.
		m_velocity.y = Mathf.Max(m_velocity.y, 0.0f) + speed;

		// An airborne jump only adds speed; the callback fires once per take-off.
		if (m_onGround)
		{
			m_onGround = false;

			if (LeftGroundCallback != null)
				LeftGroundCallback(this);
		}
	}

	protected virtual float TargetSpeed
	{
		get { return basePhysics.maxSpeed; }
	}

	protected virtual void Update()
	{
		float deltaTime = Time.deltaTime;

		// A paused frame or a missing manager leaves position and velocity untouched.
		if (deltaTime <= 0.0f || !PhysicsManager.Instance)
			return;

		float gravity = Physics2D.gravity.y != 0.0f ? Physics2D.gravity.y : DefaultGravity;
		Vector3 position = transform.position;

		// A grounded actor pushed upwards since its last step (by a jump pad) takes off.
		if (m_onGround && m_velocity.y > Mathf.Max(m_groundVelocityY, 0.0f))
		{
			m_onGround = false;

			if (LeftGroundCallback != null)
				LeftGroundCallback(this);
		}

		if (m_onGround)
		{
			// Grounded speed is stepped, not snapped, toward TargetSpeed, so subclasses overriding
			// it get a gradual change.
			m_velocity.x = Mathf.MoveTowards(m_velocity.x, TargetSpeed, basePhysics.acceleration * deltaTime);
		}
		else
		{
			m_velocity.y += gravity * basePhysics.gravityScale * deltaTime;
		}

		position.x += m_velocity.x * deltaTime;
		position.y += m_velocity.y * deltaTime;

		float groundHeight;
		Vector2 normal;
		PhysicsManager.Instance.GetGroundHeightAndNormal(position.x, out groundHeight, out normal);

		// Velocity along the slope when grounded: moving right descends by the slope's gradient.
		float groundVelocityY = normal.y != 0.0f ? -m_velocity.x * normal.x / normal.y : 0.0f;

		if (m_onGround)
		{
			// Grounded actors follow the terrain exactly, so the y step just applied is discarded.
			position.y = groundHeight;
			m_velocity.y = groundVelocityY;
		}
		else if (position.y <= groundHeight && m_velocity.y <= groundVelocityY)
		{
			// Landing needs the actor at or below the ground and not rising faster than the slope,
			// so one climbing away from a rising slope stays airborne.
			ContactInfo contactInfo = new ContactInfo();
			contactInfo.position = new Vector2(position.x, groundHeight);
			contactInfo.normal = normal;
			// Taken before velocity.y is replaced, so it holds the impact speed.
			contactInfo.normalSpeed = -Vector2.Dot(m_velocity, normal);

			position.y = groundHeight;
			m_velocity.y = groundVelocityY;
			m_onGround = true;

			if (LandedCallback != null)
				LandedCallback(this, contactInfo);
		}

		transform.position = position;
		// Must be stored after the landing or snap, or the next frame's take-off test would
		// compare against a stale value.
		m_groundVelocityY = m_velocity.y;
		UpdateContacts(position);
	}

	/// <summary>
	/// The 2D contacts of this actor's own movement: entering a trigger sends it OnTriggerEnter2D
	/// (and its CollisionHandler TriggerEnter), leaving it the exits; touching a solid collider with
	/// a CollisionHandler asks CollisionTest, passing through after CollisionIgnore when it answers
	/// false, else stopping against it after CollisionEnter.
	/// </summary>
	void UpdateContacts(Vector2 position)
	{
		// Without a CircleCollider2D the radius is 0 and the actor is tested as a point.
		CircleCollider2D ownCollider = GetComponent<CircleCollider2D>();
		float radius = ownCollider ? ownCollider.radius : 0.0f;

		foreach (Collider2D collider in FindObjectsOfType<Collider2D>())
		{
			// Skips the actor's own colliders and those of its children.
			if (!collider.enabled || collider.transform.IsChildOf(transform))
				continue;

			ContactInfo contactInfo;
			bool touching = Touches(collider, position, radius, out contactInfo);
			// Replaces whatever normal speed Touches set with one from the current velocity.
			contactInfo.normalSpeed = -Vector2.Dot(m_velocity, contactInfo.normal);
			bool wasTouching = m_touchingColliders.Contains(collider);
			CollisionHandlerTrigger handlerTrigger = collider.isTrigger ? collider.GetComponent<CollisionHandlerTrigger>() : null;
			CollisionHandler handler = collider.isTrigger ? null : collider.GetComponent<CollisionHandler>();

			if (touching && !wasTouching)
			{
				m_touchingColliders.Add(collider);

				if (collider.isTrigger)
				{
					if (handlerTrigger && handlerTrigger.handler)
						handlerTrigger.handler.TriggerEnter(this);

					collider.SendMessage("OnTriggerEnter2D", ownCollider, SendMessageOptions.DontRequireReceiver);
				}
				else if (handler && !IsCollisionIgnored(collider))
				{
					if (!handler.CollisionTest(this, contactInfo))
					{
						handler.CollisionIgnore(this, contactInfo);
					}
					else
					{
						handler.CollisionEnter(this, contactInfo);

						// Removes only the part of velocity pointing into the surface; velocity
						// (4, -3) against an upward normal becomes (4, 0).
						float speedIntoSurface = Vector2.Dot(m_velocity, contactInfo.normal);

						if (speedIntoSurface < 0.0f)
							m_velocity -= contactInfo.normal * speedIntoSurface;
					}
				}
			}
			else if (!touching && wasTouching)
			{
				m_touchingColliders.Remove(collider);

				if (collider.isTrigger)
				{
					if (handlerTrigger && handlerTrigger.handler)
						handlerTrigger.handler.TriggerExit(this);

					collider.SendMessage("OnTriggerExit2D", ownCollider, SendMessageOptions.DontRequireReceiver);
				}
				else if (handler && !IsCollisionIgnored(collider))
				{
					handler.CollisionExit(this, contactInfo);
				}
			}
		}

		// Drops entries whose collider was destroyed, since those never receive an exit.
		m_touchingColliders.RemoveAll(c => !c);
	}

	/// <summary>
	/// Whether a circle of the given radius at position touches the collider's shape; the contact
	/// normal points from the shape's nearest point to the circle (the shape's up when inside it).
	/// </summary>
	static bool Touches(Collider2D collider, Vector2 position, float radius, out ContactInfo contactInfo)
	{
		Transform colliderTransform = collider.transform;
		Vector3 scale = colliderTransform.lossyScale;
		// The radius is scaled by the collider's x scale alone; the floor of 0.0001 prevents
		// division by zero.
		float localRadius = radius / Mathf.Max(Mathf.Abs(scale.x), 0.0001f);
		Vector2 local = (Vector2)colliderTransform.InverseTransformPoint(position) - collider.offset;
		Vector2 nearest = local;
		bool inside = false;

		if (collider is CircleCollider2D)
		{
			float circleRadius = ((CircleCollider2D)collider).radius;
			inside = local.sqrMagnitude <= circleRadius * circleRadius;
			nearest = local.sqrMagnitude > 0.0f ? local.normalized * circleRadius : Vector2.zero;
		}
		else if (collider is BoxCollider2D)
		{
			Vector2 half = ((BoxCollider2D)collider).size * 0.5f;
			nearest = new Vector2(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y));
			// A point is inside the box exactly when clamping leaves it unchanged.
			inside = nearest == local;
		}
		else
		{
			Vector2[] points = collider is EdgeCollider2D ? ((EdgeCollider2D)collider).points : collider is PolygonCollider2D ? ((PolygonCollider2D)collider).points : new Vector2[0];
			bool closed = collider is PolygonCollider2D;
			float bestDistance = float.MaxValue;
			// An edge chain of n points has n - 1 segments; a polygon also closes back to its
			// first point through the modulo below.
			int count = closed ? points.Length : points.Length - 1;

			for (int i = 0; i < count; i++)
			{
				Vector2 a = points[i];
				Vector2 b = points[(i + 1) % points.Length];
				Vector2 ab = b - a;
				// Projects onto the segment and clamps to its ends; a zero-length segment uses its
				// start point.
				float t = ab.sqrMagnitude > 0.0f ? Mathf.Clamp01(Vector2.Dot(local - a, ab) / ab.sqrMagnitude) : 0.0f;
				Vector2 point = a + ab * t;
				float distance = (local - point).sqrMagnitude;

				if (distance < bestDistance)
				{
					bestDistance = distance;
					nearest = point;
				}

				// Crossing count for the point-in-polygon test.
				if (closed && ((a.y > local.y) != (b.y > local.y)) && local.x < a.x + (local.y - a.y) * ab.x / ab.y)
					inside = !inside;
			}
		}

		Vector2 offset = local - nearest;
		contactInfo = new ContactInfo();
		contactInfo.position = colliderTransform.TransformPoint(nearest + collider.offset);
		// Inside a shape, or exactly on it, the offset gives no direction, so the collider's up is
		// used instead.
		contactInfo.normal = !inside && offset.sqrMagnitude > 0.0f ? ((Vector2)colliderTransform.TransformDirection(offset)).normalized : (Vector2)colliderTransform.up;
		// Contact means inside the shape or within the local radius of its nearest point.
		return inside || offset.sqrMagnitude <= localRadius * localRadius;
	}
}
