// Stand-in for the Unity engine: Texture2D, a 2D image held in memory (pixels, JPEG/PNG encoding through
// StbImageWriteSharp, loading through StbImageSharp).
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			format = textureFormat;
			// A new texture starts out grey, as in the engine.
			AllocatePixels(width, height, new Color(0.804f, 0.804f, 0.804f, 0.804f));
		}

		public TextureFormat format { get; private set; }

		public Color GetPixel(int x, int y) { return ReadPixel(x, y); }

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_width || y >= m_height) return;
			OwnPixels();
			m_pixels[y * m_width + x] = color;
		}

		public void Apply() { }

		public bool Resize(int width, int height)
		{
			AllocatePixels(width, height, Color.clear);
			return true;
		}

		// Reads from RenderTexture.active into this texture at (destX, destY).
		public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			Texture from = RenderTexture.active;
			int sx = (int)source.x, sy = (int)source.y;
			int w = (int)source.width, h = (int)source.height;
			OwnPixels();
			for (int j = 0; j < h; j++)
				for (int i = 0; i < w; i++)
				{
					int px = destX + i, py = destY + j;
					if (px < 0 || py < 0 || px >= m_width || py >= m_height) continue;
					m_pixels[py * m_width + px] = from != null ? from.ReadPixel(sx + i, sy + j) : Color.black;
				}
		}

		// Top row first, as image files store them.
		byte[] ToBytes(int components)
		{
			byte[] data = new byte[m_width * m_height * components];
			for (int y = 0; y < m_height; y++)
			{
				int row = m_height - 1 - y;
				for (int x = 0; x < m_width; x++)
				{
					Color32 c = ReadPixel(x, y);
					int o = (row * m_width + x) * components;
					data[o] = c.r;
					data[o + 1] = c.g;
					data[o + 2] = c.b;
					if (components == 4) data[o + 3] = c.a;
				}
			}
			return data;
		}

		public byte[] EncodeToJPG(int quality)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				new ImageWriter().WriteJpg(ToBytes(3), m_width, m_height, StbImageWriteSharp.ColorComponents.RedGreenBlue, stream, Mathf.Clamp(quality, 1, 100));
				return stream.ToArray();
			}
		}

		// Replaces size and pixels with the JPEG/PNG image in data; false (texture unchanged) if it is no image.
		public bool LoadImage(byte[] data) { return LoadImage(data, false); }

		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			if (data == null || data.Length == 0) return false;
			ImageResult image;
			try
			{
				image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			if (image == null || image.Data == null) return false;
			AllocatePixels(image.Width, image.Height, Color.clear);
			for (int row = 0; row < image.Height; row++)
			{
				int y = image.Height - 1 - row;
				for (int x = 0; x < image.Width; x++)
				{
					int o = (row * image.Width + x) * 4;
					m_pixels[y * m_width + x] = new Color32(image.Data[o], image.Data[o + 1], image.Data[o + 2], image.Data[o + 3]);
				}
			}
			return true;
		}

		// What the engine shows for data that is no image: a small red square.
		internal void SetToErrorImage()
		{
			AllocatePixels(8, 8, Color.red);
		}
	}
}
