/*
 * Base behaviour for a 2D collider that actors consult when they touch it. Awake caches the
 * sibling Collider2D, can turn it into a one-way platform, and can build a trigger copy of its
 * shape on a child object. Subclasses override CollisionTest to judge a contact and the other
 * hooks to react to it. CollisionIgnore makes the actor stop colliding with this collider, and
 * TriggerExit turns collision back on. Collider and CreateTrigger depend on Awake having run,
 * because m_collider is only set there.
 */
using UnityEngine;

public class CollisionHandler: MonoBehaviour
{
	public bool oneWay = false;

	// Used by Actors to categorize normal vs breakable collisions
	public string category = string.Empty;

	[TooltipAttribute("This value will be subtracted from the normal speed for the hard landing test")]
	public float normalSoftenSpeed = 0.0f;

	// cached Collider2D
	private Collider2D m_collider;

	// Cached reference to trigger object
	private GameObject m_triggerObj;

	// Cached reference to trigger collider
	private Collider2D m_trigger;

	virtual protected bool CreateTriggerOnAwake
	{
		get {return false; }
	}

	public Collider2D Collider
	{
		get
		{
			return m_collider;
		}
	}

	/// <summary>
	/// The default keeps every contact; BreakableCollisionHandler overrides this and returns false
	/// when a hit should break it.
	/// </summary>
	public virtual bool CollisionTest(Actor actor, Actor.ContactInfo contactInfo)
	{
		return true;
	}

	/// <summary>
	/// Collision between this actor and the collider stays off until TriggerExit passes false for
	/// the same collider.
	/// </summary>
	public virtual void CollisionIgnore(Actor actor, Actor.ContactInfo contactInfo)
	{
		actor.IgnoreCollision(m_collider, true);
	}

	public virtual void CollisionEnter(Actor actor, Actor.ContactInfo contactInfo)
    {        
    }

	public virtual void CollisionStay(Actor actor, Actor.ContactInfo contactInfo) 
	{        
    }

	public virtual void CollisionExit(Actor actor, Actor.ContactInfo contactInfo)
    {        
    }

	public virtual void TriggerEnter(Actor actor)
	{        
    }

	public virtual void TriggerExit(Actor actor)
	{        
		// Restores the collision that CollisionIgnore turned off, so the actor can hit this
		// collider again once it leaves the trigger.
		actor.IgnoreCollision(Collider, false);
    }

	/// <summary>
	/// Returns the trigger collider of type T, building a "Trigger" child on the same layer with
	/// zero offset, no rotation and unit scale, so that copied points line up with this object. The
	/// argument only fixes T; its value is never read.
	/// </summary>
	T GetOrCreateTrigger<T>(T collider) where T : Collider2D
	{
		if(m_trigger && !(m_trigger is T))
		{
			Object.Destroy(m_trigger);
			// Clearing the reference makes the block below build a fresh trigger of the requested
			// type.
			m_trigger = null;
		}

		if (!m_trigger)
		{
			m_triggerObj = new GameObject("Trigger", typeof(CollisionHandlerTrigger), typeof(T));
			m_triggerObj.layer = gameObject.layer;

			Transform triggerTransform = m_triggerObj.transform;
			triggerTransform.parent = transform;
			triggerTransform.localPosition = Vector3.zero;
			triggerTransform.localRotation = Quaternion.identity;
			triggerTransform.localScale = Vector3.one;

			CollisionHandlerTrigger triggerComponent = m_triggerObj.GetComponent<CollisionHandlerTrigger>();
			triggerComponent.handler = this;

			m_trigger = m_triggerObj.GetComponent<T>();

			// Uses the same effector settings as Awake applies to the solid collider.
			if (oneWay)
			{
				PlatformEffector2D effector = m_triggerObj.AddComponent<PlatformEffector2D>();
				effector.useColliderMask = false;
				effector.surfaceArc = 90.0f;
				effector.sideArc = 0.0f;
				effector.useOneWay = true;
				m_trigger.usedByEffector = true;
			}
		}

		// Set on every call, including when an existing trigger is reused, so the returned
		// collider always acts as a trigger.
		m_trigger.isTrigger = true;
		return (T)m_trigger;
	}

	/// <summary>
	/// Only edge and polygon colliders get a trigger; other collider types are left without one.
	/// Clone gives the trigger its own point array.
	/// </summary>
	protected void CreateTrigger()
	{
		if(Collider is EdgeCollider2D)
		{
			EdgeCollider2D trigger = GetOrCreateTrigger((EdgeCollider2D)Collider);
			trigger.points = (Vector2[])((EdgeCollider2D)Collider).points.Clone();
		}
		else if(Collider is PolygonCollider2D)
		{
			PolygonCollider2D trigger = GetOrCreateTrigger((PolygonCollider2D)Collider);
			trigger.points = (Vector2[])((PolygonCollider2D)Collider).points.Clone();
		}
	}

	virtual protected void Awake()
	{
		m_collider = GetComponent<Collider2D>();
		// With no collider, or one that is already a trigger, no effector or trigger is set up.
		if(!m_collider)
		{
			return;
		}

		if(m_collider.isTrigger)
		{
			return;
		}

		if (oneWay)
		{
			PlatformEffector2D effector = GetComponent<PlatformEffector2D>();
			if (!effector)
			{
				effector = gameObject.AddComponent<PlatformEffector2D>();
			}

			// A surfaceArc of 90 degrees around local up with useOneWay lets contacts from outside
			// that arc pass through.
			effector.useColliderMask = false;
			effector.surfaceArc = 90.0f;
			effector.sideArc = 0.0f;
			effector.useOneWay = true;
			m_collider.usedByEffector = true;
		}

		// Force the creation of the collider trigger on awake if required
		if (CreateTriggerOnAwake)
		{
			// Overridable; BreakableCollisionHandler returns its enableCollisionOnExit here.
			CreateTrigger();
		}
	}
}
