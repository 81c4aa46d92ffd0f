using UnityEngine;
using static Build;

// The world props and small helper scripts of the maps. The props stand in 8.4 x 8.4 m trigger cells
// on a 16 m grid off the diagonals (the lanes of MapActions keep the axes). Walking diagonally with
// axis:Horizontal and axis:Vertical at +-1 goes about 10 m/s along each axis, so 1.6 s per cell ends inside
// diagonal cell k after 1.6k s from any spawn point; from a diagonal cell 1.6 s straight on ends in its neighbour.
//   NE (H=1, V=1):   (16,16) tennis lever (balls fly +x to the catcher at x = 26), (32,32) weapons lever, (48,48) hats lever;
//                    (16,32) stereo, (48,32) did-you-know board, (32,48) TV, (48,16) teleporter (end at (0,0,64)), (48,64) lab doors
//   NW (H=-1, V=1):  (-16,16) skins lever, (-32,32) jetpack lever, (-48,48) cabin door (TriggerEvent 0);
//                    (-32,16) cranes, (-16,32) sound trigger (birds), (-48,32) iPhone pickup at x = -40.5 then the taser post
//   SW (H=-1, V=-1): (-16,-16) trap door (TriggerEvent 2), (-32,-32) gate (TriggerEvent 3), (-48,-48) grape bucket
// Levers are objects named "TriggerReach": key:E inside one sends it "Action".
public static partial class Maps {
	const float cell = 16;

	static partial void AddProps(string map, GameObject raptorPrefab) {
		var options = GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>();
		Props.Tennis(options);
		Props.CycleLever(new Vector3(2 * cell, 0, 2 * cell), "weapons", options, Props.Displays("WeaponDisplay", new Vector3(2 * cell, 1, 2 * cell + 5), 4));
		Props.CycleLever(new Vector3(3 * cell, 0, 3 * cell), "hats", options, Props.Displays("HatDisplay", new Vector3(3 * cell, 1, 3 * cell + 5), 4));
		var mannequin = Obj("SkinMannequin", pos: new Vector3(-cell, 0, cell + 5));
		var skinMats = new[] { Mat("mannequin lightbrown"), Mat("mannequin tigerstripe"), Mat("mannequin snowwhite"), Mat("mannequin camouflage") };
		Add<MeshRenderer>(mannequin, r => r.material = skinMats[0]);
		Props.CycleLever(new Vector3(-cell, 0, cell), "skins", options, null, mannequin, skinMats);
		var jetpack = Obj("JetpackDisplay", pos: new Vector3(-2 * cell, 1, 2 * cell + 5), active: false);
		Add<MeshRenderer>(jetpack);
		Add<AudioSource>(jetpack, a => { a.clip = Clip("jetpackOpen", 1f); a.playOnAwake = false; });
		Props.Anim(jetpack, "JetpackStart", 1.5f);
		Props.CycleLever(new Vector3(-2 * cell, 0, 2 * cell), "jetpack", options, null, jetpack);
		Props.Boards(options);
		Props.Stereo(options);
		Props.Teleporter(options);
		Props.Grapes(options);
		Props.Doors();
		Props.LabDoorsAndCranes();
		Props.SoundTrigger();
		Props.Taser(raptorPrefab);
		Props.Ambient();
		Props.Helpers(map, raptorPrefab);
	}

	static class Props {
		// A cell's trigger box on the ground, 3 m high.
		public static GameObject Cell(string name, Vector3 at) {
			var go = Obj(name, pos: at);
			Add<BoxCollider>(go, b => { b.isTrigger = true; b.center = new Vector3(0, 1.5f, 0); b.size = new Vector3(8.4f, 3, 8.4f); });
			return go;
		}

		// An Animation holding clips of these names (the first is the default), not playing at start.
		public static Animation Anim(GameObject go, string first, float length, params string[] more) {
			return Add<Animation>(go, a => {
				a.playAutomatically = false;
				a.clip = new AnimationClip { name = first, length = length };
				a.AddClip(a.clip, first);
				foreach (var n in more) a.AddClip(new AnimationClip { name = n, length = length }, n);
			});
		}

		static GameObject Sounding(GameObject go, string clip, float length) {
			Add<AudioSource>(go, a => { a.clip = Clip(clip, length); a.playOnAwake = false; });
			return go;
		}

