/*
 * Runs the title screen: a random event object can be switched on at wake, and the startup
 * coroutine sizes the GUI, removes a leftover network loader, may raise an advert, and cleans and
 * saves the player name. Start also keeps vsync at 1 or 2 and, for dev builds, moves on to the
 * news scene on its own. OnGUI then draws four buttons that load other scenes, relying on
 * heightScale set in Start and the name fallback chosen there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime;
using UnityEngine;

[System.Serializable]
public class mainMenuButtons : MonoBehaviour
{
    public GUISkin customSkin;
    private float widthScale;
    private float heightScale;
    /// <summary>
    /// Only indices 1 and up are ever switched on, outside dev builds.
    /// </summary>
    public GameObject[] events;
    private GameObject networkLevelLoadOld;
    private GameObject buttonThud;
    private AdvertManager advertManager;
    public Censor censor;
    
    public virtual  void Awake()
    {
        if (!staticV.isDev && events.Length > 1)
        {
            // The integer overload of Random.Range excludes the maximum, so this picks index 1 to
            // the last (4 of the usual five) and never index 0.
            events[UnityEngine.Random.Range(1, events.Length)].SetActive(true);
        }
    }
    
    public virtual IEnumerator Start()
    {
        // Reference layout is 480x320, so a 960x640 screen gives widthScale 2 and heightScale 2.
        // Read here, as the engine allows no Screen call in a constructor.
        widthScale = (float)Screen.width / 480;
        heightScale = (float)Screen.height / 320;
        // Font is 14 at the 320 reference height, so a 640-tall screen gives size 28.
        customSkin.button.fontSize = (int)(14 * heightScale);
        Application.runInBackground = true;
        // Removes a network loader object carried over from an earlier scene.
        networkLevelLoadOld = GameObject.Find("NetworkLevelLoad(Clone)");
        if (networkLevelLoadOld)
            UnityEngine.Object.Destroy(networkLevelLoadOld.gameObject);
        buttonThud = GameObject.Find("ButtonThud");
        GameObject advertManagerObject = GameObject.Find("AdvertManager");
        if (advertManagerObject)
            advertManager = (AdvertManager)advertManagerObject.GetComponent(typeof(AdvertManager));
        // Needs an AdvertManager in the scene, and shows adverts only for rank 3 and above when
        // neither dev nor admin.
        if ((bool)advertManager && staticV.rank >= 3 && !staticV.isDev && !staticV.isAdmin)
            advertManager.adUp(1 + staticV.tempMute + staticV.fullMute + staticV.fullBan + staticV.tempBan);
        // run censor
        censor.inputField = staticV.RaptorName;
        // checkWords works on the inputField set just above, so that assignment must come first;
        // admins and devs pass 0, everyone else 1.
        if (staticV.isAdmin || staticV.isDev)
            staticV.RaptorName = censor.checkWords(0);
        else
            staticV.RaptorName = censor.checkWords(1);
        // Empty, null or a single space fall back to "enter name", which the Play button treats as
        // not yet customised.
        if (staticV.RaptorName == string.Empty || staticV.RaptorName == null || staticV.RaptorName == " ")
            staticV.RaptorName = "enter name";
        if (staticV.RaptorName.Contains("developer") && staticV.isAdmin)
            staticV.colour = "Dev";
        else
            staticV.colour = "green";
        // Saves the cleaned name, not the one typed.
        PlayerPrefs.SetString("RaptorsName", staticV.RaptorName);
        // A vsync of 1 or 2 is left alone; any other value, such as 0, becomes 2.
        if (QualitySettings.vSyncCount == 2 || QualitySettings.vSyncCount == 1)
            ;
        else
            QualitySettings.vSyncCount = 2;
        // Start runs as a coroutine, so dev builds show the menu for 3 seconds before moving on.
        if (staticV.isDev)
        {
            yield return new WaitForSeconds(3);
            Application.LoadLevel("newsVersion");
        }
    }
    
    public virtual  void OnGUI()
    {
        GUI.skin = customSkin;
        // Draws 8-unit white bars along the left and top edges.
        GUI.Label(new Rect(0, 0, 8 * heightScale, Screen.height), string.Empty, "white");
        GUI.Label(new Rect(0, 0, Screen.width, 8 * heightScale), string.Empty, "white");
        // main Menu buttons
        if (GUI.Button(new Rect(5 * heightScale, 25 * heightScale, 100 * heightScale, 40 * heightScale), "Play"))
        {
            // ButtonThud may be absent from the scene, so it is checked before playing.
            if (buttonThud)
                buttonThud.GetComponent<AudioSource>().Play();
            // Unfinished customisation or the placeholder name goes to Customise; otherwise it
            // goes to the server list once the version check is done or play is offline, else to
            // the news scene first.
            if (staticV.FirstCustomise == 0 || staticV.FirstCustomise == null || staticV.RaptorName == "enter name")
                Application.LoadLevel("Customise");
            else
                if (staticV.doneVersionCheck || staticV.playOffline)
                Application.LoadLevel("ServerListAndHost");
            else
                Application.LoadLevel("newsVersion");
        }
        if (GUI.Button(new Rect(5 * heightScale, 75 * heightScale, 100 * heightScale, 40 * heightScale), "Create"))
        {
            if (buttonThud)
                buttonThud.GetComponent<AudioSource>().Play();
            Application.LoadLevel("Customise");
        }
        if (GUI.Button(new Rect(5 * heightScale, 125 * heightScale, 100 * heightScale, 40 * heightScale), "Bonus"))
        {
            if (buttonThud)
                buttonThud.GetComponent<AudioSource>().Play();
            Application.LoadLevel("Bonus");
        }
        if (GUI.Button(new Rect(5 * heightScale, 175 * heightScale, 100 * heightScale, 40 * heightScale), "Scores"))
        {
            if (buttonThud)
                buttonThud.GetComponent<AudioSource>().Play();
            Application.LoadLevel("Highscores");
        }
    }
}
