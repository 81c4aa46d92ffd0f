/*
 * Shows the online high-score list with an optional help overlay. Start scales the GUI skin to the
 * screen against a 480x320 layout. It then chooses between cached scores, a ban or offline
 * message, or a fresh fetch, and starts Positions, which builds the rank numbers beside the list.
 * GetScore fetches the list once and caches it in staticV.scoreStatic so later visits reuse it.
 * OnGUI redraws everything on each GUI event from the strings the coroutines fill, toggles the
 * help overlay and returns to the Menu scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class Scores : MonoBehaviour {
	
	/// <summary>
	/// Screen size divided by 480 and 320; e.g. a 960x640 screen gives 2, so a 12-point style
	/// becomes 24.
	/// </summary>
	private float widthScale;
	private float heightScale;
	private Vector2 scrollViewVector = Vector2.zero;//scollview vector astting to zero
	
	public GUISkin skin;
	private GameObject buttonThud;
	/// <summary>
	/// Both the number of entries requested from the server and the number of position lines drawn.
	/// </summary>
	private int getLimitScore = 100;//top hundred positions helps in server side processing 
	
	/// <summary>
	/// Text shown in the list; replaced by status messages or by the server's reply.
	/// </summary>
	private string Score = "Loading.." ;
	private string secretKey = "YOUR_SECRET_KEY";//must be same in server side file
	private string ScoreUrl = "http://www.scores.example/highscores/ScoresROd.php?";
	private string positions = string.Empty;
	private int positionCount = 0;
	/// <summary>
	/// Computed from staticV when the component is created, so it holds the totals at scene load
	/// and does not update.
	/// </summary>
	private int totalBossKills = staticV.BossesKilledAnk + staticV.BossesKilledCar + staticV.BossesKilledTri + staticV.BossesKilledSuff + staticV.BossesKilledTank + staticV.BossesKilledTrex + staticV.BossesKilledSpino;
	/// <summary>
	/// Toggled by the help and close buttons; while true the header and scores are drawn at half
	/// alpha.
	/// </summary>
	private bool showHelp = false;
	
	public virtual void Start () {
	
		bool offline = true;//local boolean replacing value in static variables assignment, more efficent
		
		widthScale = Screen.width / 480f;
		heightScale = Screen.height / 320f;
		skin.customStyles[8].fontSize = (int)(12*heightScale);
		skin.customStyles[25].fontSize = (int)(12*heightScale);//the fontsize property for GUIStyle doesnt work well, so the skin has been assigned with custom fontsize in scale with the screen
		skin.button.fontSize = (int)(16*heightScale);
		skin.box.fontSize = (int)(15*heightScale);
		skin.label.fontSize = (int)(12*heightScale);
		skin.verticalScrollbar.fixedWidth = 50*heightScale;
		skin.verticalScrollbarThumb.fixedWidth = 50*heightScale;
		if(staticV.rank <= 20) {//auto shows help menu if user is new to game, i.e rank below 20
			showHelp = true;
		}
		buttonThud = GameObject.Find("ButtonThud");//button thud sound
		
		if (staticV.scoreStatic == null || staticV.scoreStatic == string.Empty) {//get the players score, unless it was already retrieved, then use the static version
		
			if (staticV.fullBan != 0 || staticV.tempBan != 0 || staticV.fullMute != 0 || staticV.tempMute != 0) {//if player is banned they cannont see the scores
				Score = "You are banned or muted";	
			} else {
		
				if (staticV.playOffline == offline) {//if staticv > play offline = true 
					Score = "You are offline";
					//no scores can be got if offline
				} else {
				
				
						Score = "Loading...";//score is loading
						// Both coroutines run side by side; the position numbers do not wait for
						// the scores to arrive.
						StartCoroutine(Positions());
						StartCoroutine(GetScore());
				}
			}
		} else {
			Score = staticV.scoreStatic;//if information was already retrieved, assigned old score to current score value from static var
			// Cached text is shown as it is; only the position numbers are rebuilt.
			StartCoroutine(Positions());
		}
	}
	
	public virtual IEnumerator Positions () {//for assigning position numbers to the scores displayed in the scroll view
	
		while (positionCount < getLimitScore) {
			positionCount = positionCount + 1;//increase number by one
			positions = positions + positionCount +"\n";//add new position number
		yield return null;
		}
	
	
	}
	
	public virtual IEnumerator GetScore () {//connects to my website public variable in servers to get scores
		
		Score = "Loading....";
		WWWForm form = new WWWForm();
		form.AddField("limit", getLimitScore);
		// Posts the limit as a form field and, on success, shows the reply text unparsed.
		WWW www = new WWW(ScoreUrl, form);
		yield return www;
		Score = "Loading.....";//score is loading
		if(string.IsNullOrEmpty(www.error)) {//if theres no error, put the scores retrieved from server into score
			Score = www.text;
			staticV.scoreStatic = Score;//save to static variable for quicker retreival next time users views the page
		} else {
			Score = "Error getting the high score";	//gives an error
		}
		
	}
	
	
	public virtual void OnGUI () {
	
		GUI.skin = skin;//assign skin
		
		// Two thin white strips along the left and top edges, 8 scaled units thick.
		GUI.Label(new Rect(0,0,8*heightScale,Screen.height),string.Empty,"white");
		GUI.Label(new Rect(0,0,Screen.width,8*heightScale),string.Empty,"white");
		
		if(showHelp == true) {//if help page is up, set alpha to half visability
			GUI.color = new Color(1,1,1,0.5f);
		} else {
			GUI.color = new Color(1,1,1,1);	
		}
		GUI.Box(new Rect(30*heightScale,10*heightScale,390*widthScale,30*heightScale),"Name  -  Rank  -  Boss Kills");
		if(GUI.Button(new Rect(0,0*heightScale,40*heightScale,40*heightScale), string.Empty, "help") || (Input.GetKeyDown(KeyCode.JoystickButton2) && Event.current.type == EventType.Repaint)) {//help button, or joystick button 2 (once a frame: OnGUI runs for each event)
			if (buttonThud) {
		    	buttonThud.GetComponent<AudioSource>().Play ();
			}
			if (showHelp == true) {
				showHelp = false;	
			} else {
				showHelp = true;	
			}
		}
		
		GUI.color = new Color(1,1,1,1);//reset colour alpha back to full visability
		// The content rect starts at 40 and is 1390 tall, matching the labels that start at 40 and
		// are 1350 tall, so the whole list can be scrolled.
		scrollViewVector = GUI.BeginScrollView(new Rect(0,40*heightScale,490*widthScale,285*heightScale), scrollViewVector, new Rect(0,40*heightScale,420*widthScale,1390*heightScale));//scrollview for score scrolling, and help help text button scrolling 
		if(showHelp == true) {//if help window is up, set score alpha down
			GUI.color = new Color(1,1,1,0.5f);
		} else {
			GUI.color = new Color(1,1,1,1);	
		}
		// The position column shares the score label's top and height, so each number lines up
		// with its row of score text.
		GUI.Label(new Rect(10*heightScale, 40*heightScale, 20*heightScale, 1350*heightScale),positions);
		GUI.Label(new Rect(30*heightScale,40*heightScale,390*widthScale,1350*heightScale),Score);
			
			GUI.color = new Color(1,1,1,1);//reset colour alpha
		GUI.EndScrollView();
		
		
		GUI.color = new Color(1,1,1,1);//reset colour alpha
		if(GUI.Button(new Rect(Screen.width - 40*heightScale,0*heightScale,40*heightScale,40*heightScale), string.Empty, "arrowL") || Input.GetKeyDown(KeyCode.JoystickButton1)) {//back button to menu, or joystick button 1
			if (buttonThud) {
			    buttonThud.GetComponent<AudioSource>().Play ();
			}
			Application.LoadLevel("Menu");	
		}
		
		if( showHelp == true ) {//showhelp is up and displayed
		
			// x = 30h + 390w/2 − 120h centres the 240h-wide overlay over the header; e.g. with
			// both scales 1 it spans 105 to 345, centred at 225 like the header's 30 to 420.
			// Clicking anywhere on it closes the help.
			if(GUI.Button(new Rect(30*heightScale + ((390*widthScale)/2 - (120*heightScale)),80*heightScale,240*heightScale,160*heightScale), string.Empty, "pixelBox") || Input.GetKeyDown(KeyCode.JoystickButton3)) {//button to close, or joystick button 3
				if (buttonThud) {
			    	buttonThud.GetComponent<AudioSource>().Play ();
				}
				if (showHelp == true) {
					showHelp = false;	
				} else {
					showHelp = true;	
				}
			}
			
			GUI.Box(new Rect(30*heightScale + ((390*widthScale)/2 - (120*heightScale)),88*heightScale,240*heightScale,35*heightScale), "Name: " + staticV.RaptorName + "\nRank: " + staticV.rank + "   Boss Kills: " + totalBossKills);//displays name of player plus rank and boss kills
			GUI.Label(new Rect(30*heightScale + ((390*widthScale)/2 - (110*heightScale)),125*heightScale,220*heightScale,90*heightScale), "- Your rank is submitted automatically when you reach top 100\n- Score list gets frequently purged of in-active players\n- Cheaters or players with bad names will be removed and banned", "label2");//help information to assist player playing game
			
			// The close icon is only a label, so the click is taken by the pixelBox button it sits
			// on.
			GUI.Label(new Rect(30*heightScale + ((390*widthScale)/2 - 10*heightScale),215*heightScale,20*heightScale,20*heightScale), string.Empty, "close");//close button displayed
	
		}
	
	}

}