		// A lever cell: "TriggerReach" with its sound, a NetworkView and the lever handle playing "leaver".
		static GameObject Lever(Vector3 at, out GameObject handle) {
			var go = Sounding(Cell("TriggerReach", at), "lever", 0.5f);
			Add<NetworkView>(go);
			handle = Obj("LeverHandle", go, at + new Vector3(0, 1, 3.5f));
			Anim(handle, "leaver", 0.5f);
			return go;
		}

		// The ball machine: the lever at (16,16) fires a ball +x across the catcher (x = 25..27) into the far court "area1".
		public static void Tennis(OptionsMenu options) {
			var at = new Vector3(cell, 0, cell);
			var lever = Lever(at, out var handle);
			var machine = Obj("TennisMachine", pos: at + new Vector3(5.5f, 0, 0));
			var launch = Obj("TennisLaunch", machine, at + new Vector3(5.5f, 1.5f, 0));
			launch.transform.rotation = Quaternion.Euler(0, 90, 0);
			var ball = Obj("TennisBall", tag: "tennisBall");
			var body = Add<Rigidbody>(ball, r => r.mass = 1);
			Add<SphereCollider>(ball, s => s.radius = 0.1f);
			Add<NetworkView>(ball);
			Add<Projectiletennisball>(ball);
			Add<Bouncy>(ball);
			Add<TimedObjectDestructor>(ball, t => t.timeOut = 15);
			Engine.Prefab(ball);
			Add<FireballLauncher>(lever, f => { f.animationObject = handle; f.projectile = body; f.launcherTransform = launch.transform; });
			var catcher = Sounding(Obj("TennisCatcher", pos: at + new Vector3(10, 0, 0)), "caught", 1f);
			Add<BoxCollider>(catcher, b => { b.isTrigger = true; b.center = new Vector3(0, 1, 0); b.size = new Vector3(2, 2, 6); });
			Add<TennisCatcherEXP>(catcher, c => c.optionsMenu = options);
			Add<BoxCollider>(Obj("area1", pos: at + new Vector3(17, 0, 0)), b => { b.isTrigger = true; b.center = new Vector3(0, 1.5f, 0); b.size = new Vector3(14, 3, 10); });
		}

		// count display models in a row, the first shown.
		public static GameObject[] Displays(string name, Vector3 at, int count) {
			var shown = new GameObject[count];
			for (int i = 0; i < count; i++) {
				shown[i] = Obj(name + " " + (i + 1), pos: at + new Vector3(i - count / 2f, 0, 0), active: i == 0);
				Add<MeshRenderer>(shown[i], r => r.material = Mat(shown[i].name));
			}
			return shown;
		}

		// A lever cycling displays ("weapons", "hats"), materials on OBJ1 ("skins") or opening OBJ1 ("jetpack").
		public static void CycleLever(Vector3 at, string what, OptionsMenu options, GameObject[] shown, GameObject obj1 = null, Material[] mats = null) {
			var lever = Lever(at, out var handle);
			Add<NetworkTriggerCycleObject>(lever, c => {
				c.@event = what;
				c.handle = handle;
				c.objects = shown ?? new GameObject[0];
				c.OBJ1 = obj1;
				c.materials = mats ?? new Material[0];
				c.optionsMenu = options;
			});
		}

		// Walking in steps the did-you-know board (3 facts) and the TV (3 channels).
		public static void Boards(OptionsMenu options) {
			Board("DidYouKnow", "didyouknow", new Vector3(3 * cell, 0, 2 * cell), "Fact", options);
			Board("TV", "tv", new Vector3(2 * cell, 0, 3 * cell), "Channel", options);
		}

		static void Board(string name, string what, Vector3 at, string page, OptionsMenu options) {
			var go = Sounding(Cell(name, at), "click", 0.2f);
			Add<NetworkView>(go);
			var pages = new GameObject[3];
			for (int i = 0; i < pages.Length; i++) {
				pages[i] = Obj(page + " " + (i + 1), go, at + new Vector3(0, 2, 4), active: i == 0);
				Add<MeshRenderer>(pages[i], r => r.material = Mat(pages[i].name));
			}
			Add<NetworkTriggerCycleObject>(go, c => { c.@event = what; c.objects = pages; c.optionsMenu = options; });
		}

