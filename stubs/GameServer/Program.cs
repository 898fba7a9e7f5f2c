// Stand-in for the game's server: the console start of the loopback server.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public const int DefaultPort = 8800;

		/// <summary>
		/// Serves on the port given as the first argument, else on GAME_SERVER_PORT, else on 8800,
		/// until the process is interrupted.
		/// </summary>
		public static int Main(string[] args)
		{
			int port = DefaultPort;
			string portText = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
			if (!string.IsNullOrEmpty(portText) && !int.TryParse(portText, out port))
			{
				Console.Error.WriteLine("GameServer: bad port '" + portText + "'");
				return 1;
			}

			Server server = Server.Start(port);
			Console.WriteLine("GameServer: serving on " + server.BaseUrl);

			ManualResetEvent stopped = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopped.Set(); };
			stopped.WaitOne();

			server.Stop();
			return 0;
		}
	}
}
