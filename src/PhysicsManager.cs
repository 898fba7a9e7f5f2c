using UnityEngine;

/// <summary>
/// Answers ground questions for the game's own movement code: the slope runs downhill along +x, so
/// the ground height at x is startHeight - x * slope (world origin shifts are added back through
/// Location's accumulated offset).
/// </summary>
public class PhysicsManager : Singleton<PhysicsManager>
{
	public float slope = 0.25f;
	public float startHeight = 0.0f;

	/// <summary>
	/// Scales sideways drag of actors; set by each location.
	/// </summary>
	public float LateralDragMultiplier
	{
		get { return m_lateralDragMultiplier; }
		set { m_lateralDragMultiplier = value; }
	}

	float m_lateralDragMultiplier = 1.0f;

	float OriginOffsetX
	{
		get { return Location.Instance ? Location.Instance.AccumulatedOriginOffset.x : 0.0f; }
	}

	float OriginOffsetY
	{
		get { return Location.Instance ? Location.Instance.AccumulatedOriginOffset.y : 0.0f; }
	}

	/// <summary>
	/// Height of the ground under x; always found on the endless slope.
	/// </summary>
	public bool GetGroundHeight(Vector2 position, out float height)
	{
		float worldX = position.x - OriginOffsetX;
		height = startHeight - worldX * slope + OriginOffsetY;
		return true;
	}

	public void GetGroundHeightAndNormal(float x, out float height, out Vector2 normal)
	{
		GetGroundHeight(new Vector2(x, 0.0f), out height);
		normal = new Vector2(slope, 1.0f).normalized;
	}

	public void GetGroundHeightAndNormal(Vector2 position, ref float height, ref Vector2 normal)
	{
		GetGroundHeightAndNormal(position.x, out height, out normal);
	}

	/// <summary>
	/// The endless slope has no caves.
	/// </summary>
	public bool IsPointInCave(Vector3 position)
	{
		return false;
	}
}