		// Walking in steps the track; track 0 is silence.
		public static void Stereo(OptionsMenu options) {
			var at = new Vector3(cell, 0, 2 * cell);
			var go = Sounding(Cell("Stereo", at), "button", 0.2f);
			Add<NetworkView>(go);
			var tracks = new GameObject[4];
			for (int i = 0; i < tracks.Length; i++) {
				tracks[i] = Obj(i == 0 ? "Track off" : "Track " + i, go, at + new Vector3(0, 1, 4));
				string n = tracks[i].name;
				Add<AudioSource>(tracks[i], a => { a.clip = Clip(n, 90f); a.loop = true; a.playOnAwake = false; });
			}
			Add<NetworkTriggerStereo>(go, s => { s.objects = tracks; s.optionsMenu = options; });
		}

		// The pad (its root renders; hidden unless pet 5 or the spa) on the tennis balls' path past the catcher, and
		// the trigger; the end stands at (0,0,64).
		public static void Teleporter(OptionsMenu options) {
			var at = new Vector3(3 * cell, 0, cell);
			var pad = Obj("Teleporter", pos: at);
			Add<MeshRenderer>(pad, r => r.material = Mat("teleporter"));
			var end = Sounding(Obj("TeleportEnd", pos: new Vector3(0, 0, 4 * cell)), "teleportOut", 0.8f);
			var go = Obj("TeleportTrigger", pad, at);
			Add<BoxCollider>(go, b => { b.isTrigger = true; b.center = new Vector3(0, 1.5f, 0); b.size = new Vector3(8.4f, 3, 8.4f); });
			Sounding(go, "teleportIn", 0.8f);
			Add<NetworkView>(go);
			Add<TriggerTeleport>(go, t => { t.teleportEnd = end; t.optionsMenu = options; });
		}

		// Each raptor entering squashes a grape; the juice bar rises 0.05 a grape.
		public static void Grapes(OptionsMenu options) {
			var at = new Vector3(-3 * cell, 0, -3 * cell);
			var go = Sounding(Cell("GrapeBucket", at), "squish", 0.3f);
			var left = Obj("GrapesLeft", go, at + new Vector3(-1, 0.5f, 0));
			var right = Obj("GrapesRight", go, at + new Vector3(1, 0.5f, 0));
			Anim(left, "squash", 0.4f);
			Anim(right, "squash", 0.4f);
			var bar = Sounding(Obj("JuiceBar", go, at + new Vector3(0, 1, 4.5f)), "juice", 1.5f);
			Add<soundTriggerBucketGrape>(go, g => { g.animationOBJ1 = left; g.animationOBJ2 = right; g.winBar = bar; g.optionsMenu = options; });
		}

		// TriggerEvent levers: a door (0), a trap door (2) and a gate that stays open for late joiners (3).
		public static void Doors() {
			EventLever(new Vector3(-3 * cell, 0, 3 * cell), 0, "CabinDoor", "Open", "Close");
			EventLever(new Vector3(-cell, 0, -cell), 2, "TrapDoor", "cabinTrapDoor");
			EventLever(new Vector3(-2 * cell, 0, -2 * cell), 3, "Gate", "Open", "Close");
		}

		static void EventLever(Vector3 at, int what, string name, params string[] clips) {
			var lever = Lever(at, out var handle);
			var door = Sounding(Obj(name, pos: at + new Vector3(0, 0, 5)), "door", 1f);
			Anim(door, clips[0], 1f, clips[1..]);
			Add<TriggerEvent>(lever, t => { t.@object = door; t.handle = handle; t.@event = what; });
		}

		// Lab doors open while a raptor stands in front; four cranes swing when one walks in.
		public static void LabDoorsAndCranes() {
			var at = new Vector3(3 * cell, 0, 4 * cell);
			var lab = Sounding(Cell("LabDoorTrigger", at), "labDoor", 0.8f);
			var doors = Obj("LabDoors", pos: at + new Vector3(0, 0, 5));
			Anim(doors, "open", 0.8f, "close");
			Add<TriggerLabDoors>(lab, l => l.animationObject = doors);

			var c = new Vector3(-2 * cell, 0, cell);
			var trigger = Cell("CraneTrigger", c);
			GameObject Arm(int n) { var a = Obj("Crane" + n, pos: c + new Vector3(-6, 0, 2 * n - 5)); Anim(a, "craneSwing", 4f); return a; }
			GameObject Motor(GameObject arm) => Sounding(Obj("CraneMotor", arm, arm.transform.position), "craneMotor", 3f);
			var arms = new[] { Arm(1), Arm(2), Arm(3), Arm(4) };
			Add<TriggerCranes>(trigger, t => {
				t.crane1A = arms[0]; t.crane1S = Motor(arms[0]);
				t.crane2A = arms[1]; t.crane2S = Motor(arms[1]);
				t.crane3A = arms[2]; t.crane3S = Motor(arms[2]);
				t.crane4A = arms[3]; t.crane4S = Motor(arms[3]);
			});
		}

