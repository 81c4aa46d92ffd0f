using UnityEngine;
using static Build;

// What the raptor meets in a map (action triggers, pickups, easter eggs, hazards, a target wall)
// and its bullet, explosion and blood prefabs. Spawn points are at (+-3, 0, +-3) and the camera looks
// along +z, so axis:Vertical=1 walks +z and axis:Horizontal=1 walks +x. Each lane starts 4.5 m from the
// origin and holds 8 m long slabs 10 m apart (segment k from 5 + 10k to 13 + 10k), so walking
// 1 + k seconds (about 9.6 m/s) ends inside segment k from any of the four spawn points.
//   +z: TriggerEat (two, one per spawn column), TriggerReach (lever + light), EggHeadTrigger, EggCamoTrigger
//   +x: TriggerDance, Jetpack (thin, at x = 13.5..14.5)
//   -x: Pickup 7 ak47, Pickup 18 grenade L, Pickup 4 Kunai, Pickup 8 potato, Pickup 6 CrossBow (thin, at the segment starts)
//   -z: electric, damage5, damage10, death
// The other weapon pickups stand in a row off the lanes (z = -20, x = 10..38). Shots fly toward the
// camera's target (+z); a wall at z = 7..11, x = -60..-4.5 stops those fired from the -x lane.
public static partial class Maps {
	// Pickup names as NetworkPlayers matches them, by weapon number.
	static readonly string[] pickupNames = {
		null, "Pickup 1 pistol", "Pickup 2 iPhone", "Pickup 3 colt", "Pickup 4 Kunai", "Pickup 5 PaintballGun", "Pickup 6 CrossBow",
		"Pickup 7 ak47", "Pickup 8 potato", "Pickup 9 shotgun", "Pickup 10 tommy", "Pickup 11 m16", "Pickup 12 sa80", "Pickup 13 laser",
		"Pickup 14 A shotgun", "Pickup 15 hmg", "Pickup 16 gatling", "Pickup 17 sniper", "Pickup 18 grenade L", "Pickup 19 rpg", "Pickup 20 rocket L" };
	// The bullet's child that NetworkPlayers' damage code reads by name (18-20 hurt through their explosion).
	static readonly string[] bulletParts = {
		null, "pistol", null, "colt", "kunai", "paintball", "crossbow", "ak", "spud", "shotgun", "tommy",
		"m16", "sa80", "laser", "ashotgun", "hmg", "gatling", "sniper", "grenade", "rpg", "rocket" };
	// Weapons on the -x lane, one per segment.
	static readonly int[] lanePickups = { 7, 18, 4, 8, 6 };

	static partial void AddActions(string map, GameObject raptorPrefab) {
		// +z lane. The eat triggers sit ahead of their slab (box offset back), so the food is always in front.
		foreach (float x in new[] { -3f, 3f })
			Add<BoxCollider>(Obj("TriggerEat", pos: new Vector3(x, 0, 13.5f)), b => { b.isTrigger = true; b.center = new Vector3(0, 1, -4.5f); b.size = new Vector3(2, 2, 8); });
		var reach = Obj("TriggerReach", pos: Lane(0, 1, 1, 1));
		Slab(reach, 0, 1);
		Add<AudioSource>(reach, a => { a.clip = Clip("lever", 0.5f); a.playOnAwake = false; });
		Add<NetworkView>(reach);
		var lever = Obj("ReachLever", reach, reach.transform.position);
		var pull = new AnimationClip { name = "leaver", length = 0.5f };
		Add<Animation>(lever, a => { a.clip = pull; a.playAutomatically = false; a.AddClip(pull, pull.name); });
		var light = Obj("ReachLight", reach, reach.transform.position + new Vector3(0, 2, 0), active: false);
		Add<Light>(light);
		Add<TriggerEvent>(reach, t => { t.@object = light; t.handle = lever; t.@event = 1; });
		Slab(Obj("EggHeadTrigger", pos: Lane(0, 1, 2, 1)), 0, 1);
		Slab(Obj("EggCamoTrigger", pos: Lane(0, 1, 3, 1)), 0, 1);

		// +x lane.
		Slab(Obj("TriggerDance", pos: Lane(1, 0, 0, 1)), 1, 0);
		// Thin, before segment 1, so a raptor does not stand in it and take it again when it comes back.
		var jet = Obj("Jetpack", pos: new Vector3(14, 0, 0), tag: "Jetpack");
		Add<BoxCollider>(jet, b => { b.isTrigger = true; b.center = new Vector3(0, 1, 0); b.size = new Vector3(1, 2, 8.4f); });
		PickupParts(jet, "jetpackModel");

		// -x lane: thin pickups at the segment starts; the last one walked through is the weapon.
		for (int k = 0; k < lanePickups.Length; k++) {
			var p = Obj(pickupNames[lanePickups[k]], pos: new Vector3(-5.5f - 10 * k, 0, 0));
			Add<BoxCollider>(p, b => { b.isTrigger = true; b.center = new Vector3(0, 1, 0); b.size = new Vector3(1, 2, 8.4f); });
			PickupParts(p, "weaponModel");
		}
		int row = 0;
		for (int n = 1; n < pickupNames.Length; n++) {
			if (System.Array.IndexOf(lanePickups, n) >= 0) continue;
			var p = Obj(pickupNames[n], pos: new Vector3(10 + 2 * row++, 0, -20));
			Add<BoxCollider>(p, b => { b.isTrigger = true; b.center = new Vector3(0, 1, 0); b.size = new Vector3(1, 2, 1); });
			PickupParts(p, "weaponModel");
		}

		// -z lane: hazards by tag.
		string[] hazards = { "electric", "damage5", "damage10", "death" };
		for (int k = 0; k < hazards.Length; k++) Slab(Obj(hazards[k], pos: Lane(0, -1, k, 1), tag: hazards[k]), 0, 1);

		// A solid wall 4-8 m ahead of the -x lane (shots fly +z, toward the camera's target): rounds fired from
		// the pickups stop, explode, stick or bounce there; from the spawn columns they fly free.
		Add<BoxCollider>(Obj("Wall", pos: new Vector3(-32.25f, 0, 9)), b => { b.center = new Vector3(0, 10, 0); b.size = new Vector3(55.5f, 20, 4); });

		var players = raptorPrefab.GetComponent<NetworkPlayers>();
		// Blood on a hit (0) and on defeat (1); the eat and roar sounds (2-11) are the raptor's own.
		players.effects[0] = Effect("bloodEffect", 1);
		players.effects[1] = Effect("deathEffect", 3);
		var bullets = new GameObject[bulletParts.Length];
		for (int n = 1; n < bullets.Length; n++)
			if (bulletParts[n] != null) bullets[n] = Bullet(n);
		players.bullet = bullets;
	}

