using UnityEngine;

/// <summary>
/// A power-up a location can place along the route.
/// </summary>
public class Powerup : MonoBehaviour
{
}
