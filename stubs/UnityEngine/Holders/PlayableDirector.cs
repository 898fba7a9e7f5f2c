// Stand-in for the Unity engine: UnityEngine.Playables.PlayableDirector. Play() runs the timeline for its
// duration on the frame loop (its time follows Time.deltaTime), then it stops (or holds/loops by its wrap mode).
using System;

namespace UnityEngine.Playables
{
	public enum PlayState
	{
		Paused = 0,
		Playing = 1
	}

	public enum DirectorWrapMode
	{
		Hold = 0,
		Loop = 1,
		None = 2
	}

	public enum DirectorUpdateMode
	{
		DSPClock = 0,
		GameTime = 1,
		UnscaledGameTime = 2,
		Manual = 3
	}

	public class PlayableDirector : Behaviour
	{
		PlayState m_state = PlayState.Paused;

		public double duration { get; set; }
		public double time { get; set; }
		public double initialTime { get; set; }
		public bool playOnAwake { get; set; } = true;
		public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.None;
		public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;

		public event Action<PlayableDirector> played;
		public event Action<PlayableDirector> stopped;

		void Awake()
		{
			if (playOnAwake) Play();
		}

		public void Play()
		{
			if (m_state == PlayState.Playing) return;
			m_state = PlayState.Playing;
			if (played != null) played(this);
		}

		public void Stop()
		{
			bool wasPlaying = m_state == PlayState.Playing;
			m_state = PlayState.Paused;
			time = initialTime;
			if (wasPlaying && stopped != null) stopped(this);
		}

		void Update()
		{
			if (m_state != PlayState.Playing || timeUpdateMode == DirectorUpdateMode.Manual) return;
			// DSPClock time also advances by Time.unscaledDeltaTime here, unlike Unity, which
			// drives that mode from the audio DSP clock.
			time += timeUpdateMode == DirectorUpdateMode.GameTime ? Time.deltaTime : Time.unscaledDeltaTime;
			if (time < duration) return;
			switch (extrapolationMode)
			{
				case DirectorWrapMode.Loop:
					time = duration > 0 ? time % duration : 0;
					break;
				case DirectorWrapMode.Hold:
					time = duration;
					break;
				default:
					Stop();
					break;
			}
		}
	}
}
