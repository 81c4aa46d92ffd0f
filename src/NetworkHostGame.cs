/*
 * Drives the screen for hosting a game: the player picks a player limit and a map, the connection
 * is tested, and Play starts a server and lists it with the master server. Start sets the scaling,
 * limits and a random map, then gives the connection test thirteen seconds before marking it
 * failed. OnGUI runs on every GUI event: it polls TestConnection until the test settles and draws
 * the controls. Choices go into staticV fields such as PlayerAmount, MapType and ConnectionType,
 * which the start check and the registration read. The back button returns control to gameListOBJ
 * by enabling it and disabling this component.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class NetworkHostGame : MonoBehaviour
{
    /// <summary>
    /// Scale factors against a 480 by 320 layout; for example, a 960 by 640 screen gives 2 for
    /// both, so a 40-unit button is 80 pixels.
    /// </summary>
    private float widthScale;
    private float heightScale;

    public NetworkMasterServer gameListOBJ;

    //Host game variables
    bool doneTesting;
    /// <summary>
    /// Kept between OnGUI calls because TestConnection is polled on each event until a final result
    /// arrives.
    /// </summary>
    ConnectionTesterStatus connectionTestResult = ConnectionTesterStatus.Undetermined;
    bool useNat;
    float timer;
    int serverPort = 25002;
    /// <summary>
    /// Set while the NAT test started in the PublicIPPortBlocked case is running; timer holds the
    /// time at which that test gives up.
    /// </summary>
    bool probingPublicIP;
    bool forceTest;
    string shouldEnableNatMessage = string.Empty;
    string connectionInfo = "Testing..";
    string textStatus = "Please wait...";

    public GameObject networkLevelLoad;
    private GameObject networkLevelLoadOld;
    GameObject buttonThud;
    public GUISkin customSkin;

    /// <summary>
    /// Wrap-around bounds for the player-count arrows; Start raises them for high rank and for
    /// developers or admins.
    /// </summary>
    int playerMax = 20;
    int playerMin = 5;
    int mapNo = 1;

    string portField = "25002";

    public virtual IEnumerator Start()
    {
        widthScale = Screen.width / 480f;
        heightScale = Screen.height / 320f;
        // Font sizes grow with screen height; at 640 pixels high the label font is 13 × 2 = 26.
        customSkin.label.fontSize = (int)(13f * heightScale);
        customSkin.box.fontSize = (int)(14f * heightScale);
        customSkin.customStyles[8].fontSize = (int)(12f * heightScale);
        buttonThud = GameObject.Find("ButtonThud");

        // Offline mode skips the test by marking it done with an error state, and Play still works
        // because ConnectionType is non-empty.
        if (staticV.playOffline)
        {
            staticV.ConnectionType = "  ";
            doneTesting = true;
            textStatus = "You are in Offline mode";
            connectionInfo = "Error";
        }
        // Rank 666 or more raises the limit to 25, but the developer or admin check below replaces
        // it with 50.
        if (staticV.rank >= 666)
            playerMax = 25;

        // Random.Range with integers excludes the upper bound, so this picks a map from 1 to 12.
        setMap(Random.Range(1, 13));

        staticV.PlayerAmount = 10;
        if (staticV.isDev)
        {
            staticV.PlayerAmount = 20;
            textStatus = "Developer server detected";
        }
        if (staticV.isDev || staticV.isAdmin)
        {
            playerMin = 1;
            playerMax = 50;
        }

        // If the test still shows Testing.. after 13 seconds, it is treated as an error, which
        // sets ConnectionType and makes Play available.
        yield return new WaitForSeconds(13);
        if (connectionInfo == "Testing..")
        {
            textStatus = "Players may not be able to connect";
            staticV.ConnectionType = "  ";
            connectionInfo = "Error";
        }
    }

    public virtual void OnGUI()
    {
        GUI.skin = customSkin;
        GUI.Label(new Rect(0f, 0f, 8f * heightScale, Screen.height), string.Empty, "white");
        GUI.Label(new Rect(0f, 0f, Screen.width, 8f * heightScale), string.Empty, "white"); //Top

        // TestConnection is polled on each GUI event until one of its cases sets doneTesting.
        if (!doneTesting && staticV.connectionTester == string.Empty)
            TestConnection();

        // A non-empty staticV.connectionTester replaces any test result and marks the connection
        // ready on every event.
        if (staticV.connectionTester != string.Empty)
        {
            textStatus = "Ready!";
            connectionInfo = "^_^";
            staticV.ConnectionType = "  ";
            doneTesting = true;
        }

        //Main Menu
        if (GUI.Button(new Rect(Screen.width - (40f * heightScale), 0f * heightScale, 40f * heightScale, 40f * heightScale), string.Empty, "arrowL") || Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            if (buttonThud)
                buttonThud.GetComponent<AudioSource>().Play();
            // Offline players return to the Menu scene; online players switch back to gameListOBJ.
            if (staticV.playOffline)
                Application.LoadLevel("Menu");
            else
            {
                gameListOBJ.enabled = true;
                enabled = false;
            }
        }

        //Player amount box
        GUI.Label(new Rect(100f * widthScale, 40f * heightScale, 280f * widthScale, 175f * heightScale), string.Empty, "pixelBox");
        if (GUI.Button(new Rect(50f * widthScale, 50f * heightScale, 40f * heightScale, 40f * heightScale), string.Empty, "arrowL"))
        {
            // Going below playerMin wraps to playerMax, and going above playerMax wraps to
            // playerMin; with the defaults 5 and 20, pressing left at 5 gives 20.
            staticV.PlayerAmount--;
            if (staticV.PlayerAmount < playerMin)
                staticV.PlayerAmount = playerMax;
            GetComponent<AudioSource>().Play();
        }
        if (GUI.Button(new Rect(Screen.width - (90f * widthScale), 50f * heightScale, 40f * heightScale, 40f * heightScale), string.Empty, "arrowR"))
        {
            staticV.PlayerAmount++;
            if (staticV.PlayerAmount > playerMax)
                staticV.PlayerAmount = playerMin;
            GetComponent<AudioSource>().Play();
        }
        GUI.Box(new Rect(100f * widthScale, 50f * heightScale, 280f * widthScale, 20f * heightScale), "Max Players");
        GUI.Label(new Rect(100f * widthScale, 70f * heightScale, 280f * widthScale, 20f * heightScale), staticV.PlayerAmount + string.Empty, "label2");
        //Level Box
        if (GUI.Button(new Rect(50f * widthScale, 100f * heightScale, 40f * heightScale, 40f * heightScale), string.Empty, "arrowL"))
        {
            // The map number wraps between 1 and 12. setMap stores the map name in staticV.MapType
            // and writes mapNo back.
            mapNo--;
            if (mapNo < 1)
                mapNo = 12;
            setMap(mapNo);
            GetComponent<AudioSource>().Play();
        }
        if (GUI.Button(new Rect(Screen.width - (90f * widthScale), 100f * heightScale, 40f * heightScale, 40f * heightScale), string.Empty, "arrowR"))
        {
            mapNo++;
            if (mapNo > 12)
                mapNo = 1;
            setMap(mapNo);
            GetComponent<AudioSource>().Play();
        }
        GUI.Box(new Rect(100f * widthScale, 100f * heightScale, 280f * widthScale, 20f * heightScale), "Map Selection");
        GUI.Label(new Rect(100f * widthScale, 120f * heightScale, 280f * widthScale, 20f * heightScale), staticV.MapType, "label2");
        //connection box
        GUI.Box(new Rect(100f * widthScale, 150f * heightScale, 280f * widthScale, 20f * heightScale), "Connection Status");
        GUI.Label(new Rect(100f * widthScale, 170f * heightScale, 280f * widthScale, 20f * heightScale), connectionInfo, "label2");
        GUI.Label(new Rect(100f * widthScale, 190f * heightScale, 280f * widthScale, 20f * heightScale), textStatus, "label2");
        //Random
        GUI.Box(new Rect(9f * heightScale, 170f * heightScale, 82f * heightScale, 20f * heightScale), "Random");
        if (GUI.Button(new Rect(30f * heightScale, 190f * heightScale, 40f * heightScale, 40f * heightScale), string.Empty, "restart") || Input.GetKeyDown(KeyCode.JoystickButton6))
        {
            setMap(Random.Range(1, 13));
            // The integer upper bound is excluded, so the random count runs from 5 to playerMax
            // minus one.
            staticV.PlayerAmount = Random.Range(5, playerMax);
            GetComponent<AudioSource>().Play();
        }

        if (staticV.isDev)
        {
            GUI.Label(new Rect(100f * widthScale, 210f * heightScale, 280f * widthScale, 30f * heightScale), string.Empty, "pixelBox");
            // Only developers see the port field, which accepts at most five characters.
            // serverPort changes only while the text parses as an integer, so a half-typed value
            // keeps the last good port.
            portField = GUI.TextField(new Rect(Screen.width / 2 - 90f * heightScale, 210f * heightScale, 180f * heightScale, 30f * heightScale), portField, 5, "label2");
            int parsedPort;
            if (int.TryParse(portField, out parsedPort))
                serverPort = parsedPort;
        }

        //Start game
        if (staticV.PlayerAmount >= 1 && staticV.MapType != string.Empty && staticV.ConnectionType != string.Empty && connectionInfo != "Testing..")

            GUI.color = new Color(1f, 1f, 1f, 1f);
        else
            GUI.color = new Color(1f, 1f, 1f, 0.5f);
        GUI.Box(new Rect(Screen.width - (90f * heightScale), 170f * heightScale, 80f * heightScale, 20f * heightScale), "Play!");
        if (GUI.Button(new Rect(Screen.width - (70f * heightScale), 190f * heightScale, 40f * heightScale, 40f * heightScale), string.Empty, "arrowR") || (Input.GetKeyDown(KeyCode.JoystickButton5) && Event.current.type == EventType.Repaint))
        {
            // Same four conditions as the dimming above: a player count, a map, a ConnectionType
            // set by the test or timeout, and a test that has left the Testing.. state.
            if (staticV.PlayerAmount >= 1 && staticV.MapType != string.Empty && staticV.ConnectionType != string.Empty && connectionInfo != "Testing..")
            {
                if (buttonThud)
                    buttonThud.GetComponent<AudioSource>().Play();
                textStatus = "Starting game......";
                // Any NetworkLevelLoad left from an earlier session is destroyed before a new one
                // is created. The new one's Start runs after this call returns, sees the server
                // running and loads the chosen map.
                networkLevelLoadOld = GameObject.Find("NetworkLevelLoad(Clone)");
                if (networkLevelLoadOld)
                    Destroy(networkLevelLoadOld.gameObject);
                Instantiate(networkLevelLoad);
                // useNat holds whatever the last TestConnection poll chose, and stays false if no
                // poll set it.
                Network.InitializeServer(staticV.PlayerAmount, serverPort, useNat);
                // For developers, ConnectionType is cleared just before registering, so the listed
                // comment is only the map name.
                if (staticV.isDev)
                    staticV.ConnectionType = string.Empty;
                if (!staticV.playOffline)
                    MasterServer.RegisterHost(staticV.gameName, staticV.RaptorName, staticV.ConnectionType + staticV.MapType);
            }
        }
    }

    public virtual void TestConnection()
    {
        // Start/Poll the connection test, report the results in a label and react to the results accordingly
        forceTest = false;
        // forceTest is always false here, so the same test is polled across frames and
        // Undetermined comes back until it finishes.
        connectionTestResult = Network.TestConnection(forceTest);
        switch (connectionTestResult)
        {
            case ConnectionTesterStatus.Error:
                textStatus = "Players may not be able to connect";
                staticV.ConnectionType = "  ";
                connectionInfo = "Error";
                doneTesting = true;
                useNat = true;
                break;

            case ConnectionTesterStatus.Undetermined:
                textStatus = "Checking connection....";
                // Undetermined keeps doneTesting false, so OnGUI polls again on the next event.
                doneTesting = false;
                useNat = true;
                break;

            case ConnectionTesterStatus.PublicIPIsConnectable:
                textStatus = "All players can connect to you!";
                staticV.ConnectionType = " ";
                connectionInfo = "Connectable";
                useNat = false;
                doneTesting = true;
                break;

            case ConnectionTesterStatus.PublicIPPortBlocked:
                textStatus = "Players may not be able to connect";
                staticV.ConnectionType = "  ";
                connectionInfo = "Error";
                useNat = false;
                // The first time a blocked port is reported, a NAT test starts with a 10-second
                // deadline. Later polls finish with NAT enabled once that deadline has passed.
                if (!probingPublicIP)
                {
                    connectionTestResult = Network.TestConnectionNAT();
                    probingPublicIP = true;
                    timer = Time.time + 10;
                }
                else if (!(Time.time <= timer))
                { probingPublicIP = false; useNat = true; doneTesting = true; }
                break;

            case ConnectionTesterStatus.PublicIPNoServerStarted:
                textStatus = "Players may not be able to connect";
                staticV.ConnectionType = "  ";
                connectionInfo = "Error";
                doneTesting = true;
                useNat = true;
                break;

            case ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted:
                textStatus = "Only some players can connect to you";
                staticV.ConnectionType = "  ";
                connectionInfo = "Limited";
                useNat = true;
                doneTesting = true;
                break;

            case ConnectionTesterStatus.LimitedNATPunchthroughSymmetric:
                textStatus = "Only some players can connect to you";
                staticV.ConnectionType = "  ";
                connectionInfo = "Limited";
                useNat = true;
                doneTesting = true;
                break;

            // Both cone NAT types count as fully connectable but keep NAT punch-through on.
            case ConnectionTesterStatus.NATpunchthroughAddressRestrictedCone:
            case ConnectionTesterStatus.NATpunchthroughFullCone:
                textStatus = "All players can connect to you!";
                staticV.ConnectionType = " ";
                connectionInfo = "Connectable";
                useNat = true;
                doneTesting = true;
                break;

            default:
                // Any other result only updates the status text and leaves doneTesting unchanged,
                // so polling continues.
                textStatus = "Players may not be able to connect";
                break;
        }
    }

    public virtual void setMap(int mapNumber)
    {
        // Numbers of 1 or below give the first map. Numbers above 12 match nothing and leave
        // MapType unchanged, but mapNo is still set to the number.
        if (mapNumber <= 1)
            staticV.MapType = "Aftiki Beach";
        else if (mapNumber == 2)
            staticV.MapType = "Bone Yard";
        else if (mapNumber == 3)
            staticV.MapType = "Boss Arena";
        else if (mapNumber == 4)
            staticV.MapType = "Chill out Spa";
        else if (mapNumber == 5)
            staticV.MapType = "Hunters Den";
        else if (mapNumber == 6)
            staticV.MapType = "Lava Pit";
        else if (mapNumber == 7)
            staticV.MapType = "Sandy Castle";
        else if (mapNumber == 8)
            staticV.MapType = "Snow where to Hide";
        else if (mapNumber == 9)
            staticV.MapType = "Spaced Out";
        else if (mapNumber == 10)
            staticV.MapType = "Spino Storm";
        else if (mapNumber == 11)
            staticV.MapType = "T-Rex City";
        else if (mapNumber == 12)
            staticV.MapType = "Year 2032";
        mapNo = mapNumber;
    }
}
