/*
 * Plays a Sound's clip on an AudioSource fetched from this object, or added to it when none
 * exists. Playback is skipped when a SoundManager exists and has effects switched off.
 */
using UnityEngine;

/// <summary>
/// Plays a sound through the audio source on its own object.
/// </summary>
public class SoundEffect : MonoBehaviour
{
	public Sound sound;

	AudioSource m_audioSource;

	public AudioSource AudioSource
	{
		get
		{
			if (!m_audioSource)
			{
				m_audioSource = GetComponent<AudioSource>();
				if (!m_audioSource)
				{
					m_audioSource = gameObject.AddComponent<AudioSource>();
				}
			}
			return m_audioSource;
		}
	}

	public void PlaySound()
	{
		Play(sound);
	}

	public void PlayRandomSound(Sound[] sounds)
	{
		if (sounds == null || sounds.Length == 0)
		{
			return;
		}
		// The int Random.Range excludes its upper bound, so the index stays within the array.
		Play(sounds[Random.Range(0, sounds.Length)]);
	}

	void Play(Sound toPlay)
	{
		if (!toPlay || (SoundManager.Instance && !SoundManager.Instance.SFXEnabled))
		{
			return;
		}
		AudioSource.clip = toPlay.clip;
		AudioSource.Play();
	}
}
