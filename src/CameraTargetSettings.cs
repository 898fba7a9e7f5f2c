using UnityEngine;

/// <summary>
/// How a screen frames the camera: an offset from the target position and a zoom.
/// </summary>
public class CameraTargetSettings : ScriptableObject
{
	public Vector3 offset;
	public float zoom = 1f;
}
