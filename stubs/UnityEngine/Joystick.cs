// Stand-in for the standard-asset Joystick: a touch pad on this object's GUITexture, fed by the host's touch.
using UnityEngine;

public class Joystick : MonoBehaviour {
	// Offset of the finger from the pad centre, -1..1 on each axis.
	public Vector2 position;
	// Taps in quick succession (2 = double tap); 0 once the finger is up and the tap window has passed.
	public int tapCount;

	// Seconds after a first tap in which further taps add to tapCount.
	const float tapTimeDelta = 0.3f;
	float tapTimeWindow;
	bool fingerDown;

	public bool IsFingerDown() {
		return fingerDown;
	}

	public virtual void Update() {
		if (tapTimeWindow > 0) tapTimeWindow -= Time.deltaTime;
		GUITexture gui = GetComponent<GUITexture>();
		Vector2 touch = Input.hostTouchPosition;
		Rect rect = new Rect(0, 0, 0, 0);
		if (gui != null) rect = ScreenRect(gui);
		// A hidden pad cannot be touched.
		if (Input.touchCount > 0 && gui != null && gui.enabled && rect.Contains(touch)) {
			if (!fingerDown) {
				// A new touch: a tap, or the next of a multi-tap.
				if (tapTimeWindow > 0) {
					tapCount++;
				} else {
					tapCount = 1;
					tapTimeWindow = tapTimeDelta;
				}
			}
			fingerDown = true;
			if (tapCount < 1) tapCount = 1;
			position = new Vector2(Axis(touch.x, rect.x, rect.width), Axis(touch.y, rect.y, rect.height));
		} else {
			fingerDown = false;
			position = Vector2.zero;
			if (tapTimeWindow <= 0) tapCount = 0;
		}
	}

	// Where a GUITexture sits on screen: its pixelInset moved by the transform's viewport position.
	Rect ScreenRect(GUITexture gui) {
		Rect inset = gui.pixelInset;
		Vector3 p = transform.position;
		return new Rect(inset.x + p.x * Screen.width, inset.y + p.y * Screen.height, inset.width, inset.height);
	}

	// Offset from the centre over the half size, clamped to -1..1.
	static float Axis(float t, float min, float size) {
		if (size <= 0) return 0;
		float half = size / 2;
		return Mathf.Clamp((t - (min + half)) / half, -1f, 1f);
	}
}
