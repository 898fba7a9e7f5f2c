using UnityEngine;

/// <summary>
/// Lines the commentator says after a wait, such as when the player stays idle on a screen;
/// CancelSpeak drops a line still waiting.
/// </summary>
public class SpeechBag : MonoBehaviour
{
	public CommentMessage[] messages = new CommentMessage[0];
	public float delay = 10f;

	bool m_isWaiting;
	float m_timer;

	public void Speak(float extraDelay)
	{
		m_isWaiting = true;
		m_timer = delay + extraDelay;
	}

	public void CancelSpeak()
	{
		m_isWaiting = false;
	}

	void Update()
	{
		if (!m_isWaiting)
		{
			return;
		}
		// Unscaled, because the screens that wait (such as pause) stop the game clock.
		m_timer -= Time.unscaledDeltaTime;
		if (m_timer <= 0f)
		{
			m_isWaiting = false;
			if (messages != null && messages.Length > 0 && CommentManager.Instance)
			{
				CommentManager.Instance.ShowMessage(messages[Random.Range(0, messages.Length)]);
			}
		}
	}
}
