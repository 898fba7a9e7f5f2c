// Stand-in for the Unity engine: Texture, the base of the textures; holds its size and (for 2D and render
// textures) its pixels, row 0 at the bottom as in the engine.
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_width;
		internal int m_height;
		internal Color[] m_pixels;
		// Instantiate copies fields one by one, so a copy starts out sharing the pixels; it takes its own before writing.
		internal Texture m_pixelsOwner;

		protected Texture() { }

		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
		public float mipMapBias { get; set; }

		internal void AllocatePixels(int w, int h, Color fill)
		{
			m_width = w;
			m_height = h;
			m_pixels = new Color[Math.Max(0, w) * Math.Max(0, h)];
			for (int i = 0; i < m_pixels.Length; i++) m_pixels[i] = fill;
			m_pixelsOwner = this;
		}

		internal void OwnPixels()
		{
			if (m_pixels == null)
			{
				AllocatePixels(m_width, m_height, Color.clear);
				return;
			}
			if (!ReferenceEquals(m_pixelsOwner, this))
			{
				m_pixels = (Color[])m_pixels.Clone();
				m_pixelsOwner = this;
			}
		}

		internal Color ReadPixel(int x, int y)
		{
			if (m_pixels == null || m_width <= 0 || m_height <= 0) return Color.clear;
			x = Mathf.Clamp(x, 0, m_width - 1);
			y = Mathf.Clamp(y, 0, m_height - 1);
			return m_pixels[y * m_width + x];
		}

		// Copies another texture's pixels over this one's, scaled to this size (nearest pixel).
		internal void CopyFrom(Texture source)
		{
			OwnPixels();
			if (source.m_width <= 0 || source.m_height <= 0) return;
			for (int y = 0; y < m_height; y++)
			{
				int sy = y * source.m_height / Math.Max(1, m_height);
				for (int x = 0; x < m_width; x++)
				{
					int sx = x * source.m_width / Math.Max(1, m_width);
					m_pixels[y * m_width + x] = source.ReadPixel(sx, sy);
				}
			}
		}
	}
}
