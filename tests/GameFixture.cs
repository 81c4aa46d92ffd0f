using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of the tests: one in-process GameServer for all, a fresh PlayerPrefs file, device and engine per test.
public abstract class GameFixture : IDisposable {
	static string proxy;
	protected readonly string PrefsFile = Path.GetTempFileName();
	// A device of its own, so what the shared GameServer keeps by device (cheat reports, scores) stays with this test.
	protected readonly string Device = "test-" + Guid.NewGuid().ToString("N");

	protected GameFixture() {
		if (proxy == null) {
			int port = FreePort();
			GameServer.GameServerHost.Start(port);
			proxy = "http://127.0.0.1:" + port;
		}
		Environment.SetEnvironmentVariable("http_proxy", proxy);
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
		SystemInfo.deviceUniqueIdentifier = Device;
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

	// A saved, customised raptor named Rex for a boot from Startup, with more saved values.
	protected void SavedRaptor(params (string key, string value)[] more) =>
		Prefs(new[] { ("FIRSTCUSTOMIZED", "1"), ("RaptorsName", "Rex") }.Concat(more).ToArray());

	// The saved value of a key ("" when absent).
	protected string Saved(string key) {
		var line = File.ReadAllLines(PrefsFile).FirstOrDefault(l => l.StartsWith(key + "="));
		return line == null ? "" : line.Substring(key.Length + 1);
	}

	// Requests go to a closed port, as if the GameServer were stopped.
	protected void ServerDown() => Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + FreePort());

	// Runs against a GameServer of its own (nothing other tests left on the shared one), reporting that version.
	protected static void WithOwnServer(string version, Action run) {
		int port = FreePort();
		var server = GameServer.GameServerHost.Start(port, version);
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		try { run(); } finally { server.StopAsync().Wait(); }
	}

	protected List<string> Run(params string[] steps) => Runner.Run(steps);

	// The map played directly (ConnectGui hosts), 3 s on so my raptor has spawned, then the steps.
	protected List<string> PlayMap(string map, params string[] steps) => Run(new[] { "load:" + map, "wait:3" }.Concat(steps).ToArray());

	// What the lobby's Play does: the level loader (which loads MapType), then the server.
	protected static void FromLobby(string map) {
		staticV.MapType = map;
		UnityEngine.Object.Instantiate(Maps.LevelLoaderPrefab());
		Network.InitializeServer(8, 25000, false);
	}

	// The lines printed while the action runs (frames run directly, not as steps).
	protected static List<string> PrintedDuring(Action act) {
		var lines = new List<string>();
		Action<string> take = lines.Add;
		Engine.Output += take;
		try { act(); } finally { Engine.Output -= take; }
		return lines;
	}

	protected static GameObject Mine => GameObject.Find("raptorbonedMine");

	// Lava Pit with its boss spawner off (no bites), then a change of the test's own.
	protected static void LavaPitWithoutBosses(Action change = null) => Engine.RegisterScene(12, "Lava Pit", () => {
		Maps.Build("Lava Pit");
		FindComponent<NetworkSpawnBosses>().enabled = false;
		change?.Invoke();
	});

	// The first active component of that type.
	protected static T FindComponent<T>() where T : Component => (T)UnityEngine.Object.FindObjectOfType(typeof(T));

	// A private instance field of a game object's script.
	protected static T PrivateField<T>(object script, string name) =>
		(T)script.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(script);

	// Whether the last GUI pass drew a control of that kind (any when null) with that text (and style).
	protected static bool IsDrawn(string kind, string text, string style = null) =>
		GUI.LastPass.Exists(c => (kind == null || c.Kind == kind) && c.Text == text && (style == null || c.Style == style));

	// Texts of the controls with that style in the last GUI pass.
	protected static List<string> TextsDrawnWithStyle(string style) => GUI.LastPass.Where(c => c.Style == style).Select(c => c.Text).ToList();

	// Styles of the buttons in the last GUI pass, comma-separated.
	protected static string ButtonStyles() => string.Join(",", GUI.LastPass.Where(c => c.Kind == "Button").Select(c => c.Style));

	public void Dispose() {
		SystemInfo.deviceUniqueIdentifier = null;
		File.Delete(PrefsFile);
	}
}
