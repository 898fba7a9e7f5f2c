// Stand-in for the Unity engine: Input. No touches or mouse; a key the host presses (SimulateKeyDown) reads as
// pressed and released during the next frame, and is consumed when that frame ends (EndFrame, run at EngineLoop's end of frame).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> s_pressed = new HashSet<KeyCode>();

		static Input()
		{
			EngineLoop.EndOfFrame += EndFrame;
		}

		public static void SimulateKeyDown(KeyCode key) { s_pressed.Add(key); }
		public static void EndFrame() { s_pressed.Clear(); }

		public static bool GetKeyDown(KeyCode key) { return s_pressed.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_pressed.Contains(key); }
		public static bool GetKey(KeyCode key) { return s_pressed.Contains(key); }
		public static bool anyKeyDown { get { return s_pressed.Count > 0; } }
		public static bool anyKey { get { return s_pressed.Count > 0; } }

		public static int touchCount { get { return 0; } }
		public static bool touchSupported { get { return true; } }
		public static bool multiTouchEnabled { get; set; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static float GetAxis(string axisName) { return 0f; }
	}
}
