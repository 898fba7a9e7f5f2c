using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Sends the game's requests to its server over HTTP. The server's base address comes from the
/// GAME_SERVER_URL setting. Requests run in the background; their answers are handed to the
/// callbacks on the main thread by Update, which the online manager calls every frame.
/// Answers are JSON: {"result": ...} on success, {"error": "code"} otherwise; a binary body
/// (application/octet-stream) is handed on as bytes.
/// </summary>
public class OnlineClient
{
	/// <summary>
	/// Outcome of a request. Known error codes sent by the server map to the shared instances, so
	/// results can be compared with ==.
	/// </summary>
	public class Result
	{
		public static readonly Result OK = new Result("ok", "ONLINE_ERROR_NONE");
		public static readonly Result Aborted = new Result("aborted", "ONLINE_ERROR_ABORTED");
		public static readonly Result UnexpectedResponse = new Result("unexpected_response", "ONLINE_ERROR_UNEXPECTED_RESPONSE");
		public static readonly Result NetworkError = new Result("network_error", "ONLINE_ERROR_NETWORK");
		public static readonly Result ServerError = new Result("server_error", "ONLINE_ERROR_SERVER");
		public static readonly Result NotLoggedIn = new Result("not_logged_in", "ONLINE_ERROR_NOT_LOGGED_IN");
		public static readonly Result GameUpdateRequiredForScores = new Result("game_update_required", "ONLINE_ERROR_GAME_UPDATE_REQUIRED");
		public static readonly Result LeaderboardClosed = new Result("leaderboard_closed", "ONLINE_ERROR_LEADERBOARD_CLOSED");
		public static readonly Result LeaderboardNotFound = new Result("leaderboard_not_found", "ONLINE_ERROR_LEADERBOARD_NOT_FOUND");

		private static readonly Result[] s_known = { OK, Aborted, UnexpectedResponse, NetworkError, ServerError, NotLoggedIn,
			GameUpdateRequiredForScores, LeaderboardClosed, LeaderboardNotFound };

		private string m_code;
		private string m_displayTerm;

		private Result(string code, string displayTerm)
		{
			m_code = code;
			m_displayTerm = displayTerm;
		}

		public string DisplayTerm { get { return m_displayTerm; } }

		/// <summary>
		/// An unknown code still gives a result, shown as a server error.
		/// </summary>
		public static Result FromCode(string code)
		{
			foreach (Result result in s_known)
			{
				if (result.m_code == code)
				{
					return result;
				}
			}

			return new Result(code, ServerError.m_displayTerm);
		}

		public override string ToString()
		{
			return m_code;
		}
	}

	public delegate void Callback(Result result, object resultObj, Dictionary<string, string> responseHeaders);

	public const string DefaultBaseUrl = "http://127.0.0.1:8800";

	public const string PlayerIdHeader = "X-Player-Id";

	private class Response
	{
		public int status;
		public string contentType;
		public byte[] body;
		public Dictionary<string, string> headers;
	}

	private class Request
	{
		public string url;
		public bool isGet;
		public Task<Response> task;
		public Callback callback;
	}

	private class CachedAnswer
	{
		public object resultObj;
		public Dictionary<string, string> headers;
		public float expiryTime;
	}

	private static OnlineClient s_instance;

	private HttpClient m_httpClient;
	private List<Request> m_requests = new List<Request>();
	private Dictionary<string, CachedAnswer> m_cache = new Dictionary<string, CachedAnswer>();

	public static OnlineClient Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new OnlineClient();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// The server's base address, from the GAME_SERVER_URL setting.
	/// </summary>
	public static string BaseUrl
	{
		get
		{
			string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			return (string.IsNullOrEmpty(url) ? DefaultBaseUrl : url).TrimEnd('/');
		}
	}

	/// <summary>
	/// Sent with every request so the server knows whose records to use; empty before the server
	/// has given the player an id.
	/// </summary>
	public string PlayerId { get; set; }

	private OnlineClient()
	{
		m_httpClient = new HttpClient();
		m_httpClient.Timeout = TimeSpan.FromSeconds(15);
	}

	public static string GetDisplayErrorMessage(Result result)
	{
		return result != null ? result.DisplayTerm : Result.UnexpectedResponse.DisplayTerm;
	}

	/// <summary>
	/// Forgets cached answers for the url; with ignoreQuery, for every url on the same path.
	/// </summary>
	public void ClearCacheUrl(string url, bool ignoreQuery)
	{
		string path = StripQuery(url);
		List<string> keys = new List<string>(m_cache.Keys);
		foreach (string key in keys)
		{
			if (key == url || (ignoreQuery && StripQuery(key) == path))
			{
				m_cache.Remove(key);
			}
		}
	}

