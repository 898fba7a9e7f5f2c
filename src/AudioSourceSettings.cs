using System;
using UnityEngine;

/// <summary>
/// Settings for an audio source a script makes for itself.
/// </summary>
[Serializable]
public class AudioSourceSettings
{
	public float volume = 1f;
	public bool loop = false;

	/// <summary>
	/// Adds an audio source with these settings to the object, muted while effects are off.
	/// </summary>
	public AudioSource CreateSource(GameObject owner)
	{
		AudioSource source = owner.AddComponent<AudioSource>();
		source.volume = volume;
		source.loop = loop;
		source.mute = SoundManager.Instance && !SoundManager.Instance.SFXEnabled;
		return source;
	}
}
