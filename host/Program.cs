using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;

// host: dotnet run --project host -- [STEP ...]  (see README)
public static class Program {
	public static int Main(string[] args) {
		Engine.EchoToConsole = true;
		// stopped by Ctrl+C or kill: unregister as well, then end as before
		using var onInt = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => MasterServer.UnregisterHost());
		using var onTerm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => MasterServer.UnregisterHost());
		var lines = Runner.Run(args);
		// the game quits: the master server drops a registered host whose connection closes
		MasterServer.UnregisterHost();
		return lines.Any(l => l.StartsWith("[error]")) ? 1 : 0;
	}
}
