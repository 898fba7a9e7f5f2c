// Stand-in for the Unity engine: Screen, the size and settings of the (absent) display.
namespace UnityEngine
{
	public static class Screen
	{
		// A landscape phone screen.
		static int s_width = 1280;
		static int s_height = 720;

		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
}
