// Stand-in for the game's web server and master server: command line start (--port N [--version V] [--news TEXT] [--tester TEXT]).
using System;
using Microsoft.Extensions.Hosting;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 8080;
			string version = null, news = null, tester = null;
			for (int i = 0; i < args.Length; i++) {
				string next = i + 1 < args.Length ? args[i + 1] : null;
				switch (args[i]) {
					case "--port": port = int.Parse(next); i++; break;
					case "--version": version = next; i++; break;
					case "--news": news = next; i++; break;
					case "--tester": tester = next; i++; break;
					default:
						Console.Error.WriteLine("usage: GameServer --port N [--version V] [--news TEXT] [--tester TEXT]");
						return 2;
				}
			}
			var app = GameServerHost.Start(port, version, news, tester);
			Console.WriteLine("[gameserver] listening on " + string.Join(", ", app.Urls));
			// run until Ctrl+C or SIGTERM
			app.WaitForShutdown();
			return 0;
		}
	}
}
