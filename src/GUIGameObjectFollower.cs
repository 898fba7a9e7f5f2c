using UnityEngine;

/// <summary>
/// Keeps this GUI object over a world object and tells whether that object is inside the main
/// camera's view.
/// </summary>
public class GUIGameObjectFollower : MonoBehaviour
{
	public Transform target;
	public Vector3 offset;

	public bool IsOnScreen
	{
		get
		{
			if (!MainCamera.Instance)
			{
				return false;
			}
			float x = (target ? target.position : transform.position).x;
			return x >= MainCamera.Instance.GetCameraLeftPosX() && x <= MainCamera.Instance.GetCameraRightPosX();
		}
	}

	void LateUpdate()
	{
		if (target)
		{
			transform.position = target.position + offset;
		}
	}
}
