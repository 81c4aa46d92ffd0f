/*
 * Draws a stats and links screen with immediate-mode GUI: white strips along two edges, a back
 * arrow that plays the ButtonThud sound and loads the Menu scene, a box of counters read from
 * staticV, and six icon-and-caption pairs, each under an invisible button that opens a web page.
 * Every rectangle is laid out in 480x320 units and multiplied by the scale factors. Start must run
 * before OnGUI so that these factors, the font sizes and the sound object are set.
 */
using System;
using UnityEngine;
[Serializable]
public class Bonus : MonoBehaviour
{
	public GUISkin customSkin;
	float widthScale;
	float heightScale;
	/// <summary>
	/// Looked up by name in Start and may be null if no such object exists, so the back handler
	/// checks it before playing.
	/// </summary>
	GameObject buttonThud;
	
	public virtual void  Start () 
	{
		// Scale factors against a 480x320 layout; a 960x640 screen gives 2.0 for both. Read here,
		// as the engine allows no Screen call in a constructor.
		widthScale = Screen.width / 480.0f;
		heightScale = Screen.height / 320.0f;
		// Font sizes follow only the vertical scale: at 640 pixels high the button font is 28 and
		// the label font 24. The int cast drops any fraction.
		customSkin.button.fontSize = (int) (14.0f * heightScale);
		customSkin.label.fontSize = (int) (12.0f * heightScale);
		// Keeps the application updating while it is out of focus.
		Application.runInBackground = true;
		buttonThud = GameObject.Find("ButtonThud");
	}
	
	public virtual void  OnGUI () 
	{
		GUI.skin = customSkin;
		// Two 8-unit strips in the skin's white style: one the full height of the left edge, one
		// the full width of the top edge.
		GUI.Label(new Rect(0, 0, 8 * heightScale, Screen.height), string.Empty, "white");
		GUI.Label(new Rect(0, 0, Screen.width, 8 * heightScale), string.Empty, "white");
		// A square back arrow, 40 units on a side, in the top-right corner. Joystick button 1
		// takes the same path, and GetKeyDown counts each press once.
		if (GUI.Button(new Rect(Screen.width - 40 * heightScale, 0 * heightScale, 40 * heightScale, 40 * heightScale), string.Empty, "arrowL") || Input.GetKeyDown(KeyCode.JoystickButton1))
		{
			if (buttonThud)
			{
				buttonThud.GetComponent<AudioSource>().Play();
			}
			Application.LoadLevel("Menu");
		}
		// The box and the label share one rectangle, so the counter text sits inside the box on
		// the right of the layout.
		GUI.Box(new Rect(280 * widthScale, 75 * heightScale, 200 * widthScale, 150 * heightScale), string.Empty);
		GUI.Label(new Rect(280 * widthScale, 75 * heightScale, 200 * widthScale, 150 * heightScale), "Games played : " + staticV.GamesPlayed + "\n" + "Pages viewed : " + staticV.PagesViewed + "\n" + "Times died : " + staticV.TimesDied + "\n" + "Exp : " + staticV.exp + "\n" + "T-Rex defeated : " + staticV.BossesKilledTrex + "\n" + "Triceratops : " + staticV.BossesKilledTri + "\n" + "Tankceratops : " + staticV.BossesKilledTank + "\n" + "Sufferers : " + staticV.BossesKilledSuff + "\n" + "Spinosaurus : " + staticV.BossesKilledSpino + "\n" + "Carnotaurus : " + staticV.BossesKilledCar + "\n" + "Ankylosaurus : " + staticV.BossesKilledAnk);
		// Each link pairs a 60x60 icon with a caption 60 units below it. The icons form a grid
		// with columns at x 20, 110 and 200 and rows at y 25 and 145. Widths and heights scale by
		// height only, so the icons stay square.
		GUI.Label(new Rect(20 * widthScale, 85 * heightScale, 60 * heightScale, 30 * heightScale), "Facebook");
		GUI.Label(new Rect(20 * widthScale, 25 * heightScale, 60 * heightScale, 60 * heightScale), string.Empty, "facebook");
		GUI.Label(new Rect(110 * widthScale, 85 * heightScale, 60 * heightScale, 30 * heightScale), "Twitter");
		GUI.Label(new Rect(110 * widthScale, 25 * heightScale, 60 * heightScale, 60 * heightScale), string.Empty, "twitter");
		GUI.Label(new Rect(200 * widthScale, 205 * heightScale, 60 * heightScale, 30 * heightScale), "Youtube");
		GUI.Label(new Rect(200 * widthScale, 145 * heightScale, 60 * heightScale, 60 * heightScale), string.Empty, "youtube");
		GUI.Label(new Rect(20 * widthScale, 205 * heightScale, 60 * heightScale, 30 * heightScale), "Contact");
		GUI.Label(new Rect(20 * widthScale, 145 * heightScale, 60 * heightScale, 60 * heightScale), string.Empty, "contact");
		GUI.Label(new Rect(110 * widthScale, 205 * heightScale, 60 * heightScale, 30 * heightScale), "Website");
		GUI.Label(new Rect(110 * widthScale, 145 * heightScale, 60 * heightScale, 60 * heightScale), string.Empty, "website");
		GUI.Label(new Rect(200 * widthScale, 85 * heightScale, 60 * heightScale, 30 * heightScale), "Fan Art");
		GUI.Label(new Rect(200 * widthScale, 25 * heightScale, 60 * heightScale, 60 * heightScale), string.Empty, "fanart");
		// The invisible buttons in the empty style are 80x100 units. Each starts 10 units left of
		// and 15 units above its icon, for example at 10,10 for the icon at 20,25, and opens the
		// page that matches the icon.
		if (GUI.Button(new Rect(10 * widthScale, 10 * heightScale, 80 * heightScale, 100 * heightScale), string.Empty, "empty"))
		{
			Application.OpenURL("https://www.facebook.com/ExampleStudio");
		}
		if (GUI.Button(new Rect(100 * widthScale, 10 * heightScale, 80 * heightScale, 100 * heightScale), string.Empty, "empty"))
		{
			Application.OpenURL("https://twitter.com/ExampleStudio");
		}
		if (GUI.Button(new Rect(190 * widthScale, 130 * heightScale, 80 * heightScale, 100 * heightScale), string.Empty, "empty"))
		{
			Application.OpenURL("http://www.youtube.com/examplestudio");
		}
		if (GUI.Button(new Rect(100 * widthScale, 130 * heightScale, 80 * heightScale, 100 * heightScale), string.Empty, "empty"))
		{
			Application.OpenURL("http://www.studio.example/games.php");
		}
		if (GUI.Button(new Rect(10 * widthScale, 130 * heightScale, 80 * heightScale, 100 * heightScale), string.Empty, "empty"))
		{
			Application.OpenURL("http://studio.example/add_message.php");
		}
		if (GUI.Button(new Rect(190 * widthScale, 10 * heightScale, 80 * heightScale, 100 * heightScale), string.Empty, "empty"))
		{
			Application.OpenURL("http://studio.example/fanart/rorrpg.php");
		}
	}
	
	public virtual void  Main () 
	{
	}
	
}
