// Stand-in for Unity's audio: AudioSource play state (no sound device), AudioClip, AudioListener.volume.
// Sources advance once per frame from Physics.Simulate (the engine's per-frame step).
namespace UnityEngine {

	// A placeholder clip: a name and a length in seconds.
	public class AudioClip : Object {
		public float length { get; set; } = 1f;
	}

	public class AudioListener : Behaviour {
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		bool playing;
		bool paused;
		float position;	// seconds into the clip

		public bool isPlaying {
			get { return playing; }
		}

		// Restarts the clip, or resumes after Pause; nothing plays without a clip or on an inactive object.
		public void Play() {
			if (clip == null || !enabled || !gameObject.activeInHierarchy) return;
			if (!paused) position = 0;
			paused = false;
			playing = true;
		}

		public void Stop() {
			playing = false;
			paused = false;
			position = 0;
		}

		public void Pause() {
			if (!playing) return;
			playing = false;
			paused = true;
		}

		// Does not change isPlaying.
		public void PlayOneShot(AudioClip clip) {
		}

		// Unity plays on enable when playOnAwake is set (the engine sends OnEnable/OnDisable to every component).
		void OnEnable() {
			if (playOnAwake) Play();
		}

		void OnDisable() {
			Stop();
		}

		// Once a frame: the clip ends unless it loops.
		internal void Tick(float dt) {
			if (!playing || clip == null) return;
			position += dt * Mathf.Abs(pitch);
			if (position >= clip.length) {
				if (loop && clip.length > 0) {
					position %= clip.length;
				} else {
					playing = false;
					position = 0;
				}
			}
		}

		// A clone starts silent (its OnEnable may play it).
		protected internal override void OnCloned(Component source) {
			playing = false;
			paused = false;
			position = 0;
		}
	}
}
