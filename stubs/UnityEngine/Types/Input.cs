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

		public static bool GetKeyUp(KeyCode key) { return s_pressed.Contains(key); }
	}
}