	public void Get(string url, Callback callback)
	{
		CachedAnswer cached;
		if (m_cache.TryGetValue(url, out cached))
		{
			if (cached.expiryTime > Time.realtimeSinceStartup)
			{
				callback(Result.OK, cached.resultObj, cached.headers);
				return;
			}
			m_cache.Remove(url);
		}

		Send(url, new HttpRequestMessage(HttpMethod.Get, BaseUrl + url), callback);
	}

	public void Post(string url, Hashtable data, Callback callback)
	{
		string json = MiniJSON.jsonEncode(data);
		if (json == null)
		{
			// Post data JSON cannot carry is never sent.
			callback(Result.Aborted, null, null);
			return;
		}

		HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Post, BaseUrl + url);
		message.Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");
		Send(url, message, callback);
	}

	public void Post(string url, byte[] data, Callback callback)
	{
		HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Post, BaseUrl + url);
		message.Content = new ByteArrayContent(data);
		message.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
		Send(url, message, callback);
	}

	/// <summary>
	/// Hands finished requests to their callbacks; runs on the main thread.
	/// </summary>
	public void Update()
	{
		for (int i = 0; i < m_requests.Count; )
		{
			Request request = m_requests[i];
			if (!request.task.IsCompleted)
			{
				++i;
				continue;
			}

			m_requests.RemoveAt(i);
			Complete(request);
		}
	}

	private void Send(string url, HttpRequestMessage message, Callback callback)
	{
		if (!string.IsNullOrEmpty(PlayerId))
		{
			message.Headers.Add(PlayerIdHeader, PlayerId);
		}

		HttpClient httpClient = m_httpClient;
		Request request = new Request();
		request.url = url;
		request.isGet = message.Method == HttpMethod.Get;
		request.callback = callback;
		request.task = Task.Run(async () =>
		{
			using (HttpResponseMessage response = await httpClient.SendAsync(message))
			{
				Response answer = new Response();
				answer.status = (int)response.StatusCode;
				answer.body = await response.Content.ReadAsByteArrayAsync();
				answer.contentType = response.Content.Headers.ContentType != null ? response.Content.Headers.ContentType.MediaType : string.Empty;
				answer.headers = new Dictionary<string, string>();
				foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers)
				{
					answer.headers[header.Key.ToLowerInvariant()] = string.Join(",", header.Value);
				}
				foreach (KeyValuePair<string, IEnumerable<string>> header in response.Content.Headers)
				{
					answer.headers[header.Key.ToLowerInvariant()] = string.Join(",", header.Value);
				}
				return answer;
			}
		});

		m_requests.Add(request);
	}

	private void Complete(Request request)
	{
		if (request.task.IsFaulted || request.task.IsCanceled)
		{
			Debug.LogWarning("OnlineClient: " + request.url + " failed: " + (request.task.Exception != null ? request.task.Exception.GetBaseException().Message : "cancelled"));
			request.callback(Result.NetworkError, null, null);
			return;
		}

		Response response = request.task.Result;

		if (response.contentType == "application/octet-stream")
		{
			request.callback(response.status == 200 ? Result.OK : Result.ServerError, response.body, response.headers);
			return;
		}

		Hashtable json = null;
		try
		{
			json = MiniJSON.jsonDecode(System.Text.Encoding.UTF8.GetString(response.body)) as Hashtable;
		}
		catch (Exception)
		{
			json = null;
		}

		if (response.status != 200)
		{
			string code = json != null ? HashtableUtils.GetString(json, "error", string.Empty) : string.Empty;
			request.callback(string.IsNullOrEmpty(code) ? Result.ServerError : Result.FromCode(code), null, response.headers);
			return;
		}

		if (json == null || !json.ContainsKey("result"))
		{
			request.callback(Result.UnexpectedResponse, null, response.headers);
			return;
		}

		object resultObj = json["result"];

		// The server marks answers that may be reused with a max-age; only GETs are cached.
		int maxAge = GetMaxAge(response.headers);
		if (maxAge > 0 && request.isGet)
		{
			CachedAnswer cached = new CachedAnswer();
			cached.resultObj = resultObj;
			cached.headers = response.headers;
			cached.expiryTime = Time.realtimeSinceStartup + maxAge;
			m_cache[request.url] = cached;
		}

		request.callback(Result.OK, resultObj, response.headers);
	}

	private static int GetMaxAge(Dictionary<string, string> headers)
	{
		string cacheControl;
		if (headers == null || !headers.TryGetValue("cache-control", out cacheControl))
		{
			return 0;
		}

		foreach (string part in cacheControl.Split(','))
		{
			string trimmed = part.Trim();
			int maxAge;
			if (trimmed.StartsWith("max-age=") && int.TryParse(trimmed.Substring(8), out maxAge))
			{
				return maxAge;
			}
		}

		return 0;
	}

	private static string StripQuery(string url)
	{
		int queryIndex = url.IndexOf('?');
		return queryIndex >= 0 ? url.Substring(0, queryIndex) : url;
	}
}
