using UnityEngine;

/// <summary>
/// Burning state of a player: a level and a timer that runs out.
/// </summary>
public class FlamePowerup : MonoBehaviour
{
	public enum Level
	{
		None = 0,
		Red = 1,
		Blue = 2,
		SuperBlue = 3
	}

	public float duration = 5.0f;

	Level m_ignitionLevel = Level.None;
	float m_timeLeft;

	public Level IgnitionLevel
	{
		get { return m_ignitionLevel; }
	}

	/// <summary>
	/// Remaining burn time from 1 (just ignited) to 0 (out).
	/// </summary>
	public float FlameRatio
	{
		get { return duration > 0.0f ? Mathf.Clamp01(m_timeLeft / duration) : 0.0f; }
	}

	public void Ignite(Level level)
	{
		if (level > m_ignitionLevel)
			m_ignitionLevel = level;

		m_timeLeft = duration;
	}

	public void Extinguish()
	{
		m_ignitionLevel = Level.None;
		m_timeLeft = 0.0f;

		Actor actor = GetComponent<Actor>();

		if (actor)
			actor.IsBurning = false;
	}

	void Update()
	{
		if (m_ignitionLevel == Level.None)
			return;

		m_timeLeft -= Time.deltaTime;

		if (m_timeLeft <= 0.0f)
			Extinguish();
	}
}
