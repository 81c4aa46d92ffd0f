using System.Linq;
using UnityEngine;

// host: dotnet run --project host -- [STEP ...]  (see README)
public static class Program {
	public static int Main(string[] args) {
		Engine.EchoToConsole = true;
		var lines = Runner.Run(args);
		// the game quits: the master server drops a registered host whose connection closes
		MasterServer.UnregisterHost();
		return lines.Any(l => l.StartsWith("[error]")) ? 1 : 0;
	}
}
