using UnityEngine;

public static class GeometryUtils
{
	/// <summary>
	/// The same angle in degrees within -180..180.
	/// </summary>
	public static float NormaliseAngle180(float angle)
	{
		angle %= 360f;
		if (angle > 180f)
		{
			angle -= 360f;
		}
		else if (angle < -180f)
		{
			angle += 360f;
		}
		return angle;
	}

	/// <summary>
	/// The rotation that turns the up axis onto the given up direction.
	/// </summary>
	public static Quaternion QuaternionFromUp(Vector3 up)
	{
		return Quaternion.FromToRotation(Vector3.up, up);
	}
}