		// Walking in scares the birds off for 4 s.
		public static void SoundTrigger() {
			var at = new Vector3(-cell, 0, 2 * cell);
			var go = Sounding(Cell("BirdTrigger", at), "birdsFlyOff", 1.5f);
			var birds = new GameObject[3];
			for (int i = 0; i < birds.Length; i++) {
				birds[i] = Obj("Bird " + (i + 1), go, at + new Vector3(i - 1, 3, 3));
				Add<MeshRenderer>(birds[i]);
			}
			Add<soundTrigger>(go, s => s.activeObjects = birds);
		}

		// The taser weapon's contact cube (ahead of the raptor's capsule; tagged "bullet2", the health-only enemy's
		// taser hit) with its spark; a second iPhone pickup and a post to touch at (-48,32).
		public static void Taser(GameObject raptorPrefab) {
			var taser = raptorPrefab.GetComponent<NetworkPlayers>().weapons[2];
			// The prefab stands at the origin: the cube 1.2 m up and 1.4 m ahead, clear of the capsule and the ground.
			var cube = Obj("TaserCube", taser, raptorPrefab.transform.position + new Vector3(0, 1.2f, 1.4f), "bullet2");
			Add<SphereCollider>(cube, s => { s.isTrigger = true; s.radius = 0.2f; });
			Add<Rigidbody>(cube, r => { r.isKinematic = true; r.useGravity = false; });
			var spark = Obj("TaserSpark", cube, cube.transform.position, active: false);
			Add<AudioSource>(spark, a => { a.clip = Clip("zap", 0.5f); a.loop = true; a.playOnAwake = false; });
			Add<taserCube>(cube, t => t.specialEffect = spark);

			var pickup = Sounding(Obj("Pickup 2 iPhone", pos: new Vector3(-40.5f, 0, 2 * cell)), "pickup", 0.5f);
			Add<BoxCollider>(pickup, b => { b.isTrigger = true; b.center = new Vector3(0, 1, 0); b.size = new Vector3(0.6f, 2, 8.4f); });
			var model = Obj("iPhoneModel", pickup, pickup.transform.position + new Vector3(0, 1, 0));
			Add<MeshRenderer>(model);
			Add<Pickups>(pickup, p => p.hideObject = model);
			Add<BoxCollider>(Obj("TaserPost", pos: new Vector3(-47, 0, 2 * cell)), b => { b.center = new Vector3(0, 1.5f, 0); b.size = new Vector3(11, 3, 8.4f); });
		}

		// Ambient sounds near the spawn.
		public static void Ambient() {
			var far = Obj("AmbientSounds", pos: new Vector3(0, 5, 0));
			Add<AudioSource>(far, a => a.playOnAwake = false);
			Add<RandomSoundRepeatable>(far, r => r.SoundsToUse = new[] { Clip("wind", 4f), Clip("birdCall", 1.5f), Clip("distantRoar", 3f) });
			var near = Obj("AmbientCloseUp", pos: new Vector3(0, 1, 6));
			Add<AudioSource>(near, a => a.playOnAwake = false);
			Add<RandomSoundRepeatableCloseUp>(near, r => r.SoundsToUse = new[] { Clip("insects", 2f), Clip("frog", 1f), Clip("drip", 0.5f) });
		}

