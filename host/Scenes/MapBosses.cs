using UnityEngine;
using static Build;

// The boss prefabs NetworkSpawnBosses spawns, their waypoints and blockers, the health-only enemy and the dummy.
public static partial class Maps {
	// The bosses' patrol ring around their spawn points (z = 15, ahead of the players' spawn), just above the ground.
	static readonly Vector3[] wayPoints = {
		new Vector3(-10, 0.3f, 10), new Vector3(10, 0.3f, 10), new Vector3(16, 0.3f, 20),
		new Vector3(8, 0.3f, 30), new Vector3(-8, 0.3f, 30), new Vector3(-16, 0.3f, 20),
	};

	static partial void AddBosses(string map, GameObject raptorPrefab) {
		var spawner = GameObject.Find("OptionsMenu").GetComponent<NetworkSpawnBosses>();
		var fx = new BossFx();
		spawner.tankS = Tank("TankceratopsS", fx, 600, 0.8f);
		spawner.tankN = Tank("Tankceratops", fx, 1000, 1f);
		spawner.tankB = Tank("TankceratopsB", fx, 1000, 1.3f);
		spawner.trexS = Trex("TRexS", fx, 1, 1000, 0.8f);
		spawner.trexN = Trex("TRex", fx, 1, 1500, 1f);
		spawner.trexB = Trex("TRexB", fx, 1, 2000, 1.3f);
		spawner.trexM = Trex("MechaTRex", fx, 2, 2500, 1.2f);
		spawner.spinoN = Spino("Spino", fx, 1000, 1f);
		spawner.spinoB = Spino("SpinoB", fx, 1200, 1.3f);
		spawner.triN = Tri("Triceratops", fx);
		spawner.carnoN = Carno("Carno", fx);
		spawner.anklyN = Ankylo("Ankylo", fx);
		spawner.suffererN = Sufferer("Sufferer", fx);
		var ways = Obj("WayPoints");
		for (int i = 0; i < wayPoints.Length; i++) Obj("WayPoint" + (i + 1), ways, wayPoints[i], "WayPoint");
		if (GameObject.FindWithTag("floorCollider") == null)
			Add<BoxCollider>(Obj("floorCollider", pos: Vector3.zero, tag: "floorCollider"), b => { b.center = new Vector3(0, -0.5f, 0); b.size = new Vector3(400, 1, 400); });
		// Bosses inside it lose their target and turn back (the players' safe spot behind the spawn).
		Add<BoxCollider>(Obj("bossBlockerCollider", pos: new Vector3(0, 1, -10)), b => { b.isTrigger = true; b.size = new Vector3(12, 4, 4); });
		if (map == "Aftiki Beach" || map == "Hunters Den") HealthEnemy(fx, new Vector3(4, 0, 8));
		if (map == "Chill out Spa" || map == "Boss Arena") Dummy(fx, new Vector3(-4, 0, 8));
	}

	// The effect and sound prefabs the bosses instantiate (shared by the map's bosses).
	class BossFx {
		public GameObject bloodHit = Effect("BloodHit", 1f, null);
		public GameObject bloodDeath = Effect("BloodDeath", 2f, null);
		public GameObject deathDust = Effect("DeathDust", 3f, null);
		public GameObject hitExplosion = Effect("HitExplosion", 1f, null);
		public GameObject deathExplosion = Effect("DeathExplosion", 3f, null);
		public GameObject soundDeath = Effect("SoundDeath", 3f, Clip("bossDeath", 2.5f));
		public GameObject soundAttack = Effect("SoundAttack", 2f, Clip("bossBite", 1.2f));
		public GameObject soundAgro = Effect("SoundAgro", 3f, Clip("bossRoar", 2.5f));
		public GameObject splatter = Effect("SplatterSound", 2f, Clip("splatter", 1f));
		public GameObject golem = Remains("TankGolem");
		public GameObject rubble = Remains("GolemRubble");
		public GameObject headRagdoll = HeadRagdoll();
		public GameObject laserBolt = Bolt("BossLaserBolt", 13);
		public GameObject cannonShell = Bolt("BossCannonShell", 7);
		public GameObject plusXp = PlusXp();
	}

	// A short-lived effect, with a sound when clip is set.
	static GameObject Effect(string name, float life, AudioClip clip) {
		var go = Obj(name);
		if (clip != null) Add<AudioSource>(go, a => a.clip = clip);
		Add<TimedObjectDestructor>(go, t => t.timeOut = life);
		return Engine.Prefab(go);
	}

