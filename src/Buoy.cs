using UnityEngine;

public class Buoy : MonoBehaviour
{
	public float maxHeightOffset = 10.0f;
	public float maxAngleOffset = 30.0f;
	public float heightFilter = 30.0f;
	public float angleFilter = 30.0f;
	public float centerOffset;
	public float centerRandomOffset;

	private Vector3 m_initialPosition;
	private Quaternion m_initialRotation;
	private float m_heightOffset;
	private float m_angleOffset;
	private float m_centerOffset;

	/// <summary>
	/// The rest pose is taken each time it is enabled, so moving the buoy while disabled sets a new
	/// rest point.
	/// </summary>
	void OnEnable()
	{
		m_initialPosition = transform.position;
		m_initialRotation = transform.rotation;
		m_heightOffset = 0.0f;
		m_angleOffset = 0.0f;
		// Random.Range on floats includes both ends, giving an offset between centerOffset and
		// centerOffset plus centerRandomOffset.
		m_centerOffset = centerOffset + Random.Range(0, centerRandomOffset);
	}

	void FixedUpdate()
	{
		if(Ocean.Instance)
		{
			Vector3 position = m_initialPosition;

			float heightSample;
			Vector2 normalSample = Vector3.up;
			// Sampled at the rest x, not the current x, so the buoy never drifts sideways; if no
			// sample is available it keeps its last pose.
			if(Ocean.Instance.GetHeightAndNormal(position.x, out heightSample, out normalSample))
			{
				// Calculate target heigh offset based on current wave size
				float heightOffset = Mathf.Clamp(heightSample - m_initialPosition.y, -maxHeightOffset, maxHeightOffset);

				// Filter offet to smooth it out
				m_heightOffset = Mathf.Lerp (m_heightOffset, heightOffset, heightFilter * Time.deltaTime);

				// Calculate target angle offset based on current wave normal
				float angleOffset = Mathf.Clamp(Mathf.Atan2(-normalSample.x, normalSample.y) * Mathf.Rad2Deg, -maxAngleOffset, maxAngleOffset);

				// Filter offet to smooth it out
				m_angleOffset = Mathf.Lerp (m_angleOffset, angleOffset, angleFilter * Time.deltaTime);

				// Set the new current position
				position.y = m_initialPosition.y + m_heightOffset + m_centerOffset;
				transform.position = position;

				// Set new current angle
				transform.rotation = m_initialRotation * Quaternion.AngleAxis(m_angleOffset, Vector3.forward);
			}
		}
	}
}
