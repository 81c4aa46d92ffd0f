using UnityEngine;
using static Build;

// The 12 map scenes (indices 7-18): the common scene, then the actions, options and chat, bosses and props.
// Spawn points (MasterSpawn) at (+-3, 0, +-3), facing +z; boss spawn points 12 m ahead at z = 15.
public static partial class Maps {
	// NetworkCustomisation/NetworkPlayers weapons 1-20 (0 = none), as the Customise scene names them.
	internal static readonly string[] weaponNames = {
		"noWeapon", "pistol", "iphoneTaser", "colt", "kunai", "paintballGun", "crossbow", "ak47", "potato", "shotgun", "tommyGun",
		"m16", "sa80", "laser", "apocalypticShotgun", "hmg", "gatling", "sniper", "grenadeLauncher", "rpg", "rocketLauncher" };
	// Hats 1-27 (0 = none).
	internal static readonly string[] hatNames = {
		"none", "paper", "rayman", "rasta", "party", "santa", "pumpkin", "goku", "viking", "rabbit",
		"green", "blue", "witch", "bat", "top", "mario", "anime", "storm", "link", "crab",
		"skyrim", "ironclosed", "ironopen", "egg", "tank", "spino", "trex" };
	// Skins 1-20 (0 unused).
	internal static readonly string[] skinNames = {
		"noSkin", "lightbrown", "darkbrown", "icegreen", "tropical", "artic", "purplewizard", "babypink", "boneorange", "leopardspots", "tigerstripe",
		"nyanrainbow", "snowwhite", "slenderman", "skeleraptor", "ghostlypink", "ghostlyblue", "ghostlygreen", "camouflage", "spinosaurus", "tyrannosaurus" };
	// Pets 1-9 (0 = none).
	internal static readonly string[] petNames = {
		"noPet", "Glamorous", "StormCloud", "Spy", "ZeroGravity", "TimeAndSpace", "Pterosaur", "Dash", "Patriot", "DragonHeart" };
	// Name tag colours (NetworkCustomisation.checkColour); also the chat's colour label styles.
	static readonly string[] colourNames = { "green", "white", "blue", "yellow", "orange", "purple", "red", "aqua", "Dev", "pink" };
	// Raptor clips NetworkPlayers syncs, with plausible lengths; walk and idle loop.
	static readonly (string name, float length, bool loop)[] raptorClips = {
		("defaultRap", 2f, true), ("walk", 1f, true), ("jump", 1f, false), ("RaptorEatLow", 1.8f, false), ("RaptorEatMedium", 1.8f, false),
		("RaptorEatHigh", 1.8f, false), ("RaptorDance", 3f, false), ("RaptorReach", 1f, false) };

	public static readonly Vector3[] SpawnPoints = {
		new Vector3(-3, 0, -3), new Vector3(3, 0, -3), new Vector3(-3, 0, 3), new Vector3(3, 0, 3) };

	public static void Build(string map) {
		// Ground: the engine's CharacterController floor is y = 0; this is the solid top the aim ray meets.
		Add<BoxCollider>(Obj("Ground"), b => { b.center = new Vector3(0, -0.5f, 0); b.size = new Vector3(200, 1, 200); });
		Add<Light>(Obj("Light", pos: new Vector3(0, 20, 0)));
		Obj("LowOBJ");
		Obj("NormalOBJ");

		// Camera rig: the pivot follows raptorbonedMine; the weapon aims at a point far in front of the camera.
		var pivot = Obj("cameraPivot");
		Add<FollowTransformSte>(pivot);
		var cam = Obj("Main Camera", pivot, new Vector3(0, 3, -7), "MainCamera");
		Add<Camera>(cam, c => c.fieldOfView = 60);
		Add<AudioListener>(cam);
		Obj("camWepTarget", cam, new Vector3(0, 3, 33));

		Hud();

		var raptor = RaptorPrefab();
		var master = Obj("MasterSpawn");
		Add<NetworkView>(master);
		var points = new Transform[SpawnPoints.Length];
		for (int i = 0; i < points.Length; i++) points[i] = Obj("SpawnPoint" + (i + 1), master, SpawnPoints[i]).transform;
		var spawn = Add<NetworkPlayerSpawn>(master, s => { s.playerPrefab = raptor.transform; s.spawnLocations = points; });

		// Chat first so OptionsMenu can hold it.
		var chatObj = Obj("Chat");
		Add<NetworkView>(chatObj);
		var censor = Add<Censor>(chatObj);
		var cheat = Add<CheatSubmit>(chatObj);
		var fps = Obj("FPS", pos: new Vector3(0.01f, 0.05f, 0), active: false);
		Add<GUIText>(fps);
		Add<FPS>(fps);

		var options = Obj("OptionsMenu");
		Add<NetworkView>(options);
		Add<AudioSource>(options, a => { a.clip = Clip("click", 0.2f); a.playOnAwake = false; });
		Add<NetworkSpawnBosses>(options, b => {
			b.firstSpawnPoint = Obj("BossSpawn1", pos: new Vector3(0, 0, 15)).transform;
			b.secondSpawnPoint = Obj("BossSpawn2", pos: new Vector3(10, 0, 15)).transform;
			b.thirdSpawnPoint = Obj("BossSpawn3", pos: new Vector3(-10, 0, 15)).transform;
		});
		var chatSkin = ChatSkin();
		var menu = Add<OptionsMenu>(options, o => {
			o.customSkin = OptionsSkin();
			o.customSkinChat = chatSkin;
			o.networkPlayerSpawn = spawn;
			o.lowOBJ = GameObject.Find("LowOBJ");
			o.normalOBJ = GameObject.Find("NormalOBJ");
			o.lightObj = GameObject.Find("Light");
			o.cameraObj = cam;
			o.eventObj = new GameObject[0];
			o.playersList = new System.Collections.Generic.List<GameObject>();
		});
		Add<Chat>(chatObj, c => { c.customSkin = chatSkin; c.fps = fps; c.CheatSubmitter = cheat; c.optionsMenu = menu; c.censor = censor; });
		menu.chat = chatObj.GetComponent<Chat>();

		// A map started on its own hosts a server (no level loader came from the lobby).
		Add<ConnectGui>(Obj("ConnectGui"), c => c.playerPrefab = raptor.transform);
		Add<SaveAndLoad>(Obj("SaveAndLoad"), s => { s.load = false; s.isGamePlayed = true; });

		AddActions(map, raptor);
		AddOptionsChat(map, raptor);
		AddBosses(map, raptor);
		AddProps(map, raptor);
	}

