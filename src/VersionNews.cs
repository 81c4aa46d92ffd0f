/*
 * Shows a startup screen that first asks the player to accept terms, then shows either a ban
 * notice or a version and server check, driven by the shared staticV fields and
 * versionChecker.doneVCSIP (0 not done, 1 done and failed, 2 done and passed). Start sizes the UI
 * against a 480x320 layout, finds the optional ButtonThud and AdvertManager objects, then calls
 * setup, which picks mState (0 terms, 1 ban, 2 version check) and the status text. OnGUI redraws
 * each pass by mState, and accepting the terms reruns setup. Leaving loads Menu or
 * ServerListAndHost.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class VersionNews : MonoBehaviour
{
	public GUISkin customSkin;
	private float widthScale;
	private float heightScale;
	private GameObject buttonThud;
	private AdvertManager advertManager;
	/// <summary>
	/// Screen mode read by OnGUI: 0 terms, 1 ban notice, 2 version check; setup sets it.
	/// </summary>
	private int mState;
	
	private int vcipCheck;
	public string vcipText;
	
	/// <summary>
	/// Debounce flag shared by every button and key; false for 0.1 seconds after a press.
	/// </summary>
	private bool buttonWaited;
	/// <summary>
	/// Holds the retry button hidden for 4 seconds after a retry starts.
	/// </summary>
	private bool retryWaited;
	
	private string rVersion;
	
	public VCSIP versionChecker;
	public CheatSubmit cheatSubmitter;
	
	/// <summary>
	/// Screen size is read in Start, as the engine allows no Screen call in a constructor.
	/// </summary>
	public VersionNews()
	{
		vcipText = "Connecting..";
		// Both flags start true so the buttons work from the first GUI pass.
		buttonWaited = true;
		retryWaited = true;
		rVersion = "...";
	}

	public virtual void Start()
	{
		// Scale factors against a 480x320 reference; a 960x640 screen gives 2 and 2.
		widthScale = Screen.width/480.0f;
		heightScale = Screen.height/320.0f;
		
		// Scales the font of custom style 8 by screen height, e.g. 12 * 2 = 24 at 640 pixels tall.
		customSkin.customStyles[8].fontSize = (int)(12 * heightScale);
		
		buttonThud = GameObject.Find("ButtonThud");
		
		GameObject advertObject = GameObject.Find("AdvertManager");
		
		if(advertObject)
			advertManager = (AdvertManager)advertObject.GetComponent(typeof(AdvertManager));
		
		// setup runs after advertManager is looked up, since its branches may show ads.
		setup();
	}
	
	/// <summary>
	/// The first statement runs inside StartCoroutine, so buttonWaited is already false when the
	/// caller returns.
	/// </summary>
	public virtual IEnumerator ButtonWait()
	{
		buttonWaited = false;
		
		yield return new WaitForSeconds(0.1f);
		
		buttonWaited = true;
	}
	
	public virtual IEnumerator retryWait()
	{
		retryWaited = false;
		
		yield return new WaitForSeconds(4);
		
		retryWaited = true;
	}
	
	private string textStatus = string.Empty;
	
	/// <summary>
	/// Does nothing but set mState 0 until the terms are accepted. After that the branches are
	/// tried in order: full ban, temp ban, check not yet run, cheater flag, then the version
	/// comparison. The cheater and version branches read results that versionChecker has already
	/// stored, and the version branches leave mState unchanged.
	/// </summary>
	public virtual void setup()
	{

		if(staticV.readTerms == true)
		{
			
				
			// The ad call passes 2 plus the sum of the mute and ban values, so all-zero values
			// give 2. Ads are skipped when there is no manager and for dev or admin users.
			if(  staticV.fullMute == 0   ||    staticV.tempMute == 0   )
				if(advertManager  && !staticV.isDev  &&  !staticV.isAdmin)
					advertManager.adUp(2+staticV.tempMute+staticV.fullMute+staticV.fullBan+staticV.tempBan);
		
			if(  staticV.fullBan != 0  ) //If fully banned..
			{
				if(staticV.cheatStatus != 2  &&  staticV.fullBan != 0)
					StartCoroutine(cheatSubmitter.sendCheat());
				
				// Clearing readTerms makes the terms screen return on a later setup call.
				staticV.readTerms = false;
					
				mState = 1;
					
				// Marks the check as done and failed, which stops later setup calls from rerunning
				// it.
				versionChecker.doneVCSIP = 1;
					
				if(advertManager  && !staticV.isDev  &&  !staticV.isAdmin)
						advertManager.adUp(5);
			}
			else if(  staticV.tempBan == 1  ) //If basic banned
			{
				
				staticV.readTerms = false;
					
				mState = 1;
					
				versionChecker.doneVCSIP = 1;
				
				if(advertManager  && !staticV.isDev  &&  !staticV.isAdmin)
					advertManager.adUp(5);
			}
			else if(  versionChecker.doneVCSIP == 0  )//If not done the version check.
			{
				StartCoroutine(versionChecker.getVCSIP(1)); //Do VCSIP again, just in case the user has been banned.
				
				// The result is awaited in mode 2, where OnGUI shows vcipText as the checker fills
				// it in.
				mState = 2;
			}
			else if(  versionChecker.cheater.Contains("yes")  )//If cheating
			{
				
				vcipText = "You are banned\nfor using bad langauge\nor cheating.";
				
				versionChecker.doneVCSIP = 1;
				
				staticV.readTerms = false;
				
				mState = 1;
				
				if(advertManager  && !staticV.isDev  &&  !staticV.isAdmin)
					advertManager.adUp(5);
				
				// A cheat report is sent unless cheatStatus is 2, in which case the ban is applied
				// directly.
				if(staticV.cheatStatus != 2)
					StartCoroutine(cheatSubmitter.sendCheat());
				else
					cheatSubmitter.ban();
			}
			else if(  staticV.thisVersion == staticV.remoteVersion  )//If our version is equal to remote
			{
				staticV.doneVersionCheck = true;
				
				staticV.playOffline = false;
				
				vcipText = "Version okay, welcome to Raptors Online!";
				
				// Passed: OnGUI mode 2 then shows the play button.
				versionChecker.doneVCSIP = 2;
			}
			else if(  staticV.thisVersion < staticV.remoteVersion  )//If we're behind
			{
				vcipText = "Old version, please update. ^_^";
			}
			else if(  staticV.thisVersion > staticV.remoteVersion  &&  staticV.remoteVersion != null  &&  staticV.remoteVersion != 0  )//If our version is newer than remote
			{
				staticV.doneVersionCheck = true;
				
				staticV.playOffline = false;
				
				vcipText = "Newer version, welcome! ^_^";
				
				versionChecker.doneVCSIP = 2;
			}
			else
			{
				vcipText = "Error - Check your connection.";
				
				// Reached when the versions can't be compared usefully, e.g. remoteVersion is 0 or
				// null while ours is higher; the retry path is then offered.
				versionChecker.doneVCSIP = 1;
			}
			
		}
		else
		{
			mState = 0;
		}
	}
	
	/// <summary>
	/// The status label is drawn before textStatus is set in the same pass, so it shows the text
	/// from the previous pass.
	/// </summary>
	public virtual void OnGUI()
	{
		//-=--=- SKIN -=--=-
		GUI.skin = customSkin;
		
		
		//-=--=- LEFT BORDER F -=--=-
		GUI.Label(new Rect(0,0,8*heightScale,Screen.height),string.Empty,"white");
		
		
		//-=--=- TOP BORDER F -=--=-
		GUI.Label(new Rect(0,0,Screen.width,8*heightScale),string.Empty,"white");
		
		
		
		//-=--=- TERMS BOX F -=--=-
		GUI.Label(new Rect(Screen.width/2-130*widthScale,110*heightScale,260*widthScale,140*heightScale),string.Empty,"pixelBox");
		
		//-=--=- TERMS LABEL F -=--=-
		GUI.Label(new Rect(Screen.width/2-125*widthScale,117*heightScale,250*widthScale,127*heightScale),textStatus,"label2");
		
		
		// In every mode, the left button or Q or joystick button 1 goes back, and the right button
		// or E or joystick button 0 goes forward. Button x positions and sizes use heightScale so
		// they stay square.
		if(mState == 0) //Terms
		{
			textStatus = "Terms\n\nBy clicking accept you agree to:\n\n- Not use offensive or adult language\n- Not attempt to cheat\n\nBreaking these may result in a ban from ALL the Developers games.";
			
			//-=--=- BUTTON, DENY (Left) F -=--=-
			if(GUI.Button(new Rect(20*heightScale,140*heightScale,60*heightScale,60*heightScale),string.Empty,"deny")  ||   Input.GetKeyDown(KeyCode.JoystickButton1)  ||  Input.GetKeyDown(KeyCode.Q))
				if(buttonWaited)
				{
					if(advertManager  && !staticV.isDev  &&  !staticV.isAdmin)
					advertManager.adUp(1+staticV.tempMute+staticV.fullMute+staticV.fullBan+staticV.tempBan); //Show ad
					
					if(buttonThud)
						buttonThud.GetComponent<AudioSource>().Play();
					
					StartCoroutine(ButtonWait());
					
					Application.LoadLevel("Menu");
				}
			
			//-=--=- BUTTON, ACCEPT (Right) F -=--=-
			if(GUI.Button(new Rect(Screen.width-80*heightScale,140*heightScale,60*heightScale,60*heightScale),string.Empty,"accept")  ||   Input.GetKeyDown(KeyCode.JoystickButton0)  ||  Input.GetKeyDown(KeyCode.E))
				if(buttonWaited)
				{					
					if(buttonThud)
						buttonThud.GetComponent<AudioSource>().Play();
					
					// setup is rerun at once, moving the screen to the ban or version-check mode
					// in the same click.
					staticV.readTerms = true;
						
					setup();
					
					StartCoroutine(ButtonWait());
				}
		}
		else if(mState == 1) //Tempban
		{
			// The cheater branch of setup reaches mode 1 without either ban flag, so textStatus
			// keeps its previous text.
			if(staticV.fullBan != 0)
				textStatus = "Permanently banned\n\n- Repeatedly using offensive or adult language.\n\n- Cheating or talking about hacking.\n\nThis may result in you being banned from all the Developers games.";
			else if(  staticV.tempBan == 1  )
				textStatus = "Temporary banned:\n\n- Using offensive or adult language.\nBe aware, some players are very young!\n\n- Cheating or talking about hacking.\n\nIf you carry on, you may be banned from all the Developers games.";
				
			//-=--=- BUTTON, ARROW-L (Left) F -=--=-
			if(GUI.Button(new Rect(20*heightScale,140*heightScale,60*heightScale,60*heightScale),string.Empty,"arrowL")  ||   Input.GetKeyDown(KeyCode.JoystickButton1)  ||  Input.GetKeyDown(KeyCode.Q))
				if(buttonWaited)
				{
					if(advertManager  && !staticV.isDev  &&  !staticV.isAdmin)
					advertManager.adUp(1+staticV.tempMute+staticV.fullMute+staticV.fullBan+staticV.tempBan); //Show ad
					
					if(buttonThud)
						buttonThud.GetComponent<AudioSource>().Play();
					
					StartCoroutine(ButtonWait());
					
					Application.LoadLevel("Menu");
				}
			
			//-=--=- BUTTON, ARROW-R (Right) F -=--=-
			if(GUI.Button(new Rect(Screen.width-80*heightScale,140*heightScale,60*heightScale,60*heightScale),string.Empty,"arrowR")  ||   Input.GetKeyDown(KeyCode.JoystickButton0)  ||  Input.GetKeyDown(KeyCode.E))
				if(buttonWaited)
				{
					StartCoroutine(ButtonWait());
					
					if(buttonThud)
						buttonThud.GetComponent<AudioSource>().Play();
					
					// Banned players may continue only in offline mode.
					staticV.playOffline = true;
					
					Application.LoadLevel("ServerListAndHost");
				}
				
			//-=--=- PLAY OFFLINE LABEL HIGHLIGHTER F -=--=-
			if(  staticV.fullBan != 0  ||  staticV.tempBan == 1  )
			{
				//Play offline highlighter
				GUI.Label(new Rect(Screen.width-100*heightScale,110*heightScale,100*heightScale,30*heightScale),string.Empty,"pixelBox");
				
				GUI.Label(new Rect(Screen.width-100*heightScale,110*heightScale,100*heightScale,30*heightScale),"Play Offline?","label2");
			}
			
		}
		
		
		// A separate if, not else-if, but mState cannot change between the two checks within one
		// pass.
		if(mState == 2) //Version check
		{
			
			// A remote version of 0 is shown as "..." until a real value arrives.
			if(staticV.remoteVersion == 0)
				rVersion = "...";
			else
				rVersion = staticV.remoteVersion+"";
			
			// With a full ban, vcipText is drawn as a plain label over the box instead of through
			// textStatus.
			if(staticV.fullBan == 0)
				textStatus = "- Version and Server check -\n\n"+vcipText+"\n\nYour version: "+staticV.thisVersion+"\nLatest Version: "+rVersion;
			else
				GUI.Label(new Rect(Screen.width/2-130*widthScale,110*heightScale,260*widthScale,140*heightScale),vcipText);
			
			
			//-=--=- BUTTON, ARROW-L (Left) F -=--=-
			if(GUI.Button(new Rect(20*heightScale,140*heightScale,60*heightScale,60*heightScale),string.Empty,"arrowL")  ||   Input.GetKeyDown(KeyCode.JoystickButton1)  ||  Input.GetKeyDown(KeyCode.Q))
				if(buttonWaited)
				{
					if(buttonThud)
						buttonThud.GetComponent<AudioSource>().Play();
					
					StartCoroutine(ButtonWait());
					
					Application.LoadLevel("Menu");
				}

			if(versionChecker.doneVCSIP == 2)  //Done, passed, play
			{
				
				//-=--=- BUTTON, ARROW-R (Right) F -=--=-
				if(GUI.Button(new Rect(Screen.width-80*heightScale,140*heightScale,60*heightScale,60*heightScale),string.Empty,"arrowR")  ||   Input.GetKeyDown(KeyCode.JoystickButton0)  ||  Input.GetKeyDown(KeyCode.E))
					if(buttonWaited)
					{
						StartCoroutine(ButtonWait());
						
						if(buttonThud)
							buttonThud.GetComponent<AudioSource>().Play();
				
						Application.LoadLevel("ServerListAndHost");
					}
			}
			else if(versionChecker.doneVCSIP == 1  &&  retryWaited)  //Done, failed, retry
			{
				if(staticV.fullBan == 0)
					//-=--=- BUTTON, RETRY (Right, top) F -=--=-
					if(GUI.Button(new Rect(Screen.width-75*heightScale,140*heightScale,50*heightScale,50*heightScale),string.Empty,"restart")  ||   Input.GetKeyDown(KeyCode.JoystickButton0)  ||  Input.GetKeyDown(KeyCode.E))
						if(buttonWaited)
						{
							vcipText = "Retrying..";
							
							StartCoroutine(ButtonWait());
							if(buttonThud)
								buttonThud.GetComponent<AudioSource>().Play();
							
							// Resetting to 0 hides these controls until the checker reports a
							// result again.
							versionChecker.doneVCSIP = 0;
							
							// With cheatStatus 1, the retry resends the cheat report instead of
							// running the version check.
							if(staticV.cheatStatus == 1)
								StartCoroutine(cheatSubmitter.sendCheat());
							else
								StartCoroutine(versionChecker.getVCSIP(2));
							
							StartCoroutine(retryWait());
						}
						
				//-=--=- BUTTON, ARROW-R (Right, bottom) F -=--=-
				if(GUI.Button(new Rect(Screen.width-75*heightScale,220*heightScale,50*heightScale,50*heightScale),string.Empty,"arrowR")  ||   Input.GetKeyDown(KeyCode.JoystickButton0)  ||  Input.GetKeyDown(KeyCode.E))
					if(buttonWaited)
					{
						StartCoroutine(ButtonWait());
						
						if(buttonThud)
							buttonThud.GetComponent<AudioSource>().Play();
				
						staticV.playOffline = true;
				
						Application.LoadLevel("ServerListAndHost");
					}
				
				//-=--=- HIGHLIGHT LABELS F -=--=-
				//TRY AGAIN
				GUI.Label(new Rect(Screen.width-100*heightScale,110*heightScale,100*heightScale,30*heightScale),string.Empty,"pixelBox");
		
				GUI.Label(new Rect(Screen.width-100*heightScale,110*heightScale,100*heightScale,30*heightScale),"Retry?","label2");
				
				//PLAY OFFLINE
				GUI.Label(new Rect(Screen.width-100*heightScale,190*heightScale,100*heightScale,30*heightScale),string.Empty,"pixelBox");
		
				GUI.Label(new Rect(Screen.width-100*heightScale,190*heightScale,100*heightScale,30*heightScale),"Play Offline?","label2");
			}
			
		}
	}
}
