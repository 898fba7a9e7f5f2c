// Stand-in for the Unity engine: Graphics (no renderer: Blit copies the source pixels into the active
// render texture, ignoring the material's shader).
namespace UnityEngine
{
	public static class Graphics
	{
		public static void Blit(Texture source, Material mat) { Blit(source, RenderTexture.active, mat); }
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
			if (dest != null && source != null)
				dest.CopyFrom(source);
		}
	}
}
