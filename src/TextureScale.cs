using UnityEngine;

/// <summary>
/// Resizes textures in place.
/// </summary>
public static class TextureScale
{
	/// <summary>
	/// Resizes the texture to the new size, each new pixel blending the four source pixels
	/// around the point it maps to.
	/// </summary>
	public static void Bilinear(Texture2D texture, int newWidth, int newHeight)
	{
		int width = texture.width;
		int height = texture.height;
		Color[] source = new Color[width * height];
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < width; x++)
			{
				source[y * width + x] = texture.GetPixel(x, y);
			}
		}

		texture.Resize(newWidth, newHeight);

		float ratioX = newWidth > 1 ? (float)(width - 1) / (newWidth - 1) : 0f;
		float ratioY = newHeight > 1 ? (float)(height - 1) / (newHeight - 1) : 0f;
		for (int y = 0; y < newHeight; y++)
		{
			float sourceY = y * ratioY;
			int y0 = Mathf.FloorToInt(sourceY);
			int y1 = Mathf.Min(y0 + 1, height - 1);
			float fy = sourceY - y0;
			for (int x = 0; x < newWidth; x++)
			{
				float sourceX = x * ratioX;
				int x0 = Mathf.FloorToInt(sourceX);
				int x1 = Mathf.Min(x0 + 1, width - 1);
				float fx = sourceX - x0;
				Color bottom = Color.Lerp(source[y0 * width + x0], source[y0 * width + x1], fx);
				Color top = Color.Lerp(source[y1 * width + x0], source[y1 * width + x1], fx);
				texture.SetPixel(x, y, Color.Lerp(bottom, top, fy));
			}
		}
		texture.Apply();
	}
}
