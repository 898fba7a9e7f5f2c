using UnityEngine;

/// <summary>
/// The world hub reached from the title; the camera eases to its framing. Opening it marks the
/// hub as visited, which ends the title's hint to it.
/// </summary>
public class GUIScreen_Hub : GUIScreen
{
	public CameraTargetSettings cameraTargetSettings;
	public GoEaseType cameraEaseType = GoEaseType.SineOut;
	public float cameraEaseDuration = 0.5f;

	public override bool UpdateCameraTarget(float deltaTime, float elapsedTime, CameraTarget initialTarget, ref CameraTarget currentTarget)
	{
		currentTarget.Copy(initialTarget);
		currentTarget.EaseToSettings(cameraTargetSettings, cameraEaseType, elapsedTime, Mathf.Max(0.1f, cameraEaseDuration));
		return true;
	}

	public override void OnOpening()
	{
		base.OnOpening();
		SaveGameManager.SetProperty(GUIScreen_Title.HubVisitedKey, 1);
	}

	public override bool OnBack()
	{
		return GUIScreenManager.PopScreen();
	}
}
