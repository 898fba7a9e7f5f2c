// Stand-in for the Unity engine: AudioClip, AudioSource and AudioListener. No sound is made; a source
// "plays" its clip for the clip's length in real time (unscaled).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
		public int samples { get; set; }
		public int channels { get; set; } = 1;
		public int frequency { get; set; } = 44100;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samples = lengthSamples;
			clip.channels = channels;
			clip.frequency = frequency;
			clip.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		bool m_playing;
		bool m_paused;
		float m_startTime;
		float m_pausedAt;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float spatialBlend { get; set; }
		public int priority { get; set; } = 128;
		public bool ignoreListenerVolume { get; set; }
		public bool ignoreListenerPause { get; set; }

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

		public float time
		{
			get
			{
				if (!m_playing || clip == null || clip.length <= 0f) return 0f;
				float t = Elapsed;
				return loop ? t % clip.length : Mathf.Min(t, clip.length);
			}
			set { m_startTime = (m_paused ? m_pausedAt : Time.unscaledTime) - value; }
		}

		public void Play()
		{
			m_playing = clip != null;
			m_paused = false;
			m_startTime = Time.unscaledTime;
		}

		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); m_startTime += delay; }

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
		public static bool pause { get; set; }
	}
}
