using UnityEngine;

/// <summary>
/// Pushes the local player's actor sideways-up by a wobbling force scaled by Strength (0 to 1).
/// </summary>
public class DisorientAcceleration : MonoBehaviour
{
	public float maxAcceleration = 5.0f;
	public float frequency = 1.5f;

	float m_strength;

	public float Strength
	{
		get { return m_strength; }
		set { m_strength = Mathf.Clamp01(value); }
	}

	void Update()
	{
		if (m_strength <= 0.0f || !Player.Instance || !Player.Instance.Actor)
			return;

		float acceleration = Mathf.Sin(Time.time * frequency * Mathf.PI * 2.0f) * maxAcceleration * m_strength;
		Player.Instance.Actor.Velocity += new Vector2(0.0f, acceleration * Time.deltaTime);
	}
}
