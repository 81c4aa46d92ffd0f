/*
 * Reports the current device to a server as cheating and, once the server confirms, records a ban
 * locally. Awake fills in the device identifier, model and game tag, and sendCheat posts them with
 * the player name. If the first request errors or returns empty text, cheatStatus becomes 1 and
 * sendCheatBU repeats the same post to the second address. A reply containing "done" on either
 * path sets cheatStatus to 2, calls ban and, when a SaveAndLoad is assigned, shows its touch
 * objects.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class CheatSubmit : MonoBehaviour {

	private string url;
	private string urlBU;

	private string uid;
	private string deviceModel;
	private string game;

	public VersionNews versionNews;
	
	public SaveAndLoad saveAndLoad;
	
	public virtual void Awake() {
		uid = SystemInfo.deviceUniqueIdentifier;
		deviceModel = SystemInfo.deviceModel;
		game = "roa";
	}

	public virtual IEnumerator sendCheat() {
		WWWForm form = new WWWForm();
		form.AddField("game", game);
		form.AddField("deviceModel", deviceModel);
		form.AddField("uniqueID", uid);
		form.AddField("name", staticV.RaptorName);

		var www = new WWW(url, form);
		yield return www;

		// An error or an empty body counts as failure. A non-empty reply without "done" leaves
		// cheatStatus unchanged.
		if (!string.IsNullOrEmpty(www.error) || www.text == "" || www.text == null) {
			staticV.cheatStatus = 1;

			StartCoroutine(sendCheatBU());
		} else if (www.text.Contains("done")) {
			staticV.cheatStatus = 2;

			ban();
			
			if (saveAndLoad) {	
				saveAndLoad.touchText.SetActive(true);
				saveAndLoad.touchObj.SetActive(true);
			}
		}
	}
	
	public virtual IEnumerator sendCheatBU() {
		WWWForm form = new WWWForm();
		form.AddField("game", game);
		form.AddField("deviceModel", deviceModel);
		form.AddField("uniqueID", uid);
		form.AddField("name", staticV.RaptorName);

		var www = new WWW(urlBU, form);
		yield return www;

		// Unlike sendCheat, a failure here starts no further attempt, so the status stays 1.
		if (!string.IsNullOrEmpty(www.error) || www.text == "" || www.text == null) {
			staticV.cheatStatus = 1;
		} else if (www.text.Contains("done")) {
			staticV.cheatStatus = 2;

			ban();
			
			if (saveAndLoad) {	
				saveAndLoad.touchText.SetActive(true);
				saveAndLoad.touchObj.SetActive(true);
			}
		}
	}

	public virtual void ban() {
		// Range with int arguments excludes the upper bound, so the stored value is 1 to 100 and
		// never 0.
		staticV.fullBan = UnityEngine.Random.Range(1, 101);
		PlayerPrefs.SetInt("hug8ui02i3", staticV.fullBan);
		PlayerPrefs.Save();
	}

	public virtual void Main() {
	}

	public CheatSubmit() {
		this.url = "http://www.game-reports.example/gameScripts/cheatsubmit2.php?";
		this.urlBU = "http://203.0.113.10/cheatsubmit2.php?";
		this.uid = String.Empty;
		this.deviceModel = String.Empty;
		this.game = String.Empty;
	}

}
