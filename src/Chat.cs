/*
 * Runs an in-game chat window laid out for a 480 by 320 screen and scaled to the real one. It
 * sends typed lines to every peer through NetworkView RPCs and keeps a short local history.
 * OptionsMenu draws GlobalChatWindow. Pressing send rate-limits the line, passes it through Censor
 * and lets commands answer or consume it; anything left is broadcast to ApplyGlobalChatText with
 * mine 0. ApplyGlobalChatText is both the local entry point and the RPC target. It files each line
 * by its mine value, and for mine 2 lines containing a slash it acts on moderation commands aimed
 * at this player's name instead of showing them. Name, rank, colour, mute and ban state live in
 * staticV and are shared with the rest of the game.
 */
using UnityEngine;
using System.Collections;

public class Chat : MonoBehaviour
{
	public GUISkin customSkin;
	/// <summary>
	/// Ratios of the screen to the 480 by 320 layout that every Rect and font size is written in;
	/// on a 960 by 640 screen both are 2, so a 12 point style becomes 24.
	/// </summary>
	float widthScale;
	float heightScale;
	/// <summary>
	/// Set false by ButtonWait for 0.1 s and by pleaseWait for 3 s after each send; the send button
	/// does nothing while either is false.
	/// </summary>
	bool buttonWaited = true;
	bool waited = true;

	public bool showChat = false;
	public GameObject fps;

	/// <summary>
	/// Holds the text field's contents between OnGUI calls and is also what commands reads and
	/// clears; it starts prefilled with a short greeting.
	/// </summary>
	string inputField = "hi";
	string inputFieldTemp = "";

	/// <summary>
	/// ChatEntry items, oldest first; ApplyGlobalChatText trims it to 25 entries, or 50 for dev and
	/// admin players.
	/// </summary>
	ArrayList entries = new ArrayList();
	Vector2 scrollPosition;
	/// <summary>
	/// Last raw line sent, compared before censoring, so sending the same line twice in a row is
	/// refused.
	/// </summary>
	string previousInput = "temporarytext";

	/// <summary>
	/// Maximum length GUI.TextField allows; Start doubles it to 218 for dev and admin players.
	/// </summary>
	int charLimit = 109;
	string tempColour = "";

	string deviceModel = "";
	string tempChat = "";
	string[] tempArray;

	public CheatSubmit CheatSubmitter;
	public OptionsMenu optionsMenu;
	public Censor censor;

	public string tempCol = "green";

	// Use this for initialization
	void Start()
	{
		widthScale = Screen.width/480.0f;
		heightScale = Screen.height/320.0f;
		
		// Styles 2 to 12 all get the same 12 point size scaled by height, so text follows screen
		// height rather than width.
		customSkin.customStyles[2].fontSize = (int)(12.0f * heightScale);
		customSkin.customStyles[3].fontSize = (int)(12.0f * heightScale);
		customSkin.customStyles[4].fontSize = (int)(12.0f * heightScale);
		customSkin.customStyles[5].fontSize = (int)(12.0f * heightScale);
		customSkin.customStyles[6].fontSize = (int)(12.0f * heightScale);
		customSkin.customStyles[7].fontSize = (int)(12.0f * heightScale);
		customSkin.customStyles[8].fontSize = (int)(12.0f * heightScale);
		customSkin.customStyles[9].fontSize = (int)(12.0f * heightScale);
		customSkin.customStyles[10].fontSize = (int)(12.0f * heightScale);
		customSkin.customStyles[11].fontSize = (int)(12.0f * heightScale);
		customSkin.customStyles[12].fontSize = (int)(12.0f * heightScale);
		
		customSkin.textField.fontSize = (int)(14.0f * heightScale);
		// Scrollbar widths and overflow offsets are scaled by height like the fonts, keeping their
		// proportions to the 320 pixel layout.
		customSkin.verticalScrollbar.fixedWidth = 35*heightScale;
		customSkin.verticalScrollbarThumb.fixedWidth = 40*heightScale;

		customSkin.verticalScrollbar.overflow.left = (int)(-20*heightScale);
		customSkin.verticalScrollbarThumb.overflow.left = (int)(-11*heightScale);
		customSkin.verticalScrollbarThumb.overflow.right = (int)(2*heightScale);

		// string.Compare accepts null without throwing, so the null test after it still runs; an
		// empty or missing colour falls back to green.
		if((string.Compare(staticV.colour, "") == 0) || (staticV.colour == null))
			staticV.colour = "green";

		// Dev players always get the Dev colour, overriding the saved one, and see the frames
		// counter from the start.
		if(staticV.isDev)
		{
			staticV.colour = "Dev";
			fps.SetActive(true);
		}
		
		if(staticV.isDev || staticV.isAdmin)
			charLimit = charLimit * 2;

		deviceModel = SystemInfo.deviceModel;
		// A non-empty news string is shown once as a developer line; with mine 2 and no slash it
		// goes straight into the history, while a slash in it would be read as a command.
		if(string.Compare(staticV.news, "") != 0)
			ApplyGlobalChatText(staticV.news, 2, "Dev");
	}
	
