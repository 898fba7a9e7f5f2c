using UnityEngine;

/// <summary>
/// A selectable music track for a mission; its audio lives in the bundles.
/// </summary>
public class MusicTrack : MonoBehaviour
{
	public Bundle[] bundles = new Bundle[0];
}
