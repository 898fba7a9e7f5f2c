using UnityEngine;

/// <summary>
/// A sound asset: the clip (linked in when its bundle loads) and how loud it plays.
/// </summary>
public class Sound : ScriptableObject
{
	public AudioClip clip;
	public float volume = 1f;
}
