// Stand-in for the game's web scripts (checks, cheat report, scores, news picture) and its master server, answering by path.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace GameServer
{
	public static class GameServerHost
	{
		// the game's own staticV.thisVersion
		public const string DefaultVersion = "4.2";
		public const string DefaultNews = "Welcome back!";

		// where request lines go (tests may silence it)
		public static Action<string> Log = Console.WriteLine;

		// Starts on 127.0.0.1:port (0 = any free port, see app.Urls); the caller stops it with StopAsync.
		// connectionTester: the last reply field; empty lets the host screen run its own connection test.
		public static WebApplication Start(int port, string version = null, string news = null, string connectionTester = null)
		{
			var builder = WebApplication.CreateSlimBuilder();
			builder.Logging.ClearProviders();
			builder.WebHost.UseUrls("http://127.0.0.1:" + port);
			var app = builder.Build();
			var data = new ServerData {
				version = version ?? DefaultVersion,
				news = news ?? DefaultNews,
				connectionTester = connectionTester ?? string.Empty
			};
			app.Run(ctx => Handle(ctx, data));
			app.StartAsync().GetAwaiter().GetResult();
			return app;
		}

		static async Task Handle(HttpContext ctx, ServerData data)
		{
			var req = ctx.Request;
			var fields = new Dictionary<string, string>();
			foreach (var q in req.Query)
				fields[q.Key] = q.Value.ToString();
			if (req.HasFormContentType) {
				var form = await req.ReadFormAsync();
				foreach (var f in form)
					fields[f.Key] = f.Value.ToString();
			}
			string[] parts = req.Path.Value.Split('/', StringSplitOptions.RemoveEmptyEntries);
			string last = parts.Length > 0 ? parts[^1] : string.Empty;
			string folder = parts.Length > 1 ? parts[^2] : string.Empty;

			int status = 200;
			string type = "text/plain; charset=utf-8";
			byte[] body;
			lock (data) {
				string text;
				if (folder == "master")
					text = Master(data, last, fields, ref status);
				else
					text = Script(data, last, fields, ref status, ref type);
				body = text == null ? Placeholder.Png : Encoding.UTF8.GetBytes(text);
			}
			string shown = type.StartsWith("image") ? body.Length + " bytes" : Encoding.UTF8.GetString(body).Replace("\n", "\\n");
			if (shown.Length > 120)
				shown = shown.Substring(0, 120) + "...";
			Log("[gameserver] " + req.Method + " " + req.Host + req.Path + " " + string.Join("&", fields.Select(f => f.Key + "=" + f.Value)) + " -> " + status + " " + shown);
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = type;
			await ctx.Response.Body.WriteAsync(body);
		}

		// the web scripts, by file name; returns null for the picture
		static string Script(ServerData data, string file, Dictionary<string, string> f, ref int status, ref string type)
		{
			string uid = Get(f, "uniqueID");
			switch (file) {
				case "checksRO.php":
				case "checks2.php":
					// version|masterServerIP|cheater|news|bossIP|connectionTester
					string cheater = uid != string.Empty && data.cheaters.Contains(uid) ? "yes" : "no";
					return data.version + "|127.0.0.1|" + cheater + "|" + data.news + "|127.0.0.1|" + data.connectionTester;
				case "cheatsubmit2.php":
					if (uid != string.Empty)
						data.cheaters.Add(uid);
					return "done";
				case "ScoresROd.php":
					if (f.ContainsKey("limit")) {
						int.TryParse(f["limit"], out int limit);
						var top = data.scores.Values.OrderByDescending(s => s.rank).ThenByDescending(s => s.kills).ThenBy(s => s.name, StringComparer.Ordinal).Take(Math.Max(limit, 0));
						return string.Join("\n", top.Select(s => s.name + " - " + s.rank + " - " + s.kills));
					}
					if (!f.ContainsKey("name") || !f.ContainsKey("rank")) {
						status = 400;
						return "missing name or rank";
					}
					string key = uid != string.Empty ? uid : "name:" + f["name"];
					int.TryParse(f["rank"], out int rank);
					int.TryParse(Get(f, "bosskills"), out int kills);
					data.scores[key] = new Score { name = f["name"], rank = rank, kills = kills };
					return "done";
				case "newsRO.jpg":
					type = "image/png";
					return null;
			}
			status = 404;
			return "not found";
		}

		// master server: register (type, name, comment, ip, port, players, limit, nat, guid), unregister (guid), list (type)
		static string Master(ServerData data, string action, Dictionary<string, string> f, ref int status)
		{
			string guid = Get(f, "guid");
			switch (action) {
				case "register":
					if (guid == string.Empty) {
						status = 400;
						return "missing guid";
					}
					int.TryParse(Get(f, "port"), out int port);
					int.TryParse(Get(f, "players"), out int players);
					int.TryParse(Get(f, "limit"), out int limit);
					var host = new Host {
						guid = guid, type = Get(f, "type"), name = Get(f, "name"), comment = Get(f, "comment"),
						ip = Get(f, "ip") == string.Empty ? "127.0.0.1" : Get(f, "ip"),
						port = port, players = players, limit = limit, nat = Get(f, "nat") == "1"
					};
					int at = data.hosts.FindIndex(h => h.guid == guid);
					if (at >= 0)
						data.hosts[at] = host;
					else
						data.hosts.Add(host);
					return "ok";
				case "unregister":
					data.hosts.RemoveAll(h => h.guid == guid);
					return "ok";
				case "list":
					// one host a line, tab-separated, each field percent-encoded:
					// guid name comment ip port players limit nat
					string type = Get(f, "type");
					var lines = data.hosts.Where(h => h.type == type).Select(h => string.Join("\t",
						Uri.EscapeDataString(h.guid), Uri.EscapeDataString(h.name), Uri.EscapeDataString(h.comment),
						Uri.EscapeDataString(h.ip), h.port, h.players, h.limit, h.nat ? 1 : 0));
					return string.Join("\n", lines);
			}
			status = 404;
			return "not found";
		}

		static string Get(Dictionary<string, string> f, string key)
		{
			return f.TryGetValue(key, out string v) ? v : string.Empty;
		}

		class ServerData
		{
			public string version, news, connectionTester;
			public HashSet<string> cheaters = new HashSet<string>();
			public Dictionary<string, Score> scores = new Dictionary<string, Score>();
			public List<Host> hosts = new List<Host>();
		}

		class Score
		{
			public string name;
			public int rank, kills;
		}

		class Host
		{
			public string guid, type, name, comment, ip;
			public int port, players, limit;
			public bool nat;
		}
	}

	// a blank 1x1 white PNG
	static class Placeholder
	{
		public static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR42mP4//8/AAX+Av4zEpUUAAAAAElFTkSuQmCC");
	}
}
