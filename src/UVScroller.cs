using UnityEngine;

/// <summary>
/// Scrolls the texture of this object's material at a steady speed.
/// </summary>
public class UVScroller : MonoBehaviour
{
	public Vector2 speed = new Vector2(0.1f, 0f);

	Renderer m_renderer;
	Vector2 m_offset;

	void Awake()
	{
		m_renderer = GetComponent<Renderer>();
	}

	void Update()
	{
		m_offset.x = (m_offset.x + speed.x * Time.deltaTime) % 1f;
		m_offset.y = (m_offset.y + speed.y * Time.deltaTime) % 1f;
		if (m_renderer && m_renderer.material)
		{
			m_renderer.material.mainTextureOffset = m_offset;
		}
	}
}