	static GameObject Remains(string name) {
		var go = Obj(name);
		Add<MeshRenderer>(go, r => r.material = Mat(name));
		return Engine.Prefab(go);
	}

	static GameObject HeadRagdoll() {
		var go = Obj("SuffererHeadRagdoll");
		Add<SphereCollider>(go, c => c.radius = 0.6f);
		Add<Rigidbody>(go);
		Add<TimedObjectDestructor>(go, t => t.timeOut = 10f);
		return Engine.Prefab(go);
	}

	// A boss round: hurts players it touches (tag damage10), flies as the weapon of that number.
	static GameObject Bolt(string name, int bulletNumber) {
		var go = Obj(name, tag: "damage10");
		Add<SphereCollider>(go, c => { c.isTrigger = true; c.radius = 0.3f; });
		Add<Rigidbody>(go, r => r.useGravity = false);
		Add<BulletProjectile>(go, b => b.bulletNumber = bulletNumber);
		Add<TimedObjectDestructor>(go, t => t.timeOut = 3f);
		return Engine.Prefab(go);
	}

	static GameObject PlusXp() {
		var go = Obj("TwentyExp");
		Add<TextMesh>(go, t => t.text = "+15 XP");
		Add<TimedObjectDestructor>(go, t => t.timeOut = 2f);
		return Engine.Prefab(go);
	}

	// The parts every boss has: body (CharacterController, NetworkView, Animation, animation sync), eye, jaws
	// (a damage10 trigger in front), a health bar GUITexture (enabled by the server's Start).
	class Boss {
		public GameObject root, eye, jaws, bar;
		public Animation anim;
		public NetworkSyncAnimationBoss sync;
		public CharacterController body;
	}

	static Boss Body(string name, float scale, params string[] clips) {
		var b = new Boss();
		b.root = Obj(name, tag: "enemy");
		float radius = 1.5f * scale, height = 5f * scale;
		b.body = Add<CharacterController>(b.root, c => { c.radius = radius; c.height = height; c.center = new Vector3(0, height / 2, 0); });
		Add<NetworkView>(b.root);
		b.anim = Add<Animation>(b.root);
		foreach (var clip in clips) {
			bool once = clip == "die";
			b.anim.AddClip(new AnimationClip { name = clip, length = clip == "die" ? 2f : 1f }, clip);
			b.anim[clip].wrapMode = once ? WrapMode.ClampForever : WrapMode.Loop;
		}
		b.anim.clip = new AnimationClip { name = "idle", length = 1f };
		b.sync = Add<NetworkSyncAnimationBoss>(b.root);
		// Inside the body's capsule, so its sight lines do not hit the boss itself.
		b.eye = Obj("Eye", b.root, new Vector3(0, height * 0.6f, radius * 0.6f));
		// Reaches a player standing at the boss's attack distance.
		b.jaws = Obj("Jaws", b.root, new Vector3(0, height * 0.3f, radius + 2.5f * scale), "damage10");
		Add<SphereCollider>(b.jaws, c => { c.isTrigger = true; c.radius = 2f * scale; });
		Add<JawsMotion>(b.jaws, j => j.anim = b.anim);
		b.bar = Obj("HealthBar", b.root);
		Add<GUITexture>(b.bar, g => { g.texture = Tex(); g.enabled = false; });
		return b;
	}

	// A child with a sound the script plays by GetComponent<AudioSource>().
	static GameObject Sound(GameObject parent, string name, float length, bool loop = false) {
		var go = Obj(name, parent);
		Add<AudioSource>(go, a => { a.clip = Clip(name, length); a.loop = loop; a.playOnAwake = loop; });
		return go;
	}

