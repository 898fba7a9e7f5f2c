using UnityEngine;

/// <summary>
/// Photos of the run. A trick shot takes a screenshot of the current view; PhotoTaken reports the
/// screenshot id and whether it came from a photo pickup.
/// </summary>
public class TrickShotManager : Singleton<TrickShotManager>
{
	public enum State
	{
		Idle,
		Entering,
		Active,
		Exiting
	}

	public static System.Action<int, bool> PhotoTaken;

	State m_currentState = State.Idle;
	bool m_isPickup;

	public State CurrentState
	{
		get { return m_currentState; }
	}

	/// <summary>
	/// Photo taken from the pause screen.
	/// </summary>
	public void TakePauseTrickShot()
	{
		TakeTrickShot(false);
	}

	public void TakeTrickShot(bool isPickup)
	{
		if (m_currentState != State.Idle)
			return;

		m_isPickup = isPickup;
		m_currentState = State.Active;
		// No camera target callback: the view is captured as the camera shows it.
		Singleton<ScreenshotManager>.Instance.TakeScreenshot(OnScreenshotTaken, 0.0f, null);
	}

	void OnScreenshotTaken(int screenshotId)
	{
		m_currentState = State.Idle;

		if (PhotoTaken != null)
			PhotoTaken(screenshotId, m_isPickup);
	}
}
