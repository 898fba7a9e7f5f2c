// Stand-in for the Unity engine: LightmapData, LightmapSettings and LightmapsMode (held, not lit).
namespace UnityEngine
{
	public enum LightmapsMode
	{
		NonDirectional = 0,
		CombinedDirectional = 1
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapColor { get; set; }
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
		public static LightmapsMode lightmapsMode { get; set; } = LightmapsMode.NonDirectional;
	}
}
