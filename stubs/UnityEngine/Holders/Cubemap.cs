// Stand-in for the Unity engine: Cubemap, a six-sided texture (held, not sampled).
namespace UnityEngine
{
	public class Cubemap : Texture
	{
		public Cubemap(int width, TextureFormat textureFormat, bool mipChain)
		{
			m_width = width;
			m_height = width;
			format = textureFormat;
		}

		public TextureFormat format { get; private set; }
	}
}
