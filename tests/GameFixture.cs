using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of the tests: one in-process GameServer for all, a fresh PlayerPrefs file and engine per test.
public abstract class GameFixture : IDisposable {
	static string proxy;
	protected readonly string PrefsFile = Path.GetTempFileName();

	protected GameFixture() {
		if (proxy == null) {
			int port = FreePort();
			GameServer.GameServerHost.Start(port);
			proxy = "http://127.0.0.1:" + port;
		}
		Environment.SetEnvironmentVariable("http_proxy", proxy);
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
		Runner.Reset();
	}

	static int FreePort() {
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	// Writes the PlayerPrefs file for the run.
	protected void Prefs(params (string key, string value)[] prefs) {
		File.WriteAllLines(PrefsFile, prefs.Select(p => p.key + "=" + p.value));
		PlayerPrefs.Reload();
	}

	// The saved value of a key ("" when absent).
	protected string Saved(string key) {
		var line = File.ReadAllLines(PrefsFile).FirstOrDefault(l => l.StartsWith(key + "="));
		return line == null ? "" : line.Substring(key.Length + 1);
	}

	// Requests go to a closed port, as if the GameServer were stopped.
	protected void ServerDown() => Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + FreePort());

	protected List<string> Run(params string[] steps) => Runner.Run(steps);

	public void Dispose() => File.Delete(PrefsFile);
}
