/*
 * Runs a server-browser screen on Unity's legacy networking and immediate-mode GUI. Awake resets
 * shared staticV state, then either hands control to hostGameOBJ (when offline or banned) or
 * starts connectMS. connectMS points the master server and NAT facilitator at a server, requests
 * the host list once and then every ten seconds, and sets ready. OnGUI redraws the list every
 * frame from MasterServer.PollHostList and recounts amount and totalPlayers, which the status text
 * reuses; clicking a row creates the level-load object and connects. ready, showHelp and waited
 * gate most input, and a master-server failure switches to buConnect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NetworkMasterServer : MonoBehaviour
{
    /// <summary>
    /// Ratios of the screen to a 480x320 layout that every rect is multiplied by, e.g. a 960-wide
    /// screen gives widthScale 2.
    /// </summary>
    private float widthScale;
    private float heightScale;
    public NetworkHostGame hostGameOBJ;
    public GameObject networkLevelLoad;
    private GameObject networkLevelLoadOld;
    private Vector2 scrollViewVector;
    private string hostConnectionType;
    public GUISkin customSkin;
    /// <summary>
    /// Scroll content height, set to the offset after the last drawn row, e.g. three shown rows
    /// give 93.
    /// </summary>
    private int windowSize;
    /// <summary>
    /// Either "On" or "Off"; it is also appended to the button style name, so the skin needs
    /// "filterOn" and "filterOff" styles.
    /// </summary>
    private string filterStatus;
    /// <summary>
    /// False for two seconds after an accepted row click (see wait), so repeated clicks are
    /// ignored.
    /// </summary>
    private bool waited;
    private string textStatus;
    private GameObject buttonThud;
    private AdvertManager advertManager;
    private bool showHelp;
    private bool ready;
    /// <summary>
    /// Both counts are recomputed by OnGUI every frame and read back by the status-text updates.
    /// </summary>
    private int totalPlayers;
    private int amount;

    public NetworkMasterServer()
    {
        scrollViewVector = Vector2.zero;
        hostConnectionType = string.Empty;
        filterStatus = "Off";
        waited = true;
        textStatus = "Loading..";
    }

    public virtual void Awake()
    {
        // Drops any session or host registration left from a previous scene before browsing
        // starts.
        Network.Disconnect();
        MasterServer.UnregisterHost();
        staticV.joinedSpawned = 0;
        staticV.defeated = false;
        staticV.MapType = string.Empty;
        staticV.PlayerAmount = 0;
        Physics.gravity = new Vector3(0f, -9.81f, 0f);

        // Low ranks open with the help panel showing, which dims the list and blocks joining until
        // it is closed.
        if (staticV.rank <= 10)
        {
            showHelp = true;
        }

        var advertManagerObj = GameObject.Find("AdvertManager");
        if (advertManagerObj != null)
        {
            advertManager = advertManagerObj.GetComponent<AdvertManager>();
        }

        // The ban message takes priority over the offline one, and playOffline is forced true so
        // row clicks and the master-server failure handler stay inert.
        if (staticV.playOffline || staticV.fullBan != 0 || staticV.tempBan != 0)
        {
            if (staticV.fullBan != 0 || staticV.tempBan != 0)
            {
                textStatus = "You are banned";
            }
            else if (staticV.playOffline)
            {
                textStatus = "You are offline";
            }

            staticV.playOffline = true;
            if (advertManager != null && !staticV.isDev && !staticV.isAdmin)
            {
                // The ad argument is 2 plus the mute and ban counters, e.g. tempBan 1 with the
                // others 0 gives 3.
                advertManager.adUp(2 + staticV.tempMute + staticV.fullMute + staticV.fullBan + staticV.tempBan);
            }

            hostGameOBJ.enabled = true;
            this.enabled = false;
        }
        else
        {
            // Player names containing "developer" get through only for dev or admin accounts;
            // anyone else is sent back to the Menu scene.
            if (staticV.RaptorName.Contains("developer"))
            {
                if (staticV.isDev || staticV.isAdmin)
                {
                    StartCoroutine(connectMS());
                }
                else
                {
                    Application.LoadLevel("Menu");
                }
            }
            else
            {
                StartCoroutine(connectMS());
            }
        }
    }

    public virtual System.Collections.IEnumerator connectMS()
    {
        Network.Disconnect();
        MasterServer.UnregisterHost();
        MasterServer.ClearHostList();

        // With no configured server a built-in default is used; the master server and the NAT
        // facilitator always share one host, on fixed ports.
        if (string.IsNullOrEmpty(staticV.serverIP))
        {
            MasterServer.ipAddress = "203.0.113.10";
            MasterServer.port = 23466;

            Network.natFacilitatorIP = "203.0.113.10";
            Network.natFacilitatorPort = 50005;
        }
        else
        {
            MasterServer.ipAddress = staticV.serverIP;
            MasterServer.port = 23466;

            Network.natFacilitatorIP = staticV.serverIP;
            Network.natFacilitatorPort = 50005;
        }

        yield return new WaitForSeconds(1f);

        refreshHostList();
        // Invoked by name, so renaming refreshHostList silently stops the periodic refresh.
        InvokeRepeating("refreshHostList", 5f, 10f);

        yield return new WaitForSeconds(1f);

        // PollHostList only returns what earlier requests have already received; an empty result
        // costs two more seconds before the status changes.
        if (MasterServer.PollHostList().Length > 0)
        {
            textStatus = "Ready!";
        }
        else
        {
            yield return new WaitForSeconds(2f);
            textStatus = "Loading....";
        }

        // ready is set whether or not any hosts arrived, which unlocks the buttons.
        ready = true;

        yield return new WaitForSeconds(2f);

        // amount and totalPlayers here are whatever OnGUI counted on its latest frame.
        if (MasterServer.PollHostList().Length > 0)
        {
            textStatus = "Games: " + amount + "   Players: " + totalPlayers;
        }
    }

    /// <summary>
    /// Repeats connectMS's reset against a fixed backup host but schedules no refresh; later list
    /// requests come from the already-running refreshHostList.
    /// </summary>
    public virtual System.Collections.IEnumerator buConnect()
    {
        Network.Disconnect();
        MasterServer.UnregisterHost();
        MasterServer.ClearHostList();
        MasterServer.ipAddress = "203.0.113.20";
        MasterServer.port = 23466;
        Network.natFacilitatorIP = "203.0.113.20";
        Network.natFacilitatorPort = 50005;

        yield return new WaitForSeconds(1f);
    }

    public virtual System.Collections.IEnumerator Start()
    {
        widthScale = Screen.width / 480f;
        heightScale = Screen.height / 320f;

        customSkin.label.fontSize = (int)(13 * heightScale);
        customSkin.box.fontSize = (int)(14 * heightScale);
        // Indexes the skin's custom styles directly, so the assigned GUISkin needs at least nine
        // of them.
        customSkin.customStyles[8].fontSize = (int)(12 * heightScale);

        customSkin.verticalScrollbar.fixedWidth = 50 * heightScale;
        customSkin.verticalScrollbarThumb.fixedWidth = 50 * heightScale;

        buttonThud = GameObject.Find("ButtonThud");

        // Removes a loader left from an earlier connection so the next join does not create a
        // second one.
        networkLevelLoadOld = GameObject.Find("NetworkLevelLoad(Clone)");
        if (networkLevelLoadOld != null)
        {
            Destroy(networkLevelLoadOld.gameObject);
        }

        // Ads here need rank 2 or higher, unlike the Awake path, and skip dev and admin accounts.
        if (advertManager != null && staticV.rank >= 2 && !staticV.isDev && !staticV.isAdmin)
        {
            advertManager.adUp(2 + staticV.tempMute + staticV.fullMute + staticV.fullBan + staticV.tempBan);
        }

        yield return new WaitForSeconds(1f);
        // The filter turns on one second after start, so unfiltered hosts can show briefly.
        filterStatus = "On";
        yield return new WaitForSeconds(0.5f);
    }

    public virtual void OnGUI()
    {
        GUI.skin = customSkin;
        int height = 0;
        // Polled every frame; the list only changes when a refreshHostList request completes.
        var hostData = MasterServer.PollHostList();

        // Half alpha signals that the list is not usable yet or is covered by help.
        if (!ready || showHelp)
        {
            GUI.color = new Color(1f, 1f, 1f, 0.5f);
        }
        else
        {
            GUI.color = new Color(1f, 1f, 1f, 1f);
        }

        GUI.Box(new Rect(15 * widthScale, 40 * heightScale, 155 * widthScale, 40 * heightScale), "Name");
        GUI.Box(new Rect(170 * widthScale, 40 * heightScale, 155 * widthScale, 40 * heightScale), "Map");
        GUI.Box(new Rect(325 * widthScale, 40 * heightScale, 95 * widthScale, 40 * heightScale), "Players");

        GUI.Label(new Rect(135 * heightScale, 0, Screen.width - 180 * heightScale, 40 * heightScale), string.Empty, "pixelBox");
        GUI.Label(new Rect(135 * heightScale, 10 * heightScale, Screen.width - 180 * heightScale, 30 * heightScale), textStatus, "label2");

        GUI.color = new Color(1f, 1f, 1f, 1f);
        // The content rect grows with windowSize so the scroll bar covers every drawn row.
        scrollViewVector = GUI.BeginScrollView(new Rect(0 * widthScale, 80 * heightScale, 490 * widthScale, 245 * heightScale), scrollViewVector, new Rect(0f, 80 * heightScale, 420 * widthScale, (100 + windowSize) * heightScale));

        if (!ready || showHelp)
        {
            GUI.color = new Color(1f, 1f, 1f, 0.5f);
        }
        else
        {
            GUI.color = new Color(1f, 1f, 1f, 1f);
        }

        // Counts start from the raw host total and lose one for each hidden entry.
        totalPlayers = 0;
        amount = hostData.Length;
        if (amount <= 0)
        {
            // no games
        }
        else
        {
            foreach (var data in hostData)
            {
                // Every known map name is stripped from the host comment; the remainder is
                // compared below.
                hostConnectionType = data.comment;
                hostConnectionType = hostConnectionType.Replace("Bone Yard", string.Empty);
                hostConnectionType = hostConnectionType.Replace("Boss Arena", string.Empty);
                hostConnectionType = hostConnectionType.Replace("Year 2032", string.Empty);
                hostConnectionType = hostConnectionType.Replace("T-Rex City", string.Empty);
                hostConnectionType = hostConnectionType.Replace("Aftiki Beach", string.Empty);
                hostConnectionType = hostConnectionType.Replace("Hunters Den", string.Empty);
                hostConnectionType = hostConnectionType.Replace("Spino Storm", string.Empty);
                hostConnectionType = hostConnectionType.Replace("Chill out Spa", string.Empty);
                hostConnectionType = hostConnectionType.Replace("Snow where to Hide", string.Empty);
                hostConnectionType = hostConnectionType.Replace("Lava Pit", string.Empty);
                hostConnectionType = hostConnectionType.Replace("Sandy Castle", string.Empty);
                hostConnectionType = hostConnectionType.Replace("Spaced Out", string.Empty);

                // With the filter on, a comment that reduces to exactly two spaces is hidden and
                // not counted, e.g. "  Lava Pit" becomes "  " and is skipped.
                if (filterStatus == "On" && hostConnectionType == "  ")
                {
                    amount--;
                }
                else
                {
                    // Only hosts that are shown contribute to the player total.
                    totalPlayers += data.connectedPlayers;
                    if (data.gameName.Contains("developer"))
                    {
                        GUI.Box(new Rect(10 * widthScale, (80 + height) * heightScale, 30 * heightScale, 30 * heightScale), string.Empty, "rosette");
                    }

                    GUI.Label(new Rect(15 * widthScale, (80 + height) * heightScale, 155 * widthScale, 30 * heightScale), data.gameName, "label2");
                    GUI.Label(new Rect(170 * widthScale, (80 + height) * heightScale, 155 * widthScale, 30 * heightScale), data.comment, "label2");
                    // Displays one below the limit, e.g. playerLimit 9 shows "3/8"; the full check
                    // below uses the same value.
                    GUI.Label(new Rect(325 * widthScale, (80 + height) * heightScale, 95 * widthScale, 30 * heightScale), data.connectedPlayers + "/" + (data.playerLimit - 1), "label2");

                    // The button is drawn only when help is closed and play is online; a click on
                    // it then still needs the wait lock free, no ban and ready.
                    if (!showHelp && !staticV.playOffline && GUI.Button(new Rect((float)0, (float)((80 + height) * heightScale), (float)(Screen.width - 40 * heightScale), (float)(30 * heightScale)), string.Empty, "pixelBoxEmpty") && waited && staticV.tempBan == 0 && staticV.fullBan == 0 && ready)
                    {
                        // Full means connectedPlayers has reached playerLimit minus one; dev and
                        // admin accounts may join anyway.
                        if (data.connectedPlayers >= data.playerLimit - 1 && !staticV.isDev && !staticV.isAdmin)
                        {
                            textStatus = "Server full";
                        }
                        else
                        {
                            textStatus = "Connecting to " + data.gameName + "..";
                            // Any earlier loader is destroyed before a new one is instantiated, so
                            // only one exists while Network.Connect runs.
                            networkLevelLoadOld = GameObject.Find("NetworkLevelLoad(Clone)");
                            if (networkLevelLoadOld != null)
                            {
                                Destroy(networkLevelLoadOld.gameObject);
                            }

                            Instantiate(networkLevelLoad);
                            Network.Connect(data);
                        }

                        // The click lock starts after any accepted click, including a "Server
                        // full" one.
                        StartCoroutine(wait());
                    }

                    // Rows sit 31 units apart in the unscaled layout.
                    height += 31;
                    windowSize = height;
                }
            }
        }

        GUI.color = new Color(1f, 1f, 1f, 1f);
        GUI.EndScrollView();

        GUI.Label(new Rect(0, 0, 8 * heightScale, Screen.height), string.Empty, "white");
        GUI.Label(new Rect(0, 0, Screen.width, 8 * heightScale), string.Empty, "white");

        if (!ready || showHelp)
        {
            GUI.color = new Color(1f, 1f, 1f, 0.5f);
        }
        else
        {
            GUI.color = new Color(1f, 1f, 1f, 1f);
        }

        // The back arrow or joystick button 1 only act once ready and with help closed; the
        // session is dropped before the Menu scene loads.
        if (GUI.Button(new Rect(Screen.width - 40 * heightScale, 0 * heightScale, 40 * heightScale, 40 * heightScale), string.Empty, "arrowL") || Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            if (ready && !showHelp)
            {
                showHelp = false;
                if (buttonThud != null)
                {
                    buttonThud.GetComponent<AudioSource>().Play();
                }

                Network.Disconnect();
                MasterServer.UnregisterHost();
                Application.LoadLevel("Menu");
            }
        }

        // Help needs only ready to toggle; closing it puts the counts back into the status text.
        if (GUI.Button(new Rect(0, 0 * heightScale, 40 * heightScale, 40 * heightScale), string.Empty, "help") && ready)
        {
            GetComponent<AudioSource>().Play();
            if (showHelp)
            {
                showHelp = false;
                textStatus = "Games: " + amount + "   Players: " + totalPlayers;
            }
            else
            {
                showHelp = true;
                textStatus = "Help!";
            }
        }

        // Both branches write the same counts; only the filter state and the button style differ.
        if (GUI.Button(new Rect(45 * heightScale, 0, 40 * heightScale, 40 * heightScale), string.Empty, "filter" + filterStatus) && ready && !showHelp)
        {
            showHelp = false;
            GetComponent<AudioSource>().Play();
            if (filterStatus == "Off")
            {
                filterStatus = "On";
                textStatus = "Games: " + amount + "   Players: " + totalPlayers;
            }
            else
            {
                filterStatus = "Off";
                textStatus = "Games: " + amount + "   Players: " + totalPlayers;
            }
        }

        // Hands the screen to hostGameOBJ; disabling this component stops OnGUI and makes
        // refreshHostList skip its request.
        if (GUI.Button(new Rect(90 * heightScale, 0, 40 * heightScale, 40 * heightScale), string.Empty, "host") && ready && !showHelp)
        {
            showHelp = false;
            if (advertManager != null && !staticV.isDev && !staticV.isAdmin)
            {
                advertManager.adUp(5);
            }

            GetComponent<AudioSource>().Play();
            hostGameOBJ.enabled = true;
            this.enabled = false;
        }

        GUI.color = new Color(1f, 1f, 1f, 1f);

        if (showHelp)
        {
            // The whole help panel is a button, so a click on it or joystick button 3 closes it.
            if (GUI.Button(new Rect(30 * heightScale + (390 * widthScale / 2 - 120 * heightScale), 80 * heightScale, 240 * heightScale, 160 * heightScale), string.Empty, "pixelBox") || Input.GetKeyDown(KeyCode.JoystickButton3))
            {
                if (buttonThud != null)
                {
                    buttonThud.GetComponent<AudioSource>().Play();
                }

                if (showHelp)
                {
                    showHelp = false;
                }
                else
                {
                    showHelp = true;
                }
            }

            GUI.Label(new Rect(30 * heightScale + (390 * widthScale / 2 - 110 * heightScale), 90 * heightScale, 220 * heightScale, 120 * heightScale), "- Click a game from the list to join\n\n- Connecting time depends on yours and the other players internet connection\n\n- Filter button shows better\nquality / unblocked connections\n\n- host button to start your own server", "label2");
            GUI.Label(new Rect(30 * heightScale + (390 * widthScale / 2 - 10 * heightScale), 215 * heightScale, 20 * heightScale, 20 * heightScale), string.Empty, "close");
        }
    }

    /// <summary>
    /// Two-second lock that blocks row clicks while a connection attempt starts.
    /// </summary>
    public virtual System.Collections.IEnumerator wait()
    {
        waited = false;
        yield return new WaitForSeconds(2f);
        waited = true;
    }

    public virtual void refreshHostList()
    {
        // InvokeRepeating keeps firing on a disabled component, so this check stops requests once
        // hosting has taken over.
        if (this.enabled)
        {
            MasterServer.RequestHostList(staticV.gameName);

            // Only replaces text that already shows counts, so messages such as "Connection
            // failed" stay visible.
            if (textStatus.Contains("Games:") && MasterServer.PollHostList().Length > 0)
            {
                textStatus = "Games: " + amount + "   Players: " + totalPlayers;
            }
        }
    }

    public virtual void OnFailedToConnect(NetworkConnectionError info)
    {
        // The error is matched by its enum name; any error not listed leaves the status text
        // unchanged.
        var error = info + string.Empty;
        if (error== "ConnectionFailed")
        {
            textStatus = "Connection failed";
        }
        else if (error == "TooManyConnectedPlayers")
        {
            textStatus = "Server full";
        }
        else if (error == "AlreadyConnectedToServer")
        {
            textStatus = "Disconnect try again";
        }
        else if (error == "AlreadyConnectedToAnotherServer")
        {
            textStatus = "Disconnect try again";
        }
        else if (error == "InternalDirectConnectFailed")
        {
            textStatus = "Same Network error";
        }
        else if (error == "NATTargetNotConnected")
        {
            textStatus = "Cannot connect";
        }
        else if (error == "NATTargetConnectionLost")
        {
            textStatus = "Cannot connect";
        }
        else if (error == "NATPunchthroughFailed")
        {
            textStatus = "Cannot connect";
        }
    }

    public virtual void OnFailedToConnectToMasterServer(NetworkConnectionError info)
    {
        // When offline or banned, a master-server failure does not start a backup connection.
        if (!staticV.playOffline)
        {
            textStatus = "Switched to backup server.";
            StartCoroutine(buConnect());
        }
    }

    public virtual void Main()
    {
    }
}
