using UnityEngine;

/// <summary>
/// Water surface of sea levels: a travelling sine wave around this object's height.
/// </summary>
public class Ocean : MonoBehaviour
{
	public static Ocean Instance
	{
		get; private set;
	}

	public float amplitude = 0.5f;
	public float wavelength = 12.0f;
	public float speed = 2.0f;

	/// <summary>
	/// Height and surface normal at x; false only when the wavelength is unusable.
	/// </summary>
	public bool GetHeightAndNormal(float x, out float height, out Vector2 normal)
	{
		if (wavelength <= 0.0f)
		{
			height = transform.position.y;
			normal = Vector2.up;
			return false;
		}

		float k = 2.0f * Mathf.PI / wavelength;
		float phase = k * (x - speed * Time.time);
		height = transform.position.y + amplitude * Mathf.Sin(phase);
		float gradient = amplitude * k * Mathf.Cos(phase);
		normal = new Vector2(-gradient, 1.0f).normalized;
		return true;
	}

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}
}
