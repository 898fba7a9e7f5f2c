/*
 * Steps the thrown Policeman through a state machine in FixedUpdate. Attack starts a WindUp timer,
 * and its expiry moves to AwaitingLaunch and straight on to InAir in the same step. Launch
 * detaches the Policeman from its parent and adds launchVelocity, and touching ground sets
 * OnGround. Only InAir enables collision. Reset re-parents the Policeman and returns it to
 * OnVehicle, the only state in which Attack is accepted.
 */
using UnityEngine;

public class Policeman : MonoBehaviour
{
	public enum State
	{
		OnVehicle = 0,
		WindUp = 1,
		AwaitingLaunch = 2,
		InAir = 3,
		OnGround = 4
	}

	public float collisionRadius = 2f;

	public float gravity = 30f;

	public float launchDelay = 0.5f;

	public Vector3 launchVelocity = new Vector3(10f, 8f);

	private State m_state;

	private Vector3 m_velocity;

	private Vector3 m_lastPosition;

	private float m_launchTimer;

	public bool IsAttacking => m_state != State.OnVehicle;

	public bool IsLaunched => m_state == State.InAir;

	public bool IsAttachedToVehicle => base.transform.parent != null;

	public bool IsCollisionEnabled => m_state == State.InAir;

	public bool Contains(Vector3 position)
	{
		if (IsCollisionEnabled && (position - base.transform.position).magnitude < collisionRadius)
		{
			return true;
		}
		return false;
	}

	private void UpdateMovement()
	{
		if (!IsAttachedToVehicle)
		{
			m_velocity.y -= gravity * Time.deltaTime;
			Vector3 position = base.transform.position;
			position += m_velocity * Time.deltaTime;
			float height = 0f;
			Vector2 normal = Vector2.up;
			PhysicsManager.Instance.GetGroundHeightAndNormal(position, ref height, ref normal);
			if (position.y <= height)
			{
				// OnGround ends collision; each grounded step also halves both velocity
				// components.
				m_state = State.OnGround;
				position.y = height;
				m_velocity.y *= 0.5f;
				m_velocity.x *= 0.5f;
				base.transform.rotation = GeometryUtils.QuaternionFromUp(normal);
			}
			base.transform.position = position;
		}
		else if (Time.fixedDeltaTime > 0f)
		{
			// While attached, velocity is estimated from position change so a launch inherits the
			// vehicle's motion. For example, 0.4 units per 0.02-second step gives an x of 20, so
			// the default launch leaves with an x of 30.
			m_velocity = (base.transform.position - m_lastPosition) / Time.fixedDeltaTime;
		}
		else
		{
			m_velocity = Vector3.zero;
		}
		m_lastPosition = base.transform.position;
	}

	public bool CanAttack()
	{
		if (IsAttacking)
		{
			return false;
		}
		return true;
	}

	public void Attack()
	{
		// A detached or already attacking Policeman ignores the call.
		if (IsAttachedToVehicle && !IsAttacking)
		{
			m_state = State.WindUp;
			m_launchTimer = launchDelay;
		}
	}

	private void Launch()
	{
		base.transform.parent = null;
		m_velocity += launchVelocity;
		m_state = State.InAir;
	}

	private bool CanLaunch()
	{
		return true;
	}

	public void Reset(Vector3 localPos, Quaternion localRot, Transform parent)
	{
		base.transform.parent = parent;
		base.transform.localPosition = localPos;
		base.transform.localRotation = localRot;
		// Resetting m_lastPosition keeps the jump to the new seat out of the next velocity
		// estimate.
		m_lastPosition = base.transform.position;
		m_state = State.OnVehicle;
		m_launchTimer = 0f;
	}

	private void UpdateAudio()
	{
	}

	private void Start()
	{
		Vector3 position = base.transform.position;
		float height = position.y;
		Vector2 normal = Vector2.up;
		PhysicsManager.Instance.GetGroundHeightAndNormal(position, ref height, ref normal);
		position.y = height;
		base.transform.position = position;
		base.transform.rotation = GeometryUtils.QuaternionFromUp(normal);
		m_state = State.OnVehicle;
		m_launchTimer = 0f;
	}

	private void FixedUpdate()
	{
		if (Time.fixedDeltaTime != 0f)
		{
			if (m_state == State.WindUp)
			{
				// Example: a launchDelay of 0.5 with 0.02-second steps reaches zero after 25
				// steps, and the launch happens in that same step.
				m_launchTimer = Mathf.Max(0f, m_launchTimer - Time.fixedDeltaTime);
				if (m_launchTimer <= 0f)
				{
					m_state = State.AwaitingLaunch;
				}
			}
			if (m_state == State.AwaitingLaunch && CanLaunch())
			{
				Launch();
			}
			UpdateMovement();
			UpdateAudio();
		}
	}

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = (IsCollisionEnabled ? Color.red : (IsAttacking ? Color.yellow : Color.black));
		Gizmos.DrawWireSphere(base.transform.position, collisionRadius);
	}
}
