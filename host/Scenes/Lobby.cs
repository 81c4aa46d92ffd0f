using UnityEngine;
using static Build;

// ServerListAndHost: the master-server game list and the host screen (which starts disabled).
public static class Lobby {
	public static void ServerListAndHost() {
		// One skin for both screens; customStyles[8] (label2) gets its font size scaled at Start.
		var skin = Skin("white", "pixelBox", "pixelBoxEmpty", "arrowL", "arrowR", "help", "filterOn", "filterOff",
			"label2", "host", "restart", "rosette", "close");
		var loader = Maps.LevelLoaderPrefab();
		var list = Obj("NetworkMasterServer");
		var hostObj = Obj("NetworkHostGame");
		Add<AudioSource>(list, a => { a.clip = Clip("click", 0.2f); a.playOnAwake = false; });
		Add<AudioSource>(hostObj, a => { a.clip = Clip("click", 0.2f); a.playOnAwake = false; });
		var host = Add<NetworkHostGame>(hostObj, h => { h.customSkin = skin; h.networkLevelLoad = loader; h.enabled = false; });
		host.gameListOBJ = Add<NetworkMasterServer>(list, m => { m.customSkin = skin; m.hostGameOBJ = host; m.networkLevelLoad = loader; });
		Add<SaveAndLoad>(Obj("SaveAndLoad"), s => s.load = false);
	}
}
