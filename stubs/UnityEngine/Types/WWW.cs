// Stand-in for the Unity engine: WWW. Reads file:// URLs (and plain local paths) and fetches http:// only from
// this machine (loopback), for real, in the background (a local file at once, so runs repeat exactly); a coroutine
// may yield it until it is done.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_client = new HttpClient();

		readonly string m_url;
		readonly Task m_task;
		byte[] m_bytes;
		string m_error;
		Texture2D m_texture;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, byte[] postData)
		{
			m_url = url;
			if (LocalPath(url) != null)
			{
				Fetch(url, postData);
				m_task = Task.CompletedTask;
			}
			else
				m_task = Task.Run(() => Fetch(url, postData));
		}

		void Fetch(string url, byte[] postData)
		{
			try
			{
				string localPath = LocalPath(url);
				if (localPath != null)
				{
					m_bytes = File.ReadAllBytes(localPath);
					return;
				}
				Uri uri = new Uri(url);
				if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
				{
					m_error = "Unsupported URL";
					return;
				}
				if (!IsLoopback(uri))
				{
					m_error = "Cannot resolve destination host";
					return;
				}
				HttpResponseMessage response;
				if (postData != null)
					response = s_client.PostAsync(uri, new ByteArrayContent(postData)).GetAwaiter().GetResult();
				else
					response = s_client.GetAsync(uri).GetAwaiter().GetResult();
				m_bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode)
					m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				m_error = e.Message;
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
			if (url.Contains("://")) return null;
			return Path.IsPathRooted(url) ? url : null;
		}

		static bool IsLoopback(Uri uri)
		{
			if (uri.IsLoopback) return true;
			IPAddress address;
			return IPAddress.TryParse(uri.Host, out address) && IPAddress.IsLoopback(address);
		}

		public string url { get { return m_url; } }
		public bool isDone { get { return m_task.IsCompleted; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public override bool keepWaiting { get { return !isDone; } }

		void Wait() { m_task.Wait(); }

		public string error
		{
			get
			{
				if (!isDone) return null;
				return m_error;
			}
		}

		public byte[] bytes
		{
			get
			{
				if (!isDone) return new byte[0];
				return m_bytes ?? new byte[0];
			}
		}

		public int size { get { return bytes.Length; } }

		public string text
		{
			get
			{
				if (!isDone) return string.Empty;
				return Encoding.UTF8.GetString(bytes);
			}
		}

		public Texture2D texture
		{
			get
			{
				if (m_texture == null)
				{
					m_texture = new Texture2D(2, 2);
					LoadImageIntoTexture(m_texture);
				}
				return m_texture;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex)
		{
			Wait();
			if (m_bytes == null || !tex.LoadImage(m_bytes))
				tex.SetToErrorImage();
		}

		public void Dispose() { }
	}
}
