/*
 * Draws the character customisation screen with immediate-mode GUI laid out on a 480x320 reference
 * grid and scaled to the real screen. The string field tabs selects the page (info, body, weapon
 * or pets). Each tab button refreshes the four selector components in the same order and then
 * saves the name. Each frame, the name typed on the info page goes through Censor and into
 * staticV.RaptorName, and save persists it to PlayerPrefs. Until the first-customisation notice is
 * dismissed or six seconds pass, notify dims the screen and blocks the Body, Weapons, Pets and
 * Exit buttons, the name field and the jetpack toggle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class tabPages : MonoBehaviour
{
	public GUISkin skin;
	public Censor censor;
	/// <summary>
	/// Ratio of screen size to the 480x320 layout, for example 2 on a 960x640 screen, so a 152-unit
	/// panel draws 304 pixels wide.
	/// </summary>
	private float widthScale;
	private float heightScale;
	/// <summary>
	/// Working copy of the name, replaced every OnGUI call by the censored text; "enter name" is
	/// the placeholder that Start treats as having no name.
	/// </summary>
	private string inputField = "enter name";
	/// <summary>
	/// Word shown before " jetpack" on the toggle; it flips between Hide and Show each time the
	/// toggle fires.
	/// </summary>
	private string showHide = "Hide";
	/// <summary>
	/// While true, the GUI is half transparent and only the Info tab and the notice box respond.
	/// </summary>
	private bool notify = true;
	/// <summary>
	/// Set false by JPWait for 1.8 seconds after a jetpack toggle, during which further presses are
	/// ignored.
	/// </summary>
	private bool JPwaited = true;
	
	public GameObject arrow;
	public GameObject animationHolder;
	public GameObject animationOBJ;
	private GameObject buttonThud;
	/// <summary>
	/// Suffix appended to the createTab style name, so the current tab draws with createTabActive
	/// and the others with createTab.
	/// </summary>
	private string optionsTab = "Active";
	
	/// <summary>
	/// Current page key; Start forces info and Exit sets it empty before loading the Menu scene.
	/// </summary>
	public string tabs = "info";
	public SkinSelection skinSelector;
	public PetsSelection petSelector;
	public HatSelection hatSelector;
	public WeaponSelection weaponSelector;
	
	/// <summary>
	/// Maximum name length passed to the text field; Start raises it from 14 to 30 for dev or
	/// admin.
	/// </summary>
	private int characterLimit = 14;

	void Start()
	{
		// Computed here as well as in OnGUI because the font sizes below need the scale before the
		// first GUI call.
		widthScale = Screen.width/480f;
		heightScale = Screen.height/320f;
		
		tabs = "info";
		buttonThud = GameObject.Find("ButtonThud");
		
		// Dev mode overwrites rank, boss kill counts and the easter egg flags in staticV with
		// fixed values.
		if(staticV.isDev)
			{
			characterLimit = 30;
			staticV.rank = 667;
			staticV.BossesKilledTank = 101;
			staticV.BossesKilledTrex = 88;
			staticV.BossesKilledSpino = 72;
			staticV.easterEggFound = 1;
			staticV.easterEggCamoFound = 1;
			}
		if(staticV.isAdmin)
			characterLimit = 30;
		
		inputField = staticV.RaptorName;
		
		// The indices are positions in the skin's customStyles array, so reordering styles in the
		// skin changes which fonts get resized; the values scale with screen size, e.g. 13 becomes
		// 26 at double height.
		skin.customStyles[8].fontSize = (int)(13*heightScale);
		skin.customStyles[21].fontSize = (int)(13*widthScale);
		skin.customStyles[22].fontSize = (int)(15*widthScale);
		skin.customStyles[24].fontSize = (int)(13*heightScale);
		skin.customStyles[25].fontSize = (int)(13*heightScale);
		skin.textField.fontSize = (int)(13*heightScale);
		
		// The notice is skipped only when the first-customise flag is set and a real name exists;
		// otherwise it shows until Notify or a click clears it.
		if(staticV.FirstCustomise==1 && staticV.RaptorName!="enter name")
			notify = false;
		else
			StartCoroutine(Notify());
	}
	
	/// <summary>
	/// Clears the notice after six seconds and stores the first-customise flag in PlayerPrefs under
	/// FIRSTCUSTOMIZED.
	/// </summary>
	IEnumerator Notify()
	{
		yield return new WaitForSeconds(6f);
		staticV.FirstCustomise = 1;
		PlayerPrefs.SetInt("FIRSTCUSTOMIZED", staticV.FirstCustomise);
		notify = false;
	}
	
	/// <summary>
	/// Runs on every GUI event: frame, tab row, current page, then the name check, which always
	/// runs whatever page is showing.
	/// </summary>
	void OnGUI() 
	{
		widthScale = Screen.width/480f;
		heightScale = Screen.height/320f;
		
		GUI.skin = skin;
		
		// Black left panel and top bar, then two white divider strips along the panel edges.
		GUI.Label(new Rect(0, 0, 152*widthScale, Screen.height), "", "black");
		GUI.Label(new Rect(0, 0, Screen.width, 37*heightScale), "", "black");
		GUI.Label(new Rect(152*widthScale, 37*heightScale, 330*widthScale, 6*heightScale), "", "white");
		GUI.Label(new Rect(152*widthScale, 37*heightScale, 6*heightScale, 285*heightScale), "", "white");
	
		// Everything drawn after this is dimmed until the info page restores full opacity further
		// down.
		if(notify==true)
			GUI.color = new Color(1, 1, 1, 0.5f);
		else
			GUI.color = new Color(1, 1, 1, 1f);
			
		GUI.Label(new Rect(0, 0, 152*widthScale, 37*heightScale), "Rank: " + staticV.rank, "labelGreen");
		
		if(tabs=="info")
			optionsTab = "Active";
		else
			optionsTab = "";
		// Info is the only tab button not gated by notify; every tab button runs the same refresh:
		// pets setupRemote, skin, hat and weapon setup, weapon cycle(false), then save.
		if(GUI.Button(new Rect(152*widthScale, 0*heightScale, 60*widthScale, 40*heightScale), "Info", "createTab"+optionsTab))
		{
			arrow.SetActive(true);
			GetComponent<AudioSource>().Play();
			tabs = "info";
			petSelector.setupRemote();
			skinSelector.setup();
			hatSelector.setup();
			weaponSelector.setup();
			weaponSelector.cycle(false);
			save();
		}
	
		if(tabs=="body")
			optionsTab = "Active";
		else
			optionsTab = "";
		// GUI.Button is evaluated before !notify, so the button still draws and takes the click
		// while notify is set, but its action is skipped.
		if(GUI.Button(new Rect(215*widthScale, 0*heightScale, 60*widthScale, 40*heightScale), "Body", "createTab"+optionsTab) && !notify)
		{
			arrow.SetActive(false);
			GetComponent<AudioSource>().Play();
			tabs = "body";
			petSelector.setupRemote();
			skinSelector.setup();
			hatSelector.setup();
			weaponSelector.setup();
			weaponSelector.cycle(false);
			save();
		}
		
		if(tabs=="weapon")
			optionsTab = "Active";
		else
			optionsTab = "";
		if(GUI.Button(new Rect(278*widthScale, 0*heightScale, 70*widthScale, 40*heightScale), "Weapons", "createTab"+optionsTab) && !notify)
		{
			arrow.SetActive(false);
			GetComponent<AudioSource>().Play();
			tabs = "weapon";
			petSelector.setupRemote();
			skinSelector.setup();
			hatSelector.setup();
			weaponSelector.setup();
			weaponSelector.cycle(false);
			save();
		}
		
		if(tabs=="pets")
			optionsTab = "Active";
		else
			optionsTab = "";
		if(GUI.Button(new Rect(351*widthScale, 0*heightScale, 60*widthScale, 40*heightScale), "Pets", "createTab"+optionsTab) && !notify)
		{
			arrow.SetActive(false);
			GetComponent<AudioSource>().Play();
			tabs = "pets";
			petSelector.setupRemote();
			skinSelector.setup();
			hatSelector.setup();
			weaponSelector.setup();
			weaponSelector.cycle(false);
			save();
		}
		
		// buttonThud is looked up by name in Start and can be null, so the sound is guarded; the
		// name is saved before the Menu scene loads.
		if(GUI.Button(new Rect(420*widthScale, 0*heightScale, 60*widthScale, 40*heightScale), "Exit", "createTab") && !notify)
		{
			petSelector.setupRemote();
			skinSelector.setup();
			hatSelector.setup();
			weaponSelector.setup();
			weaponSelector.cycle(false);
			tabs = "";
			if(buttonThud != null)
				buttonThud.GetComponent<AudioSource>().Play();
			save();
			Application.LoadLevel("Menu");
		}
		
		if(tabs == "info")
		{
			GUI.Label(new Rect(Screen.width-(100*heightScale),250*heightScale, 100*heightScale, 20*heightScale), "Swipe to rotate", "labelBlack");
			GUI.Label(new Rect(0,50*heightScale, 152*widthScale, 20*heightScale), "Your Raptors Name", "label2");
			GUI.Label(new Rect(0,115*heightScale, 147*widthScale, 20*heightScale), "Jetpack preview", "label2");
			GUI.Label(new Rect(5*widthScale,175*heightScale, 142*widthScale, 100*heightScale), "Here you can choose your name, skin, hat, weapon and pet.\n\nCertain features require you to reach a rank to unlock it.", "label2");
			
			// Backdrop drawn under the field, so while notify is set only the empty box shows.
			GUI.Label(new Rect(0, 70*heightScale, 152*widthScale, 35*heightScale), "", "pixelBox");
			if(!notify)
				inputField = GUI.TextField( new Rect(0, 70*heightScale, 152*widthScale, 35*heightScale), inputField, characterLimit);
			
			GUI.Label(new Rect(0, 135*heightScale, 152*widthScale, 35*heightScale), "", "pixelBox");
			// JPWait starts before the toggle runs, so any press within the next 1.8 seconds fails
			// the JPwaited check.
			if(GUI.Button( new Rect(0, 135*heightScale, 152*widthScale, 35*heightScale),showHide + " jetpack", "labelGreen") && JPwaited && !notify)
			{
				GetComponent<AudioSource>().Play();
				StartCoroutine(JPWait());
				save();
				
				// Show plays JetpackStart forward and reactivates the object; Hide reverses it
				// through JetpackClose, which deactivates it afterwards.
				if(showHide == "Show")
				{
					showHide = "Hide";
					animationHolder.GetComponent<AudioSource>().Play();
					animationOBJ.GetComponent<Animation>()["JetpackStart"].speed = 1;
					animationOBJ.gameObject.SetActive(true);
				}
				else if(showHide=="Hide")
				{
					showHide = "Show";
					animationHolder.GetComponent<AudioSource>().Play();
					StartCoroutine(JetpackClose());
				}
			}
			
			// Restores full opacity so the notice box below draws undimmed over the dimmed page.
			GUI.color = new Color(1, 1, 1, 1f);
			
			if(notify == true)
			{
				// Clicking the notice dismisses it at once, storing the same flag Notify would
				// after six seconds, and saves the name.
				if(GUI.Button( new Rect(Screen.width/2-(60*heightScale), 120*heightScale, 120*heightScale, 80*heightScale),"", "pixelBox"))
				{
					staticV.FirstCustomise = 1;
					PlayerPrefs.SetInt("FIRSTCUSTOMIZED", staticV.FirstCustomise);
					notify = false;
					GetComponent<AudioSource>().Play();
					save();
				}
				GUI.Label(new Rect(Screen.width/2-(55*heightScale), 125*heightScale,110*heightScale,50*heightScale), "Name and create\nyour Raptor\nbefore playing!", "label2");
				GUI.Label(new Rect(Screen.width/2-(10*heightScale), 175*heightScale, 20*heightScale,20*heightScale), "", "close");
			}
		}
		
		else if(tabs=="body")
		{
			// The body page shows the head selector at the top and the skin selector at the
			// bottom.
			hatOnGUI();
			bodyOnGUI();
		}
		
		else if(tabs=="weapon")
			weaponOnGUI();
		
		else if(tabs=="pets")
			petsOnGUI();
		
		// Censor reads the name from its own inputField; checkWords is called with 0 for admins
		// and devs and 1 for others, and its result becomes the new name.
		censor.inputField = inputField;
		
		if(staticV.isAdmin == true || staticV.isDev)
			inputField = censor.checkWords(0);
		else
			inputField = censor.checkWords(1);
		
		// The name is stored before the checks below, so a rejected name is replaced by the
		// placeholder within the same call.
		staticV.RaptorName = inputField;
		// Any name containing two consecutive spaces or the text "anony" is reset to the
		// placeholder.
		if(inputField.Contains("  ") || inputField.Contains("anony"))
		{
			inputField = "enter name";
			staticV.RaptorName = "enter name";
		}
	}
	
	IEnumerator JPWait()
	{
		JPwaited = false;
		yield return new WaitForSeconds(1.8f);
		JPwaited = true;
	}
	
	/// <summary>
	/// Reverses JetpackStart by setting speed to -1 and starting at the clip's end, then hides the
	/// object after 1.5 seconds.
	/// </summary>
	IEnumerator JetpackClose()
	{
		animationOBJ.GetComponent<Animation>()["JetpackStart"].speed = -1;
		// A reversed clip starting at time 0 would already be at its end, so the time is moved to
		// the clip length first.
		animationOBJ.GetComponent<Animation>()["JetpackStart"].time = animationOBJ.GetComponent<Animation>()["JetpackStart"].length;
		animationOBJ.GetComponent<Animation>().Play();
		yield return new WaitForSeconds(1.5f);
		animationOBJ.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Turns an empty, null or single-space name into the placeholder, resetting the field too,
	/// then writes the name to PlayerPrefs under RaptorsName.
	/// </summary>
	void save()
	{
		if(staticV.RaptorName == ""||staticV.RaptorName == null || staticV.RaptorName == " ")
		{
			staticV.RaptorName = "enter name";
			inputField = "enter name";
		}
		PlayerPrefs.SetString("RaptorsName", staticV.RaptorName);
	}

	/// <summary>
	/// Skin state runs from 1 to 20 and wraps: left from 1 gives 0, then 20; right from 20 gives
	/// 21, then 1. eggstate is zeroed before each cycle call.
	/// </summary>
	void bodyOnGUI()
	{
		GUI.Label(new Rect(0, 225*heightScale, 152*widthScale, 20*heightScale), "Skin : " + skinSelector.state + " / 20", "label2");
		GUI.Label(new Rect(0,245*heightScale, 152*widthScale, 20*heightScale), skinSelector.skinName, "labelGreen");
		
		if(GUI.Button(new Rect(165*widthScale, 225*heightScale, 40*heightScale, 40*heightScale), "", "arrowL"))
		{
			GetComponent<AudioSource>().Play();
			skinSelector.state -=1;
			skinSelector.eggstate = 0;
			if(skinSelector.state == 0)
				skinSelector.state = 20;
			skinSelector.cycle();
		}
		
		if(GUI.Button(new Rect(Screen.width-(50*heightScale), 225*heightScale, 40*heightScale, 40*heightScale), "", "arrowR"))
		{
			GetComponent<AudioSource>().Play();
			skinSelector.state +=1;
			skinSelector.eggstate = 0;
			if(skinSelector.state == 21)
				skinSelector.state = 1;
			skinSelector.cycle();
		}
		
		// The lock text depends on the eggstate read after cycle: 1, 2 and 3 give fixed unlock
		// conditions, and anything else shows unlockedAt.
		if(skinSelector.showlocked == true)
		{
			GUI.Box(new Rect(290*widthScale, 210*heightScale, 40*heightScale, 40*heightScale), "", "padlock");
			if(skinSelector.eggstate == 1)
				GUI.Label(new Rect(220*widthScale, 250*heightScale, 195*widthScale, 20*heightScale), "Find Easter Egg to Unlock", "labelBlack");
			else if(skinSelector.eggstate == 2)
				GUI.Label(new Rect(220*widthScale, 250*heightScale, 195*widthScale, 20*heightScale), "Defeat 30 Spinosaurus", "labelBlack");
			else if(skinSelector.eggstate == 3)
				GUI.Label(new Rect(220*widthScale, 250*heightScale, 195*widthScale, 20*heightScale), "Defeat 20 T-Rex", "labelBlack");
			else
				GUI.Label(new Rect(220*widthScale, 250*heightScale, 195*widthScale, 20*heightScale), "Unlocks at rank " + skinSelector.unlockedAt, "labelBlack");
		}
	}
	
	/// <summary>
	/// Weapon state runs from 1 to 20 and wraps the same way as the skin state, but arrow presses
	/// call cycle(true) while tab switches call cycle(false).
	/// </summary>
	void weaponOnGUI()
	{
		GUI.Label(new Rect(0, 37*heightScale, 152*widthScale, 20*heightScale), "Weapon : " + weaponSelector.state + " / 20", "label2");
		GUI.Label(new Rect(0,57*heightScale, 152*widthScale, 20*heightScale), weaponSelector.wepName, "labelGreen");
		
		// Bar widths in layout units against a 145-wide overlay: damage 50 gives 119, range 50
		// gives 101.5, and rate of fire shrinks as wepRoF grows, e.g. 0.5 gives 107.25 and 2 gives
		// 0.
		GUI.Box(new Rect(5*widthScale, 105*heightScale, 2.38f*weaponSelector.wepDamage*widthScale, 12*heightScale), "", "bar");
		GUI.Box(new Rect(5*widthScale, 145*heightScale, (143-(71.5f*weaponSelector.wepRoF))*widthScale, 12*heightScale), "", "bar");
		GUI.Box(new Rect(5*widthScale, 185*heightScale, 2.03f*weaponSelector.wepRange*widthScale, 12*heightScale), "", "bar");
		
		GUI.Box(new Rect(5*widthScale, 105*heightScale, 145*widthScale, 14*heightScale), "", "barOverlay");
		GUI.Box(new Rect(5*widthScale, 145*heightScale, 145*widthScale, 14*heightScale), "", "barOverlay");
		GUI.Box(new Rect(5*widthScale, 185*heightScale, 145*widthScale, 14*heightScale), "", "barOverlay");
		
		GUI.Label(new Rect(5*widthScale, 85*heightScale, 145*widthScale, 20*heightScale), "Damage", "label2");
		GUI.Label(new Rect(5*widthScale, 125*heightScale, 145*widthScale, 20*heightScale), "Rate of Fire", "label2");
		GUI.Label(new Rect(5*widthScale, 165*heightScale, 145*widthScale, 20*heightScale), "Range", "label2");
		
		GUI.Label(new Rect(5*widthScale, 207*heightScale, 145*widthScale, 20*heightScale), "Piercing : " + weaponSelector.wepPierce, "label2");
		GUI.Label(new Rect(5*widthScale, 228*heightScale, 145*widthScale, 70*heightScale), weaponSelector.wepInfo, "label2");
		
		if(weaponSelector.showlocked == true)
		{
			GUI.Box(new Rect(290*widthScale, 210*heightScale, 40*heightScale, 40*heightScale), "", "padlock");
			GUI.Label(new Rect(220*widthScale, 250*heightScale, 195*widthScale, 20*heightScale), "Unlocks at rank " + weaponSelector.unlockedAt, "labelBlack");
		}
		
		if(GUI.Button(new Rect(165*widthScale, 225*heightScale, 40*heightScale, 40*heightScale), "", "arrowL"))
		{
			GetComponent<AudioSource>().Play();
			weaponSelector.state -=1;
			if(weaponSelector.state == 0)
				weaponSelector.state = 20;
			weaponSelector.cycle(true);
		}
		
		if(GUI.Button(new Rect(Screen.width-(50*heightScale), 225*heightScale, 40*heightScale, 40*heightScale), "", "arrowR"))
		{
			GetComponent<AudioSource>().Play();
			weaponSelector.state +=1;
			if(weaponSelector.state == 21)
				weaponSelector.state = 1;
			weaponSelector.cycle(true);
		}
	}
	
	/// <summary>
	/// Pet state runs from 0 to 9: left from 0 gives -1, then 9; right from 9 gives 10, then 0.
	/// Each step calls setup, whereas the tab buttons call setupRemote.
	/// </summary>
	void petsOnGUI()
	{
		GUI.Label(new Rect(0, 225*heightScale, 152*widthScale, 20*heightScale), "Pet and Perk : " + petSelector.state + " / 9", "label2");
		GUI.Label(new Rect(0,245*heightScale, 152*widthScale, 20*heightScale), petSelector.Name, "labelGreen");
		GUI.Label(new Rect(5*widthScale, 100*heightScale, 142*widthScale, 100*heightScale), petSelector.Info, "label2");
	
		if(petSelector.showlocked == true)
		{
			GUI.Box(new Rect(290*widthScale, 210*heightScale, 40*heightScale, 40*heightScale), "", "padlock");
			GUI.Label(new Rect(220*widthScale, 250*heightScale, 195*widthScale, 20*heightScale), "Unlocks at rank " + petSelector.unlockedAt, "labelBlack");
		}
	
		if(GUI.Button(new Rect(165*widthScale, 225*heightScale, 40*heightScale, 40*heightScale), "", "arrowL"))
		{
			GetComponent<AudioSource>().Play();
			petSelector.state -=1;
			if(petSelector.state < 0)
				petSelector.state = 9;
			petSelector.setup();
		}
		
		if(GUI.Button(new Rect(Screen.width-(50*heightScale), 225*heightScale, 40*heightScale, 40*heightScale), "", "arrowR"))
		{
			GetComponent<AudioSource>().Play();
			petSelector.state +=1;
			if(petSelector.state == 10)
				petSelector.state = 0;
			petSelector.setup();
		}
	}
	
	/// <summary>
	/// Head state runs from 1 to 27; the left arrow wraps any value at or below 0 to 27, and right
	/// from 27 gives 28, then 1.
	/// </summary>
	void hatOnGUI()
	{
		GUI.Label(new Rect(0, 47*heightScale, 152*widthScale, 20*heightScale), "Head : " + hatSelector.state + " / 27", "label2");
		GUI.Label(new Rect(0,67*heightScale, 152*widthScale, 20*heightScale), hatSelector.skinName, "labelGreen");
		
		if(GUI.Button(new Rect(165*widthScale, 57*heightScale, 40*heightScale, 40*heightScale), "", "arrowL"))
		{
			GetComponent<AudioSource>().Play();
			hatSelector.state -=1;
			hatSelector.eggstate = 0;
			if(hatSelector.state <= 0)
				hatSelector.state = 27;
			hatSelector.cycle();
		}
		
		if(GUI.Button(new Rect(Screen.width-(50*heightScale), 57*heightScale, 40*heightScale, 40*heightScale), "", "arrowR"))
		{
			GetComponent<AudioSource>().Play();
			hatSelector.state +=1;
			hatSelector.eggstate = 0;
			if(hatSelector.state == 28)
				hatSelector.state = 1;
			hatSelector.cycle();
		}
		
		// eggstate values 1 to 4 each show a fixed unlock condition; any other value shows the
		// rank from unlockedAt.
		if(hatSelector.showlocked == true)
		{
			GUI.Box(new Rect(290*widthScale, 67*heightScale, 40*heightScale, 40*heightScale), "", "padlock");
			if(hatSelector.eggstate == 1)
				GUI.Label(new Rect(220*widthScale, 47*heightScale, 195*widthScale, 20*heightScale), "Find Easter Egg to Unlock", "labelBlack");
			else if(hatSelector.eggstate == 2)
				GUI.Label(new Rect(220*widthScale, 47*heightScale, 195*widthScale, 20*heightScale), "Defeat 15 Tank'ceratops", "labelBlack");
			else if(hatSelector.eggstate == 3)
				GUI.Label(new Rect(220*widthScale, 47*heightScale, 195*widthScale, 20*heightScale), "Defeat 25 Spinosaurus", "labelBlack");
			else if(hatSelector.eggstate == 4)
				GUI.Label(new Rect(220*widthScale, 47*heightScale, 195*widthScale, 20*heightScale), "Defeat 20 T-Rex", "labelBlack");
			else
				GUI.Label(new Rect(220*widthScale, 47*heightScale, 195*widthScale, 20*heightScale), "Unlocks at rank " + hatSelector.unlockedAt, "labelBlack");
		}
	}
}