		// The timed and visual helpers where they fit: the camera's fog, the name tag facing the camera, the map
		// title and touch hint, the fade-in, the welcome sign, the easter-egg panel and some scenery.
		public static void Helpers(string map, GameObject raptorPrefab) {
			RenderSettings.fog = true;
			RenderSettings.fogDensity = 0.01f;
			Add<CameraAndFogColour>(GameObject.Find("Main Camera"));
			var tag = raptorPrefab.transform.Find("nameTag");
			if (tag != null) Add<FacePlayersCamera>(tag.gameObject);

			var title = Obj("mapTitle");
			Add<GUIText>(title, t => { t.text = map; t.fontSize = 14; });
			Add<setPosition>(title);
			Add<guiTextureFontFix>(title, f => f.justHeight = 2);
			Add<HideAfterDelay>(title);
			var hint = Obj("touchHint", pos: new Vector3(0.3f, 0.5f, 1), active: false);
			Add<GUIText>(hint, t => { t.text = "Touch the pads to move, jump and reach"; t.fontSize = 12; });
			Add<HideAfterDelay>(hint);
			Add<WaitActivateObject>(Obj("touchHintTimer"), w => { w.destroyTime = 2.5f; w.touchGUI = hint; });
			var fade = Obj("fadeScreen", pos: new Vector3(0, 0, 5));
			var fadeTex = Add<GUITexture>(fade, t => { t.texture = Tex(); t.pixelInset = new Rect(0, 0, 480, 320); t.color = new Color(0, 0, 0, 0.5f); });
			Add<guiTextureFontFix>(fade, f => f.justHeight = 0);
			Add<fadeInOut>(fade, f => { f.myGui = fadeTex; f.fadeOut = true; f.fadeSpeed = 1; });
			var sign = Obj("WelcomeSign", pos: new Vector3(0, 2, 6));
			Add<TextMesh>(sign, t => t.text = "Welcome to " + map);
			Add<MeshRenderer>(sign);
			Add<WaitDestroy>(sign, w => w.destroyTime = 5);
			// Not switched on by the map's scripts: leaves for the server list 2 s after something activates it.
			Add<WaitLoadLevel>(Obj("LeaveTimer", active: false), w => w.levelName = "ServerListAndHost");

			// The easter-egg panel (shown by NetworkPlayers) frames itself, sizes its lines and hides after 3 s.
			var egg = GameObject.Find("HUD").transform.Find("easterEggInfo").gameObject;
			var lines = new GameObject[3];
			string[] texts = { "Easter egg!", "You found a secret", "Look in Customise" };
			for (int i = 0; i < lines.Length; i++) {
				string s = texts[i];
				lines[i] = Obj("eggLine" + (i + 1), egg, new Vector3(0.5f, 0.6f - 0.08f * i, 1));
				Add<GUIText>(lines[i], t => { t.text = s; t.fontSize = i == 1 ? 26 : 19; });
				Add<guiTextureFontFix>(lines[i], f => f.justHeight = 2);
			}
			Add<GUISte>(egg, g => { g.customSkin = Skin("white"); g.status = 1; g.gameObjects = lines; });
			Add<OnActiveHide>(egg);

			// Scenery beside the spawn: a windmill turning at double speed, a wobbling jelly, a flowing pool.
			var mill = Obj("Windmill", pos: new Vector3(-8, 0, -8));
			var spin = Anim(mill, "spin", 4f);
			spin.playAutomatically = true;
			spin[spin.clip.name].wrapMode = WrapMode.Loop;
			Add<AnimationSpeed>(mill, a => { a.namez = "spin"; a.speedz = 2; });
			var millMesh = Add<MeshRenderer>(mill);
			var jelly = Obj("JellyBlob", pos: new Vector3(8, 0.5f, -8));
			Add<MeshFilter>(jelly, f => f.mesh = Cube());
			var jellyMesh = Add<MeshRenderer>(jelly);
			Add<CrumpleMesh>(jelly, c => { c.scale = 0.1f; c.speed = 1; });
			var pool = Obj("LiquidPool", pos: new Vector3(8, 0, 8));
			var liquid = Mat("liquid");
			var poolMesh = Add<MeshRenderer>(pool, r => r.material = liquid);
			Add<animateMyLiquid>(pool, a => a.mat = liquid);
			Add<MeshHide>(Obj("DevHide"), h => h.MeshRArray = new[] { millMesh, jellyMesh, poolMesh });
		}

		// A unit cube's corners.
		static Mesh Cube() {
			var v = new Vector3[8];
			for (int i = 0; i < 8; i++) v[i] = new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f);
			return new Mesh { name = "cube", vertices = v };
		}
	}
}
