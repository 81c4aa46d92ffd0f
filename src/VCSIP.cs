/*
 * Posts the game id, device model, device unique id and chosen raptor name to a remote script,
 * then splits the pipe-separated reply into shared static settings. getVCSIP is a coroutine, so
 * callers poll doneVCSIP. It becomes 1 after a network error or an empty reply, and 3 once the
 * reply is parsed and VersionNewsView.setup has run.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class VCSIP : MonoBehaviour
{
	string url     = "http://www.gamestudio.example/gameScripts/checksRO.php?";
	string urlBU   = "http://203.0.113.10/checks2.php?";
	string game    = string.Empty;
	public int     doneVCSIP;
	public string[]    vcsipArray;
	public VersionNews VersionNewsView;
	public string uid         = string.Empty;
	public string deviceModel = string.Empty;
	public string cheater     = string.Empty;


	public virtual void Awake ()
	{
		uid         = SystemInfo.deviceUniqueIdentifier;
		deviceModel = SystemInfo.deviceModel;
		game        = "roa";
	}

	public virtual IEnumerator getVCSIP ( int server  )
	{
		VersionNewsView.vcipText = "Connecting....";
		// Server 2 overwrites url itself, so every later call from this object also goes to the
		// backup address.
		if (server == 2) {
			url = urlBU;
		}
		WWWForm form = new WWWForm();
		form.AddField("game", game);
		form.AddField("deviceModel", deviceModel);
		form.AddField("uniqueID", uid);
		form.AddField("name", staticV.RaptorName); // send chosen name as well 
			
		WWW w = new WWW(url, form);
		yield return w;
		if (!string.IsNullOrEmpty(w.error)) {
			doneVCSIP = 1;
			VersionNewsView.vcipText = "Error - Check your connection.";
		} else if (w.text == string.Empty || w.text == null) {
			doneVCSIP = 1;
			VersionNewsView.vcipText = "Error - Check your connection.";
		} else {
			// Fields in order are remote version, server IP, cheater, news, boss IP and connection
			// tester. A reply of "1.5|x" sets only the first two, and a blank field keeps the
			// earlier value.
			vcsipArray = w.text.Split("|"[0]);

			if (vcsipArray[0] != null && vcsipArray[0] != string.Empty) {
				// Parsing with the invariant culture reads a dot decimal under any locale. A
				// non-numeric first field throws, which ends the coroutine before doneVCSIP is
				// set.
				staticV.remoteVersion = float.Parse(vcsipArray[0], System.Globalization.CultureInfo.InvariantCulture);
			}
			if (vcsipArray.Length > 1 && vcsipArray[1] != null && vcsipArray[1] != string.Empty) {
				staticV.serverIP      = vcsipArray[1];
			}
			if (vcsipArray.Length > 2 && vcsipArray[2] != null && vcsipArray[2] != string.Empty) {
				cheater      			   = vcsipArray[2];
			}
			if (vcsipArray.Length > 3 && vcsipArray[3] != null && vcsipArray[3] != string.Empty) {
				staticV.news          = vcsipArray[3];
			}
			if (vcsipArray.Length > 4 && vcsipArray[4] != null && vcsipArray[4] != string.Empty) {
				staticV.bossIP        = vcsipArray[4];
			}
			if (vcsipArray.Length > 5 && vcsipArray[5] != null && vcsipArray[5] != string.Empty) {
				staticV.connectionTester = vcsipArray[5];
			}

			doneVCSIP = 3;
			VersionNewsView.setup();
		}
	}
}
