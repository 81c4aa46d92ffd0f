/*
 * Draws white strips along the left and top edges. When status is 1, it also sizes three GUIText
 * fonts to the screen height.
 */
using UnityEngine;

[System.Serializable]
public class GUISte : MonoBehaviour {

	public GUISkin customSkin;

	private float widthScale;
	private float heightScale;
	
	private guiTextureFontFix fontFix;
	
	public int status;
	
	public GameObject[] gameObjects;
	
	public virtual void Start() {
		// Scales against a 480x320 layout.
		widthScale = Screen.width / 480f;
		heightScale = Screen.height / 320f;
	}

	public virtual void OnGUI() {
		GUI.skin = customSkin;
		// Strip thickness is 8 units of the 320-high layout. On a 640-high screen heightScale is
		// 2, which gives 16 pixels.
		GUI.Label(new Rect(0, 0, 8 * heightScale, Screen.height), string.Empty, "white");
		GUI.Label(new Rect(0, 0, Screen.width, 8 * heightScale), string.Empty, "white");

		if (status == 1) {
			// When status is 1, gameObjects needs at least three entries.
			fontFix = (guiTextureFontFix) gameObjects[0].GetComponent(typeof(guiTextureFontFix));
			// Integer math: at a height of 480, 19 * 480 / 320 gives 28, and 26 * 480 / 320 gives
			// 39.
			if (fontFix) fontFix.GetComponent<GUIText>().fontSize = 19 * Screen.height / 320;
			
			fontFix = (guiTextureFontFix) gameObjects[1].GetComponent(typeof(guiTextureFontFix));
			if (fontFix) fontFix.GetComponent<GUIText>().fontSize = 26 * Screen.height / 320;
			
			fontFix = (guiTextureFontFix) gameObjects[2].GetComponent(typeof(guiTextureFontFix));
			if (fontFix) fontFix.GetComponent<GUIText>().fontSize = 19 * Screen.height / 320;
		}
	}

	public virtual void Main() {
	}

}
