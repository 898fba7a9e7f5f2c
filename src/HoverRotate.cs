using UnityEngine;

/// <summary>
/// Rocks this object gently about its z axis; MagnitudeScale scales how far it rocks.
/// </summary>
public class HoverRotate : MonoBehaviour
{
	public float angle = 3f;
	public float period = 3f;

	float m_magnitudeScale = 1f;
	float m_time;

	public float MagnitudeScale
	{
		get { return m_magnitudeScale; }
		set { m_magnitudeScale = value; }
	}

	void OnEnable()
	{
		m_time = 0f;
	}

	void Update()
	{
		m_time += Time.unscaledDeltaTime;
		float phase = period > 0f ? m_time / period * 2f * Mathf.PI : 0f;
		transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Sin(phase) * angle * m_magnitudeScale);
	}
}
