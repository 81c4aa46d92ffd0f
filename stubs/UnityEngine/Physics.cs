// Stand-in for Unity's physics: sphere/box/capsule colliders in world space (no rotation or scale), rigidbodies,
// a character controller on a ground plane at y = 0, trigger/collision messages and raycasts.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine {

	public enum CollisionFlags {
		None = 0,
		Below = 4
	}

	// A world shape: a capsule around segment a-b with radius r (a sphere when a == b), or a box from a (min) to b (max).
	internal struct Shape {
		public bool box;
		public Vector3 a;
		public Vector3 b;
		public float r;
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		// A plain collider is a point.
		internal virtual Shape WorldShape() {
			Vector3 p = transform.position;
			return new Shape { a = p, b = p };
		}

		// The Rigidbody on this object or the nearest parent (Unity's attachedRigidbody).
		internal Rigidbody Body() {
			Transform t = transform;
			while (t != null) {
				Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
				if (rb != null) return rb;
				t = t.parent;
			}
			return null;
		}

		internal bool Live() {
			return this != null && enabled && gameObject.activeInHierarchy;
		}
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;

		internal override Shape WorldShape() {
			Vector3 c = transform.position;
			return new Shape { a = c, b = c, r = radius };
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Shape WorldShape() {
			Vector3 c = transform.position + center;
			return new Shape { box = true, a = c - size / 2, b = c + size / 2 };
		}
	}

	// A vertical capsule moved by the scripts; the only ground is the plane y = 0.
	public class CharacterController : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public bool isGrounded;
		public Vector3 velocity;
		float fallSpeed;	// SimpleMove's gravity

		internal override Shape WorldShape() {
			return Physics.Capsule(transform.position + center, radius, height);
		}

		public CollisionFlags Move(Vector3 motion) {
			// Unity does not move a disabled controller.
			if (!Live()) return CollisionFlags.None;
			Vector3 start = transform.position;
			Vector3 p = start + motion;
			float bottom = p.y + center.y - height / 2;
			if (bottom < 0) p.y -= bottom;
			isGrounded = bottom < 0.0001f && motion.y <= 0;
			transform.position = p;
			velocity = Time.deltaTime > 0 ? (p - start) / Time.deltaTime : Vector3.zero;
			return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
		}

		// speed in units per second; y is ignored and gravity is added.
		public bool SimpleMove(Vector3 speed) {
			float dt = Time.deltaTime;
			if (isGrounded) fallSpeed = 0;
			fallSpeed += Physics.gravity.y * dt;
			Move(new Vector3(speed.x * dt, fallSpeed * dt, speed.z * dt));
			return isGrounded;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;
		public float angularDrag = 0.05f;

		// ForceMode.Force: one fixed step of the force.
		public void AddForce(Vector3 force) {
			if (isKinematic) return;
			velocity += force / (mass > 0 ? mass : 1f) * Time.fixedDeltaTime;
		}

		public void AddForce(float x, float y, float z) {
			AddForce(new Vector3(x, y, z));
		}

		// A clone starts at rest, as in Unity.
		protected internal override void OnCloned(Component source) {
			velocity = Vector3.zero;
		}
	}

	public class Collision {
		public GameObject gameObject { get; internal set; }
		public Collider collider { get; internal set; }
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;

		// The rigidbody's transform when there is one, else the collider's.
		public Transform transform {
			get {
				if (collider == null) return null;
				Rigidbody rb = collider.Body();
				return rb != null ? rb.transform : collider.transform;
			}
		}
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		// Overlapping pairs from the last step, in the order they were found.
		static List<Pair> triggerPairs = new List<Pair>();
		static List<Pair> solidPairs = new List<Pair>();
		static List<Pair> ignored = new List<Pair>();

		struct Pair : IEquatable<Pair> {
			public Collider a;
			public Collider b;

			public Pair(Collider a, Collider b) {
				this.a = a;
				this.b = b;
			}

			public bool Equals(Pair o) {
				return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
			}

			public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
		}

		// For Engine.Reset: gravity, contact pairs and the other components' static settings back to their defaults.
		internal static void ResetState() {
			gravity = new Vector3(0, -9.81f, 0);
			triggerPairs.Clear();
			solidPairs.Clear();
			ignored.Clear();
			AudioListener.volume = 1f;
			RenderSettings.fog = false;
			RenderSettings.fogDensity = 0.01f;
			QualitySettings.vSyncCount = 1;
			QualitySettings.SetQualityLevel(0, false);
		}

		// Recorded only: contacts are not simulated, and triggers/collisions of the pair are skipped.
		public static void IgnoreCollision(Collider collider1, Collider collider2) {
			Pair p = new Pair(collider1, collider2);
			if (!ignored.Contains(p)) ignored.Add(p);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
			return Raycast(origin, direction, out hitInfo, float.PositiveInfinity);
		}

		// Nearest enabled non-trigger collider; colliders holding the origin are not hit, as in Unity.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = default(RaycastHit);
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return false;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in LiveColliders()) {
				if (c.isTrigger) continue;
				float t = RayShape(origin, d, c.WorldShape());
				if (t >= 0 && t <= best) {
					best = t;
					found = true;
					hitInfo.collider = c;
					hitInfo.distance = t;
				}
			}
			return found;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) {
			Vector3 d = end - start;
			float len = d.magnitude;
			if (len < 1e-6f) {
				hitInfo = default(RaycastHit);
				return false;
			}
			return Raycast(start, d / len, out hitInfo, len);
		}

		// One physics step, once per frame (Engine.Frame). Animations and sounds also advance here.
		internal static void Simulate(float dt) {
			List<GameObject> objects = new List<GameObject>(Engine.AllObjects());
			foreach (GameObject go in objects) {
				if (go == null) continue;
				foreach (Animation an in go.GetComponents<Animation>()) an.Tick(dt);
				foreach (AudioSource au in go.GetComponents<AudioSource>()) au.Tick(dt);
			}
			foreach (GameObject go in objects) {
				if (go == null || !go.activeInHierarchy) continue;
				foreach (Rigidbody rb in go.GetComponents<Rigidbody>()) {
					if (rb.isKinematic) continue;
					if (rb.useGravity) rb.velocity += gravity * dt;
					rb.transform.position += rb.velocity * dt;
					// the ground plane y = 0 holds a falling body, which comes to rest there
					if (rb.useGravity && rb.transform.position.y < 0) {
						rb.transform.position = new Vector3(rb.transform.position.x, 0, rb.transform.position.z);
						rb.velocity = Vector3.zero;
					}
				}
			}
			ignored.RemoveAll(p => p.a == null || p.b == null);
			Contacts();
		}

		static List<Collider> LiveColliders() {
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.AllObjects()) {
				if (go == null || !go.activeInHierarchy) continue;
				foreach (Collider c in go.GetComponents<Collider>()) {
					if (c.enabled) list.Add(c);
				}
			}
			return list;
		}

		struct Message {
			public Collider self;
			public string method;
			public object arg;
		}

		// Finds this step's overlapping pairs and sends Enter/Stay/Exit and OnCollisionEnter.
		static void Contacts() {
			List<Collider> cols = LiveColliders();
			int n = cols.Count;
			Shape[] shapes = new Shape[n];
			Rigidbody[] bodies = new Rigidbody[n];
			for (int i = 0; i < n; i++) {
				shapes[i] = cols[i].WorldShape();
				bodies[i] = cols[i].Body();
			}
			HashSet<Pair> ignoreSet = new HashSet<Pair>(ignored);
			List<Pair> newTriggers = new List<Pair>();
			List<Pair> newSolids = new List<Pair>();
			for (int i = 0; i < n; i++) {
				for (int j = i + 1; j < n; j++) {
					Collider a = cols[i], b = cols[j];
					if (a.gameObject == b.gameObject) continue;
					if (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (trigger) {
						// One side needs a Rigidbody or a CharacterController.
						if (bodies[i] == null && bodies[j] == null && !(a is CharacterController) && !(b is CharacterController)) continue;
					} else {
						bool moving = (bodies[i] != null && !bodies[i].isKinematic) || (bodies[j] != null && !bodies[j].isKinematic);
						if (!moving) continue;
					}
					Pair p = new Pair(a, b);
					if (ignoreSet.Contains(p)) continue;
					if (!Overlap(shapes[i], shapes[j])) continue;
					if (trigger) newTriggers.Add(p);
					else newSolids.Add(p);
				}
			}

			List<Message> messages = new List<Message>();
			HashSet<Pair> oldTriggers = new HashSet<Pair>(triggerPairs);
			HashSet<Pair> nowTriggers = new HashSet<Pair>(newTriggers);
			foreach (Pair p in newTriggers) {
				string m = oldTriggers.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
				messages.Add(new Message { self = p.a, method = m, arg = p.b });
				messages.Add(new Message { self = p.b, method = m, arg = p.a });
			}
			// Pairs that separated, or whose collider was disabled or destroyed.
			foreach (Pair p in triggerPairs) {
				if (nowTriggers.Contains(p)) continue;
				messages.Add(new Message { self = p.a, method = "OnTriggerExit", arg = p.b });
				messages.Add(new Message { self = p.b, method = "OnTriggerExit", arg = p.a });
			}
			HashSet<Pair> oldSolids = new HashSet<Pair>(solidPairs);
			foreach (Pair p in newSolids) {
				if (oldSolids.Contains(p)) continue;
				messages.Add(new Message { self = p.a, method = "OnCollisionEnter", arg = new Collision { gameObject = p.b.gameObject, collider = p.b } });
				messages.Add(new Message { self = p.b, method = "OnCollisionEnter", arg = new Collision { gameObject = p.a.gameObject, collider = p.a } });
			}
			triggerPairs = newTriggers;
			solidPairs = newSolids;

			foreach (Message msg in messages) {
				// The collider's own object, and the Rigidbody's object when that is a parent.
				Collider c = msg.self;
				if (c == null) continue;
				Engine.SendToObject(c.gameObject, msg.method, new[] { msg.arg });
				Rigidbody rb = c.Body();
				if (rb != null && rb.gameObject != c.gameObject) Engine.SendToObject(rb.gameObject, msg.method, new[] { msg.arg });
			}
		}

		// Trigger and collision messages reach disabled scripts too, as in Unity; not inactive objects.
		internal static Shape Capsule(Vector3 c, float radius, float height) {
			float half = Math.Max(height / 2 - radius, 0f);
			return new Shape { a = c - Vector3.up * half, b = c + Vector3.up * half, r = radius };
		}

		// Overlap tests.

		static bool Overlap(Shape s, Shape t) {
			if (s.box && t.box) {
				return s.a.x <= t.b.x && t.a.x <= s.b.x && s.a.y <= t.b.y && t.a.y <= s.b.y && s.a.z <= t.b.z && t.a.z <= s.b.z;
			}
			if (s.box) {
				Shape x = s;
				s = t;
				t = x;
			}
			// s is a capsule now.
			float reach = s.r + (t.box ? 0 : t.r);
			// Quick reject by bounding spheres.
			Vector3 sc = (s.a + s.b) / 2;
			Vector3 tc = (t.a + t.b) / 2;
			float sr = (s.b - s.a).magnitude / 2 + s.r;
			float tr = (t.b - t.a).magnitude / 2 + (t.box ? 0 : t.r);
			if ((sc - tc).magnitude > sr + tr) return false;
			return SegmentDistance(s.a, s.b, t) <= reach;
		}

		// Distance from segment a-b to the core of t (its segment, or its box), by ternary search
		// over the segment (the distance to a convex set is convex along a line).
		static float SegmentDistance(Vector3 a, Vector3 b, Shape t) {
			float lo = 0, hi = 1;
			for (int k = 0; k < 40 && (b - a).sqrMagnitude > 1e-12f; k++) {
				float m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
				if (CoreDistance(a + (b - a) * m1, t) < CoreDistance(a + (b - a) * m2, t)) hi = m2;
				else lo = m1;
			}
			return CoreDistance(a + (b - a) * ((lo + hi) / 2), t);
		}

		static float CoreDistance(Vector3 p, Shape t) {
			if (t.box) {
				Vector3 q = new Vector3(Mathf.Clamp(p.x, t.a.x, t.b.x), Mathf.Clamp(p.y, t.a.y, t.b.y), Mathf.Clamp(p.z, t.a.z, t.b.z));
				return (p - q).magnitude;
			}
			return PointSegment(p, t.a, t.b);
		}

		static float PointSegment(Vector3 p, Vector3 a, Vector3 b) {
			Vector3 ab = b - a;
			float len2 = ab.sqrMagnitude;
			float k = len2 > 1e-12f ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2) : 0f;
			return (p - (a + ab * k)).magnitude;
		}

		// Ray tests: distance along unit direction d, or -1 for no hit (also when o is inside).

		static float RayShape(Vector3 o, Vector3 d, Shape s) {
			if (s.box) return RayBox(o, d, s.a, s.b);
			if (PointSegment(o, s.a, s.b) < s.r) return -1;
			float best = -1;
			Consider(ref best, RaySphere(o, d, s.a, s.r));
			Consider(ref best, RaySphere(o, d, s.b, s.r));
			Vector3 ab = s.b - s.a;
			float len = ab.magnitude;
			if (len > 1e-6f) {
				// The side of the cylinder between the two caps.
				Vector3 n = ab / len;
				Vector3 oa = o - s.a;
				Vector3 dp = d - n * Vector3.Dot(d, n);
				Vector3 op = oa - n * Vector3.Dot(oa, n);
				float qa = Vector3.Dot(dp, dp), qb = 2 * Vector3.Dot(op, dp), qc = Vector3.Dot(op, op) - s.r * s.r;
				float disc = qb * qb - 4 * qa * qc;
				if (qa > 1e-12f && disc >= 0) {
					float t = (-qb - (float)Math.Sqrt(disc)) / (2 * qa);
					float along = Vector3.Dot(oa + d * t, n);
					if (t >= 0 && along >= 0 && along <= len) Consider(ref best, t);
				}
			}
			return best;
		}

		static void Consider(ref float best, float t) {
			if (t >= 0 && (best < 0 || t < best)) best = t;
		}

		static float RaySphere(Vector3 o, Vector3 d, Vector3 c, float r) {
			Vector3 oc = o - c;
			float b = Vector3.Dot(oc, d);
			float disc = b * b - (oc.sqrMagnitude - r * r);
			if (disc < 0) return -1;
			float t = -b - (float)Math.Sqrt(disc);
			return t >= 0 ? t : -1;
		}

		static float RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max) {
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(d[i]) < 1e-9f) {
					if (o[i] < min[i] || o[i] > max[i]) return -1;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				if (t1 > t2) {
					float x = t1;
					t1 = t2;
					t2 = x;
				}
				tmin = Math.Max(tmin, t1);
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return -1;
			}
			// tmin < 0 means the origin is inside.
			return tmin >= 0 ? tmin : -1;
		}
	}
}