	static Transform Trex(string name, BossFx fx, int kind, float health, float scale) {
		var b = Body(name, scale, "idle", "walk", "run", "attack", "die");
		var ai = Add<BossAI>(b.root, a => {
			a.boss = kind;
			a.healthAmount = a.healthAmountMax = health;
			a.regenAmount = 9;
			a.patrolSpeed = a.currentSpeed = 3f;
			a.rageSpeed = 8f;
			a.rotationSpeed = 4f;
			a.dontComeCloserRange = 2.5f * scale;
			a.attackAt = 4.5f * scale;
			a.pickNextWaypointDistance = 3f;
			a.attackHeight = 3.5f * scale;
			a.eye = b.eye.transform;
			a.healthGUI = b.bar.GetComponent<GUITexture>();
			a.networkSyncAnimationBoss = b.sync;
			a.colliders = new Collider[] { b.body, b.jaws.GetComponent<Collider>() };
			a.effects = new[] {
				fx.bloodHit, fx.bloodDeath, Sound(b.root, "trexAttack", 1.5f), Sound(b.root, "trexHit", 0.5f),
				Sound(b.root, "trexStomp", 1f, true), Sound(b.root, "trexDeath", 3f), fx.deathDust, Sound(b.root, "trexRoar", 2.5f),
			};
		});
		if (kind == 2) {
			// Laser in the snout, twin cannons on a turret on its back (outside the body, so rounds leave it).
			// Level with a raptor in front, as the animated head would aim it.
			var fire = Obj("FirePosition", b.root, new Vector3(0, 1.2f, 2.2f * scale));
			var turret = Obj("Turret", b.root, new Vector3(0, 5.5f * scale, 0));
			var turretAnim = Add<Animation>(turret, t => { t.playAutomatically = false; t.clip = new AnimationClip { name = "fire", length = 0.4f }; });
			turretAnim.AddClip(turretAnim.clip, "fire");
			ai.firePosition = fire.transform;
			ai.turretOBJ = turret;
			ai.bulletLaser = fx.laserBolt;
			ai.bulletTurret = fx.cannonShell;
			ai.lineRenderer = Add<LineRenderer>(fire, l => l.enabled = false);
			ai.lineRendererC1 = Add<LineRenderer>(Obj("CannonL", turret, new Vector3(-0.6f, 5.5f * scale, 0.6f)), l => l.enabled = false);
			ai.lineRendererC2 = Add<LineRenderer>(Obj("CannonR", turret, new Vector3(0.6f, 5.5f * scale, 0.6f)), l => l.enabled = false);
		}
		return Engine.Prefab(b.root).transform;
	}

	static Transform Sufferer(string name, BossFx fx) {
		var b = Body(name, 0.8f, "idle", "walk", "attack", "rage", "die");
		var head = Obj("Head", b.root, new Vector3(0, 3.6f, 0.6f));
		Add<MeshRenderer>(head, r => r.material = Mat("suffererHead"));
		Add<BossAISufferer>(b.root, a => {
			a.healthAmount = 400f;
			a.attackHeight = 3.5f;
			a.eye = b.eye.transform;
			a.headOBJ = head;
			a.headOBJTransform = head.transform;
			a.headOBJRagdoll = fx.headRagdoll;
			a.healthGUI = b.bar.GetComponent<GUITexture>();
			a.networkSyncAnimationBoss = b.sync;
			a.colliders = new Collider[] { b.body, b.jaws.GetComponent<Collider>() };
			a.effects = new[] {
				fx.bloodHit, fx.bloodDeath, Sound(b.root, "suffererGrowl", 2f), Sound(b.root, "suffererHit", 0.5f),
				Sound(b.root, "suffererRage", 2.5f), Sound(b.root, "suffererDeath", 3f), fx.deathDust,
			};
		});
		return Engine.Prefab(b.root).transform;
	}

	// The inspector fields the four waypoint-walking controllers share, by name.
	static void Common(Boss b, BossFx fx, dynamic c, int hitPoints) {
		c.hitPoints = hitPoints;
		c.eye = b.eye.transform;
		c.networkSyncAnimationBoss = b.sync;
		c.healthGUI = b.bar.GetComponent<GUITexture>();
		c.parent = b.root;
		c.hitExplosion = fx.hitExplosion;
		c.deathExplosion = fx.deathExplosion;
		c.hitSound = Sound(b.root, b.root.name + "Hit", 0.5f);
		c.soundDeath = fx.soundDeath;
		c.soundAttack = fx.soundAttack;
		c.soundAgro = fx.soundAgro;
		c.splatterSound = fx.splatter;
		c.destroyThese = new[] { b.jaws };
	}

	static Transform Spino(string name, BossFx fx, int hitPoints, float scale) {
		var b = Body(name, scale, "idle", "walk", "run", "attack", "die");
		var c = Add<BossController>(b.root);
		Common(b, fx, c, hitPoints);
		return Engine.Prefab(b.root).transform;
	}

	static Transform Ankylo(string name, BossFx fx) {
		var b = Body(name, 1f, "idle", "walk", "run", "attack", "attack2", "die");
		Add<MeshRenderer>(b.root, r => r.material = Mat("ankyloSkin"));
		var c = Add<BossController2>(b.root, a => { a.whiteSkin = Mat("ankyloWhite"); a.redSkin = Mat("ankyloRed"); a.bodyForSkin = b.root; });
		Common(b, fx, c, 800);
		return Engine.Prefab(b.root).transform;
	}

