// Stand-in for the game's server: answers the game's online requests on the loopback address, keeping its records in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// A loopback HTTP server for the paths the game's online tasks call. Requests carry the
	/// player's id in the X-Player-Id header (empty until /profile/update has given one) and JSON
	/// bodies; answers are {"result": ...} with status 200, or {"error": "code"} otherwise. Save
	/// games travel as application/octet-stream.
	/// </summary>
	public class Server
	{
		public const string PlayerIdHeader = "X-Player-Id";
		public const string SaveGameTokenHeader = "x-game-save-token";
		public const int RankPredictionMaxAge = 60;

		/// <summary>
		/// A player's profile and the accounts linked to it.
		/// </summary>
		public class Player
		{
			public string Id;
			public Dictionary<string, object> Profile = new Dictionary<string, object>();
			public string DevicePlayerName = string.Empty;
			public Dictionary<string, object> Device = new Dictionary<string, object>();
			public Dictionary<string, int> Ratings = new Dictionary<string, int>();
			public List<Account> Accounts = new List<Account>();
		}

		public class Account
		{
			public string Type;
			public string Id;
			public string Name;
		}

		public class Score
		{
			public string PlayerId;
			public long Value;
			public int Difficulty;
			public string ExtraData;
		}

		public class SupportTicket
		{
			public string PlayerId;
			public string TicketId;
			public string Category;
			public string Body;
		}

		public class SaveGame
		{
			public string PlayerId;
			public byte[] Bytes;
		}

		private readonly object m_lock = new object();
		private HttpListener m_listener;
		private Thread m_thread;
		private int m_port;
		private int m_nextPlayerNumber = 1;

		private Dictionary<string, Player> m_players = new Dictionary<string, Player>();
		private Dictionary<string, Dictionary<string, Score>> m_leaderboards = new Dictionary<string, Dictionary<string, Score>>();
		private HashSet<string> m_closedLeaderboards = new HashSet<string>();
		private List<SupportTicket> m_supportTickets = new List<SupportTicket>();
		private Dictionary<string, SaveGame> m_saveGames = new Dictionary<string, SaveGame>();
		private Dictionary<string, bool> m_config = new Dictionary<string, bool>();
		private string m_status = "ok";

		/// <summary>
		/// Starts serving on http://127.0.0.1:port/; port 0 picks a free port.
		/// </summary>
		public static Server Start(int port)
		{
			Server server = new Server();
			server.Open(port == 0 ? FindFreePort() : port);
			return server;
		}

		public int Port { get { return m_port; } }

		public string BaseUrl { get { return "http://127.0.0.1:" + m_port; } }

		public void Stop()
		{
			if (m_listener == null)
			{
				return;
			}

			m_listener.Stop();
			m_listener.Close();
			m_listener = null;
			m_thread.Join(2000);
		}

		// === Records, for tests and the console ===

		/// <summary>
		/// The answer of /serverstatus; anything but "ok" keeps the game logged out.
		/// </summary>
		public void SetStatus(string status)
		{
			lock (m_lock) { m_status = status; }
		}

		/// <summary>
		/// A flag of the online configuration /serverstatus hands out.
		/// </summary>
		public void SetConfigFlag(string flag, bool value)
		{
			lock (m_lock) { m_config[flag] = value; }
		}

		/// <summary>
		/// A closed leaderboard refuses new scores with "leaderboard_closed".
		/// </summary>
		public void CloseLeaderboard(string leaderboardId)
		{
			lock (m_lock) { m_closedLeaderboards.Add(leaderboardId); }
		}

		public List<Player> GetPlayers()
		{
			lock (m_lock) { return new List<Player>(m_players.Values); }
		}

		public Player GetPlayer(string playerId)
		{
			lock (m_lock)
			{
				Player player;
				return playerId != null && m_players.TryGetValue(playerId, out player) ? player : null;
			}
		}

		/// <summary>
		/// Each player's best score on the leaderboard, best first.
		/// </summary>
		public List<Score> GetScores(string leaderboardId)
		{
			lock (m_lock)
			{
				Dictionary<string, Score> scores;
				List<Score> list = m_leaderboards.TryGetValue(leaderboardId, out scores) ? new List<Score>(scores.Values) : new List<Score>();
				list.Sort((a, b) => b.Value.CompareTo(a.Value));
				return list;
			}
		}

		public List<SupportTicket> GetSupportTickets()
		{
			lock (m_lock) { return new List<SupportTicket>(m_supportTickets); }
		}

		public byte[] GetSaveGame(string token)
		{
			lock (m_lock)
			{
				SaveGame saveGame;
				return token != null && m_saveGames.TryGetValue(token, out saveGame) ? saveGame.Bytes : null;
			}
		}

		// === Serving ===

		private void Open(int port)
		{
			m_port = port;
			m_listener = new HttpListener();
			m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			m_listener.Start();

			HttpListener listener = m_listener;
			m_thread = new Thread(() => Serve(listener));
			m_thread.IsBackground = true;
			m_thread.Start();
		}

		private static int FindFreePort()
		{
			System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		private void Serve(HttpListener listener)
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}

				try
				{
					Handle(context);
				}
				catch (Exception exception)
				{
					try
					{
						WriteError(context.Response, 500, "server_error", exception.Message);
					}
					catch (Exception)
					{
					}
				}
			}
		}

		private void Handle(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			HttpListenerResponse response = context.Response;
			string path = request.Url.AbsolutePath.TrimEnd('/');
			string playerId = request.Headers[PlayerIdHeader] ?? string.Empty;

			byte[] body;
			using (MemoryStream stream = new MemoryStream())
			{
				request.InputStream.CopyTo(stream);
				body = stream.ToArray();
			}

			lock (m_lock)
			{
				switch (path)
				{
				case "/getUnixTime":
					WriteResult(response, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0);
					return;
				case "/serverstatus":
					WriteResult(response, ServerStatus());
					return;
				case "/scores/submit":
					SubmitScore(response, playerId, ReadJson(body));
					return;
				case "/scores/predictrank":
					PredictRank(response, playerId, request.QueryString["lb_id"], request.QueryString["score"]);
					return;
				case "/players/lookupacc":
					WriteResult(response, LookupAccounts(ReadJson(body)));
					return;
				case "/players/lookupid":
					WriteResult(response, LookupIds(ReadJson(body)));
					return;
				case "/players/link":
					LinkAccount(response, playerId, ReadJson(body));
					return;
				case "/ratings/submit":
					SubmitRating(response, playerId, ReadJson(body));
					return;
				case "/support/submit":
					WriteResult(response, SubmitSupportTicket(playerId, ReadJson(body)));
					return;
				case "/device/update":
					UpdateDevice(response, playerId, ReadJson(body));
					return;
				case "/profile/update":
					WriteResult(response, UpdateProfile(playerId, ReadJson(body)));
					return;
				case "/savegame/store":
					StoreSaveGame(response, playerId, body);
					return;
				case "/savegame/load":
					LoadSaveGame(response, request.QueryString["token"]);
					return;
				default:
					WriteError(response, 404, "not_found", path);
					return;
				}
			}
		}

		private Dictionary<string, object> ServerStatus()
		{
			Dictionary<string, object> config = new Dictionary<string, object>();
			foreach (KeyValuePair<string, bool> flag in m_config)
			{
				config[flag.Key] = flag.Value;
			}

			Dictionary<string, object> result = new Dictionary<string, object>();
			result["status"] = m_status;
			result["config"] = config;
			return result;
		}

		private void SubmitScore(HttpListenerResponse response, string playerId, Dictionary<string, object> data)
		{
			if (!m_players.ContainsKey(playerId))
			{
				WriteError(response, 401, "not_logged_in", "unknown player");
				return;
			}

			string leaderboardId = GetString(data, "lb_id");
			if (string.IsNullOrEmpty(leaderboardId))
			{
				WriteError(response, 404, "leaderboard_not_found", "no lb_id");
				return;
			}

			if (m_closedLeaderboards.Contains(leaderboardId))
			{
				WriteError(response, 403, "leaderboard_closed", leaderboardId);
				return;
			}

			Dictionary<string, Score> scores;
			if (!m_leaderboards.TryGetValue(leaderboardId, out scores))
			{
				scores = new Dictionary<string, Score>();
				m_leaderboards[leaderboardId] = scores;
			}

			long value = (long)GetNumber(data, "score");
			Score best;
			// Each player keeps only their best score on a board.
			if (!scores.TryGetValue(playerId, out best) || value > best.Value)
			{
				best = new Score();
				best.PlayerId = playerId;
				best.Value = value;
				best.Difficulty = (int)GetNumber(data, "difficulty");
				best.ExtraData = GetString(data, "extradata");
				scores[playerId] = best;
			}

			Dictionary<string, object> result = new Dictionary<string, object>();
			result["lb_id"] = leaderboardId;
			result["score"] = best.Value;
			result["rank"] = RankOf(scores, best.Value, playerId);
			WriteResult(response, result);
		}

		private void PredictRank(HttpListenerResponse response, string playerId, string leaderboardId, string scoreText)
		{
			long score;
			if (string.IsNullOrEmpty(leaderboardId) || !long.TryParse(scoreText, out score))
			{
				WriteError(response, 400, "bad_request", "lb_id and score are needed");
				return;
			}

			Dictionary<string, Score> scores;
			if (!m_leaderboards.TryGetValue(leaderboardId, out scores))
			{
				scores = new Dictionary<string, Score>();
			}

			Dictionary<string, object> result = new Dictionary<string, object>();
			result["rank"] = RankOf(scores, score, playerId);
			response.AddHeader("Cache-Control", "max-age=" + RankPredictionMaxAge);
			WriteResult(response, result);
		}

		/// <summary>
		/// 1 + the number of other players whose best beats the score.
		/// </summary>
		private static int RankOf(Dictionary<string, Score> scores, long score, string playerId)
		{
			int rank = 1;
			foreach (Score other in scores.Values)
			{
				if (other.PlayerId != playerId && other.Value > score)
				{
					rank++;
				}
			}
			return rank;
		}

		private List<object> LookupAccounts(Dictionary<string, object> data)
		{
			List<object> answers = new List<object>();
			foreach (object item in GetList(data, "players"))
			{
				Dictionary<string, object> query = item as Dictionary<string, object>;
				string accountType = GetString(query, "acc_type");
				string accountId = GetString(query, "acc_id");

				Dictionary<string, object> answer = new Dictionary<string, object>();
				answer["acc_type"] = accountType;
				answer["acc_id"] = accountId;

				Player player = FindAccountOwner(accountType, accountId);
				if (player != null)
				{
					answer["player"] = PlayerToJson(player);
				}
				else
				{
					answer["error"] = "not_found";
				}
				answers.Add(answer);
			}
			return answers;
		}

		private List<object> LookupIds(Dictionary<string, object> data)
		{
			List<object> answers = new List<object>();
			foreach (object item in GetList(data, "player_ids"))
			{
				string id = item as string;
				Dictionary<string, object> answer = new Dictionary<string, object>();
				Player player;
				if (id != null && m_players.TryGetValue(id, out player))
				{
					answer["player"] = PlayerToJson(player);
				}
				else
				{
					answer["id"] = id;
					answer["error"] = "not_found";
				}
				answers.Add(answer);
			}
			return answers;
		}

		/// <summary>
		/// Links an account to the asking player. An account already on another profile is a
		/// conflict, answered with that profile until the request says which profile to keep.
		/// </summary>
		private void LinkAccount(HttpListenerResponse response, string playerId, Dictionary<string, object> data)
		{
			Player current;
			if (!m_players.TryGetValue(playerId, out current))
			{
				WriteError(response, 401, "not_logged_in", "unknown player");
				return;
			}

			string accountType = GetString(data, "acc_type");
			string accountId = GetString(data, "acc_id");
			string resolution = GetString(data, "resolution");
			Player owner = FindAccountOwner(accountType, accountId);

			Dictionary<string, object> result = new Dictionary<string, object>();
			if (owner != null && owner != current)
			{
				if (resolution == "OtherPlayer")
				{
					result["player"] = PlayerToJson(owner);
					WriteResult(response, result);
					return;
				}

				if (resolution != "CurrentPlayer")
				{
					result["conflict_player"] = PlayerToJson(owner);
					WriteResult(response, result);
					return;
				}

				owner.Accounts.RemoveAll(a => a.Type == accountType && a.Id == accountId);
			}

			if (owner != current)
			{
				Account account = new Account();
				account.Type = accountType;
				account.Id = accountId;
				account.Name = GetString(data, "acc_name");
				current.Accounts.Add(account);
			}

			result["player"] = PlayerToJson(current);
			WriteResult(response, result);
		}

		private void SubmitRating(HttpListenerResponse response, string playerId, Dictionary<string, object> data)
		{
			Player player;
			if (!m_players.TryGetValue(playerId, out player))
			{
				WriteError(response, 401, "not_logged_in", "unknown player");
				return;
			}

			string category = GetString(data, "category");
			int rating = (int)GetNumber(data, "rating");
			player.Ratings[category] = rating;

			Dictionary<string, object> result = new Dictionary<string, object>();
			result["category"] = category;
			result["rating"] = rating;
			WriteResult(response, result);
		}

		private Dictionary<string, object> SubmitSupportTicket(string playerId, Dictionary<string, object> data)
		{
			SupportTicket ticket = new SupportTicket();
			ticket.PlayerId = playerId;
			ticket.TicketId = GetString(data, "ticket_id");
			ticket.Category = GetString(data, "category");
			ticket.Body = GetString(data, "body");
			m_supportTickets.Add(ticket);

			Dictionary<string, object> result = new Dictionary<string, object>();
			result["ticket_id"] = ticket.TicketId;
			return result;
		}

		private void UpdateDevice(HttpListenerResponse response, string playerId, Dictionary<string, object> data)
		{
			Player player;
			if (!m_players.TryGetValue(playerId, out player))
			{
				WriteError(response, 401, "not_logged_in", "unknown player");
				return;
			}

			player.Device = data;
			WriteResult(response, new Dictionary<string, object>());
		}

		/// <summary>
		/// Stores the profile sent; a player without a known id gets a new one.
		/// </summary>
		private Dictionary<string, object> UpdateProfile(string playerId, Dictionary<string, object> data)
		{
			string id = GetString(data, "id");
			if (string.IsNullOrEmpty(id))
			{
				id = playerId;
			}

			Player player;
			if (string.IsNullOrEmpty(id) || !m_players.TryGetValue(id, out player))
			{
				player = new Player();
				player.Id = "P" + (m_nextPlayerNumber++).ToString("D6");
				m_players[player.Id] = player;
			}

			foreach (string key in new[] { "name", "avatar", "rank", "stars", "coins", "gold_medals", "silver_medals", "bronze_medals" })
			{
				object value;
				if (data.TryGetValue(key, out value))
				{
					player.Profile[key] = value;
				}
			}
			player.DevicePlayerName = GetString(data, "device_player_name");

			return PlayerToJson(player);
		}

		private void StoreSaveGame(HttpListenerResponse response, string playerId, byte[] body)
		{
			if (!m_players.ContainsKey(playerId))
			{
				WriteError(response, 401, "not_logged_in", "unknown player");
				return;
			}

			if (body.Length == 0)
			{
				WriteError(response, 400, "bad_request", "empty save game");
				return;
			}

			SaveGame saveGame = new SaveGame();
			saveGame.PlayerId = playerId;
			saveGame.Bytes = body;
			string token = Guid.NewGuid().ToString("N");
			m_saveGames[token] = saveGame;

			response.AddHeader(SaveGameTokenHeader, token);
			WriteResult(response, new Dictionary<string, object>());
		}

		private void LoadSaveGame(HttpListenerResponse response, string token)
		{
			SaveGame saveGame;
			if (token == null || !m_saveGames.TryGetValue(token, out saveGame))
			{
				WriteError(response, 404, "save_game_not_found", "unknown token");
				return;
			}

			response.StatusCode = 200;
			response.ContentType = "application/octet-stream";
			response.ContentLength64 = saveGame.Bytes.Length;
			response.OutputStream.Write(saveGame.Bytes, 0, saveGame.Bytes.Length);
			response.Close();
		}

		private Player FindAccountOwner(string accountType, string accountId)
		{
			foreach (Player player in m_players.Values)
			{
				if (player.Accounts.Exists(a => a.Type == accountType && a.Id == accountId))
				{
					return player;
				}
			}
			return null;
		}

		private static Dictionary<string, object> PlayerToJson(Player player)
		{
			Dictionary<string, object> json = new Dictionary<string, object>(player.Profile);
			json["id"] = player.Id;

			List<object> accounts = new List<object>();
			foreach (Account account in player.Accounts)
			{
				Dictionary<string, object> accountJson = new Dictionary<string, object>();
				accountJson["acc_type"] = account.Type;
				accountJson["acc_id"] = account.Id;
				accountJson["acc_name"] = account.Name;
				accounts.Add(accountJson);
			}
			json["accounts"] = accounts;

			return json;
		}

		// === JSON ===

		private static Dictionary<string, object> ReadJson(byte[] body)
		{
			if (body.Length == 0)
			{
				return new Dictionary<string, object>();
			}

			using (JsonDocument document = JsonDocument.Parse(body))
			{
				return ToObject(document.RootElement) as Dictionary<string, object> ?? new Dictionary<string, object>();
			}
		}

		private static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
			case JsonValueKind.Object:
				Dictionary<string, object> obj = new Dictionary<string, object>();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					obj[property.Name] = ToObject(property.Value);
				}
				return obj;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(ToObject(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}

		private static string GetString(Dictionary<string, object> data, string key)
		{
			object value;
			return data != null && data.TryGetValue(key, out value) && value != null ? value.ToString() : string.Empty;
		}

		private static double GetNumber(Dictionary<string, object> data, string key)
		{
			object value;
			if (data != null && data.TryGetValue(key, out value))
			{
				if (value is double)
				{
					return (double)value;
				}
				double parsed;
				if (value is string && double.TryParse((string)value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out parsed))
				{
					return parsed;
				}
			}
			return 0;
		}

		private static List<object> GetList(Dictionary<string, object> data, string key)
		{
			object value;
			return data != null && data.TryGetValue(key, out value) && value is List<object> ? (List<object>)value : new List<object>();
		}

		private static void WriteResult(HttpListenerResponse response, object result)
		{
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["result"] = result;
			Write(response, 200, answer);
		}

		private static void WriteError(HttpListenerResponse response, int status, string code, string message)
		{
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["error"] = code;
			answer["message"] = message;
			Write(response, status, answer);
		}

		private static void Write(HttpListenerResponse response, int status, Dictionary<string, object> answer)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer));
			response.StatusCode = status;
			response.ContentType = "application/json";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
			response.Close();
		}
	}
}
