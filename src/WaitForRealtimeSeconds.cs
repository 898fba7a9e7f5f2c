using UnityEngine;

/// <summary>
/// Yield instruction that waits the given number of seconds in real time, whatever the time scale.
/// </summary>
public class WaitForRealtimeSeconds : CustomYieldInstruction
{
	private float m_endTime;

	public WaitForRealtimeSeconds(float seconds)
	{
		m_endTime = Time.realtimeSinceStartup + seconds;
	}

	public override bool keepWaiting
	{
		get { return Time.realtimeSinceStartup < m_endTime; }
	}
}
