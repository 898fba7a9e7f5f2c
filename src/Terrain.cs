using UnityEngine;

/// <summary>
/// The slope's surface. Heights are asked for places the loaded pieces may not reach yet (e.g. a
/// threat spawned behind the start), so the surface is extended along the slope that
/// PhysicsManager runs the game's movement on.
/// </summary>
public class Terrain : Singleton<Terrain>
{
	/// <summary>
	/// Height of the surface at x, continued past the loaded terrain.
	/// </summary>
	public float GetExtrapolatedHeight(float x)
	{
		float height = 0.0f;

		if (PhysicsManager.Instance)
			PhysicsManager.Instance.GetGroundHeight(new Vector2(x, 0.0f), out height);

		return height;
	}
}
