using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's music, stings and sound effects on its own audio sources. Music and effects
/// can each be switched off (kept in the player prefs); screens duck a group's volume or ask for
/// the music lowpass by name, and the lowest duck and any lowpass request win.
/// </summary>
public class SoundManager : MonoBehaviour
{
	const string MusicDisabledKey = "MusicDisabled";
	const string SFXDisabledKey = "SFXDisabled";

	public static SoundManager Instance { get; private set; }

	/// <summary>
	/// Raised when sound effects are switched on or off.
	/// </summary>
	public static Action SFXUpdate;

	public Sound buttonSound;
	public Sound backButtonSound;
	public float musicVolume = 1f;
	public float lowpassMusicVolume = 0.5f;

	AudioSource m_musicSource;
	AudioSource m_stingSource;
	AudioSource m_uiSource;
	AudioSource m_worldSource;
	Sound m_currentMusic;
	bool m_resumeMusicAfterSting;

	readonly Dictionary<DuckGroup, Dictionary<string, float>> m_ducks = new Dictionary<DuckGroup, Dictionary<string, float>>();
	readonly List<string> m_lowpassRequests = new List<string>();

	public bool MusicEnabled
	{
		get { return PlayerPrefs.GetInt(MusicDisabledKey) != 1; }
		set
		{
			PlayerPrefs.SetInt(MusicDisabledKey, value ? 0 : 1);
			PlayerPrefs.Save();
			if (value)
			{
				if (m_currentMusic)
				{
					StartMusic(m_currentMusic);
				}
			}
			else
			{
				m_musicSource.Stop();
			}
		}
	}

	public bool SFXEnabled
	{
		get { return PlayerPrefs.GetInt(SFXDisabledKey) != 1; }
		set
		{
			PlayerPrefs.SetInt(SFXDisabledKey, value ? 0 : 1);
			PlayerPrefs.Save();
			m_uiSource.mute = !value;
			m_worldSource.mute = !value;
			if (SFXUpdate != null)
			{
				SFXUpdate();
			}
		}
	}

	bool IsMusicLowpassed
	{
		get { return m_lowpassRequests.Count > 0; }
	}

	public void PlaySound(Sound sound, SoundGroup group)
	{
		if (!sound || !sound.clip || !SFXEnabled)
		{
			return;
		}
		AudioSource source = group == SoundGroup.UI ? m_uiSource : m_worldSource;
		source.PlayOneShot(sound.clip, sound.volume);
	}

	public void PlayRandomSound(Sound[] sounds, SoundGroup group = SoundGroup.UI)
	{
		if (sounds == null || sounds.Length == 0)
		{
			return;
		}
		PlaySound(sounds[UnityEngine.Random.Range(0, sounds.Length)], group);
	}

	public void PlayButtonSound(ButtonSoundType soundType)
	{
		PlaySound(soundType == ButtonSoundType.Back ? backButtonSound : buttonSound, SoundGroup.UI);
	}

	/// <summary>
	/// Starts the music track; the same track already playing keeps going unless restart is set.
	/// </summary>
	public void PlayMusic(Sound music, bool restart = true)
	{
		if (!music)
		{
			return;
		}
		if (music == m_currentMusic && m_musicSource.isPlaying && !restart)
		{
			return;
		}
		m_currentMusic = music;
		if (MusicEnabled)
		{
			StartMusic(music);
		}
	}

	public void StopMusic()
	{
		m_currentMusic = null;
		m_musicSource.Stop();
	}

	/// <summary>
	/// Plays a short music cue over the paused music, which resumes after it when asked.
	/// </summary>
	public void PlaySting(Sound sting, bool resumeMusic)
	{
		if (!sting || !sting.clip || !MusicEnabled)
		{
			return;
		}
		m_musicSource.Pause();
		m_resumeMusicAfterSting = resumeMusic;
		m_stingSource.clip = sting.clip;
		m_stingSource.volume = sting.volume * musicVolume;
		m_stingSource.Play();
	}

	public bool IsPlayingSting()
	{
		return m_stingSource.isPlaying;
	}

	public void StopAllSFX()
	{
		m_uiSource.Stop();
		m_worldSource.Stop();
	}

	/// <summary>
	/// Sets the volume a named requester wants for the group; 1 releases the request.
	/// </summary>
	public void DuckChannel(DuckGroup group, string duckName, float target)
	{
		Dictionary<string, float> ducks;
		if (!m_ducks.TryGetValue(group, out ducks))
		{
			ducks = new Dictionary<string, float>();
			m_ducks[group] = ducks;
		}
		if (target >= 1f)
		{
			ducks.Remove(duckName);
		}
		else
		{
			ducks[duckName] = target;
		}
		ApplyVolumes();
	}

	public void SetMusicLowpass(string requester, bool enabled, bool immediate = false)
	{
		if (enabled)
		{
			if (!m_lowpassRequests.Contains(requester))
			{
				m_lowpassRequests.Add(requester);
			}
		}
		else
		{
			m_lowpassRequests.Remove(requester);
		}
		ApplyVolumes();
	}

	float GetDuck(DuckGroup group)
	{
		float volume = 1f;
		Dictionary<string, float> ducks;
		if (m_ducks.TryGetValue(group, out ducks))
		{
			foreach (float target in ducks.Values)
			{
				volume = Mathf.Min(volume, target);
			}
		}
		return volume;
	}

	void ApplyVolumes()
	{
		float music = musicVolume * GetDuck(DuckGroup.Music);
		if (IsMusicLowpassed)
		{
			music *= lowpassMusicVolume;
		}
		m_musicSource.volume = music * (m_currentMusic ? m_currentMusic.volume : 1f);
		m_worldSource.volume = GetDuck(DuckGroup.World);
	}

	void StartMusic(Sound music)
	{
		m_musicSource.clip = music.clip;
		m_musicSource.loop = true;
		ApplyVolumes();
		m_musicSource.Play();
	}

	AudioSource CreateSource(string sourceName)
	{
		GameObject sourceObject = new GameObject(sourceName);
		sourceObject.transform.parent = transform;
		return sourceObject.AddComponent<AudioSource>();
	}

	void Awake()
	{
		Instance = this;
		m_musicSource = CreateSource("Music");
		m_stingSource = CreateSource("Sting");
		m_uiSource = CreateSource("SFX_UI");
		m_worldSource = CreateSource("SFX_World");
		m_uiSource.mute = !SFXEnabled;
		m_worldSource.mute = !SFXEnabled;
	}

	void Update()
	{
		if (m_resumeMusicAfterSting && !m_stingSource.isPlaying)
		{
			m_resumeMusicAfterSting = false;
			if (m_currentMusic && MusicEnabled)
			{
				m_musicSource.UnPause();
			}
		}
	}
}
