/*
 * Holds the camera at the mission start with the hub's settings. Once no transition is running and
 * a Location exists, it replaces the screen stack with itself and the title screen.
 */
using UnityEngine;

public class GUIScreen_HubLoad : GUIScreen
{
	public override bool UpdateCameraTarget(float deltaTime, float elapsedTime, CameraTarget initialTarget, ref CameraTarget currentTarget)
	{
		currentTarget.pos = Mission.Instance.StartPos;
		currentTarget.ApplySettings(Get<GUIScreen_Hub>().cameraTargetSettings);
		return true;
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		if(!IsTransitioning && Location.Instance)
		{
			GUIScreenManager.SetScreens(new GUIScreen[]{this, Get<GUIScreen_Title>()});
		}
	}
}