	static Transform Tri(string name, BossFx fx) {
		var b = Body(name, 1f, "idle", "walk", "run", "attack", "die");
		var c = Add<BossController3>(b.root, a => a.body = b.root);
		Common(b, fx, c, 900);
		return Engine.Prefab(b.root).transform;
	}

	static Transform Carno(string name, BossFx fx) {
		var b = Body(name, 1f, "idle", "walk", "run", "attack", "die");
		var c = Add<CarnoBoss>(b.root);
		Common(b, fx, c, 1100);
		return Engine.Prefab(b.root).transform;
	}

	static Transform Tank(string name, BossFx fx, int hitPoints, float scale) {
		var b = Body(name, scale, "idle", "walk", "attack", "attack2");
		var horn = Obj("Horn", b.root, new Vector3(0, 2f * scale, 2.5f * scale), "damage10");
		Add<SphereCollider>(horn, c => { c.isTrigger = true; c.radius = 1f * scale; });
		Add<TankceratopsBoss>(b.root, t => {
			t.hitPoints = hitPoints;
			t.attackAt = 6f * scale;
			t.dontComeCloserRange = 4f * scale;
			t.eye = b.eye.transform;
			t.networkSyncAnimationBoss = b.sync;
			t.healthGUI = b.bar.GetComponent<GUITexture>();
			t.hitCollider1 = b.jaws;
			t.hitCollider2 = horn;
			t.parent = b.root;
			t.hitExplosion = fx.hitExplosion;
			t.deathExplosion = fx.deathExplosion;
			t.deathGolem = fx.golem;
			t.hitSound = Sound(b.root, name + "Hit", 0.5f);
		});
		return Engine.Prefab(b.root).transform;
	}

	// The health-only enemy: a golem standing near the spawn, hurt by electric floors and "bullet2" rounds.
	static void HealthEnemy(BossFx fx, Vector3 at) {
		var go = Obj("HealthEnemy", pos: at, tag: "enemy");
		Add<CharacterController>(go, c => { c.radius = 1f; c.height = 3f; c.center = new Vector3(0, 1.5f, 0); });
		Add<NetworkView>(go);
		var bar = Obj("HealthBar", go);
		Add<GUITexture>(bar, g => { g.texture = Tex(); g.pixelInset = new Rect(50, -19, 188, 2); });
		Add<DamageEnemy>(go, d => {
			d.hitExplosion = fx.hitExplosion;
			d.deathExplosion = fx.deathExplosion;
			d.deathGolem = fx.rubble;
			d.parent = go;
			d.hitSound = Sound(go, "golemHit", 0.5f);
			d.healthGUI = bar.GetComponent<GUITexture>();
			d.twentyExp = fx.plusXp;
		});
	}

	// The training dummy: takes every weapon's damage, bleeds, regenerates, never dies.
	static void Dummy(BossFx fx, Vector3 at) {
		var go = Obj("RaptorDummy", pos: at, tag: "enemy");
		Add<CharacterController>(go, c => { c.radius = 0.6f; c.height = 2f; c.center = new Vector3(0, 1f, 0); });
		Add<AudioSource>(go, a => { a.clip = Clip("dummyHit", 0.4f); a.playOnAwake = false; });
		Add<RaptorDummy>(go, d => {
			d.hitSound = go;
			d.ParentRaptor = go;
			d.hitExplosion = fx.bloodHit;
			d.deathExplosion = fx.bloodDeath;
		});
	}
}

// Stand-in for the attack clip moving the jaws (the animation stand-in has no poses): while an attack
// plays, the jaws leave reach for one frame each length of that clip, so a player in reach is bitten once a cycle.
public class JawsMotion : MonoBehaviour {
	public Animation anim;
	Vector3 rest;
	float timer;

	void Start() {
		rest = transform.localPosition;
	}

	void Update() {
		AnimationState attack = anim.IsPlaying("attack") ? anim["attack"] : anim.IsPlaying("attack2") ? anim["attack2"] : null;
		timer = attack != null ? timer + Time.deltaTime : 0;
		bool away = attack != null && timer >= attack.length;
		if (away) timer = 0;
		transform.localPosition = away ? rest + Vector3.up * 100 : rest;
	}
}
