// Stand-in for Unity's Input: keys, axes and one touch, all set by the host between frames.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Space = 32,
		A = 97, B, E = 101, G = 103, H, Q = 113, R, X = 120, Y,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
		JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton9 = 339,
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		// Pressed this frame; pressOnly are held for this frame only (HostPress).
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static HashSet<KeyCode> pressOnly = new HashSet<KeyCode>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static bool touchFrame;
		static float touchUntil = -1;

		// Where the host's touch is, in screen pixels from the bottom left (read by Joystick).
		public static Vector2 hostTouchPosition;

		public static int touchCount {
			get { return touchFrame || Time.time + 0.0001f < touchUntil ? 1 : 0; }
		}

		public static bool GetKey(KeyCode key) {
			return held.Contains(key) || pressOnly.Contains(key);
		}

		// Unity's key names; the game passes single letters ("b", "y", "g", "h").
		public static bool GetKey(string name) {
			return GetKey(KeyFromName(name));
		}

		public static bool GetKeyDown(KeyCode key) {
			return down.Contains(key);
		}

		public static float GetAxis(string axisName) {
			return axes.TryGetValue(axisName, out float v) ? v : 0;
		}

		static KeyCode KeyFromName(string name) {
			if (name.Length == 1 && name[0] >= 'a' && name[0] <= 'z') return KeyCode.A + (name[0] - 'a');
			return KeyCode.None;
		}

		// Host: the key goes down and is held for the next frame only.
		public static void HostPress(KeyCode k) {
			down.Add(k);
			pressOnly.Add(k);
		}

		public static void HostHold(KeyCode k, bool isHeld) {
			if (isHeld && held.Add(k)) down.Add(k);
			if (!isHeld) held.Remove(k);
		}

		public static void HostAxis(string name, float v) {
			axes[name] = v;
		}

		// Host: a touch at a screen point, held that long (at least one frame).
		public static void HostTouch(Vector2 screenPoint, float seconds) {
			hostTouchPosition = screenPoint;
			touchUntil = Time.time + seconds;
			touchFrame = true;
		}

		// Host: one touch for one frame, at no particular place (off screen for the touch pads).
		public static void HostTouch() {
			hostTouchPosition = new Vector2(-1, -1);
			touchFrame = true;
		}

		internal static void EndFrame() {
			down.Clear();
			pressOnly.Clear();
			touchFrame = false;
		}

		internal static void Reset() {
			EndFrame();
			held.Clear();
			axes.Clear();
			touchUntil = -1;
			hostTouchPosition = new Vector2(0, 0);
		}
	}
}
