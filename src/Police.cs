/*
 * Drives a chasing threat along x in fixed steps. Each FixedUpdate first raises the speed band as
 * mission distance grows. It then moves the vehicle over the ground toward the player, and finally
 * decides whether the carried Policeman jumps or is put back. Start grounds this object, creates
 * the vehicle and Policeman as children, and seats the Policeman. Contains counts anything the
 * airborne Policeman touches, or anything at or behind this object's x, as caught.
 */
using UnityEngine;

public class Police : Threat
{
	[System.Serializable]
	public class VehicleStage
	{
		public GameObject prefab;

		public float distance = 5000f;

		public float gravity = 30f;

		public Vector3 standPosition = new Vector3(1.6f, 1.2f);
	}

	[System.Serializable]
	public class DistanceModifier
	{
		public float distance = 5000f;

		public float farSpeedIncrease = 5f;

		public float closeSpeedIncrease = 5f;
	}

	public Policeman policemanPrefab;

	public VehicleStage[] vehicles;

	public DistanceModifier[] distanceModifiers;

	/// <summary>
	/// closeSpeed and farSpeed are rewritten every step by UpdateDistanceModifiers; their inspector
	/// values only seed the first stage.
	/// </summary>
	public float closeSpeed = 15f;

	public float farSpeed = 30f;

	/// <summary>
	/// A player lead of zero gives closeSpeed and a lead of farDistance or more gives farSpeed.
	/// </summary>
	public float farDistance = 100f;

	public float attackPlayerDistance = 6f;

	public float forgetPlayerDistance = 16f;

	/// <summary>
	/// Speed ramps from zero at stopDistance to full at slowDistance; their difference is a
	/// divisor, so slowDistance should exceed stopDistance.
	/// </summary>
	public float slowDistance = 8f;

	public float stopDistance = 3f;

	private GameObject m_vehicle;

	private Policeman m_policeman;

	private int m_vehicleStage;

	private Vector3 m_velocity;

	private float m_currentSpeed;

	private int m_distanceModifierIndex;

	/// <summary>
	/// Together with the two speeds below, this holds the starting point of the current modifier
	/// stage: the mission distance where it began and the speeds reached at that moment.
	/// </summary>
	private float m_previousDistance;

	private float m_previousCloseSpeed;

	private float m_previousFarSpeed;

	/// <summary>
	/// Grows only while Player.Instance is absent and drives the five-second speed ramp.
	/// </summary>
	private float m_timeSincePlayerDead;

	public override bool Contains(Vector3 position)
	{
		// The Policeman only reports a hit while airborne and within its collision radius.
		if (m_policeman.Contains(position))
		{
			return true;
		}
		if (position.x <= base.transform.position.x)
		{
			return true;
		}
		return false;
	}

	private void UpdateVehicleType()
	{
	}

	/// <summary>
	/// Needs at least one entry with a nonzero distance. Example with distance 5000, increases of 5
	/// and base speeds 15/30: at mission distance 2500 progress is 0.5, giving close 17.5 and far
	/// 32.5. At 5200 the 200 overshoot carries over, so m_previousDistance becomes 5000, the bases
	/// become 20/35 and the index moves on.
	/// </summary>
	private void UpdateDistanceModifiers()
	{
		float currentDistance = Mission.Instance.CurrentDistance;
		float stageDistance = currentDistance - m_previousDistance;
		if (stageDistance > distanceModifiers[m_distanceModifierIndex].distance)
		{
			if (m_distanceModifierIndex < distanceModifiers.Length - 1)
			{
				DistanceModifier distanceModifier = distanceModifiers[m_distanceModifierIndex];
				float overshoot = stageDistance - distanceModifier.distance;
				m_previousDistance = currentDistance - overshoot;
				m_previousFarSpeed += distanceModifier.farSpeedIncrease;
				m_previousCloseSpeed += distanceModifier.closeSpeedIncrease;
				m_distanceModifierIndex++;
			}
			else
			{
				// The last stage never advances; clamping stageDistance holds speeds at their final maximum.
				stageDistance = distanceModifiers[m_distanceModifierIndex].distance;
			}
		}
		DistanceModifier currentModifier = distanceModifiers[m_distanceModifierIndex];
		float stageProgress = Mathf.Clamp01(stageDistance / currentModifier.distance);
		farSpeed = m_previousFarSpeed + stageProgress * currentModifier.farSpeedIncrease;
		closeSpeed = m_previousCloseSpeed + stageProgress * currentModifier.closeSpeedIncrease;
	}

	private bool CanAttack()
	{
		return m_policeman.CanAttack();
	}

	/// <summary>
	/// The checks run in priority order. First, attack when the player's lead is under
	/// attackPlayerDistance. Otherwise, reset an attacking Policeman that is still attached once
	/// the lead exceeds forgetPlayerDistance. Also reset one that has fallen more than 5 units
	/// behind the vehicle.
	/// </summary>
	private void UpdatePoliceman()
	{
		if (Player.Instance && m_policeman)
		{
			float playerLead = Player.Instance.transform.position.x - base.transform.position.x;
			// playerLead is the player's lead along x; a negative lead also triggers an attack.
			if (playerLead < attackPlayerDistance && CanAttack())
			{
				m_policeman.Attack();
			}
			else if (m_policeman.IsAttacking && m_policeman.IsAttachedToVehicle && playerLead > forgetPlayerDistance)
			{
				ResetPoliceman();
			}
			else if (m_policeman.IsAttacking && m_policeman.transform.position.x < base.transform.position.x - 5f)
			{
				ResetPoliceman();
			}
		}
	}

