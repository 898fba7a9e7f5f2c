using UnityEngine;

/// <summary>
/// The state of a multiplayer match as the client last heard it from the match host.
/// </summary>
public class ClientBlackboard
{
	public BlackboardScreenState ScreenState { get; set; }

	/// <summary>
	/// When the match's mission started, in real time since startup.
	/// </summary>
	public float MissionStartTime { get; set; }

	public float GetElapsedMissionTime()
	{
		if (ScreenState != BlackboardScreenState.Game)
		{
			return 0f;
		}
		return Time.realtimeSinceStartup - MissionStartTime;
	}
}