	// The parts of a map, each in its own file (MapActions, MapOptionsChat, MapBosses, MapProps).
	static partial void AddActions(string map, GameObject raptorPrefab);
	static partial void AddOptionsChat(string map, GameObject raptorPrefab);
	static partial void AddBosses(string map, GameObject raptorPrefab);
	static partial void AddProps(string map, GameObject raptorPrefab);

	// The level loader prefab the lobby instantiates over the network.
	public static GameObject LevelLoaderPrefab() {
		var go = Obj("NetworkLevelLoad");
		Add<NetworkView>(go);
		Add<NetworkLevelLoad>(go);
		return Engine.Prefab(go);
	}

	// The HUD: touch pads (GUITexture + Joystick), health bar, food icons, the hidden easter-egg info.
	// Screen 480 x 320: move pad bottom left (10..110), camera pad bottom right (370..470), buttons above them.
	static void Hud() {
		var hud = Obj("HUD");
		Pad(hud, "moveJoystick", new Rect(10, 10, 100, 100));
		Pad(hud, "cameraJoystick", new Rect(370, 10, 100, 100));
		Pad(hud, "shootButton", new Rect(400, 120, 60, 60));
		Pad(hud, "rawrButton", new Rect(20, 120, 50, 50));
		Pad(hud, "actionButton", new Rect(80, 120, 50, 50));
		Add<GUITexture>(Obj("healthBar", hud), t => { t.texture = Tex(); t.pixelInset = new Rect(140, 295, 200, 15); });
		for (int i = 1; i <= 3; i++) {
			int n = i;
			Add<GUITexture>(Obj("food" + n, hud), t => { t.texture = Tex(); t.pixelInset = new Rect(340 + 22 * n, 293, 20, 20); });
		}
		var egg = Obj("easterEggInfo", hud, active: false);
		Add<GUIText>(egg, t => t.text = "You found an easter egg!");
	}

	static void Pad(GameObject hud, string name, Rect inset) {
		var go = Obj(name, hud);
		Add<GUITexture>(go, t => { t.texture = Tex(); t.pixelInset = inset; });
		Add<Joystick>(go);
	}

