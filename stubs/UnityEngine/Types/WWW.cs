// Stand-in for the Unity engine: WWW. Reads file:// URLs and plain local paths, at once, so runs repeat exactly; a
// coroutine may yield it.
using System;
using System.IO;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		byte[] m_bytes;

		public WWW(string url)
		{
			try
			{
				string localPath = LocalPath(url);
				if (localPath != null)
					m_bytes = File.ReadAllBytes(localPath);
			}
			catch (Exception)
			{
				m_bytes = null;
			}
		}

		// A file:// URL or a rooted path gives the local file path; anything else null.
		static string LocalPath(string url)
		{
			if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
			{
				string path = url.Substring("file:".Length);
				while (path.StartsWith("//")) path = path.Substring(1);
				return Uri.UnescapeDataString(path);
			}
			return Path.IsPathRooted(url) ? url : null;
		}

		public bool isDone { get { return true; } }
		public override bool keepWaiting { get { return !isDone; } }

		public byte[] bytes { get { return m_bytes ?? new byte[0]; } }

		public int size { get { return bytes.Length; } }

		public void LoadImageIntoTexture(Texture2D tex)
		{
			if (m_bytes == null || !tex.LoadImage(m_bytes))
				tex.SetToErrorImage();
		}

		public void Dispose() { }
	}
}
