using UnityEngine;

/// <summary>
/// Bobs this object gently up and down around its resting local position.
/// </summary>
public class Hover : MonoBehaviour
{
	public float magnitude = 5f;
	public float period = 2f;

	Vector3 m_restPosition;
	float m_time;

	void OnEnable()
	{
		m_restPosition = transform.localPosition;
		m_time = 0f;
	}

	void OnDisable()
	{
		transform.localPosition = m_restPosition;
	}

	void Update()
	{
		m_time += Time.unscaledDeltaTime;
		float phase = period > 0f ? m_time / period * 2f * Mathf.PI : 0f;
		transform.localPosition = m_restPosition + Vector3.up * (Mathf.Sin(phase) * magnitude);
	}
}
