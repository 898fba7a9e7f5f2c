using UnityEngine;

/// <summary>
/// Scenery drawn behind the slope.
/// </summary>
public class BackgroundObject : MonoBehaviour
{
}
