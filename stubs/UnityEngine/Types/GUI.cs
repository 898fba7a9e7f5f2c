// Stand-in for the Unity engine: GUI, GUILayout, GUISkin and GUIStyle (immediate-mode GUI; nothing is drawn
// and no button is ever pressed).
namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize;
		public bool wordWrap;
		public Font font;
	}

	public class GUISkin : ScriptableObject
	{
		public GUIStyle button = new GUIStyle();
		public GUIStyle label = new GUIStyle();
		public GUIStyle box = new GUIStyle();
		public GUIStyle textField = new GUIStyle();
		public Font font;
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

		public static Color color { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;

		public static bool Button(Rect position, string text) { return false; }
		public static bool Button(Rect position, string text, GUIStyle style) { return false; }
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, string text) { }
		public static string TextField(Rect position, string text) { return text; }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void Space(float pixels) { }
	}

	public sealed class GUILayoutOption
	{
	}
}
