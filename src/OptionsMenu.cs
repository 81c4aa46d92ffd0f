/*
 * Draws the in-game immediate-mode GUI for a networked match: the defeated screen, the settings
 * panel with its three tabs, the host's player list, the chat toggle and up to three timed
 * adventure messages. Start sizes everything from a 480x320 reference layout and finds scene
 * objects by name. It then applies the stored camera, graphics and effect settings before the
 * first OnGUI pass. Most settings live as strings in the static staticV holder: buttons cycle
 * those strings and call the matching apply method, and closeOptions writes them to PlayerPrefs.
 * Boss hat events reach clients through the findEvents RPC, and other peers send messages through
 * networkAT.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class OptionsMenu : MonoBehaviour
{
	/// <summary>
	/// Scale factors from the 480x320 reference layout to the real screen, set in Start; e.g. a
	/// 1920x1080 screen gives 4 and 3.375. Most rects multiply design coordinates by these, while
	/// square buttons use heightScale on both axes so they keep their shape.
	/// </summary>
	private float widthScale;
	private float heightScale;
	private NetworkLevelLoad networkLL;
	/// <summary>
	/// Texts of the three adventure message lines drawn under the chat button; the matching
	/// at1..at3 flags mark a line as taken by a running adventuretext coroutine.
	/// </summary>
	private string adventureText1;
	private string adventureText2;
	private string adventureText3;
	private bool at1;
	private bool at2;
	private bool at3;
	/// <summary>
	/// Set by ShowDefeatedButtons five seconds after defeat; until then the restart and close
	/// buttons are not drawn.
	/// </summary>
	private bool showDefeatedButtons;
	public bool showOptionsMenu;
	private bool isServer;
	private GameObject buttonThud;
	private string tabStatus;
	/// <summary>
	/// Selected settings tab: 1 is "Other" (map, bosses, volume), 2 is "Graphics &amp; Controls", 3
	/// is "Players".
	/// </summary>
	private int optionsStatus;
	public NetworkPlayers playerScript;
	private NetworkSpawnBosses networkSpawnBosses;
	public NetworkPlayerSpawn networkPlayerSpawn;
	private GameObject player;
	/// <summary>
	/// Guards the defeated screen so ShowDefeatedButtons starts only once per defeat; restart sets
	/// it back to 0.
	/// </summary>
	private int defeatedDoOnce;
	private bool showControls;
	public GameObject lowOBJ;
	public GameObject normalOBJ;
	public Chat chat;
	public GameObject lightObj;
	public GameObject cameraObj;
	public GUISkin customSkin;
	public GUISkin customSkinChat;
	private AdvertManager advertManager;
	/// <summary>
	/// Chat window rect; GUI.Window returns the possibly dragged rect, which is stored back here on
	/// each pass.
	/// </summary>
	private Rect window;
	/// <summary>
	/// Colour captured when chat opens, so that closing chat can tell whether the player picked a
	/// new colour.
	/// </summary>
	private string tempColour;
	/// <summary>
	/// Counts kicks made from the player list by a host who is neither dev nor admin; it is
	/// compared against twice staticV.PlayerAmount.
	/// </summary>
	private int autoMute;
	public GameObject[] eventObj;
	/// <summary>
	/// Last event applied by findEvents; used to skip a repeat of the same nonzero event.
	/// </summary>
	private int tempEvent;
	/// <summary>
	/// Player objects matched by name; getPlayers rebuilds this list only when staticV.isDev is
	/// set.
	/// </summary>
	public List<GameObject> playersList;
	private bool foundPN;
	private NetworkPlayers np;
	/// <summary>
	/// Style suffix appended to "menuTab", so the selected tab draws with the "menuTabActive"
	/// style.
	/// </summary>
	private string optionsTab;
	/// <summary>
	/// Map index 1..12, kept in step with mapType through setMap and getMap.
	/// </summary>
	private int mapNo;
	private string mapType;
	/// <summary>
	/// Volume step 0..10 shown in the menu; staticV.volume holds the same value divided by 10.
	/// </summary>
	private int volume;
	/// <summary>
	/// Field of view the camera eases toward on each GUI pass. defaultFov is the resting value
	/// chosen by setCameraDistance, while menus, chat and defeat push fov to 75 or 90 for a while.
	/// </summary>
	public int fov;
	public int defaultFov;
	private string tempName;
	public GameObject[] playersArray;

	Vector2 scrollViewVector;

	public OptionsMenu()
	{
		this.adventureText1 = string.Empty;
		this.adventureText2 = string.Empty;
		this.adventureText3 = string.Empty;
		this.tabStatus = "unhighlightedButton";
		this.optionsStatus = 1;
		// widthScale and heightScale are still zero here, so this rect has no size until Start
		// rebuilds it with real scales.
		this.window = new Rect(0, 40 * this.heightScale, 480 * this.widthScale, 240 * this.heightScale);
		this.tempColour = string.Empty;
		this.optionsTab = "Active";
		this.mapNo = 1;
		this.mapType = "Lava Pit";
		this.volume = 10;
		this.fov = 60;
		this.defaultFov = 60;
		this.tempName = string.Empty;
		scrollViewVector = Vector2.zero;
	}

	public virtual void Start()
	{
		// Dividing by float literals keeps the fraction; e.g. a 1280x720 screen gives about 2.667
		// and 2.25.
		this.widthScale = Screen.width / 480f;
		this.heightScale = Screen.height / 320f;
		this.window = new Rect(0, 40 * this.heightScale, 480 * this.widthScale, 240 * this.heightScale);
		// Font sizes follow heightScale only and are truncated to int; e.g. at 720 pixels high, 9
		// * 2.25 = 20.25 becomes 20. The indices select entries in customSkin's customStyles array
		// and must match that skin's order.
		this.customSkin.customStyles[5].fontSize = (int)(9 * this.heightScale);
		this.customSkin.customStyles[8].fontSize = (int)(12 * this.heightScale);
		this.customSkin.customStyles[16].fontSize = (int)(80 * this.heightScale);
		this.customSkin.customStyles[19].fontSize = (int)(14 * this.heightScale);
		this.customSkin.customStyles[20].fontSize = (int)(16 * this.heightScale);
		this.customSkin.label.fontSize = (int)(13 * this.heightScale);
		this.customSkin.box.fontSize = (int)(14 * this.heightScale);
		// The player list subtracts this same 50 * heightScale scrollbar width from its scroll
		// content width in OnGUI.
		this.customSkin.verticalScrollbar.fixedWidth = 50 * this.heightScale;
		this.customSkin.verticalScrollbarThumb.fixedWidth = 50 * this.heightScale;

		// Players of rank 10 or below see the controls overlay on arrival, and their menu opens on
		// the Graphics & Controls tab.
		if (staticV.rank <= 10)
			this.showControls = true;

		// The host announces whatever event is already stored in staticV when the scene starts;
		// clients receive it through the findEvents RPC instead.
		if (Network.isServer)
		{
			this.isServer = true;
			this.StartCoroutine(this.findEvents(staticV.@event));
		}

		// If any one of the five references is missing, all five are looked up by name, replacing
		// any set in the inspector. This must run before the apply calls below, which use
		// lightObj, cameraObj, lowOBJ and normalOBJ.
		if (!this.lightObj || !this.cameraObj || !this.chat || !this.lowOBJ || !this.normalOBJ)
		{
			this.lowOBJ = GameObject.Find("LowOBJ");
			this.normalOBJ = GameObject.Find("NormalOBJ");
			this.lightObj = GameObject.Find("Light");
			this.cameraObj = GameObject.Find("Main Camera");
			this.chat = (Chat)GameObject.Find("Chat").GetComponent(typeof(Chat));
		}

		// Applies the stored settings: camera distance sets defaultFov, graphics sets quality and
		// clip distance, effects set the light, and getMap reads the scene name into mapType and
		// mapNo.
		this.setCameraDistance();
		this.setGraphics();
		this.setEffects();
		this.getMap();

		if (staticV.rank <= 10)
			this.optionsStatus = 2;

		AudioListener.volume = staticV.volume;

		// Truncates the stored volume to an int step from 0 to 10 for the menu display.
		this.volume = (int)(staticV.volume * 10);
		this.buttonThud = GameObject.Find("ButtonThud");
		this.networkSpawnBosses = (NetworkSpawnBosses)this.GetComponent(typeof(NetworkSpawnBosses));
		// These lookups expect the MasterSpawn and NetworkLevelLoad(Clone) objects to exist
		// already; "(Clone)" is the name Unity gives an instantiated copy of a prefab.
		this.networkPlayerSpawn = (NetworkPlayerSpawn)GameObject.Find("MasterSpawn").GetComponent(typeof(NetworkPlayerSpawn));
		this.networkLL = (NetworkLevelLoad)GameObject.Find("NetworkLevelLoad(Clone)").GetComponent(typeof(NetworkLevelLoad));

		// In dev mode autoLevel calls levels() on the host after six minutes.
		if (staticV.isDev)
			this.StartCoroutine(this.autoLevel());

		// The advert manager is optional; every adUp call below checks this field first.
		GameObject advertManagerObject = GameObject.Find("AdvertManager");
		if (advertManagerObject)
			this.advertManager = (AdvertManager)advertManagerObject.GetComponent(typeof(AdvertManager));
	}

	public virtual void OnPlayerConnected(NetworkPlayer player)
	{
		// Unity calls this on the server when a client joins. The RPC sends the current event to
		// the other peers. The local call usually does nothing, because tempEvent already equals
		// the event set in Start.
		if (staticV.@event != 0)
		{
			this.GetComponent<NetworkView>().RPC("findEvents", RPCMode.Others, staticV.@event);
			this.StartCoroutine(this.findEvents(staticV.@event));
		}
	}

	/// <summary>
	/// Host-side sweep that closes every connection with no matching player object. A connection is
	/// kept only if some entry in playersList has a NetworkPlayers whose PlayerName equals the
	/// connection's string form. getPlayers refreshes the list only in dev mode, so otherwise its
	/// current contents decide; with an empty list every connection is closed.
	/// </summary>
	public virtual void afkCheck()
	{
		this.getPlayers();
		this.chat.ApplyGlobalChatText(" - Checking for afk's - ", 3, staticV.colour);
		for (int i = Network.connections.Length - 1; i >= 0; i--)
		{
			this.foundPN = false;
			this.np = null;
			for (int j = 0; j < this.playersList.Count; j++)
			{
				if (this.playersList[j])
				{
					this.np = (NetworkPlayers)this.playersList[j].gameObject.GetComponent(typeof(NetworkPlayers));
					if (this.np && this.np.PlayerName + string.Empty == Network.connections[i] + string.Empty)
						this.foundPN = true;
				}
			}
			if (!this.foundPN)
			{
				// The kick notice goes to every peer through the chat's NetworkView before the
				// connection is closed with a disconnect notification.
				this.chat.GetComponent<NetworkView>().RPC("ApplyGlobalChatText", RPCMode.All, new object[]{" - Kicked player " + Network.connections[i] + " for being afk - ", 0, staticV.colour});
				Network.CloseConnection(Network.connections[i], true);
			}
		}
	}

	/// <summary>
	/// RPC and coroutine that applies a boss hat event: codes 1 to 6 turn an event on and 7 turns
	/// it off. The guard lets a call through when the code differs from the last one applied or
	/// when none is applied; e.g. calling with 3 twice runs the body once. Every object tagged
	/// "Event" receives setEvent with the code, and the announcement follows 0.1 seconds later.
	/// </summary>
	[RPC]
	public virtual IEnumerator findEvents(int @event)
	{
		if (this.tempEvent != @event || this.tempEvent == 0)
		{
			staticV.@event = @event;
			this.tempEvent = @event;
			GameObject[] eventObjects = GameObject.FindGameObjectsWithTag("Event");
			for (int i = 0, xLength = eventObjects.Length; i < xLength; i++)
			{
				eventObjects[i].SendMessage("setEvent", @event, SendMessageOptions.DontRequireReceiver);
			}
			yield return new WaitForSeconds(0.1f);
			// The announcement reads staticV.event after the wait, so it reflects any change made
			// during those 0.1 seconds.
			if (staticV.@event == 1)
				this.chat.ApplyGlobalChatText(" - Random boss hat event activated - ", 0, staticV.colour);
			else if (staticV.@event == 2)
				this.chat.ApplyGlobalChatText(" - Christmas boss hat event activated - ", 0, staticV.colour);
			else if (staticV.@event == 3)
				this.chat.ApplyGlobalChatText(" - Easter boss hat event activated - ", 0, staticV.colour);
			else if (staticV.@event == 4)
				this.chat.ApplyGlobalChatText(" - Halloween boss hat event activated - ", 0, staticV.colour);
			else if (staticV.@event == 5)
				this.chat.ApplyGlobalChatText(" - Party boss hat event activated - ", 0, staticV.colour);
			else if (staticV.@event == 6)
				this.chat.ApplyGlobalChatText(" - Spino-Rex boss event activated - ", 0, staticV.colour);
			// Code 7 is still sent to the event objects above. Both stored values then return to
			// 0, so any later event passes the guard again, including a repeat of the last one.
			if (staticV.@event == 7)
			{
				this.chat.ApplyGlobalChatText(" - Boss hat event turned off - ", 0, staticV.colour);
				staticV.@event = 0;
				this.tempEvent = 0;
			}
		}
	}

	/// <summary>
	/// Dev-mode timer started once from Start: after 360 seconds the host calls levels() on
	/// NetworkLevelLoad, and a client does nothing.
	/// </summary>
	public virtual IEnumerator autoLevel()
	{
		yield return new WaitForSeconds(360);
		if (Network.isServer)
			this.networkLL.levels();
	}

	/// <summary>
	/// Caches the local player's object and its NetworkPlayers script. It searches only while
	/// player is unset, and if several objects are named raptorbonedMine the last one found wins.
	/// OnGUI calls this on every pass, and the settings and chat buttons stay hidden until
	/// playerScript is found.
	/// </summary>
	public virtual void findPlayer()
	{
		if (!this.player)
		{
			this.playersArray = GameObject.FindGameObjectsWithTag("Player");
			for (int i = 0, xLength = this.playersArray.Length; i < xLength; i++)
			{
				if (this.playersArray[i].name == "raptorboned" + "Mine")
				{
					this.player = this.playersArray[i].gameObject;
					this.playerScript = (NetworkPlayers)this.playersArray[i].GetComponent(typeof(NetworkPlayers));
				}
			}
		}
	}

	/// <summary>
	/// playersArray always gets a fresh list of objects tagged "Player", which the non-dev player
	/// list uses. In dev mode playersList is rebuilt from every GameObject whose name contains
	/// raptorboned, which scans all scene objects.
	/// </summary>
	public virtual void getPlayers()
	{
		this.playersArray = GameObject.FindGameObjectsWithTag("Player");
		if (staticV.isDev)
		{
			this.playersList.Clear();
			GameObject[] gos = (GameObject[])FindObjectsOfType(typeof(GameObject));
			for (int i = 0, xLength = gos.Length; i < xLength; i++)
			{
				if (gos[i].name.Contains("raptorboned"))
					this.playersList.Add(gos[i]);
			}
		}
	}

	/// <summary>
	/// Runs for every GUI event, so each button is both drawn and tested here. The flow splits on
	/// staticV.defeated: either the defeated screen, or the controls overlay, settings menu and
	/// chat controls. Branches that change camera or menu state set fov, and the first lines ease
	/// the camera toward it.
	/// </summary>
	public virtual void OnGUI()
	{
		// Compared with networkSpawnBosses.showButton to pick the tint of the boss buttons.
		bool toggle = true;
		this.findPlayer();

		if (this.cameraObj)
			this.cameraObj.GetComponent<Camera>().fieldOfView = Mathf.Lerp(this.cameraObj.GetComponent<Camera>().fieldOfView, this.fov, Time.deltaTime * 1f);
		GUI.skin = this.customSkin;
		if (staticV.defeated)
		{
			// Defeat widens the view; restart restores defaultFov.
			this.fov = 75;
			GUI.Label(new Rect(50 * this.widthScale, 100 * this.heightScale, 380 * this.widthScale, 80 * this.heightScale), "Defeated!", "labelRed");
			if (this.showDefeatedButtons)
			{
				if (this.showDefeatedButtons)
					GUI.color = new Color(1, 1, 1, 1f);
				else
					GUI.color = new Color(1, 1, 1, 0.5f);

				// Restart revives the local player: it clears the defeated state and the
				// once-guard, recomputes rank and respawns through NetworkPlayerSpawn.
				if (GUI.Button(new Rect(Screen.width / 2 - 100 * this.widthScale, 190 * this.heightScale, 50 * this.heightScale, 50 * this.heightScale), string.Empty, "restart") && this.showDefeatedButtons)
				{
					if (this.buttonThud)
						this.buttonThud.GetComponent<AudioSource>().Play();
					staticV.defeated = false;
					this.showDefeatedButtons = false;
					this.defeatedDoOnce = 0;
					// Rank is the sum of boss kills, games played counted twice, pages viewed,
					// deaths and exp, divided by 100; e.g. a total of 1000 gives rank 10.
					staticV.rank = (staticV.BossesKilledAnk + staticV.BossesKilledCar + staticV.BossesKilledSuff + staticV.BossesKilledTri + staticV.BossesKilledTank + staticV.BossesKilledTrex + staticV.BossesKilledSpino + staticV.GamesPlayed * 2 + staticV.PagesViewed + staticV.TimesDied + staticV.exp) / 100;
					this.networkPlayerSpawn.spawnPlayer();
					this.fov = this.defaultFov;
				}
				if (GUI.Button(new Rect(Screen.width / 2 + 50 * this.widthScale, 190 * this.heightScale, 50 * this.heightScale, 50 * this.heightScale), string.Empty, "close")
				    && this.showDefeatedButtons)
				{
					if (this.buttonThud)
						this.buttonThud.GetComponent<AudioSource>().Play();
					// Leaving disconnects with a 500 ms timeout and removes this host from the
					// master server list.
					Network.Disconnect(500);
					MasterServer.UnregisterHost();
				}
				GUI.color = new Color(1, 1, 1, 1f);
			}
			else
			{
				// The first pass of the defeated screen starts the timer that reveals the buttons.
				if (this.defeatedDoOnce == 0 && !this.showDefeatedButtons)
				{
					this.defeatedDoOnce = 1;
					this.StartCoroutine(this.ShowDefeatedButtons());
				}
			}
		}
		else
		{
			// The controls overlay is one large button, and clicking it dismisses the overlay.
			if (this.showControls && !this.chat.showChat)
			{
				if (GUI.Button(new Rect(Screen.width / 2 - 160 * this.heightScale, 70 * this.heightScale, 320 * this.heightScale, 180 * this.heightScale), string.Empty, "controls"))
					this.showControls = false;
			}
			// The settings and chat controls wait until findPlayer has found the local player
			// script, and the settings button is hidden while chat is open.
			if (!this.chat.showChat && this.playerScript)
			{
				if (!this.showOptionsMenu)
				{
					// Joystick button 7 works like the settings button; while the menu is open,
					// the same key closes it.
					if (GUI.Button(new Rect(Screen.width - 35 * this.heightScale, 0 * this.heightScale, 35 * this.heightScale, 35 * this.heightScale), string.Empty, "settings") || Input.GetKeyDown(KeyCode.JoystickButton7))
					{
						if (!this.showOptionsMenu)
						{
							if (this.buttonThud)
								this.buttonThud.GetComponent<AudioSource>().Play();
							// Opening the menu hides the controls overlay and the player's own GUI
							// and widens the view to 75.
							this.showOptionsMenu = true;
							this.showControls = false;
							if (this.playerScript)
								this.playerScript.hideGUI();
							this.fov = 75;
						}
					}
				}
				else
				{
					// Quit disconnects directly; unlike the close button it does not go through
					// closeOptions, which is where save is called.
					if (GUI.Button(new Rect(-23 * this.heightScale, 40 * this.heightScale, 100 * this.heightScale, 40 * this.heightScale), "Quit", "menuTab"))
					{
						if (this.buttonThud)
							this.buttonThud.GetComponent<AudioSource>().Play();
						Network.Disconnect(500);
						MasterServer.UnregisterHost();
					}
					GUI.Label(new Rect(46 * this.heightScale, 50 * this.heightScale, 20 * this.heightScale, 20 * this.heightScale), string.Empty, "close");
					// Closing goes through closeOptions, which saves all settings to PlayerPrefs
					// and restores the player GUI.
					if (GUI.Button(new Rect(Screen.width - 40 * this.heightScale, 8 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "settingsClose")
					    || Input.GetKeyDown(KeyCode.JoystickButton7))
					{
						if (this.showOptionsMenu)
							this.closeOptions();
					}
					// Each tab sets optionsTab just before its own button, so only the selected
					// tab gets the Active style.
					if (this.optionsStatus == 1)
						this.optionsTab = "Active";
					else
						this.optionsTab = string.Empty;
					if (GUI.Button(new Rect(5 * this.heightScale, 100 * this.heightScale, 100 * this.heightScale, 40 * this.heightScale), "Other", "menuTab" + this.optionsTab))
					{
						this.GetComponent<AudioSource>().Play();
						this.optionsStatus = 1;
					}
					if (this.optionsStatus == 2)
						this.optionsTab = "Active";
					else
						this.optionsTab = string.Empty;
					if (GUI.Button(new Rect(5 * this.heightScale, 160 * this.heightScale, 100 * this.heightScale, 40 * this.heightScale), "Graphics &\nControls", "menuTab" + this.optionsTab))
					{
						this.GetComponent<AudioSource>().Play();
						this.optionsStatus = 2;
					}
					if (this.optionsStatus == 3)
						this.optionsTab = "Active";
					else
						this.optionsTab = string.Empty;
					if (GUI.Button(new Rect(5 * this.heightScale, 220 * this.heightScale, 100 * this.heightScale, 40 * this.heightScale), "Players", "menuTab" + this.optionsTab))
					{
						// The Players tab refreshes playersArray (and playersList in dev mode)
						// once when clicked, not on every pass.
						this.getPlayers();
						this.GetComponent<AudioSource>().Play();
						this.optionsStatus = 3;
					}
					// Two white bars along the left and top edges frame the menu.
					GUI.Label(new Rect(0, 0, 8 * this.heightScale, Screen.height), string.Empty, "white");
					GUI.Label(new Rect(0, 0, Screen.width, 8 * this.heightScale), string.Empty, "white");
					if (this.optionsStatus == 1)
					{
						// Only the host can change the map or spawn bosses; clients get a
						// read-only summary.
						if (this.isServer)
						{
							GUI.Label(new Rect(210 * this.widthScale, 80 * this.heightScale, 210 * this.widthScale, 40 * this.heightScale), string.Empty, "pixelBox");
							if (GUI.Button(new Rect(160 * this.widthScale, 80 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "arrowL"))
							{
								// The arrows wrap the map index through 1..12; e.g. left from 1
								// gives 12, and right from 12 gives 1.
								this.mapNo--;
								if (this.mapNo < 1)
									this.mapNo = 12;
								this.setMap(this.mapNo);
								this.GetComponent<AudioSource>().Play();
							}
							if (GUI.Button(new Rect(430 * this.widthScale, 80 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "arrowR"))
							{
								this.mapNo++;
								if (this.mapNo > 12)
									this.mapNo = 1;
								this.setMap(this.mapNo);
								this.GetComponent<AudioSource>().Play();
							}
							GUI.Box(new Rect(210 * this.widthScale, 81 * this.heightScale, 210 * this.widthScale, 20 * this.heightScale), "map selection");
							GUI.Label(new Rect(210 * this.widthScale, 100 * this.heightScale, 210 * this.widthScale, 20 * this.heightScale), this.mapType, "label2");
							if (GUI.Button(new Rect(210 * this.widthScale, 130 * this.heightScale, 100 * this.widthScale, 30 * this.heightScale), string.Empty, "pixelBox"))
							{
								// The int overload of Random.Range excludes its upper bound, so
								// this picks a map from 1 to 12.
								this.setMap(UnityEngine.Random.Range(1, 13));
								this.GetComponent<AudioSource>().Play();
							}
							GUI.Box(new Rect(210 * this.widthScale, 130 * this.heightScale, 70 * this.widthScale, 30 * this.heightScale), "random");
							GUI.Label(new Rect(280 * this.widthScale, 136 * this.heightScale, 20 * this.heightScale, 20 * this.heightScale), string.Empty, "restart");
							if (GUI.Button(new Rect(320 * this.widthScale, 130 * this.heightScale, 100 * this.widthScale, 30 * this.heightScale), string.Empty, "pixelBox"))
							{
								// Go stores the chosen map name in staticV.MapType before asking
								// NetworkLevelLoad to load it. Nothing loads without networkLL or
								// with an empty name.
								staticV.MapType = this.mapType;
								if (this.networkLL && this.mapType != string.Empty)
									this.networkLL.LevelLoad();
							}
							GUI.Box(new Rect(320 * this.widthScale, 130 * this.heightScale, 70 * this.widthScale, 30 * this.heightScale), "go !");
							GUI.Label(new Rect(390 * this.widthScale, 136 * this.heightScale, 20 * this.heightScale, 20 * this.heightScale), string.Empty, "arrowR");
							// Boss buttons draw at full alpha when a spawn is available and at
							// half alpha otherwise. In dev mode they always look available, but
							// the click still needs showButton.
							if (this.networkSpawnBosses.showButton == toggle || staticV.isDev)
								GUI.color = new Color(1, 1, 1, 1f);
							else
								GUI.color = new Color(1, 1, 1, 0.5f);
							if (GUI.Button(new Rect(210 * this.widthScale, 230 * this.heightScale, 100 * this.widthScale, 30 * this.heightScale), string.Empty, "pixelBox") && this.networkSpawnBosses.showButton)
							{
								this.GetComponent<AudioSource>().Play();
								this.networkSpawnBosses.remoteSpawn();
								// In offline play, players who are neither dev nor admin get adUp
								// with 2 plus the four mute and ban counters; e.g. tempMute 1 with
								// the rest at 0 gives 3.
								if (this.advertManager && staticV.playOffline && !staticV.isDev && !staticV.isAdmin)
									this.advertManager.adUp(2 + staticV.tempMute + staticV.fullMute + staticV.fullBan + staticV.tempBan);
							}
							GUI.Box(new Rect(210 * this.widthScale, 232 * this.heightScale, 100 * this.widthScale, 15 * this.heightScale), "spawn:");
							GUI.Box(new Rect(210 * this.widthScale, 245 * this.heightScale, 100 * this.widthScale, 15 * this.heightScale), "random boss", "label2");
							// The mecha t-rex also needs rank 666 or dev mode. Here && binds
							// tighter than ||, so dev mode alone gives full alpha.
							if (this.networkSpawnBosses.showButton == toggle && staticV.rank >= 666 || staticV.isDev)
								GUI.color = new Color(1, 1, 1, 1f);
							else
								GUI.color = new Color(1, 1, 1, 0.5f);
							if (GUI.Button(new Rect(320 * this.widthScale, 230 * this.heightScale, 100 * this.widthScale, 30 * this.heightScale), string.Empty, "pixelBox") && this.networkSpawnBosses.showButton && (staticV.rank >= 666 || staticV.isDev))
							{
								this.GetComponent<AudioSource>().Play();
								this.networkSpawnBosses.remoteSpawnTrexMecha();
								if (this.advertManager && staticV.playOffline && !staticV.isDev && !staticV.isAdmin)
									this.advertManager.adUp(2 + staticV.tempMute + staticV.fullMute + staticV.fullBan + staticV.tempBan);
							}
							GUI.Box(new Rect(320 * this.widthScale, 232 * this.heightScale, 100 * this.widthScale, 15 * this.heightScale), "spawn:");
							GUI.Box(new Rect(320 * this.widthScale, 245 * this.heightScale, 100 * this.widthScale, 15 * this.heightScale), "mecha t-rex", "label2");
							// Resets the tint so later controls draw at full alpha.
							GUI.color = new Color(1, 1, 1, 1f);
						}
						else
						{
							GUI.Label(new Rect(210 * this.widthScale, 70 * this.heightScale, 210 * this.widthScale, 60 * this.heightScale), string.Empty, "pixelBox");
							GUI.Box(new Rect(210 * this.widthScale, 72 * this.heightScale, 210 * this.widthScale, 20 * this.heightScale), "map: " + this.mapType);
							GUI.Label(new Rect(210 * this.widthScale, 90 * this.heightScale, 210 * this.widthScale, 40 * this.heightScale), "(only host can change\nmap and spawn bosses)", "label2");
						}
						GUI.Label(new Rect(210 * this.widthScale, 180 * this.heightScale, 210 * this.widthScale, 40 * this.heightScale), string.Empty, "pixelBox");
						if (GUI.Button(new Rect(160 * this.widthScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "arrowL"))
						{
							// The volume arrows wrap through 0..10 and apply at once; e.g. right
							// from 10 gives 0, and step 7 sets AudioListener.volume to 0.7.
							this.volume--;
							if (this.volume < 0)
								this.volume = 10;
							staticV.volume = this.volume / 10f;
							AudioListener.volume = staticV.volume;
							this.GetComponent<AudioSource>().Play();
						}
						if (GUI.Button(new Rect(430 * this.widthScale, 180 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "arrowR"))
						{
							this.volume++;
							if (this.volume > 10)
								this.volume = 0;
							staticV.volume = this.volume / 10f;
							AudioListener.volume = staticV.volume;
							this.GetComponent<AudioSource>().Play();
						}
						GUI.Box(new Rect(210 * this.widthScale, 182 * this.heightScale, 210 * this.widthScale, 20 * this.heightScale), "volume");
						GUI.Label(new Rect(210 * this.widthScale, 200 * this.heightScale, 210 * this.widthScale, 20 * this.heightScale), this.volume + string.Empty, "label2");
					}
					else 
					{
						if (this.optionsStatus == 2)
						{
							GUI.Label(new Rect(210 * this.widthScale, 70 * this.heightScale, 210 * this.widthScale, 60 * this.heightScale), string.Empty, "pixelBox");
							if (GUI.Button(new Rect(160 * this.widthScale, 80 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "arrowL"))
							{
								// Left cycles Low, High, Medium, Low, and right runs the other
								// way. A quality string outside these three stays unchanged, and
								// setGraphics then treats it like High.
								if (staticV.quality == "Low")
									staticV.quality = "High";
								else if (staticV.quality == "High")
									staticV.quality = "Medium";
								else if (staticV.quality == "Medium")
									staticV.quality = "Low";
								this.setGraphics();
								this.GetComponent<AudioSource>().Play();
							}
							if (GUI.Button(new Rect(430 * this.widthScale, 80 * this.heightScale, 40 * this.heightScale, 40 * this.heightScale), string.Empty, "arrowR"))
							{
								if (staticV.quality == "High")
									staticV.quality = "Low";
								else if (staticV.quality == "Low")
									staticV.quality = "Medium";
								else if (staticV.quality == "Medium")
									staticV.quality = "High";
								this.setGraphics();
								this.GetComponent<AudioSource>().Play();
							}
							GUI.Box(new Rect(210 * this.widthScale, 72 * this.heightScale, 210 * this.widthScale, 20 * this.heightScale), "graphics: " + staticV.quality);
							GUI.Label(new Rect(210 * this.widthScale, 90 * this.heightScale, 210 * this.widthScale, 40 * this.heightScale), "lower graphics / effects for\nbetter performance (less lag)", "label2");
							if (GUI.Button(new Rect(160 * this.widthScale, 150 * this.heightScale, 100 * this.widthScale, 30 * this.heightScale), string.Empty, "pixelBox"))
							{
								// Shadows and lights depend on each other through setEffects:
								// turning shadows on forces lights on, and turning lights off
								// forces shadows off.
								if (staticV.shadows == "Off")
									staticV.shadows = "On";
								else
									staticV.shadows = "Off";
								this.setEffects();
								this.GetComponent<AudioSource>().Play();
							}
							GUI.Box(new Rect(160 * this.widthScale, 152 * this.heightScale, 100 * this.widthScale, 15 * this.heightScale), "shadows");
							GUI.Box(new Rect(160 * this.widthScale, 165 * this.heightScale, 100 * this.widthScale, 15 * this.heightScale), staticV.shadows, "label2");
							if (GUI.Button(new Rect(270 * this.widthScale, 150 * this.heightScale, 100 * this.widthScale, 30 * this.heightScale), string.Empty, "pixelBox"))
							{
								if (staticV.lights == "Off")
									staticV.lights = "On";
								else
									staticV.lights = "Off";
								this.setEffects();
								this.GetComponent<AudioSource>().Play();
							}
							GUI.Box(new Rect(270 * this.widthScale, 152 * this.heightScale, 100 * this.widthScale, 15 * this.heightScale), "lights");
							GUI.Box(new Rect(270 * this.widthScale, 165 * this.heightScale, 100 * this.widthScale, 15 * this.heightScale), staticV.lights, "label2");
							if (GUI.Button(new Rect(380 * this.widthScale, 150 * this.heightScale, 100 * this.widthScale, 30 * this.heightScale), string.Empty, "pixelBox"))
							{
								// Blood only changes the stored string; no apply method runs here.
								if (staticV.blood == "Off")
									staticV.blood = "On";
								else
									staticV.blood = "Off";
								this.GetComponent<AudioSource>().Play();
							}
							GUI.Box(new Rect(380 * this.widthScale, 152 * this.heightScale, 100 * this.widthScale, 15 * this.heightScale), "blood");
							GUI.Box(new Rect(380 * this.widthScale, 165 * this.heightScale, 100 * this.widthScale, 15 * this.heightScale), staticV.blood, "label2");
							if (GUI.Button(new Rect(160 * this.widthScale, 200 * this.heightScale, 100 * this.widthScale, 30 * this.heightScale), string.Empty, "pixelBox"))
							{
								// Camera view cycles Normal, Up close, Far out; setCameraDistance
								// turns these into a field of view of 60, 40 or 80.
								if (staticV.cameraDistance == "Normal")
									staticV.cameraDistance = "Up close";
								else if (staticV.cameraDistance == "Up close")
									staticV.cameraDistance = "Far out";
								else if (staticV.cameraDistance == "Far out")
									staticV.cameraDistance = "Normal";
								this.setCameraDistance();
								this.GetComponent<AudioSource>().Play();
							}
							GUI.Box(new Rect(160 * this.widthScale, 202 * this.heightScale, 100 * this.widthScale, 15 * this.heightScale), "camera view");
							GUI.Box(new Rect(160 * this.widthScale, 215 * this.heightScale, 100 * this.widthScale, 15 * this.heightScale), staticV.cameraDistance, "label2");
							if (GUI.Button(new Rect(270 * this.widthScale, 200 * this.heightScale, 100 * this.widthScale, 30 * this.heightScale), string.Empty, "pixelBox"))
							{
								if (staticV.basicAim == "On")
									staticV.basicAim = "Off";
								else
									staticV.basicAim = "On";
								// resetAim on the player script runs after every change of
								// basicAim.
								if (this.playerScript)
									this.playerScript.resetAim();
								this.GetComponent<AudioSource>().Play();
							}
							GUI.Box(new Rect(270 * this.widthScale, 202 * this.heightScale, 100 * this.widthScale, 15 * this.heightScale), "basic aim");
							GUI.Box(new Rect(270 * this.widthScale, 215 * this.heightScale, 100 * this.widthScale, 15 * this.heightScale), staticV.basicAim, "label2");
							if (GUI.Button(new Rect(380 * this.widthScale, 200 * this.heightScale, 100 * this.widthScale, 30 * this.heightScale), string.Empty, "pixelBox"))
							{
								if (this.showControls)
									this.showControls = false;
								else
									this.showControls = true;
								// Toggling the controls overlay also closes the menu, which saves
								// settings, so the overlay shows at once.
								this.closeOptions();
								this.GetComponent<AudioSource>().Play();
							}
							GUI.Box(new Rect(380 * this.widthScale, 202 * this.heightScale, 100 * this.widthScale, 15 * this.heightScale), "controls");
							GUI.Box(new Rect(380 * this.widthScale, 215 * this.heightScale, 100 * this.widthScale, 15 * this.heightScale), "click to view", "label2");

							if (GUI.Button(new Rect(210 * this.widthScale, 250 * this.heightScale, 100 * this.widthScale, 30 * this.heightScale), string.Empty, "pixelBox"))
							{
								// The invert settings are stored as Yes/No strings and saved under
								// INVERTX and INVERTY.
								if (staticV.invertx == "Yes")
									staticV.invertx = "No";
								else
									staticV.invertx = "Yes";
								GetComponent<AudioSource>().Play();
							}
							GUI.Box(new Rect(210 * this.widthScale, 252 * this.heightScale, 100 * this.widthScale, 15 * this.heightScale), "Invert x");
							GUI.Box(new Rect(210 * this.widthScale, 265 * this.heightScale, 100 * this.widthScale, 15 * this.heightScale), staticV.invertx, "label2");

							if (GUI.Button(new Rect(320 * this.widthScale, 250 * this.heightScale, 100 * this.widthScale, 30 * this.heightScale), string.Empty, "pixelBox"))
							{
								if (staticV.inverty == "Yes")
									staticV.inverty = "No";
								else
									staticV.inverty = "Yes";
								GetComponent<AudioSource>().Play();
							}
							GUI.Box(new Rect(320 * this.widthScale, 252 * this.heightScale, 100 * this.widthScale, 15 * this.heightScale), "Invert y");
							GUI.Box(new Rect(320 * this.widthScale, 265 * this.heightScale, 100 * this.widthScale, 15 * this.heightScale), staticV.inverty, "label2");
						}
						else 
						{
							if (this.optionsStatus == 3)
							{
								if (this.isServer)
								{
                                    // The scroll content holds one 22-unit row per connection plus
                                    // one, scaled by heightScale; e.g. 5 connections at
                                    // heightScale 2 give 264 pixels. Its width leaves room for the
                                    // 50 * heightScale scrollbar set in Start.
                                    scrollViewVector = GUI.BeginScrollView(new Rect(140 * this.widthScale, 70 * this.heightScale, 360 * this.widthScale, 260 * this.heightScale), scrollViewVector, new Rect(140 * this.widthScale, 70 * this.heightScale, 359 * this.widthScale - 50 * heightScale, 22 * heightScale * (Network.connections.Length + 1)));

                                    for (int i = 0; i < Network.connections.Length; i++)
									{
										// Finds the display name for connection i by its string
										// form. Dev mode matches NetworkPlayers.PlayerName in
										// playersList; otherwise it matches Customisation.text3dPN
										// in playersArray. tempName stays empty if nothing
										// matches.
										if (staticV.isDev)
										{
											for (int j = 0; j < this.playersList.Count; j++)
											{
												if (this.playersList[j])
												{
													this.np = (NetworkPlayers)this.playersList[j].gameObject.GetComponent(typeof(NetworkPlayers));
													if (this.np && this.np.Customisation && this.np.PlayerName == Network.connections[i] + string.Empty)
														this.tempName = this.np.Customisation.text3d;
												}
											}
										}
										else
										{
											for (int j = 0; j < playersArray.Length; j++)
											{
												if (this.playersArray[j])
												{
													this.np = (NetworkPlayers)this.playersArray[j].gameObject.GetComponent(typeof(NetworkPlayers));
													if (this.np && this.np.Customisation && this.np.Customisation.text3dPN == Network.connections[i] + string.Empty)
														this.tempName = this.np.Customisation.text3d;
												}
											}
										}
										// Rows start at 50 design units and step 20 per
										// connection.
										GUI.Label(new Rect(140 * this.widthScale, (50 + 20 * i) * this.heightScale, 300 * this.widthScale, 20 * this.heightScale),
											Network.connections[i] + ": " + this.tempName + " - Ping: "
											+ Network.GetAveragePing(Network.connections[i]) + "ms", "pixelBox");
										// No kick button is drawn for the connection at
										// staticV.bossIP or at one other fixed address.
										if (Network.connections[i].ipAddress != staticV.bossIP && Network.connections[i].ipAddress != "203.0.113.10")
										{
										if (GUI.Button(new Rect(440 * this.widthScale - 20 * this.heightScale, (50 + 20 * i) * this.heightScale + 1 * this.heightScale, 18 * this.heightScale, 18 * this.heightScale), string.Empty, "close"))
										{
											this.GetComponent<AudioSource>().Play();
											// Kicks count toward autoMute unless the host is dev
											// or admin. Once the count reaches twice
											// staticV.PlayerAmount, staticV.tempMute is set and a
											// notice goes to all peers; e.g. with PlayerAmount 4
											// this happens on the eighth kick.
											Network.CloseConnection(Network.connections[i], true);
											if (!(staticV.isDev || staticV.isAdmin))
												this.autoMute++;
											if (this.autoMute >= staticV.PlayerAmount * 2)
											{
												staticV.tempMute = 1;
												this.chat.GetComponent<NetworkView>().RPC("ApplyGlobalChatText", RPCMode.All, new object[]{" - Temp muted - " + staticV.RaptorName + " for acting suspiciously - " + this.playerScript.Customisation.text3dPN, 3, string.Empty});
											}
										}
										}
										// Clears the name so the next row cannot show this one's.
										this.tempName = string.Empty;
									}
                                    GUI.EndScrollView();
								}
								else
								{
									GUI.Label(new Rect(210 * this.widthScale, 70 * this.heightScale, 210 * this.widthScale, 60 * this.heightScale), string.Empty, "pixelBox");
									// Every ping box uses the same rect, so only the last one
									// drawn is visible.
									for (int i = 0; i < Network.connections.Length; i++)
									{
										GUI.Box(new Rect(210 * this.widthScale, 72 * this.heightScale, 210 * this.widthScale, 20 * this.heightScale), "your ping: " + Network.GetAveragePing(Network.connections[i]) + " ms");
									}
									GUI.Label(new Rect(210 * this.widthScale, 90 * this.heightScale, 210 * this.widthScale, 40 * this.heightScale), "only host can see player list\n(player that started server)", "label2");
								}
							}
						}
					}
				}
			}
			// The chat controls use the chat skin and appear only while the settings menu is
			// closed and the local player is known.
			if (!this.showOptionsMenu && this.playerScript)
			{
				GUI.skin = this.customSkinChat;
				if (this.chat.showChat)
				{
					// Closing chat, by button or joystick button 6, restores defaultFov. If the
					// colour changed since chat opened, it is sent to the other peers through
					// colourSetup on the player's Customisation.
					if (GUI.Button(new Rect(Screen.width - 90 * this.heightScale, 0 * this.heightScale, 35 * this.heightScale, 35 * this.heightScale), string.Empty, "opened")
					    || Input.GetKeyDown(KeyCode.JoystickButton6))
					{
						this.GetComponent<AudioSource>().Play();
						this.chat.showChat = false;
						this.fov = this.defaultFov;
						if (staticV.colour != this.tempColour)
							this.playerScript.Customisation.GetComponent<NetworkView>().RPC("colourSetup", RPCMode.Others, staticV.colour);
					}
					// Window id 1, drawn by the chat's GlobalChatWindow.
					this.window = GUI.Window(1, this.window, this.chat.GlobalChatWindow, string.Empty);
					if (GUI.Button(new Rect(Screen.width - 145 * this.heightScale, 0, 35 * this.heightScale, 35 * this.heightScale), string.Empty, "colour") || Input.GetKeyDown(KeyCode.JoystickButton9))
					{
						this.GetComponent<AudioSource>().Play();
						this.chat.changeColour();
					}
					// staticV.colour names a GUI style here, so the sample text shows in the
					// current chat colour.
					GUI.Label(new Rect(Screen.width - 145 * this.heightScale, 0, 35 * this.heightScale, 30 * this.heightScale), "123\nABC", staticV.colour);
				}
				else
				{
					if (GUI.Button(new Rect(Screen.width - 90 * this.heightScale, 0 * this.heightScale, 35 * this.heightScale, 35 * this.heightScale), string.Empty, "closed")
					    || Input.GetKeyDown(KeyCode.JoystickButton6))
					{
						// Records the colour at opening for the comparison made when chat closes,
						// and widens the view to 90.
						this.tempColour = staticV.colour;
						this.GetComponent<AudioSource>().Play();
						this.chat.showChat = true;
						this.fov = 90;
						this.showControls = false;
					}
					// Adventure lines are drawn only while chat is closed, in the current colour
					// style.
					GUI.Label(new Rect(2 * this.widthScale, 30 * this.heightScale, 300 * this.widthScale, 20 * this.heightScale), this.adventureText1, staticV.colour);
					GUI.Label(new Rect(2 * this.widthScale, 50 * this.heightScale, 300 * this.widthScale, 20 * this.heightScale), this.adventureText2, staticV.colour);
					GUI.Label(new Rect(2 * this.widthScale, 70 * this.heightScale, 300 * this.widthScale, 20 * this.heightScale), this.adventureText3, staticV.colour);
				}
			}
		}
	}

	/// <summary>
	/// Timer behind the defeated screen: after 1 second it may show an advert, and 4 seconds later
	/// it reveals the buttons, 5 seconds after defeat in all. A client of rank 4 or more who is
	/// neither dev nor admin gets the advert. Otherwise the advert needs offline play, with the
	/// same dev and admin exclusion. The value passed is 2 plus the mute and ban counters.
	/// </summary>
	public virtual IEnumerator ShowDefeatedButtons()
	{
		yield return new WaitForSeconds(1f);
		if (!this.isServer && this.advertManager && staticV.rank >= 4 && !staticV.isDev && !staticV.isAdmin)
			this.advertManager.adUp(2 + staticV.tempMute + staticV.fullMute + staticV.fullBan + staticV.tempBan);
		else if (this.advertManager && staticV.playOffline && !staticV.isDev && !staticV.isAdmin)
			this.advertManager.adUp(2 + staticV.tempMute + staticV.fullMute + staticV.fullBan + staticV.tempBan);
		yield return new WaitForSeconds(4f);
		this.showDefeatedButtons = true;
	}

	/// <summary>
	/// RPC entry for remote peers; it starts adventuretext with the received text.
	/// </summary>
	[RPC]
	public virtual void networkAT(string ntext)
	{
		this.StartCoroutine(this.adventuretext(ntext));
	}

	public virtual IEnumerator adventuretext(string text)
	{
		if (!this.at1 && !staticV.defeated)
		{
			this.at2 = false;
			this.at1 = true;
			this.adventureText1 = string.Empty;
			yield return new WaitForSeconds(0.2f);
			this.adventureText1 = text;
			yield return new WaitForSeconds(5f);
			this.adventureText1 = string.Empty;
			this.at1 = false;
		}
		else
		{
			if (!this.at2 && !staticV.defeated)
			{
				this.at2 = true;
				this.at3 = false;
				this.adventureText2 = string.Empty;
				yield return new WaitForSeconds(0.2f);
				this.adventureText2 = text;
				yield return new WaitForSeconds(5f);
				this.adventureText2 = string.Empty;
				this.at2 = false;
			}
			else
			{
				if (!this.at3 && !staticV.defeated)
				{
					this.at3 = true;
					this.at1 = false;
					this.adventureText3 = string.Empty;
					yield return new WaitForSeconds(0.2f);
					this.adventureText3 = text;
					yield return new WaitForSeconds(5f);
					this.adventureText3 = string.Empty;
					this.at3 = false;
				}
			}
		}
	}

	/// <summary>
	/// Turns the camera distance string into defaultFov and snaps fov to it: Far out gives 80, Up
	/// close 40 and Normal 60. Any other string leaves both unchanged.
	/// </summary>
	public virtual void setCameraDistance()
	{
		if (staticV.cameraDistance == "Far out")
		{
			this.defaultFov = 80;
			this.fov = this.defaultFov;
		}
		else
		{
			if (staticV.cameraDistance == "Up close")
			{
				this.defaultFov = 40;
				this.fov = this.defaultFov;
			}
			else
			{
				if (staticV.cameraDistance == "Normal")
				{
					this.defaultFov = 60;
					this.fov = this.defaultFov;
				}
			}
		}
	}

	/// <summary>
	/// Applies the lights and shadows strings to lightObj's Light and keeps them consistent. Lights
	/// are checked first, so lights Off with shadows On ends with both Off. Shadows On with lights
	/// On keeps the light on with hard shadows.
	/// </summary>
	public virtual void setEffects()
	{
		if (staticV.lights == "On")
			this.lightObj.GetComponent<Light>().enabled = true;
		else
		{
			this.lightObj.GetComponent<Light>().enabled = false;
			staticV.shadows = "Off";
		}
		if (staticV.shadows == "Off")
			this.lightObj.GetComponent<Light>().shadows = LightShadows.None;
		else
		{
			this.lightObj.GetComponent<Light>().shadows = LightShadows.Hard;
			this.lightObj.GetComponent<Light>().enabled = true;
			staticV.lights = "On";
		}
	}

	/// <summary>
	/// Switches between the low and normal scene object groups and sets fog, the camera's far clip
	/// and the Unity quality level. Low uses level 0 and clip 50, Medium uses level 1 and clip 80,
	/// and any other string uses level 2 and clip 110. Only the last passes applyExpensiveChanges
	/// as true.
	/// </summary>
	public virtual void setGraphics()
	{
		if (staticV.quality == "Low")
		{
			this.lowOBJ.SetActive(true);
			this.normalOBJ.SetActive(false);
			RenderSettings.fog = false;
			if (!staticV.isDev)
				this.cameraObj.GetComponent<Camera>().farClipPlane = 50f;
			else
				this.cameraObj.GetComponent<Camera>().farClipPlane = 1f;
			QualitySettings.SetQualityLevel(0, false);
		}
		else
		{
			if (staticV.quality == "Medium")
			{
				this.lowOBJ.SetActive(false);
				this.normalOBJ.SetActive(true);
				this.cameraObj.GetComponent<Camera>().farClipPlane = 80f;
				QualitySettings.SetQualityLevel(1, false);
				RenderSettings.fog = true;
			}
			else
			{
				this.lowOBJ.SetActive(false);
				this.normalOBJ.SetActive(true);
				this.cameraObj.GetComponent<Camera>().farClipPlane = 110f;
				QualitySettings.SetQualityLevel(2, true);
				RenderSettings.fog = true;
			}
		}
	}

	/// <summary>
	/// Writes the settings to PlayerPrefs as strings; camera distance uses its own key, which any
	/// loader must match exactly.
	/// </summary>
	public virtual void save()
	{
		PlayerPrefs.SetString("BASICAIM", staticV.basicAim);
		PlayerPrefs.SetString("INVERTY", staticV.inverty);
		PlayerPrefs.SetString("INVERTX", staticV.invertx);
		PlayerPrefs.SetString("BLOOD", staticV.blood);
		PlayerPrefs.SetString("LIGHTS", staticV.lights);
		PlayerPrefs.SetString("SHADOWS", staticV.shadows);
		PlayerPrefs.SetString("QUALITY", staticV.quality);
		PlayerPrefs.SetString("HNHFHNASIDHFN", staticV.cameraDistance);
	}

	/// <summary>
	/// Shared exit for the settings menu: it saves, plays the thud, hides the menu, brings back the
	/// player GUI and returns fov to defaultFov.
	/// </summary>
	public virtual void closeOptions()
	{
		this.save();
		if (this.buttonThud)
			this.buttonThud.GetComponent<AudioSource>().Play();
		this.showOptionsMenu = false;
		if (this.playerScript)
			this.playerScript.showGUI();
		this.fov = this.defaultFov;
	}

	/// <summary>
	/// Maps a map number to its display name, the reverse of getMap, so both tables must stay in
	/// the same order. Values of 1 or less give the first map, and any number not matched, 12 and
	/// above, gives the last. mapNo keeps the raw value, so setMap(15) shows Year 2032 with mapNo
	/// 15.
	/// </summary>
	public virtual void setMap(int mapNumber)
	{
		this.mapNo = mapNumber;
		if (mapNumber <= 1)
			this.mapType = "Aftiki Beach";
		else
		{
			if (mapNumber == 2)
				this.mapType = "Bone Yard";
			else
			{
				if (mapNumber == 3)
					this.mapType = "Boss Arena";
				else
				{
					if (mapNumber == 4)
						this.mapType = "Chill out Spa";
					else
					{
						if (mapNumber == 5)
							this.mapType = "Hunters Den";
						else
						{
							if (mapNumber == 6)
								this.mapType = "Lava Pit";
							else
							{
								if (mapNumber == 7)
									this.mapType = "Sandy Castle";
								else
								{
									if (mapNumber == 8)
										this.mapType = "Snow where to Hide";
									else
									{
										if (mapNumber == 9)
											this.mapType = "Spaced Out";
										else
										{
											if (mapNumber == 10)
												this.mapType = "Spino Storm";
											else
											{
												if (mapNumber == 11)
													this.mapType = "T-Rex City";
												else
													this.mapType = "Year 2032";
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Reads the active scene name into mapType and finds its index. An unknown scene name gives
	/// index 12, while mapType keeps the scene's own name, which the menu label and the go button
	/// then use.
	/// </summary>
	public virtual void getMap()
	{
        this.mapType = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        if (this.mapType == "Aftiki Beach")
			this.mapNo = 1;
		else
		{
			if (this.mapType == "Bone Yard")
				this.mapNo = 2;
			else
			{
				if (this.mapType == "Boss Arena")
					this.mapNo = 3;
				else
				{
					if (this.mapType == "Chill out Spa")
						this.mapNo = 4;
					else
					{
						if (this.mapType == "Hunters Den")
							this.mapNo = 5;
						else
						{
							if (this.mapType == "Lava Pit")
								this.mapNo = 6;
							else
							{
								if (this.mapType == "Sandy Castle")
									this.mapNo = 7;
								else
								{
									if (this.mapType == "Snow where to Hide")
										this.mapNo = 8;
									else
									{
										if (this.mapType == "Spaced Out")
											this.mapNo = 9;
										else
										{
											if (this.mapType == "Spino Storm")
												this.mapNo = 10;
											else
											{
												if (this.mapType == "T-Rex City")
													this.mapNo = 11;
												else
													this.mapNo = 12;
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
