using UnityEngine;

/// <summary>
/// Where the main camera should be: a position, plus the offset and zoom of the screen settings
/// it was framed with.
/// </summary>
public class CameraTarget
{
	public Vector3 pos;
	public Vector3 offset;
	public float zoom = 1f;

	public Vector3 CameraPosition
	{
		get { return pos + offset; }
	}

	public void Copy(CameraTarget other)
	{
		pos = other.pos;
		offset = other.offset;
		zoom = other.zoom;
	}

	public void ApplySettings(CameraTargetSettings settings)
	{
		if (!settings)
		{
			return;
		}
		offset = settings.offset;
		zoom = settings.zoom;
	}

	/// <summary>
	/// Moves the offset and zoom from their current values toward the settings, as far as the
	/// ease has come after elapsedTime of duration.
	/// </summary>
	public void EaseToSettings(CameraTargetSettings settings, GoEaseType easeType, float elapsedTime, float duration)
	{
		if (!settings)
		{
			return;
		}
		float ratio = duration > 0f ? MathUtils.GetEaseRatio(easeType, Mathf.Min(elapsedTime, duration), duration) : 1f;
		offset = Vector3.Lerp(offset, settings.offset, ratio);
		zoom = Mathf.Lerp(zoom, settings.zoom, ratio);
	}
}
