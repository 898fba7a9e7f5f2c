// Stand-in for the Unity engine: UnityEngine.Time, whose clocks follow the stand-in's fixed-length frame loop.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_time;			// scaled time since start
		internal static double s_unscaledTime;
		internal static double s_fixedTime;
		internal static float s_deltaTime;
		internal static float s_unscaledDeltaTime;
		internal static int s_frameCount;
		internal static float s_timeScale = 1f;
		internal static float s_fixedDeltaTime = 0.02f;

		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get { return s_deltaTime; } }
		public static float unscaledTime { get { return (float)s_unscaledTime; } }
		public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
		/// <summary>
		/// Reads the current frame's unscaled time, so it stays fixed within a frame, unlike Unity,
		/// which reads the real clock.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)s_unscaledTime; } }
		public static int frameCount { get { return s_frameCount; } }

		public static float timeScale
		{
			get { return s_timeScale; }
			set { s_timeScale = value < 0f ? 0f : value; }
		}

		public static float fixedDeltaTime
		{
			get { return s_fixedDeltaTime; }
			set { s_fixedDeltaTime = value; }
		}

		internal static void Reset()
		{
			s_time = 0;
			s_unscaledTime = 0;
			s_fixedTime = 0;
			s_deltaTime = 0f;
			s_unscaledDeltaTime = 0f;
			s_frameCount = 0;
			s_timeScale = 1f;
			s_fixedDeltaTime = 0.02f;
		}
	}
}