	/// <summary>
	/// Example with defaults: a lead of 50 gives leadFactor 0.5 and speed 22.5. slowRange is 5, so
	/// a lead of 5.5 halves the speed, and any lead at or under 3 zeroes it.
	/// </summary>
	private void UpdateMovement()
	{
		// With no player, 1000 keeps playerLead above stopDistance.
		float playerLead = 1000f;
		if (Player.Instance)
		{
			playerLead = Player.Instance.transform.position.x - base.transform.position.x;
			float leadFactor = Mathf.Clamp01(playerLead / farDistance);
			m_currentSpeed = Mathf.Lerp(closeSpeed, farSpeed, leadFactor);
			float slowRange = slowDistance - stopDistance;
			float slowFactor = Mathf.Clamp01((playerLead - stopDistance) / slowRange);
			m_currentSpeed *= slowFactor;
		}
		else
		{
			m_timeSincePlayerDead += Time.deltaTime;
			float rampDuration = 5f;
			float t = Mathf.Min(1f, m_timeSincePlayerDead / rampDuration);
			m_currentSpeed = Mathf.Lerp(closeSpeed, farSpeed, t);
		}
		if (m_policeman.IsLaunched)
		{
			// Slows to three quarters while the Policeman is in the air.
			m_currentSpeed *= 0.75f;
		}
		// Vertical velocity builds up from the current stage's gravity, while x velocity is set
		// directly from speed each step.
		m_velocity.y -= vehicles[m_vehicleStage].gravity * Time.fixedDeltaTime;
		m_velocity.x = m_currentSpeed;
		Vector3 position = base.transform.position;
		position += m_velocity * Time.fixedDeltaTime;
		float height = 0f;
		Vector2 normal = Vector2.up;
		PhysicsManager.Instance.GetGroundHeightAndNormal(position, ref height, ref normal);
		// Landing clamps to the ground, halves vertical velocity and aligns rotation to the ground
		// normal; in the air, rotation is left as it was.
		if (position.y <= height)
		{
			position.y = height;
			m_velocity.y *= 0.5f;
			base.transform.rotation = GeometryUtils.QuaternionFromUp(normal);
		}
		// Inside stopDistance, x is pulled 80% of the way toward a point stopDistance behind the
		// player.
		if (playerLead < stopDistance && Player.Instance)
		{
			position.x = Mathf.Lerp(base.transform.position.x, Player.Instance.transform.position.x - stopDistance, 0.8f);
		}
		base.transform.position = position;
	}

	private void ResetPoliceman()
	{
		// Past the last stage, a fixed offset replaces the stage's standPosition.
		Vector3 localPos = ((m_vehicleStage >= vehicles.Length) ? new Vector3(1.4f, 2f) : vehicles[m_vehicleStage].standPosition);
		m_policeman.Reset(localPos, Quaternion.identity, base.transform);
	}

	private void UpdateAudio()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		// The last Police to wake becomes Threat.Instance.
		Threat.Instance = this;
	}

	private void Start()
	{
		m_distanceModifierIndex = 0;
		m_previousDistance = 0f;
		m_previousCloseSpeed = closeSpeed;
		m_previousFarSpeed = farSpeed;
		m_vehicleStage = 0;
		if (vehicles.Length > 0)
		{
			m_vehicle = TransformUtils.Instantiate(vehicles[m_vehicleStage].prefab, base.transform, true, false);
		}
		if (policemanPrefab)
		{
			m_policeman = TransformUtils.Instantiate(policemanPrefab, base.transform, true, false);
		}
		Vector3 position = base.transform.position;
		float height = position.y;
		Vector2 normal = Vector2.up;
		PhysicsManager.Instance.GetGroundHeightAndNormal(position, ref height, ref normal);
		position.y = height;
		base.transform.position = position;
		base.transform.rotation = GeometryUtils.QuaternionFromUp(normal);
		// Seating comes after grounding, so the stand position is applied relative to the grounded
		// transform.
		ResetPoliceman();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Both are destroyed explicitly because a launch can detach the Policeman from this
		// transform.
		if (m_vehicle)
		{
			Object.Destroy(m_vehicle.gameObject);
		}
		if (m_policeman)
		{
			Object.Destroy(m_policeman.gameObject);
		}
	}

	private void FixedUpdate()
	{
		// Order matters: movement reads the speeds just set, and the Policeman checks use the new
		// position.
		if (Time.fixedDeltaTime != 0f)
		{
			UpdateVehicleType();
			UpdateDistanceModifiers();
			UpdateMovement();
			UpdatePoliceman();
			UpdateAudio();
		}
	}

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawLine(base.transform.position, base.transform.position + new Vector3(0f, 25f, 0f));
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireSphere(base.transform.position, stopDistance);
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(base.transform.position, slowDistance);
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(base.transform.position, attackPlayerDistance);
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(base.transform.position, forgetPlayerDistance);
		if (m_policeman)
		{
			// Red while the Policeman can collide, yellow while attacking without collision, black
			// while riding.
			Gizmos.color = ((!m_policeman.IsCollisionEnabled) ? (m_policeman.IsAttacking ? Color.yellow : Color.black) : Color.red);
			Gizmos.DrawWireSphere(m_policeman.transform.position, m_policeman.collisionRadius);
		}
	}
}
