using UnityEngine;

/// <summary>
/// Shows and hides its object over time: it moves the object between hidePos and showPos (local
/// positions) on its own timer in unscaled time, so it keeps going while the game is paused. A
/// hidden transition deactivates its object, unless a piece or screen on that object manages its
/// active state itself; one that nobody showed before Start begins hidden.
/// </summary>
public class GUITransition : MonoBehaviour
{
	enum Phase
	{
		Hidden,
		Showing,
		Shown,
		Hiding
	}

	public bool autoShow = true;
	public Vector3 showPos;
	public Vector3 hidePos;
	public float showDuration = 0.3f;
	public float hideDuration = 0.3f;
	public float showDelay = 0f;
	public float hideDelay = 0f;
	public GoEaseType showEaseType = GoEaseType.QuadOut;
	public GoEaseType hideEaseType = GoEaseType.QuadIn;

	Phase m_phase = Phase.Hidden;
	bool m_hasStarted;
	float m_timer;

	public bool IsShowing { get { return m_phase == Phase.Showing || m_phase == Phase.Shown; } }

	public bool IsShown { get { return m_phase == Phase.Shown; } }

	public bool IsHidden { get { return m_phase == Phase.Hidden; } }

	public bool IsTransitioning { get { return m_phase == Phase.Showing || m_phase == Phase.Hiding; } }

	bool MovesPosition { get { return (showPos - hidePos).magnitude > 0f; } }

	/// <summary>
	/// Starts showing and returns how long it takes; 0 when already showing.
	/// </summary>
	public float Show()
	{
		if (IsShowing)
		{
			return 0f;
		}
		gameObject.SetActive(true);
		m_phase = Phase.Showing;
		m_timer = 0f;
		float duration = showDelay + showDuration;
		if (duration <= 0f)
		{
			SnapShow();
		}
		return duration;
	}

	/// <summary>
	/// Starts hiding and returns how long it takes; 0 when already hidden or hiding.
	/// </summary>
	public float Hide()
	{
		if (!IsShowing)
		{
			return 0f;
		}
		m_phase = Phase.Hiding;
		m_timer = 0f;
		float duration = hideDelay + hideDuration;
		if (duration <= 0f)
		{
			SnapHide();
		}
		return duration;
	}

	public void SnapShow()
	{
		gameObject.SetActive(true);
		m_phase = Phase.Shown;
		if (MovesPosition)
		{
			transform.localPosition = showPos;
		}
	}

	public void SnapHide()
	{
		m_phase = Phase.Hidden;
		if (MovesPosition)
		{
			transform.localPosition = hidePos;
		}
		if (!GetComponent<GUIPiece>() && !GetComponent<GUIScreen>())
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows or hides only when the wanted state differs from the current one, so it can be
	/// called every frame.
	/// </summary>
	public void SetVisible(bool visible, bool snap = false)
	{
		if (visible)
		{
			if (snap)
			{
				if (!IsShown)
				{
					SnapShow();
				}
			}
			else if (!IsShowing)
			{
				Show();
			}
		}
		else
		{
			if (snap)
			{
				if (!IsHidden)
				{
					SnapHide();
				}
			}
			else if (IsShowing)
			{
				Hide();
			}
		}
	}

	void Start()
	{
		m_hasStarted = true;
		if (m_phase == Phase.Hidden)
		{
			SnapHide();
		}
	}

	void Update()
	{
		if (!m_hasStarted)
		{
			return;
		}
		switch (m_phase)
		{
		case Phase.Showing:
			m_timer += Time.unscaledDeltaTime;
			if (m_timer >= showDelay + showDuration)
			{
				SnapShow();
			}
			else if (MovesPosition && m_timer > showDelay)
			{
				float ratio = MathUtils.GetEaseRatio(showEaseType, m_timer - showDelay, showDuration);
				transform.localPosition = Vector3.Lerp(hidePos, showPos, ratio);
			}
			break;
		case Phase.Hiding:
			m_timer += Time.unscaledDeltaTime;
			if (m_timer >= hideDelay + hideDuration)
			{
				SnapHide();
			}
			else if (MovesPosition && m_timer > hideDelay)
			{
				float ratio = MathUtils.GetEaseRatio(hideEaseType, m_timer - hideDelay, hideDuration);
				transform.localPosition = Vector3.Lerp(showPos, hidePos, ratio);
			}
			break;
		}
	}
}