	/// <summary>
	/// Blocks the send button for 0.1 s, even for dev and admin players, who skip the 3 s wait.
	/// </summary>
	IEnumerator ButtonWait()
	{
		buttonWaited = false;
		yield return new WaitForSeconds(0.1f);
		buttonWaited = true;
	}

	/// <summary>
	/// Dev and admin players get waited back at once, so only ButtonWait limits them; everyone else
	/// waits 3 s.
	/// </summary>
	IEnumerator pleaseWait()
	{
		waited = false;
		if(staticV.isDev || staticV.isAdmin)
			waited = true;
		else
		{
			yield return new WaitForSeconds(3.0f);
			waited = true;
		}
	}
	
	/// <summary>
	/// Steps through green, white, blue, yellow, orange, purple, pink, red, aqua and back to green;
	/// Dev or any other name is left unchanged but is still saved and applied.
	/// </summary>
	public void changeColour()
	{
		if(string.Compare(staticV.colour, "green") == 0)
			staticV.colour = "white";
		else if(string.Compare(staticV.colour, "white") == 0)
			staticV.colour = "blue";
		else if(string.Compare(staticV.colour, "blue") == 0)
			staticV.colour = "yellow";
		else if(string.Compare(staticV.colour, "yellow") == 0)
			staticV.colour = "orange";
		else if(string.Compare(staticV.colour, "orange") == 0)
			staticV.colour = "purple";
		else if(string.Compare(staticV.colour, "purple") == 0)
			staticV.colour = "pink";
		else if(string.Compare(staticV.colour, "pink") == 0)
			staticV.colour = "red";
		else if(string.Compare(staticV.colour, "red") == 0)
			staticV.colour = "aqua";
		else if(string.Compare(staticV.colour, "aqua") == 0)
			staticV.colour = "green";
		
		PlayerPrefs.SetString("COLOUR", staticV.colour);
		optionsMenu.playerScript.Customisation.colourSetup(staticV.colour);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Runs when the player sends a line, with user 2 for dev and admin players and 0 otherwise.
	/// Each branch that answers clears inputField so GlobalChatWindow does not also send the line
	/// as chat.
	/// </summary>
	public IEnumerator commands(int user)
	{
		if(staticV.isDev || staticV.isAdmin)
		{
			// Moderation lines are echoed locally and sent to others with mine 2, so every client,
			// this one included, parses them in ApplyGlobalChatText and acts only if the target is
			// its own player.
			if(inputField.Contains("/mute") || inputField.Contains("/unmute") ||
			   inputField.Contains("/fullmute") || inputField.Contains("/unfullmute") || 
			   inputField.Contains("/ban") || inputField.Contains("/fullban") ||
			   inputField.Contains("/name"))
			{
				ApplyGlobalChatText(inputField, 2, "Dev");
				GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.Others, inputField, 2, "Dev");
				inputField = "";				
			}			
		}
		
		if(inputField != "")
		{	
			// Not part of the else chain below: a line mentioning dance starts the animation and
			// still goes through the other checks and out as chat.
			if(inputField.Contains("dance") || inputField.Contains("dancing"))
			{
				optionsMenu.playerScript.canDance = true;
				optionsMenu.playerScript.dance();
			}
			
			if(inputField == "clear")
			{
				// Only this client's history is emptied; other players just get a notice naming
				// this player.
				entries.Clear();
				ApplyGlobalChatText(" - Chat cleared - ", user, staticV.colour);
				GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.Others, " - " + staticV.RaptorName + " cleared their chat - ", user, staticV.colour);
				inputField = "";
			}	
			else if(inputField == "fps")
			{
				if(!fps.activeSelf)
				{
					fps.SetActive(true);
					ApplyGlobalChatText(" - Showing frames per second - ", user, staticV.colour);
					GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.Others, " - " + staticV.RaptorName + " has turned on their frames per second counter - ", user, staticV.colour);
				}
				else
				{
					fps.SetActive(false);
					ApplyGlobalChatText(" - Hiding frames per second - ", user, staticV.colour);
					GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.Others, " - " + staticV.RaptorName + " has hidden their frames per second counter - ", user, staticV.colour);
				}
				// Resetting previousInput lets fps be sent again to toggle back, since the repeat
				// check would otherwise refuse it.
				previousInput = "";
				inputField = "";
			}
			else if(inputField == "rank")
			{
				ApplyGlobalChatText(" - You are rank " + staticV.rank + " - ", user, staticV.colour);
				GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.Others, " - " + staticV.RaptorName + " is rank " + staticV.rank + " - ", user, staticV.colour);
				inputField = "";
			}	
			else if(inputField.StartsWith("/say ") || inputField.StartsWith("/rp ") || inputField.StartsWith("rp "))
			{
				// Strips the prefix, so "/rp waves" becomes "waves" and is shown as " * Name waves
				// * ", or as " * developer waves * " when user is 2.
				if(inputField.StartsWith("/say "))
					inputField = inputField.Substring(5);
				else if(inputField.StartsWith("/rp "))
					inputField = inputField.Substring(4);
				else
					inputField = inputField.Substring(3);
				if(user == 2)
				{
					ApplyGlobalChatText(" * developer " + inputField + " * ", user, staticV.colour);
					GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.Others, " * developer " + inputField + " * ", user, staticV.colour);	
				}	
				else
				{
					ApplyGlobalChatText(" * " + staticV.RaptorName + " " + inputField + " * ", user, staticV.colour);
					GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.Others, " * " + staticV.RaptorName + " " + inputField + " * ", user, staticV.colour);	
				}
				inputField = "";		
			}				
			else if(inputField == "time" || inputField == "date")
			{
				ApplyGlobalChatText(" - The date & time for " + staticV.RaptorName + " is: " + System.DateTime.Now + " - ", user, staticV.colour);
				GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.Others, " - The date & time for " + staticV.RaptorName + " is: " + System.DateTime.Now + " - ", user, staticV.colour);
				inputField = "";
			}	
			else if(inputField == "jump" || inputField.Contains("how") && inputField.Contains("jump"))
			{
				// Yielding first means inputField is still set when GlobalChatWindow checks it, so
				// the question goes out as chat and this answer follows 0.1 s later.
				yield return new WaitForSeconds(0.1f);
				ApplyGlobalChatText(" - Jump by double pressing the touch screens right paw button - ", user, staticV.colour);
				GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.Others, " - Jump by double pressing the touch screens right paw button - ", user, staticV.colour);	
			}
			else
			{
				// The next if has no braces, so it runs only when an event is on and the line
				// holds boss and off; then event or hat requests findEvents(7) everywhere and ends
				// the coroutine.
				if(staticV.@event > 0 && inputField.Contains("boss") && inputField.Contains("off"))
				if(inputField.Contains("event") || inputField.Contains("hat"))
				{
					StartCoroutine(optionsMenu.findEvents(7));
					optionsMenu.GetComponent<NetworkView>().RPC("findEvents", RPCMode.Others, 7);
					yield break;
				}
				
				// Each keyword runs findEvents locally and on the other clients with its paired
				// number, unless that number is already the current event. Only the first match is
				// used, and the line is still sent as chat.
				if(inputField.Contains("random") && staticV.@event != 1)
				{
					StartCoroutine(optionsMenu.findEvents(1));
					optionsMenu.GetComponent<NetworkView>().RPC("findEvents", RPCMode.Others, 1);
				}
				else if(inputField.Contains("christmas") && staticV.@event != 2)
				{
					StartCoroutine(optionsMenu.findEvents(2));
					optionsMenu.GetComponent<NetworkView>().RPC("findEvents", RPCMode.Others, 2);
				}
				else if(inputField.Contains("easter") && staticV.@event != 3)
				{
					StartCoroutine(optionsMenu.findEvents(3));
					optionsMenu.GetComponent<NetworkView>().RPC("findEvents", RPCMode.Others, 3);
				}
				else if(inputField.Contains("halloween") && staticV.@event != 4)
				{
					StartCoroutine(optionsMenu.findEvents(4));
					optionsMenu.GetComponent<NetworkView>().RPC("findEvents", RPCMode.Others, 4);
				}
				else if(inputField.Contains("party") && staticV.@event != 5)
				{
					StartCoroutine(optionsMenu.findEvents(5));
					optionsMenu.GetComponent<NetworkView>().RPC("findEvents", RPCMode.Others, 5);
				}
				else if(inputField.Contains("spino") && inputField.Contains("rex") && staticV.@event != 6)
				{
					StartCoroutine(optionsMenu.findEvents(6));
					optionsMenu.GetComponent<NetworkView>().RPC("findEvents", RPCMode.Others, 6);
				}							
			}
		}
	}
	
	/// <summary>
	/// Any name outside this list, including empty or null, becomes green, so a stored entry's
	/// style name always comes from this set.
	/// </summary>
	public void checkColour()
	{
		if(tempCol != "green" && tempCol != "white" && tempCol != "blue" 
		   && tempCol != "yellow" && tempCol != "orange" && tempCol != "purple" 
		   && tempCol != "red" && tempCol != "aqua" && tempCol != "Dev" 
		   && tempCol != "pink")
			tempCol = "green";
	}
	
	/// <summary>
	/// mine 0 is an ordinary line, 2 a developer line or command, and 3 a reply to a command, which
	/// only dev and admin clients record.
	/// </summary>
	[RPC]
	public void ApplyGlobalChatText(string str, int mine, string colour)
	{
		ChatEntry e = new ChatEntry();
		e.text = str;
		
		tempChat = e.text;
		
		// Ordinary lines are stored and announced through networkAT with a Chat prefix, cut to 25
		// characters; a 40 character line shows its first 25 followed by three dots.
		if(mine == 0)
		{
			e.mine = 0;
			tempCol = colour;
			checkColour();
			e.colour = tempCol;
			entries.Add(e);

			if(tempChat.Length > 25)
			{
				tempChat = tempChat.Substring(0, 25);
				optionsMenu.networkAT("Chat: " + tempChat + "...");
			}
			else
				optionsMenu.networkAT("Chat: " + tempChat);
		}	
		else if(mine == 2)
		{
			e.mine = 2;
			// Any slash sends the line through the command checks. The first Contains that matches
			// wins, and the text after the command word is taken as the target name.
			if(e.text.Contains("/"))
			{
				if(e.text.Contains("/allclear"))
				{
					entries.Clear();
					// The recursive notice has no slash, so it lands in the plain branch and is
					// stored.
					ApplyGlobalChatText(" - Chats cleared - ", 2, staticV.colour);
				}	
				else if(e.text.Contains("/device"))
					GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.All, " - " + deviceModel + " - " + staticV.RaptorName + " - " + optionsMenu.playerScript.Customisation.text3dPN, 3, "");
				else if(e.text.Contains("/ip"))
					GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.All, " - " + Network.player.externalIP + " - " + staticV.RaptorName + " - " + optionsMenu.playerScript.Customisation.text3dPN, 3, "");
				else if(e.text.Contains("/rank"))
					GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.All, " - " + staticV.rank + " - " + staticV.RaptorName + " - " + optionsMenu.playerScript.Customisation.text3dPN, 3, "");
				else if(e.text.Contains("/ismuted"))
				{
					// Answers only when this player is muted; an unmuted player sends no reply.
					if(staticV.tempMute == 1)
						GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.All, " - Temp muted - " + staticV.RaptorName + " - " + optionsMenu.playerScript.Customisation.text3dPN, 3, "");
					else if(staticV.fullMute != 0)
						GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.All, " - Fully muted - " + staticV.RaptorName + " - " + optionsMenu.playerScript.Customisation.text3dPN, 3, "");					
				}
				else if(e.text.Contains("/allrank"))
					GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.All, " - " + staticV.RaptorName + " is rank " + staticV.rank + " - ", 2, "");					
				else if(e.text.Contains("/version"))
					GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.All, " - " + staticV.thisVersion + " - " + staticV.RaptorName + " - " + optionsMenu.playerScript.Customisation.text3dPN, 3, "");
				else if(e.text.Contains("/name"))
				{
					// "/name Old|New" becomes "Old|New" and splits into Old and New. If Old is
					// this player's saved or displayed name, the change is broadcast, set and
					// saved under RaptorsName; a line without a bar changes nothing.
					e.text = e.text.Replace("/name ", "");
					tempArray = e.text.Split("|"[0]);
					if(tempArray != null)
						if(tempArray.Length > 1)
					{
						tempArray[0] = tempArray[0].Replace("|", "");
						tempArray[1] = tempArray[1].Replace("|", "");
						if(tempArray[0] == staticV.RaptorName || tempArray[0] == optionsMenu.playerScript.Customisation.text3dPN)
						{
							GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.All, " - Changed " + staticV.RaptorName + "'s name to " + tempArray[1] + " - ", 2, "");
							staticV.RaptorName = tempArray[1];
							PlayerPrefs.SetString("RaptorsName", staticV.RaptorName);
						}
					}	
				}
				else if(e.text.Contains("/mute"))
				{
					// Only the "/mute " text is removed, and the rest must equal the whole name,
					// so "/mute Rex" acts only on a player named Rex.
					e.text = e.text.Replace("/mute ", "");
					if(e.text == staticV.RaptorName || e.text == optionsMenu.playerScript.Customisation.text3dPN)
					{
						staticV.tempMute = 1;
						GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.All, " - Temporary muted " + staticV.RaptorName + " - ", 2, "");
					}
				}
				else if(e.text.Contains("/unmute"))
				{
					e.text = e.text.Replace("/unmute ", "");
					if(e.text == staticV.RaptorName || e.text == optionsMenu.playerScript.Customisation.text3dPN)
					{
						staticV.tempMute = 0;
						GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.All, " - Un muted " + staticV.RaptorName + " - ", 2, "");
					}
				}
				else if(e.text.Contains("/fullmute"))
				{
					e.text = e.text.Replace("/fullmute ", "");
					if(e.text == staticV.RaptorName || e.text == optionsMenu.playerScript.Customisation.text3dPN)
					{
						// Integer Random.Range excludes the upper bound, so the value is 1 to 100
						// and never 0, which makes the send button's fullMute check block this
						// player.
						staticV.fullMute = Random.Range(1, 101);
						GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.All, " - Permanently muted " + staticV.RaptorName + " - ", 2, "");
						PlayerPrefs.SetInt("uhwujdnbhh", staticV.fullMute);							
					}
				}
				else if(e.text.Contains("/unfullmute"))
				{
					e.text = e.text.Replace("/unfullmute ", "");
					if(e.text == staticV.RaptorName || e.text == optionsMenu.playerScript.Customisation.text3dPN)
					{
						staticV.fullMute = 0;
						GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.All, " - Removed permanent mute on " + staticV.RaptorName + " - ", 2, "");
						PlayerPrefs.SetInt("uhwujdnbhh", staticV.fullMute);							
					}
				}
				else if(e.text.Contains("/ban"))
				{
					e.text = e.text.Replace("/ban ", "");
					if(e.text == staticV.RaptorName || e.text == optionsMenu.playerScript.Customisation.text3dPN)
					{
						staticV.tempBan = 1;
						GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.All, " - Temporary banned " + staticV.RaptorName + " - ", 2, "");
						// After announcing the ban, the player drops the connection, allowing 500
						// ms to notify peers, and removes any hosted game from the master server
						// list.
						Network.Disconnect(500);
						MasterServer.UnregisterHost();							
					}
				}
				else if(e.text.Contains("/fullban"))
				{
					e.text = e.text.Replace("/fullban ", "");
					if(e.text == staticV.RaptorName || e.text == optionsMenu.playerScript.Customisation.text3dPN)
					{
						// Also starts CheatSubmitter.sendCheat and stores a value from 1 to 100 in
						// PlayerPrefs before disconnecting the same way as a temporary ban.
						StartCoroutine(CheatSubmitter.sendCheat());
						staticV.fullBan = Random.Range(1, 101);
						GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.All, " - Permanently banned " + staticV.RaptorName + " - ", 2, "");
						PlayerPrefs.SetInt("hug8ui02i3", staticV.fullBan);							
						Network.Disconnect(500);
						MasterServer.UnregisterHost();							
					}
				}
				else
				{
					// A slash line that matches no command is shown like any developer line.
					tempCol = colour;
					checkColour();
					e.colour = tempCol;
					entries.Add(e);

					// Developer lines go to networkAT without the Chat prefix and are cut at 35
					// characters.
					if(tempChat.Length > 35)
					{
						tempChat = tempChat.Substring(0, 35);
						optionsMenu.networkAT(tempChat + "...");
					}
					else
						optionsMenu.networkAT(tempChat);
				}
			}
			else
			{
				tempCol = colour;
				checkColour();
				e.colour = tempCol;
				entries.Add(e);
				
				if(tempChat.Length > 35)
				{
					tempChat = tempChat.Substring(0, 35);
					optionsMenu.networkAT(tempChat + "...");
				}
				else
					optionsMenu.networkAT(tempChat);
			}
		}
		
		// Drops one oldest entry per call: after the 26th line a normal client is back to 25
		// entries, and a dev or admin client keeps up to 50.
		if(staticV.isDev || staticV.isAdmin)
		{
			if(entries.Count > 50)
				entries.RemoveAt(0);
			
			// Replies with mine 3 are added after the trim and only on dev and admin clients, so
			// other players never see command answers.
			if(mine == 3)
			{
				e.mine = 3;
				tempCol = colour;
				checkColour();
				e.colour = tempCol;
				entries.Add(e);
			}	
		}
		else
		{			
			if(entries.Count > 25)
				entries.RemoveAt(0);
		}
		
		// Far past any content height; the scroll view clamps it, which shows the newest line on
		// the next draw.
		scrollPosition.y = 100000;
	}

	// The chat window OptionsMenu draws: the lines, the text field and the send button.
	public void GlobalChatWindow(int id)
	{
		// Content height grows by 20 units per entry, so 25 entries at heightScale 1 give 500 in a
		// view 195 high, and the view starts scrolling after about ten lines.
		scrollPosition = GUI.BeginScrollView(new Rect(0, 0, 480*widthScale, 195*heightScale), scrollPosition, new Rect(0, 0, 440*widthScale, 20*heightScale*entries.Count));
		int line = 0;
		foreach(ChatEntry entry in entries)
		{
			// entry.colour is passed as the GUIStyle name, so each line is drawn with the style of
			// that name in the active skin.
			GUI.Label(new Rect(5*widthScale, line*20*heightScale, 435*widthScale, 20*heightScale), entry.text, entry.colour);
			line++;
		}
		GUI.EndScrollView();

		// charLimit caps what can be typed at 109 or 218 characters.
		inputField = GUI.TextField(new Rect(5*widthScale, 200*heightScale, 380*widthScale, 35*heightScale), inputField, charLimit);

		if(GUI.Button(new Rect(390*widthScale, 197*heightScale, 85*widthScale, 40*heightScale), "", "send"))
		{
			// A line goes out at most once every 3 s, never twice the same, never while muted.
			if(buttonWaited && waited && inputField != previousInput && staticV.tempMute == 0 && staticV.fullMute == 0)
			{
				// Both waits start before the line is processed, so command lines and censored
				// lines count toward the limit too.
				StartCoroutine(ButtonWait());
				StartCoroutine(pleaseWait());
				// Stored before censoring, so the repeat check compares what the player typed.
				previousInput = inputField;

				censor.inputField = inputField;
				// checkWords reads the text set on censor just before and returns the line used
				// from here on.
				inputField = censor.checkWords(0);

				// StartCoroutine runs commands at once up to its first yield, so a command that
				// answers without yielding has already cleared inputField before the check below.
				if(staticV.isDev || staticV.isAdmin)
					StartCoroutine(commands(2));
				else
					StartCoroutine(commands(0));

				// A command clears inputField when it has answered.
				if(inputField != "")
				{
					// Sent to All, so this client also adds the line through the same RPC path
					// with mine 0.
					GetComponent<NetworkView>().RPC ("ApplyGlobalChatText", RPCMode.All, staticV.RaptorName + ": " + inputField, 0, staticV.colour);
					inputField = "";
				}
			}
		}
	}
}
