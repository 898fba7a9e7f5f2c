using UnityEngine;

/// <summary>
/// The sky behind the world, drawn by its own camera before the main one.
/// </summary>
public class SkyDome : Singleton<SkyDome>
{
	public Camera skyCamera;
}
