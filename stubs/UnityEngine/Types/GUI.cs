// Stand-in for the Unity engine: GUI, GUISkin and GUIStyle (immediate-mode GUI; nothing is drawn
// and no button is ever pressed).
namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize;
	}

	public class GUISkin : ScriptableObject
	{
		public GUIStyle button = new GUIStyle();
	}

	public static class GUI
	{
		static GUISkin s_skin;

		public static GUISkin skin
		{
			get
			{
				if (s_skin == null) s_skin = ScriptableObject.CreateInstance<GUISkin>();
				return s_skin;
			}
			set { s_skin = value; }
		}

		public static bool Button(Rect position, string text) { return false; }
	}
}
