// Stand-in for the Unity engine: AudioClip, AudioSource and AudioListener. No sound is made; a source
// "plays" its clip for the clip's length in real time (unscaled).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		bool m_playing;
		bool m_paused;
		float m_startTime;
		float m_pausedAt;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }

		// The last clip PlayOneShot played, and its volume scale.
		public AudioClip lastOneShotClip { get; private set; }
		public float lastOneShotVolumeScale { get; private set; }

		float Elapsed { get { return (m_paused ? m_pausedAt : Time.unscaledTime) - m_startTime; } }

		public bool isPlaying
		{
			get
			{
				if (!m_playing || m_paused || clip == null) return false;
				if (loop) return true;
				return Elapsed < clip.length;
			}
		}

		public void Play()
		{
			m_playing = clip != null;
			m_paused = false;
			m_startTime = Time.unscaledTime;
		}

		public void Stop()
		{
			m_playing = false;
			m_paused = false;
		}

		public void Pause()
		{
			if (m_paused) return;
			m_paused = true;
			m_pausedAt = Time.unscaledTime;
		}

		public void UnPause()
		{
			if (!m_paused) return;
			m_paused = false;
			m_startTime += Time.unscaledTime - m_pausedAt;
		}

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			lastOneShotClip = clip;
			lastOneShotVolumeScale = volumeScale;
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
