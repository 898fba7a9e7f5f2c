using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A body that moves over the slope in its own code (the engine stand-in simulates no physics):
/// gravity while airborne, sliding along the ground while grounded, landing and take-off reported
/// through LeftGroundCallback and LandedCallback.
/// </summary>
public class Actor : MonoBehaviour
{
	[Serializable]
	public class BasePhysics
	{
		public float maxSpeed = 20.0f;
		public float acceleration = 10.0f;
		public float gravityScale = 1.0f;
		public List<string> breakOnTouchCategories = new List<string>();
		public float breakOnTouchNormalAngleThreshold = 0.0f;
		public List<string> destroyOnBreakCategories = new List<string>();
	}

	public class ContactInfo
	{
		public Vector2 position;
		public Vector2 normal = Vector2.up;
		public float normalSpeed;
	}

	public const float DefaultGravity = -50.0f;

	public BasePhysics basePhysics = new BasePhysics();

	public System.Action<Actor> LeftGroundCallback;
	public System.Action<Actor, ContactInfo> LandedCallback;

	Vector2 m_velocity;
	bool m_onGround = true;
	bool m_isBurning;
	Collider2D m_lastGroundContactCollider;
	CollisionHandler m_lastGroundContactCollisionHandler;
	List<Collider2D> m_ignoredColliders = new List<Collider2D>();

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
		m_velocity.y = Mathf.Max(m_velocity.y, 0.0f) + speed;

		if (m_onGround)
		{
			m_onGround = false;

			if (LeftGroundCallback != null)
				LeftGroundCallback(this);
		}
	}

	/// <summary>
	/// Records the ground collider last stood on (for surface-based challenges).
	/// </summary>
	public void SetGroundContact(Collider2D collider)
	{
		m_lastGroundContactCollider = collider;
		m_lastGroundContactCollisionHandler = collider ? collider.GetComponent<CollisionHandler>() : null;
	}

	protected virtual float TargetSpeed
	{
		get { return basePhysics.maxSpeed; }
	}

	protected virtual void Update()
	{
		float deltaTime = Time.deltaTime;

		if (deltaTime <= 0.0f || !PhysicsManager.Instance)
			return;

		float gravity = Physics2D.gravity.y != 0.0f ? Physics2D.gravity.y : DefaultGravity;
		Vector3 position = transform.position;

		if (m_onGround)
		{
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
			position.y = groundHeight;
			m_velocity.y = groundVelocityY;
		}
		else if (position.y <= groundHeight && m_velocity.y <= groundVelocityY)
		{
			ContactInfo contactInfo = new ContactInfo();
			contactInfo.position = new Vector2(position.x, groundHeight);
			contactInfo.normal = normal;
			contactInfo.normalSpeed = -Vector2.Dot(m_velocity, normal);

			position.y = groundHeight;
			m_velocity.y = groundVelocityY;
			m_onGround = true;

			if (LandedCallback != null)
				LandedCallback(this, contactInfo);
		}

		transform.position = position;
	}
}
