using UnityEngine;

/// <summary>
/// A set of terrain pieces a location starts its slope with.
/// </summary>
public class TerrainChunkSet : MonoBehaviour
{
}