	// A point in a lane (dx, dz one of -1, 0, 1) at segment k, y up.
	static Vector3 Lane(int dx, int dz, int k, float y) {
		float d = 9 + 10 * k;
		return new Vector3(dx * d, y, dz * d);
	}

	// An 8 m trigger slab along the lane, 8.4 m wide across both spawn columns, 2 m high.
	static void Slab(GameObject go, int dx, int dz) {
		Add<BoxCollider>(go, b => { b.isTrigger = true; b.size = dx != 0 ? new Vector3(8, 2, 8.4f) : new Vector3(8.4f, 2, 8); });
	}

	// Pickups hides the model and sounds for hideTime seconds after a raptor takes it.
	static void PickupParts(GameObject p, string model) {
		Add<AudioSource>(p, a => { a.clip = Clip("pickup", 0.5f); a.playOnAwake = false; });
		var m = Obj(model, p, p.transform.position + new Vector3(0, 1, 0));
		Add<MeshRenderer>(m);
		Add<Pickups>(p, k => k.hideObject = m);
	}

	static GameObject Effect(string name, float lifespan) {
		var go = Obj(name);
		Add<Autodestruct>(go, a => a.lifespan = lifespan);
		return Engine.Prefab(go);
	}

	// Bullet n: a Rigidbody of mass 0.4 (BulletProjectile's launch force speed * 20 over one 0.02 s step
	// gives speed m/s), BulletProjectile, and the named child with the trigger the raptors' damage code reads.
	// Kunai and crossbow bolts also carry a root collider (they switch it off when they stick); the potato's
	// root is solid and bounces; explosive rounds have only a root trigger (one explosion per hit).
	static GameObject Bullet(int n) {
		var go = Obj("Bullet " + n + " " + bulletParts[n]);
		bool explosive = n >= 18, impale = n == 4 || n == 6, potato = n == 8;
		Add<Rigidbody>(go, r => { r.mass = 0.4f; r.useGravity = potato; });
		if (explosive || impale || potato) Add<SphereCollider>(go, s => { s.isTrigger = !potato; s.radius = potato ? 0.15f : 0.1f; });
		if (potato) Add<Bouncy>(go);
		var part = Obj(bulletParts[n], go);
		if (!explosive) Add<SphereCollider>(part, s => { s.isTrigger = true; s.radius = 0.1f; });
		Add<BulletProjectile>(go, b => {
			b.bulletNumber = n;
			if (explosive) b.explosionOBJ = Explosion(n);
		});
		return Engine.Prefab(go);
	}

	// The explosion NetworkPlayers recognises by its clone name; it hurts whatever stands within 3 m.
	static GameObject Explosion(int n) {
		string[] names = { "Explosion 18 GL", "Explosion 19 RPG", "Explosion 20 RL" };
		var go = Obj(names[n - 18]);
		Add<SphereCollider>(go, s => { s.isTrigger = true; s.radius = 3; });
		Add<AudioSource>(go, a => a.clip = Clip("boom", 1f));
		Add<Autodestruct>(go, a => a.lifespan = 1);
		return Engine.Prefab(go);
	}
}

// Stand-in for the potato's bouncy physic material: the physics stand-in moves rigidbodies but has no
// contact response, so on touching a solid collider the velocity into it is reflected and damped.
public class Bouncy : MonoBehaviour {
	public float bounciness = 0.6f;

	void OnCollisionEnter(Collision c) {
		var rb = GetComponent<Rigidbody>();
		float radius = GetComponent<SphereCollider>().radius;
		Vector3 p = transform.position;
		Vector3 n = (p - c.collider.transform.position).normalized;
		Vector3 surface = p;
		if (c.collider is BoxCollider box) {
			// The face of the box nearest to the ball; the ball is put just outside it, so a slow ball
			// touches it again instead of sinking through.
			Vector3 min = box.transform.position + box.center - box.size / 2, max = min + box.size;
			float best = float.MaxValue;
			for (int i = 0; i < 3; i++) {
				Vector3 axis = Vector3.zero;
				axis[i] = 1;
				if (p[i] - min[i] < best) { best = p[i] - min[i]; n = -axis; surface = p; surface[i] = min[i] - radius - 0.01f; }
				if (max[i] - p[i] < best) { best = max[i] - p[i]; n = axis; surface = p; surface[i] = max[i] + radius + 0.01f; }
			}
		}
		float into = Vector3.Dot(rb.velocity, n);
		if (into < 0) rb.velocity -= n * into * (1 + bounciness);
		transform.position = surface;
	}
}
