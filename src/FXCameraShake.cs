using UnityEngine;

/// <summary>
/// Shakes this object around its resting local position by up to magnitude units.
/// </summary>
public class FXCameraShake : MonoBehaviour
{
	public float magnitude = 0f;

	Vector3 m_restPosition;

	void OnEnable()
	{
		m_restPosition = transform.localPosition;
	}

	void LateUpdate()
	{
		if (magnitude > 0f)
		{
			transform.localPosition = m_restPosition + new Vector3(Random.Range(-magnitude, magnitude), Random.Range(-magnitude, magnitude), 0f);
		}
		else
		{
			transform.localPosition = m_restPosition;
		}
	}
}
