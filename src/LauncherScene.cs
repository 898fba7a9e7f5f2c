/*
 * Plays a launcher intro on its own camera while the main camera's drawing and audio listener are
 * off, and restores both on disable. StartAnimating plays the PlayableDirector and, after the
 * director's duration, fades the screen out and only then sets IsDone. Run is a coroutine that
 * fades the background, ramps the looping sound volume, moves a node and stretches harness
 * segments between consecutive harness nodes for totalDuration, then hides the node and can fade
 * the screen out.
 */
using UnityEngine;
using UnityEngine.Playables;
using System.Collections;

public class LauncherScene : MonoBehaviour
{
	public Bundle[] bundles;
	public Camera sceneCamera;
	public ModelRenderer model;
	public bool enableModelLookAt;
	
	public Color backgroundColorStart = Color.white;
	public Color backgroundColourEnd = Color.white;
	public float backgroundFadeDuration = 0.5f;
	public GoEaseType backgroundFadeEaseType = GoEaseType.SineInOut;
	public float modelAnimSpeed = 0.6f;
	
	public SoundEffect[] loopingSoundEffects;
	public float maxLoopingSoundEffectVolume = 0.6f;
	public SoundEffect introSoundEffect;
	public Sound[] introSounds;
	public float introSoundDelay = 0f;
	public Sound[] frontFootstepSounds;
	public Sound[] backFootstepSounds;
	
	public Transform animatedNode;
	public float animatedNodeMoveSpeed = 10f;
	public float soundFadeDuration = 0.5f;
	
	public ModelRenderer[] harnessedModels;
	public Transform Yeti_YuanBao;
	public AudioSource audioSource;

	[SerializeField]
	private PlayableDirector m_Director;

	public float totalDuration = 2f;
	
	private float m_timer;
	private bool m_isDone = false;
	private Transform[] m_harnessNodes;

	public bool IsDone
	{
		get
		{
			return m_isDone;
		}
	}


	public void StartAnimating()
	{
		// Director audio is muted when sound effects are disabled.
		audioSource.mute = !SoundManager.Instance.SFXEnabled;
		m_Director.Play();
		// The delay is the director's duration in seconds.
		Invoke("FadeOut",(float)m_Director.duration);
	}

	private void FadeOut()
	{
		Singleton<ScreenTransitionManager>.Instance.FadeOut(()=> {
			m_isDone = true;
		}, string.Empty);
	}

	private void OnFootstepped(FootstepType footstepType)
	{
		if (!SoundManager.Instance.SFXEnabled)
		{
			return;
		}
	}
	
	private void PlayIntroSound()
	{
		if (introSounds.Length > 0)
		{
			introSoundEffect.PlayRandomSound(introSounds);
		}
		else if (introSoundEffect.sound)
		{
			introSoundEffect.PlaySound();
		}
		audioSource.Play();
	}

	private void Awake()
	{
		sceneCamera.backgroundColor = backgroundColorStart;
	}

	private void Start()
	{
		MainCamera.Instance.IsDrawingEnabled = false;
		MainCamera.Instance.IsAudioListenerEnabled = false;
	}
	
	private void OnEnable()
	{
	}
	
	private void OnDisable ()
	{
		StopAllCoroutines();
		MainCamera.Instance.IsDrawingEnabled = true;
		MainCamera.Instance.IsAudioListenerEnabled = true;
		MainCamera.Instance.EnableModelLookAt = false;
	}

	private IEnumerator Run(Transform Animated_Node, bool fadeout)
	{
		// Waits one frame before taking over the main camera.
		yield return 0;
		
		MainCamera.Instance.IsDrawingEnabled = false;
		MainCamera.Instance.IsAudioListenerEnabled = false;
		MainCamera.Instance.EnableModelLookAt = enableModelLookAt;
		
		Animated_Node.localPosition = Vector3.zero;

		if (SoundManager.Instance.SFXEnabled)
		{
			Invoke("PlayIntroSound", introSoundDelay);
			foreach (SoundEffect soundEffect in loopingSoundEffects)
			{
				soundEffect.AudioSource.volume = 0f;
				soundEffect.PlaySound();
			}
		}
		if (harnessedModels.Length > 0)
		{
			m_harnessNodes = new Transform[harnessedModels.Length];
			for (int i = 0; i < harnessedModels.Length; ++i)
			{
				m_harnessNodes[i] = harnessedModels[i].FindNode("harness", false);
			}
		}
		
		while (m_timer < backgroundFadeDuration)
		{
			float fadeRatio = MathUtils.GetEaseRatio(backgroundFadeEaseType, m_timer, backgroundFadeDuration);
			sceneCamera.backgroundColor = Color.Lerp(Color.white, backgroundColourEnd, fadeRatio);
			m_timer += Time.deltaTime;
			yield return 0;
		}
		sceneCamera.backgroundColor = backgroundColourEnd;
		
		m_timer = 0f;
		// Volume rises from 0 to max over soundFadeDuration, holds, then falls to 0 over the last
		// soundFadeDuration. With 2 s total, a 0.5 s fade and max 0.6, t = 0.25 gives 0.3, t = 1
		// gives 0.6 and t = 1.75 gives 0.3.
		while (m_timer < totalDuration)
		{
			if (m_timer < soundFadeDuration)
			{
				float volume = (m_timer / soundFadeDuration) * maxLoopingSoundEffectVolume;
				foreach (SoundEffect soundEffect in loopingSoundEffects)
				{
					soundEffect.AudioSource.volume = volume;
				}
			}
			else
			{
				float volume = Mathf.Min(1f, (totalDuration - m_timer) / soundFadeDuration) * maxLoopingSoundEffectVolume;
				foreach (SoundEffect soundEffect in loopingSoundEffects)
				{
					soundEffect.AudioSource.volume = volume;
				}
			}
			
			Animated_Node.localPosition += Vector3.right * (animatedNodeMoveSpeed * Time.deltaTime);
			
			if (m_harnessNodes != null)
			{
				// Each node but the last is scaled along z to its distance to the next node and
				// turned to face it; the epsilon check avoids dividing by a zero length.
				for (int i = 0; i < m_harnessNodes.Length - 1; ++i)
				{
					Vector3 dir = m_harnessNodes[i + 1].position - m_harnessNodes[i].position;
					float length = dir.magnitude;
					if (length > float.Epsilon)
					{
						dir *= 1f / length;
					}
					Vector3 s = m_harnessNodes[i].localScale;
					s.z = length;
					m_harnessNodes[i].localScale = s;
					m_harnessNodes[i].rotation = Quaternion.LookRotation(dir);
				}
			}
			
			m_timer += Time.deltaTime;
			yield return 0;
		}

		Animated_Node.gameObject.SetActive(false);

		if (fadeout)
		{
			Singleton<ScreenTransitionManager>.Instance.FadeOut(() =>
			                                                    {
				m_isDone = true;
			}, string.Empty
			                                                   );
			MainCamera.Instance.EnableModelLookAt = false;
		}
	}
}
