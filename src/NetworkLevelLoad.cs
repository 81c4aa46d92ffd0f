/*
 * Keeps one persistent object that switches every peer to the same map over the network. On the
 * host, LevelLoad or levels clears the buffered RPCs in groups 0 to 3. It then sends a buffered
 * LoadLevel RPC with the map name and the next level prefix, and registers again with the master
 * server. On each peer, LoadLevel pauses network traffic, loads the scene, waits two frames and
 * resumes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NetworkLevelLoad : MonoBehaviour {
	float widthScale;
	float heightScale;

	string level = string.Empty;
	Chat chatScript;
	int lastLevelPrefix;

	public OptionsMenu optionsMenu;

	void Awake()
	{
		// Survives scene loads, so the buffered LoadLevel RPC and the disconnect callbacks keep
		// working after each map change. Group 1 is one of the groups cleared before each new map.
		DontDestroyOnLoad(this);
		GetComponent<NetworkView>().group = 1;
	}


	void Start()
	{
		widthScale = Screen.width / 480f;
		heightScale = Screen.height / 320f;

		// Only the host acts inside LevelLoad, so clients wait for the buffered RPC instead.
		if (Network.peerType != NetworkPeerType.Disconnected) LevelLoad();
		// Developers get an AFK check every 1800 seconds, starting 1800 seconds after start.
		if (staticV.isDev) InvokeRepeating("omAFK", 1800, 1800);
	}

	void omAFK()
	{
		//AFK Check
		GameObject optionsObject = GameObject.Find("OptionsMenu");
		optionsMenu = optionsObject ? (OptionsMenu)optionsObject.GetComponent(typeof(OptionsMenu)) : null;
		if (optionsMenu) optionsMenu.afkCheck();
	}



	//level select
	public void LevelLoad(){
		if(Network.isServer)
		{
			//Network Clean
			Network.RemoveRPCsInGroup(0);
			Network.RemoveRPCsInGroup(1);
			Network.RemoveRPCsInGroup(2);
			Network.RemoveRPCsInGroup(3);
			// Because the groups were cleared first, a player who joins later receives this
			// LoadLevel instead of earlier maps' buffered calls. The prefix is one more than the
			// last one received, so a load with prefix 2 leads to 3.
			GetComponent<NetworkView>().RPC("LoadLevel", RPCMode.AllBuffered, staticV.MapType, lastLevelPrefix + 1);
			if (staticV.isDev) staticV.ConnectionType = string.Empty;
			if (!staticV.playOffline) MasterServer.RegisterHost(staticV.gameName, staticV.RaptorName, staticV.ConnectionType + staticV.MapType);
		}
	}

	[RPC]
	IEnumerator LoadLevel(string mapType, int levelPrefix) {
		lastLevelPrefix = levelPrefix;


		// There is no reason to send any more data over the network on the default channel,
		// because we are about to load the level, thus all those objects will get deleted anyway
		Network.SetSendingEnabled(0, false);

		// We need to stop receiving because first the level must be loaded first.
		Network.isMessageQueueRunning = false;
		// Round state and gravity are reset before the new scene loads.
		staticV.defeated = false;
		staticV.joinedSpawned = 0;
		Physics.gravity = new Vector3(0, -9.81f, 0);

		// Set the network Level prefix to a new value that is unique, so that views instantiated now

		// can find their counterpart views on the remote players, who just loaded the new level
		Network.SetLevelPrefix(levelPrefix);
		Application.LoadLevel(mapType);

		// Two frames pass so the new scene's objects exist before the paused message queue runs
		// again.
		yield return null;
		yield return null;

		Network.isMessageQueueRunning = true;
		Network.SetSendingEnabled(0, true);
	}

	//Disconnect from server and return to the server list
	void OnDisconnectedFromServer(){
		if(Network.isServer)
		{
			Application.LoadLevel("ServerListAndHost");
		}else{
			Application.LoadLevel("ServerListAndHost");
		}
	}

	//Some cleanups for leaving players
	void OnPlayerDisconnected(NetworkPlayer player) {
		// Removes the leaving player's buffered RPCs and network-instantiated objects, so players
		// who join later don't receive them.
		Network.RemoveRPCs(player);
		Network.DestroyPlayerObjects(player);
	}

	public void levels(){
		if(Network.isServer)
		{
			//Network Clean
			Network.RemoveRPCsInGroup(0);
			Network.RemoveRPCsInGroup(1);
			Network.RemoveRPCsInGroup(2);
			Network.RemoveRPCsInGroup(3);
			int mapNo = Random.Range(1, 13);
			// A repeat of the previous map gets only one reroll, so the same map can still come up
			// twice in a row.
			if (mapNo == staticV.PreviousMapType)
				mapNo = Random.Range(1, 13);
			staticV.PreviousMapType = mapNo;
			if (mapNo == 1)
				staticV.MapType = "Aftiki Beach";
			else if (mapNo == 2)
				staticV.MapType = "Bone Yard";
			else if (mapNo == 3)
				staticV.MapType = "Boss Arena";
			else if (mapNo == 4)
				staticV.MapType = "Chill out Spa";
			else if (mapNo == 5)
				staticV.MapType = "Hunters Den";
			else if (mapNo == 6)
				staticV.MapType = "Lava Pit";
			else if (mapNo == 7)
				staticV.MapType = "Snow where to Hide";
			else if (mapNo == 8)
				staticV.MapType = "Spaced Out";
			else if (mapNo == 9)
				staticV.MapType = "Spino Storm";
			else if (mapNo == 10)
				staticV.MapType = "T-Rex City";
			else if (mapNo == 11)
				staticV.MapType = "Year 2032";
			else if (mapNo == 12)
				staticV.MapType = "Sandy Castle";
			GetComponent<NetworkView>().RPC("LoadLevel", RPCMode.AllBuffered, staticV.MapType, lastLevelPrefix + 1);
			if (staticV.isDev) staticV.ConnectionType = string.Empty;
			if (!staticV.playOffline) MasterServer.RegisterHost(staticV.gameName, staticV.RaptorName, staticV.ConnectionType + staticV.MapType);
		}
	}
}
