using UnityEngine;

/// <summary>
/// Prefab component instantiated under a mission or challenge to change the game while it is active.
/// </summary>
public class Modifier : MonoBehaviour
{
}
