// Stand-in for Unity's legacy Animation: named clip states with time, speed and wrap mode, no poses.
// States advance once per frame from Physics.Simulate (the engine's per-frame step).
using System.Collections.Generic;

namespace UnityEngine {

	public enum WrapMode {
		Once = 1,
		Loop = 2,
		ClampForever = 8
	}

	// A placeholder clip: a name and a length in seconds.
	public class AnimationClip : Object {
		public float length { get; set; } = 1f;
	}

	public class AnimationState {
		public string name;
		public float speed = 1f;
		public float time;
		public float length;
		public WrapMode wrapMode;
		public bool enabled;	// playing
	}

	public class Animation : Behaviour, System.Collections.IEnumerable {
		public AnimationClip clip;	// the default clip, played by Play()
		public bool playAutomatically = true;	// plays the default clip when enabled
		List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name] {
			get {
				foreach (AnimationState s in states) if (s.name == name) return s;
				return null;
			}
		}

		// Its states, as Unity's Animation enumerates them.
		public System.Collections.IEnumerator GetEnumerator() {
			return states.GetEnumerator();
		}

		public void AddClip(AnimationClip clip, string newName) {
			AnimationState s = this[newName];
			if (s == null) {
				s = new AnimationState { name = newName };
				states.Add(s);
			}
			s.length = clip.length;
		}

		// Plays the default clip; time is kept (scripts set time/speed before Play to play backwards).
		public bool Play() {
			if (clip == null || !Live()) return false;
			if (this[clip.name] == null) AddClip(clip, clip.name);
			Run(this[clip.name]);
			return true;
		}

		// Switches at once (no blending); an unknown name does nothing.
		public void CrossFade(string animation) {
			AnimationState s = this[animation];
			if (s != null && Live()) Run(s);
		}

		public bool IsPlaying(string name) {
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		// Nothing plays on a disabled component or an inactive object.
		bool Live() {
			return enabled && gameObject.activeInHierarchy;
		}

		void Run(AnimationState s) {
			foreach (AnimationState o in states) if (o != s) Halt(o);
			s.enabled = true;
		}

		static void Halt(AnimationState s) {
			s.enabled = false;
			s.time = 0;
		}

		// Enabling plays the default clip when playAutomatically is set (the engine sends OnEnable to every component).
		void OnEnable() {
			if (playAutomatically) Play();
		}

		// Deactivating stops all states (the engine sends OnDisable to every component).
		void OnDisable() {
			foreach (AnimationState s in states) Halt(s);
		}

		// Once a frame: advance the playing states, end or wrap them.
		internal void Tick(float dt) {
			if (!Live()) return;
			foreach (AnimationState s in states) {
				if (!s.enabled) continue;
				s.time += s.speed * dt;
				if (s.wrapMode == WrapMode.Loop) {
					if (s.length > 0) {
						s.time %= s.length;
						if (s.time < 0) s.time += s.length;
					}
				} else if (s.wrapMode == WrapMode.ClampForever) {
					s.time = Mathf.Clamp(s.time, 0, s.length);
				} else if ((s.speed >= 0 && s.time >= s.length) || (s.speed < 0 && s.time <= 0)) {
					Halt(s);
				}
			}
		}

		// A clone gets its own states, stopped.
		protected internal override void OnCloned(Component source) {
			List<AnimationState> copy = new List<AnimationState>();
			foreach (AnimationState s in states) {
				copy.Add(new AnimationState { name = s.name, speed = s.speed, length = s.length, wrapMode = s.wrapMode });
			}
			states = copy;
		}
	}
}