	// The player raptor "raptorboned" (tag Player), an inactive template MasterSpawn instantiates over the network.
	static GameObject RaptorPrefab() {
		var raptor = Obj("raptorboned", pos: Vector3.zero, tag: "Player");
		Add<NetworkView>(raptor);
		Add<CharacterController>(raptor, c => { c.center = new Vector3(0, 1, 0); c.radius = 0.5f; c.height = 2; });
		Add<AudioSource>(raptor, a => { a.clip = Clip("hurt", 0.5f); a.playOnAwake = false; });
		Add<Animation>(raptor, a => {
			foreach (var (name, length, loop) in raptorClips) {
				a.AddClip(new AnimationClip { name = name, length = length }, name);
				if (loop) a[name].wrapMode = WrapMode.Loop;
			}
			a.clip = new AnimationClip { name = "defaultRap", length = 2f };
		});
		var sync = Add<NetworkSyncAnimationRaptor>(raptor);

		var body = Obj("meshBody", raptor);
		Add<MeshRenderer>(body, r => r.material = Mat("lightbrown"));
		var skins = new Material[skinNames.Length];
		for (int i = 0; i < skins.Length; i++) skins[i] = Mat(skinNames[i]);

		var head = Obj("head", raptor, new Vector3(0, 1.8f, 0.6f));
		var hats = new GameObject[hatNames.Length];
		for (int i = 0; i < hats.Length; i++) hats[i] = Obj(hatNames[i], head, active: false);

		// The weapon pivot turns toward camWepTarget; RotationConstraintNetwork clamps its pitch.
		var pivot = Obj("weaponPivot", raptor, new Vector3(0, 1.2f, 0.5f));
		Add<NetworkView>(pivot);
		Add<RotationConstraintNetwork>(pivot, r => { r.axis = ConstraintAxis2.X; r.min = -30; r.max = 30; r.rotateAt = pivot.transform; });
		var weapons = new GameObject[weaponNames.Length];
		var lines = new Transform[weaponNames.Length];
		for (int i = 0; i < weapons.Length; i++) {
			var w = Obj(weaponNames[i], pivot, active: false);
			Add<AudioSource>(w, a => { a.clip = Clip("shot", 0.3f); a.playOnAwake = false; });
			var line = Obj("bulletLine", w, new Vector3(0, 1.2f, 1.3f));
			Add<LineRenderer>(line, l => l.enabled = false);
			weapons[i] = w;
			lines[i] = line.transform;
		}

		// jetPacks[3] is the model shown, [4] sounds and plays "JetpackStart".
		var jetpacks = new GameObject[5];
		for (int i = 0; i < 5; i++) jetpacks[i] = Obj("jetpackPart" + i, raptor, new Vector3(0, 1.2f, -0.5f));
		jetpacks[3].SetActive(false);
		Add<AudioSource>(jetpacks[4], a => { a.clip = Clip("jetpack", 1f); a.playOnAwake = false; });
		var open = new AnimationClip { name = "JetpackStart", length = 1.5f };
		Add<Animation>(jetpacks[4], a => { a.clip = open; a.playAutomatically = false; a.AddClip(open, open.name); });

		// effects: 0 blood and 1 death (spawned; MapActions makes them), 2-5 eat sounds, 6-11 roars.
		var effects = new GameObject[12];
		for (int i = 2; i < effects.Length; i++) {
			string n = i < 6 ? "eat" + (i - 1) : "rawr" + (i - 5);
			effects[i] = Obj(n, raptor);
			Add<AudioSource>(effects[i], a => { a.clip = Clip(n, 1f); a.playOnAwake = false; });
		}

		// The pet follows a point behind its owner.
		var petTarget = Obj("petTarget", raptor, new Vector3(1, 1, -1));
		var petObj = Obj("Pet", raptor, new Vector3(1, 1, -1));
		var pets = new GameObject[petNames.Length];
		for (int i = 0; i < pets.Length; i++) pets[i] = Obj(petNames[i], petObj, active: false);
		Add<SphereCollider>(petObj, s => { s.isTrigger = true; s.radius = 0.25f; });
		var follow = Add<PetFollow>(petObj, f => { f.pets = pets; f.target = petTarget.transform; f.targetPlayer = raptor.transform; });

		// Name tag and, for the host, the player number under it.
		var tag = Obj("nameTag", raptor, new Vector3(0, 2.8f, 0));
		var tagText = Add<TextMesh>(tag);
		Add<MeshRenderer>(tag);
		var pn = Obj("playerNumberTag", raptor, new Vector3(0, 2.5f, 0));
		var pnText = Add<TextMesh>(pn);
		Add<MeshRenderer>(pn);
		var colours = new Material[colourNames.Length];
		for (int i = 0; i < colours.Length; i++) colours[i] = Mat(colourNames[i]);
		var rosette = Obj("devRosette", raptor, new Vector3(0, 3.1f, 0), active: false);

		var custom = Add<NetworkCustomisation>(raptor, c => {
			c.textMesh = tagText;
			c.textMeshPN = pnText;
			c.meshBody = body;
			c.weapons = weapons;
			c.skins = skins;
			c.hats = hats;
			c.pets = pets;
			c.colour3D = colours;
			c.devRosette = rosette;
			c.petFollow = follow;
		});
		follow.networkCustomisation = custom;
		Add<NetworkPlayers>(raptor, p => {
			p.Customisation = custom;
			p.networkSyncAnimationRaptor = sync;
			p.jetPacks = jetpacks;
			p.effects = effects;
			p.bulletLines = lines;
			p.weapons = weapons;
			p.weaponRotateAt = pivot.transform;
			p.petFollow = follow;
		});
		return Engine.Prefab(raptor);
	}

	// OptionsMenu scales customStyles 5, 8, 16, 19 and 20 and names the rest.
	static GUISkin OptionsSkin() {
		return Skin("white", "pixelBox", "label2", "arrowL", "arrowR", "labelRed", "close", "restart", "label2 large",
			"menuTab", "menuTabActive", "settings", "settingsClose", "controls", "closed", "opened", "title", "colour",
			"spare 18", "label3", "label4");
	}

	// One asset for both: Chat scales customStyles 2-12 (the colour labels); OptionsMenu draws the chat with it.
	static GUISkin ChatSkin() {
		return Skin("send", "opened", "green", "white", "blue", "yellow", "orange", "purple", "red", "aqua", "Dev", "pink",
			"closed", "colour");
	}
}
