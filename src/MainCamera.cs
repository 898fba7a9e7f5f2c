using UnityEngine;

/// <summary>
/// The world camera. Each frame the current screen may place it through UpdateCameraTarget,
/// easing from where the camera was when that screen took over; a temporary target (for a
/// photo) overrides the screen until reverted.
/// </summary>
public class MainCamera : MonoBehaviour
{
	public static MainCamera Instance { get; private set; }

	/// <summary>
	/// Half the height of the view in world units at zoom 1.
	/// </summary>
	public float orthographicSize = 10f;

	bool m_flipHorizontal;
	bool m_isDrawingEnabled = true;
	bool m_isAudioListenerEnabled = true;
	bool m_enableModelLookAt;

	CameraTarget m_initialTarget = new CameraTarget();
	CameraTarget m_currentTarget = new CameraTarget();
	CameraTarget m_temporaryTarget;
	GUIScreen m_targetScreen;
	float m_targetElapsedTime;

	public bool FlipHorizontal
	{
		get { return m_flipHorizontal; }
	}

	public bool EnableModelLookAt
	{
		get { return m_enableModelLookAt; }
		set { m_enableModelLookAt = value; }
	}

	public bool IsDrawingEnabled
	{
		get { return m_isDrawingEnabled; }
		set { m_isDrawingEnabled = value; }
	}

	public bool IsAudioListenerEnabled
	{
		get { return m_isAudioListenerEnabled; }
		set { m_isAudioListenerEnabled = value; }
	}

	float HalfViewWidth
	{
		get
		{
			float aspect = Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
			return orthographicSize * m_currentTarget.zoom * aspect;
		}
	}

	public int GetCameraLeftPosX()
	{
		return Mathf.FloorToInt(transform.position.x - HalfViewWidth);
	}

	public int GetCameraRightPosX()
	{
		return Mathf.RoundToInt(transform.position.x + HalfViewWidth);
	}

	public void SnapFlipHorizontal(bool flip)
	{
		m_flipHorizontal = flip;
	}

	public void SnapToTemporaryTarget(CameraTarget target)
	{
		m_temporaryTarget = target;
		if (target != null)
		{
			transform.position = target.CameraPosition;
		}
	}

	public void RevertFromTemporaryTarget()
	{
		m_temporaryTarget = null;
		transform.position = m_currentTarget.CameraPosition;
	}

	void Awake()
	{
		Instance = this;
		// The world camera is the scene's main camera.
		gameObject.tag = "MainCamera";
		if (!GetComponent<Camera>())
		{
			gameObject.AddComponent<Camera>();
		}
		m_currentTarget.pos = transform.position;
	}

	void LateUpdate()
	{
		if (m_temporaryTarget != null)
		{
			transform.position = m_temporaryTarget.CameraPosition;
			return;
		}
		GUIScreen screen = GUIScreenManager.Instance ? GUIScreenManager.CurrentScreen : null;
		if (screen != m_targetScreen)
		{
			// A new screen eases from wherever the camera is now.
			m_targetScreen = screen;
			m_targetElapsedTime = 0f;
			m_initialTarget.Copy(m_currentTarget);
		}
		if (!screen)
		{
			return;
		}
		m_targetElapsedTime += Time.unscaledDeltaTime;
		if (screen.UpdateCameraTarget(Time.unscaledDeltaTime, m_targetElapsedTime, m_initialTarget, ref m_currentTarget))
		{
			transform.position = m_currentTarget.CameraPosition;
		}
	}
}
