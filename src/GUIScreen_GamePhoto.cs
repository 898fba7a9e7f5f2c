using UnityEngine;

/// <summary>
/// The photo mode during a run: dragging moves the camera from where it was and zooming frames it
/// closer or wider.
/// </summary>
public class GUIScreen_GamePhoto : GUIScreen
{
	public GUITouchInteraction touchInteraction;
	public float dragToWorldScale = 0.05f;

	public override bool UpdateCameraTarget(float deltaTime, float elapsedTime, CameraTarget initialTarget, ref CameraTarget currentTarget)
	{
		currentTarget.Copy(initialTarget);
		if (touchInteraction)
		{
			currentTarget.pos = initialTarget.pos - new Vector3(touchInteraction.DragX, touchInteraction.DragY) * dragToWorldScale;
			float zoom = touchInteraction.zoom;
			if (zoom > 0f)
			{
				currentTarget.zoom = initialTarget.zoom / zoom;
			}
		}
		return true;
	}

	public override void OnOpening()
	{
		base.OnOpening();
		if (touchInteraction)
		{
			touchInteraction.Reset();
		}
	}

	public override bool OnBack()
	{
		return GUIScreenManager.PopScreen();
	}
}
