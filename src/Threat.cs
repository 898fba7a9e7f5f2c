using UnityEngine;

/// <summary>
/// What chases the player down the slope (the avalanche). It starts slower than the player and
/// speeds up over time until it catches them; everything at or behind its front counts as caught.
/// </summary>
public class Threat : MonoBehaviour
{
	public static Threat Instance;

	public FXCameraShake cameraShake;

	public float startSpeed = 10.0f;
	public float acceleration = 0.5f;
	public float maxSpeed = 60.0f;

	float m_speed;

	/// <summary>
	/// Back to its starting pace (the player has been revived).
	/// </summary>
	public void ResetSpeed()
	{
		m_speed = startSpeed;
	}

	public virtual bool Contains(Vector3 position)
	{
		return position.x <= transform.position.x;
	}

	public Vector3 GetCameraTarget()
	{
		return transform.position;
	}

	protected virtual void Awake()
	{
		Instance = this;
		m_speed = startSpeed;
	}

	protected virtual void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	void OnLocationOriginChanged(Vector3 offset)
	{
		transform.position += offset;
	}

	void OnEnable()
	{
		Location.OriginChanged += OnLocationOriginChanged;
	}

	void OnDisable()
	{
		Location.OriginChanged -= OnLocationOriginChanged;
	}

	/// <summary>
	/// Subclasses with their own FixedUpdate move themselves instead.
	/// </summary>
	void FixedUpdate()
	{
		float deltaTime = Time.deltaTime;

		if (deltaTime <= 0.0f)
			return;

		m_speed = Mathf.Min(maxSpeed, m_speed + acceleration * deltaTime);

		Vector3 position = transform.position;
		position.x += m_speed * deltaTime;

		if (PhysicsManager.Instance)
		{
			float height;
			PhysicsManager.Instance.GetGroundHeight(new Vector2(position.x, position.y), out height);
			position.y = height;
		}

		transform.position = position;
	}
}
