using UnityEngine;

/// <summary>
/// Scrolls a scroll view slowly on its own once it has been left alone for delay seconds; a drag
/// or ResetDelay starts the wait again.
/// </summary>
public class GUIAutoScroll : MonoBehaviour
{
	public UIScrollView scrollView;
	public float delay = 3f;
	public float speed = 30f;

	float m_timer;

	public void ResetDelay()
	{
		m_timer = 0f;
	}

	void Update()
	{
		if (!scrollView)
		{
			return;
		}
		if (scrollView.isDragging)
		{
			ResetDelay();
			return;
		}
		m_timer += Time.unscaledDeltaTime;
		if (m_timer >= delay)
		{
			scrollView.MoveRelative(new Vector3(0f, speed * Time.unscaledDeltaTime, 0f));
			scrollView.RestrictWithinBounds(true);
		}
	}
}
