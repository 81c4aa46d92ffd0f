// Stand-in for Unity's legacy networking (Network, NetworkView, [RPC], MasterServer): one process, no game traffic between machines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum RPCMode { Server = 0, Others = 1, All = 2, OthersBuffered = 5, AllBuffered = 6 }

	public enum NetworkPeerType { Disconnected = 0, Server = 1, Client = 2 }

	public enum NetworkConnectionError {
		NoError = 0,
		AlreadyConnectedToAnotherServer = -1,
		InternalDirectConnectFailed = -5,
		ConnectionFailed = 15,
		AlreadyConnectedToServer = 16,
		TooManyConnectedPlayers = 18,
		NATTargetNotConnected = 69,
		NATTargetConnectionLost = 71,
		NATPunchthroughFailed = 73
	}

	public enum ConnectionTesterStatus {
		Error = -2,
		Undetermined = -1,
		PublicIPIsConnectable = 2,
		PublicIPPortBlocked = 3,
		PublicIPNoServerStarted = 4,
		LimitedNATPunchthroughPortRestricted = 5,
		LimitedNATPunchthroughSymmetric = 6,
		NATpunchthroughFullCone = 7,
		NATpunchthroughAddressRestrictedCone = 8
	}

	// marks a method callable through NetworkView.RPC
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute
	{
	}

	public struct NetworkPlayer
	{
		// 0 = the server (or this process when not connected), 1.. = clients
		public readonly int index;

		internal NetworkPlayer(int index)
		{
			this.index = index;
		}

		// each player its own loopback address: player 0 at 127.0.0.1, player 1 at 127.0.0.2, ...
		public string ipAddress { get { return "127.0.0." + (index + 1); } }
		public string externalIP { get { return ipAddress; } }

		public override string ToString() { return index.ToString(); }
		public override bool Equals(object other) { return other is NetworkPlayer p && p.index == index; }
		public override int GetHashCode() { return index; }
		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.index == b.index; }
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.index != b.index; }
	}

	public struct NetworkViewID
	{
		// 0 = a scene view (owned by the server)
		internal int id;
		internal NetworkPlayer owner;

		internal NetworkViewID(int id, NetworkPlayer owner)
		{
			this.id = id;
			this.owner = owner;
		}

		internal bool Same(NetworkViewID other) { return id == other.id && owner == other.owner; }

		public override string ToString() { return id == 0 ? "SceneID" : "AllocatedID: " + id; }
	}

	public class NetworkView : Behaviour
	{
		public NetworkViewID viewID { get; set; }
		public int group { get; set; }
		public NetworkPlayer owner { get { return viewID.owner; } }
		public bool isMine { get { return viewID.owner == Network.player; } }

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			Network.SendRPC(this, name, mode, args ?? new object[0]);
		}

		// host control: the RPC arrives from another peer
		public void HostReceiveRPC(string method, object[] args)
		{
			Network.ReceiveRPC(this, method, args ?? new object[0]);
		}
	}

	public class HostData
	{
		public string gameName;
		public string comment;
		public string[] ip;
		public int port;
		public int connectedPlayers;
		public int playerLimit;
	}

	public static class Network
	{
		class Buffered
		{
			public NetworkView view;
			public string call;
			public int group;
			public NetworkPlayer sender;
		}

		static NetworkPeerType peer;
		static NetworkPlayer me;
		static List<NetworkPlayer> others = new List<NetworkPlayer>();
		static int nextPlayer = 1;
		static int nextViewID;
		static int servers;
		static List<Buffered> buffer = new List<Buffered>();
		static HashSet<int> sendingOff = new HashSet<int>();
		static bool queueRunning = true;
		static List<(NetworkView view, string method, object[] args)> incoming = new List<(NetworkView, string, object[])>();
		static List<(GameObject go, NetworkPlayer owner)> spawned = new List<(GameObject, NetworkPlayer)>();
		static int tests, natTests;

		// the running server, for MasterServer
		internal static int maxConnections, serverPort;
		internal static bool serverNat;
		internal static string guid = string.Empty;

		public static string natFacilitatorIP { get; set; } = "127.0.0.1";
		public static int natFacilitatorPort { get; set; } = 50005;

		public static bool isServer { get { return peer == NetworkPeerType.Server; } }
		public static NetworkPeerType peerType { get { return peer; } }
		public static NetworkPlayer player { get { return me; } }
		public static NetworkPlayer[] connections { get { return others.ToArray(); } }

		// while false, incoming RPCs wait
		public static bool isMessageQueueRunning {
			get { return queueRunning; }
			set {
				queueRunning = value;
				if (!value)
					return;
				var waiting = incoming.ToList();
				incoming.Clear();
				foreach (var m in waiting)
					if (m.view)
						ReceiveRPC(m.view, m.method, m.args);
			}
		}

		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			if (peer != NetworkPeerType.Disconnected) {
				Engine.Log("[net] server not started: already connected");
				return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			}
			peer = NetworkPeerType.Server;
			me = new NetworkPlayer(0);
			nextPlayer = 1;
			maxConnections = connections;
			serverPort = listenPort;
			serverNat = useNat;
			guid = Environment.ProcessId + "-" + (++servers);
			Engine.Log("[net] server started on port " + listenPort + " (max " + connections + ")");
			Engine.Broadcast("OnServerInitialized");
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(HostData host)
		{
			string ip = host.ip != null && host.ip.Length > 0 ? host.ip[0] : "127.0.0.1";
			if (peer != NetworkPeerType.Disconnected) {
				Engine.Log("[net] connect " + ip + ":" + host.port + " refused: already connected");
				return NetworkConnectionError.AlreadyConnectedToServer;
			}
			Engine.Log("[net] connect " + ip + ":" + host.port);
			// the server refuses a full game
			if (host.connectedPlayers >= host.playerLimit) {
				Engine.Log("[net] connection failed: " + NetworkConnectionError.TooManyConnectedPlayers);
				Engine.Broadcast("OnFailedToConnect", NetworkConnectionError.TooManyConnectedPlayers);
				return NetworkConnectionError.NoError;
			}
			// The connection is made and OnConnectedToServer is broadcast within this call,
			// whereas in Unity Connect only starts the attempt and the message arrives on a later
			// frame.
			peer = NetworkPeerType.Client;
			me = new NetworkPlayer(1);
			others.Add(new NetworkPlayer(0));
			nextPlayer = 2;
			Engine.Broadcast("OnConnectedToServer");
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect()
		{
			Disconnect(200);
		}

		public static void Disconnect(int timeout)
		{
			// timeout is never read here, and the state is cleared at once; in Unity it is the
			// time in milliseconds allowed for telling the other side before closing.
			if (peer == NetworkPeerType.Disconnected)
				return;
			Engine.Log("[net] disconnected");
			Clear();
			Engine.Broadcast("OnDisconnectedFromServer");
		}

		public static void CloseConnection(NetworkPlayer target, bool sendDisconnectionNotification)
		{
			// sendDisconnectionNotification is not read in this stub, whereas Unity uses it to
			// decide whether the closed player is told; here no message reaches that player either
			// way.
			if (!others.Contains(target))
				return;
			if (peer == NetworkPeerType.Client) {
				Disconnect();
				return;
			}
			others.Remove(target);
			Engine.Log("[net] close connection " + target);
			MasterServer.Refresh();
			Engine.Broadcast("OnPlayerDisconnected", target);
		}

		public static int GetAveragePing(NetworkPlayer target)
		{
			// Gives a fixed figure of 20 plus 5 per player index (for example, player 2 gives 30)
			// instead of the measured round-trip time that Unity reports.
			return 20 + 5 * target.index;
		}

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			if (peer == NetworkPeerType.Disconnected) {
				Engine.Log("[net] refused Instantiate " + (prefab ? prefab.name : "null") + ": not connected");
				return null;
			}
			return Spawn(me, prefab, position, rotation, group);
		}

		public static NetworkViewID AllocateViewID()
		{
			return new NetworkViewID(++nextViewID, me);
		}

		public static void RemoveRPCs(NetworkPlayer playerToRemove)
		{
			buffer.RemoveAll(b => b.sender == playerToRemove);
		}

		public static void RemoveRPCs(NetworkViewID viewID)
		{
			buffer.RemoveAll(b => b.view.viewID.Same(viewID));
		}

		public static void RemoveRPCsInGroup(int group)
		{
			buffer.RemoveAll(b => b.group == group);
		}

		public static void SetSendingEnabled(int group, bool enabled)
		{
			if (enabled)
				sendingOff.Remove(group);
			else
				sendingOff.Add(group);
		}

		// one process: no remote views to tell apart
		public static void SetLevelPrefix(int prefix)
		{
		}

		// removes the objects that player made with Network.Instantiate
		public static void DestroyPlayerObjects(NetworkPlayer playerID)
		{
			var theirs = spawned.Where(s => s.owner == playerID).ToList();
			spawned.RemoveAll(s => s.owner == playerID);
			int n = 0;
			foreach (var s in theirs)
				if (s.go) {
					Object.Destroy(s.go);
					n++;
				}
			if (n > 0)
				Engine.Log("[net] destroyed " + n + " objects of player " + playerID);
		}

		// Undetermined for the first three calls, then a plain result
		public static ConnectionTesterStatus TestConnection(bool forceTest)
		{
			if (forceTest)
				tests = 0;
			return ++tests <= 3 ? ConnectionTesterStatus.Undetermined : ConnectionTesterStatus.PublicIPIsConnectable;
		}

		public static ConnectionTesterStatus TestConnectionNAT()
		{
			// As with TestConnection, no test is run: the first three calls give Undetermined and
			// every later one gives NATpunchthroughFullCone. There is no forceTest here, so only
			// ResetState starts the count again.
			return ++natTests <= 3 ? ConnectionTesterStatus.Undetermined : ConnectionTesterStatus.NATpunchthroughFullCone;
		}

		// host control: a remote player connects
		public static NetworkPlayer HostJoin(string name)
		{
			if (peer == NetworkPeerType.Disconnected) {
				Engine.Log("[net] player " + name + " refused: not connected");
				return new NetworkPlayer(-1);
			}
			if (peer == NetworkPeerType.Server && others.Count >= maxConnections) {
				Engine.Log("[net] player " + name + " refused: " + NetworkConnectionError.TooManyConnectedPlayers);
				return new NetworkPlayer(-1);
			}
			var p = new NetworkPlayer(nextPlayer++);
			Engine.Log("[net] player " + name + " connected");
			// a client only hears of other players through their objects
			if (peer == NetworkPeerType.Server) {
				others.Add(p);
				foreach (var b in buffer)
					if (b.view)
						Engine.Log("[rpc] " + b.call + " -> player " + p + " (buffered)");
				MasterServer.Refresh();
				Engine.Broadcast("OnPlayerConnected", p);
			}
			return p;
		}

		// host control: what that player's Network.Instantiate makes here (isMine false)
		public static Object HostInstantiateFor(NetworkPlayer owner, Object prefab, Vector3 pos, Quaternion rot, int group)
		{
			return Spawn(owner, prefab, pos, rot, group);
		}

		// called by Engine.Reset
		internal static void ResetState()
		{
			Clear();
			tests = 0;
			natTests = 0;
			nextViewID = 0;
			natFacilitatorIP = "127.0.0.1";
			natFacilitatorPort = 50005;
			MasterServer.ResetState();
		}

		static void Clear()
		{
			peer = NetworkPeerType.Disconnected;
			me = new NetworkPlayer(0);
			others.Clear();
			nextPlayer = 1;
			buffer.Clear();
			sendingOff.Clear();
			queueRunning = true;
			incoming.Clear();
			spawned.Clear();
			maxConnections = 0;
			serverPort = 0;
			serverNat = false;
			guid = string.Empty;
		}

		// clone with fresh view IDs owned by owner (set on the template while cloning, so Awake sees them)
		static Object Spawn(NetworkPlayer owner, Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			var views = Views(Root(prefab));
			var saved = views.Select(v => (v.viewID, v.group)).ToList();
			foreach (var v in views) {
				v.viewID = new NetworkViewID(++nextViewID, owner);
				v.group = group;
			}
			var clone = Object.Instantiate(prefab, position, rotation);
			for (int i = 0; i < views.Count; i++) {
				views[i].viewID = saved[i].viewID;
				views[i].group = saved[i].group;
			}
			var go = Root(clone);
			if (go)
				spawned.Add((go, owner));
			return clone;
		}

		static GameObject Root(Object o)
		{
			if (o is GameObject go)
				return go;
			if (o is Component c)
				return c.gameObject;
			return null;
		}

		static List<NetworkView> Views(GameObject go)
		{
			var list = new List<NetworkView>();
			if (go) {
				list.AddRange(go.GetComponents<NetworkView>());
				foreach (Transform child in go.transform)
					list.AddRange(Views(child.gameObject));
			}
			return list;
		}

		internal static void SendRPC(NetworkView view, string name, RPCMode mode, object[] args)
		{
			string call = Describe(view, name, args);
			if (peer == NetworkPeerType.Disconnected) {
				Engine.Log("[rpc] refused " + view.gameObject.name + "." + name + ": not connected");
				return;
			}
			bool local = mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && isServer);
			bool remote = mode != RPCMode.Server || !isServer;
			if (remote && others.Count > 0 && !sendingOff.Contains(view.group))
				Engine.Log("[rpc] " + call + " -> " + mode);
			if (mode == RPCMode.AllBuffered || mode == RPCMode.OthersBuffered)
				buffer.Add(new Buffered { view = view, call = call, group = view.group, sender = me });
			if (local)
				Invoke(view, name, args);
		}

		internal static void ReceiveRPC(NetworkView view, string name, object[] args)
		{
			if (!queueRunning) {
				incoming.Add((view, name, args));
				return;
			}
			Engine.Log("[rpc] " + Describe(view, name, args) + " <- remote");
			Invoke(view, name, args);
		}

		// every component of the view's object with a matching [RPC] method gets the call
		static void Invoke(NetworkView view, string name, object[] args)
		{
			bool found = false;
			foreach (var c in view.gameObject.GetComponents<Component>())
				if (HasRPC(c.GetType(), name, args)) {
					found = true;
					Engine.Send(c, name, args);
				}
			if (!found)
				Engine.Log("[rpc] no [RPC] method " + name + " with " + args.Length + " arguments on " + view.gameObject.name);
		}

		static bool HasRPC(Type type, string name, object[] args)
		{
			for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.IsDefined(typeof(RPC), true) && Fits(m.GetParameters(), args))
						return true;
			return false;
		}

		static bool Fits(ParameterInfo[] ps, object[] args)
		{
			if (ps.Length != args.Length)
				return false;
			for (int i = 0; i < ps.Length; i++)
				if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i]))
					return false;
			return true;
		}

		static string Describe(NetworkView view, string name, object[] args)
		{
			return view.gameObject.name + "." + name + "(" + string.Join(", ", args.Select(Arg)) + ")";
		}

		static string Arg(object a)
		{
			if (a == null)
				return "null";
			if (a is string s)
				return "\"" + s + "\"";
			if (a is float f)
				return f.ToString(CultureInfo.InvariantCulture);
			return a.ToString();
		}
	}

	// master server over HTTP: http://{ipAddress}:{port}/master/{register|unregister|list}?..., through env http_proxy
	public static class MasterServer
	{
		static HostData[] hosts = new HostData[0];
		static bool registered;
		static string regType, regName, regComment, regGuid;

		public static string ipAddress { get; set; } = "127.0.0.1";
		public static int port { get; set; } = 23466;

		public static void RegisterHost(string gameTypeName, string gameName, string comment)
		{
			if (!Network.isServer) {
				Engine.Log("[master] register " + gameName + " refused: no server running");
				return;
			}
			regType = gameTypeName;
			regName = gameName;
			regComment = comment;
			Engine.Log("[master] register " + gameName + " (" + comment + ")");
			registered = Register() || registered;
		}

		public static void UnregisterHost()
		{
			if (!registered)
				return;
			registered = false;
			Engine.Log("[master] unregister");
			Request("unregister?guid=" + Uri.EscapeDataString(regGuid));
		}

		public static void RequestHostList(string gameTypeName)
		{
			// The HTTP request blocks until it returns, and the list can be polled straight
			// afterwards. Unlike Unity, no OnMasterServerEvent is broadcast, neither
			// HostListReceived here nor RegistrationSucceeded after RegisterHost.
			string reply = Request("list?type=" + Uri.EscapeDataString(gameTypeName ?? string.Empty));
			if (reply == null)
				return;
			var list = new List<HostData>();
			foreach (string line in reply.Split('\n')) {
				string[] f = line.Split('\t');
				if (f.Length < 8)
					continue;
				list.Add(new HostData {
					gameName = Uri.UnescapeDataString(f[1]),
					comment = Uri.UnescapeDataString(f[2]),
					ip = new[] { Uri.UnescapeDataString(f[3]) },
					port = int.Parse(f[4]),
					connectedPlayers = int.Parse(f[5]),
					playerLimit = int.Parse(f[6])
				});
			}
			hosts = list.ToArray();
			Engine.Log("[master] list " + gameTypeName + ": " + hosts.Length + " hosts");
		}

		// the last list received
		public static HostData[] PollHostList()
		{
			return hosts;
		}

		public static void ClearHostList()
		{
			hosts = new HostData[0];
		}

		// player count changed: update the registration quietly
		internal static void Refresh()
		{
			if (registered && Network.isServer)
				Register();
		}

		internal static void ResetState()
		{
			hosts = new HostData[0];
			registered = false;
			ipAddress = "127.0.0.1";
			port = 23466;
		}

		static bool Register()
		{
			// kept for UnregisterHost, which the game calls after Network.Disconnect
			regGuid = Network.guid;
			string q = "register?type=" + Uri.EscapeDataString(regType ?? string.Empty)
				+ "&name=" + Uri.EscapeDataString(regName ?? string.Empty)
				+ "&comment=" + Uri.EscapeDataString(regComment ?? string.Empty)
				+ "&ip=127.0.0.1&port=" + Network.serverPort
				+ "&players=" + (1 + Network.connections.Length)
				+ "&limit=" + (1 + Network.maxConnections)	// the host counts, as in players
				+ "&nat=" + (Network.serverNat ? 1 : 0)
				+ "&guid=" + Uri.EscapeDataString(regGuid);
			return Request(q) != null;
		}

		// one short synchronous request; null (and OnFailedToConnectToMasterServer) when unreachable
		static string Request(string pathAndQuery)
		{
			string url = "http://" + ipAddress + ":" + port + "/master/" + pathAndQuery;
			try {
				using (var client = Web.NewClient(TimeSpan.FromSeconds(2))) {
					var reply = client.GetAsync(url).GetAwaiter().GetResult();
					string text = reply.Content.ReadAsStringAsync().GetAwaiter().GetResult();
					if (!reply.IsSuccessStatusCode)
						throw new Exception((int)reply.StatusCode + " " + reply.ReasonPhrase);
					return text;
				}
			} catch (Exception e) {
				Engine.Log("[master] unreachable " + ipAddress + ":" + port + ": " + Web.Message(e));
				Engine.Broadcast("OnFailedToConnectToMasterServer", NetworkConnectionError.ConnectionFailed);
				return null;
			}
		}
	}
}
