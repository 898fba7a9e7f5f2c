// Stand-in for the Unity engine: RenderTexture, a texture cameras render into (here: its pixels in memory).
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.depth = depth;
			this.format = format;
			AllocatePixels(width, height, Color.clear);
		}

		public override int width
		{
			get { return m_width; }
			set { AllocatePixels(value, m_height, Color.clear); }
		}

		public override int height
		{
			get { return m_height; }
			set { AllocatePixels(m_width, value, Color.clear); }
		}

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public int antiAliasing { get; set; } = 1;

		// Frees the pixels; the texture takes new ones when it is drawn into again.
		public void Release()
		{
			m_pixels = null;
		}

		internal void Clear(Color color)
		{
			AllocatePixels(m_width, m_height, color);
		}
	}
}
