/*
 * Loads or saves the player's progress through PlayerPrefs and then runs the rest of the scene.
 * Start picks loadGame or saveGame from the load flag, then bumps counters, clamps them and
 * recomputes the rank, all on the static staticV fields that other scenes also read. loadGame
 * fills staticV from storage with defaults and runs the cheat checks that may call cheater, and
 * only then starts loadLevel. loadLevel reads cheatDetected and totalBossKills set during loading,
 * may post the score through PostScore, and then shows the touch prompt.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class SaveAndLoad : MonoBehaviour {
	
	/// <summary>
	/// Inspector flag choosing the Start path: true reads stored progress into staticV, false
	/// writes the current staticV values to storage.
	/// </summary>
	public bool load;
	/// <summary>
	/// When set, each Start of this scene counts as one more game played.
	/// </summary>
	public bool isGamePlayed;
	public CheatSubmit cheatSubmit;//public opjacet refeance cheat submit script
	/// <summary>
	/// Set only by cheater; once true it blocks score posting and keeps the touch prompt hidden in
	/// loadLevel.
	/// </summary>
	private bool cheatDetected;
	/// <summary>
	/// Stored flags read in loadGame only for the cheat check; saveGame always writes 0 to their
	/// keys, and any other stored value marks the player as a cheater.
	/// </summary>
	private int isd;
	private int fv;
	private int noa;
	private int rnk;
	/// <summary>
	/// Sum of the seven boss-kill counters, filled in loadGame; loadLevel needs it at 100 or more
	/// to post, and PostScore sends it.
	/// </summary>
	private int totalBossKills;
	public Censor censor;
	/// <summary>
	/// Prompt objects enabled by loadLevel after its delays, unless a cheat was detected.
	/// </summary>
	public GameObject touchText;
	public GameObject touchObj;
	
	public virtual void Start () {//runs at start
	
		if (load) {//loads or saves the game depending on wether load is true or not
			loadGame();	
		}
		if (!load) {
			// Saving happens before the counters below change, so this visit's increments are
			// stored only by a later save.
			saveGame();
		}
		
		if(isGamePlayed) {//this adds to games played score value
			staticV.GamesPlayed++;
		}	
		
		if (staticV.GamesPlayed >= 99999) {//this is incase of cheating; if score is higher then allowed, set to highest possible
			staticV.GamesPlayed = 99999;	
		}
		
		staticV.PagesViewed++;//page view add to score and cheat check if higher than allowed
		if (staticV.PagesViewed >= 99999) {
			staticV.PagesViewed = 99999;	
		}
		
		
		// Experience has a floor of 150, so the rank sum below always includes at least 150.
		if (staticV.exp <= 150) {
			staticV.exp = 150;	
		}
		
		// All terms are ints, so this is integer division; e.g. 20 boss kills, 10 games (counted
		// as 20), 50 pages, 30 deaths and 150 exp give 270 / 100 = 2.
		staticV.rank = (staticV.BossesKilledAnk + staticV.BossesKilledCar + staticV.BossesKilledSuff + staticV.BossesKilledTri + staticV.BossesKilledTank + staticV.BossesKilledTrex + staticV.BossesKilledSpino + (staticV.GamesPlayed * 2) + staticV.PagesViewed + staticV.TimesDied + staticV.exp) / 100;//calculates rank depending on boss kills, games played ect..
	
	}

	
	
	public virtual void saveGame () {
	
		// The constant writes put the developer, full-version, no-adverts and rank keys back to 0,
		// the only value the loadGame cheat check accepts for them.
		PlayerPrefs.SetInt("CheatersWillBeBanned", 9999);
		PlayerPrefs.SetInt("FULLVERSION", 0);
		PlayerPrefs.SetInt("GAMESPLAYED", staticV.GamesPlayed);
		PlayerPrefs.SetInt("EXP", staticV.exp);
		PlayerPrefs.SetInt("ISDEVELOPER", 0);//saves all the stats to the phones local storage
		PlayerPrefs.SetInt("PAGESVIEWED", staticV.PagesViewed);
		PlayerPrefs.SetInt("TIMESDIED", staticV.TimesDied);
		PlayerPrefs.SetInt("RANK ", 0);
		PlayerPrefs.SetInt("NOADVERTS", 0);
		PlayerPrefs.SetInt("BOSSESKILLED", staticV.BossesKilledTank);
		PlayerPrefs.SetInt("BOSSESKILLEDTREX", staticV.BossesKilledTrex);
		PlayerPrefs.SetInt("BOSSESKILLEDSPINO", staticV.BossesKilledSpino);
		PlayerPrefs.SetInt("BOSSESKILLEDTRI", staticV.BossesKilledTri);
		PlayerPrefs.SetInt("BOSSESKILLEDANK", staticV.BossesKilledAnk);
		PlayerPrefs.SetInt("BOSSESKILLEDCAR", staticV.BossesKilledCar);
		PlayerPrefs.SetInt("BOSSESKILLEDSUFF", staticV.BossesKilledSuff);
		
		if (staticV.GamesPlayed >= 99999) {//cheat checks, basically if a number is greater than is allowed, change the number to the maximum allowed
			staticV.GamesPlayed = 99999;	
		}
		
		if (staticV.exp >= 9999999) {
			staticV.exp = 9999999;
		}
		
		if (staticV.PagesViewed >= 99999) {
			staticV.PagesViewed = 99999;
		}
		
		if (staticV.TimesDied >= 99999) {
			staticV.TimesDied = 99999;
		}
		
		if (staticV.BossesKilledTank >= 9999) {
			staticV.BossesKilledTank = 9999;
		}
		
		if (staticV.BossesKilledTrex >= 9999) {
			staticV.BossesKilledTrex = 9999;
		}
		
		if (staticV.BossesKilledSpino >= 9999) {
			staticV.BossesKilledSpino = 9999;
		}
		
		if (staticV.BossesKilledTri >= 9999) {
			staticV.BossesKilledTri = 9999;
		}
		
		if (staticV.BossesKilledAnk >= 9999) {
			staticV.BossesKilledAnk = 9999;
		}
		if (staticV.BossesKilledCar >= 9999) {
			staticV.BossesKilledCar = 9999;
		}
		if (staticV.BossesKilledSuff >= 9999) {
			staticV.BossesKilledSuff = 9999;	
		}
		
		PlayerPrefs.Save();//saves all information in phone
	}
	
	
	public virtual void loadGame () {
	
			staticV.FirstCustomise = PlayerPrefs.GetInt("FIRSTCUSTOMIZED");//retreives saved values
			isd = PlayerPrefs.GetInt("ISDEVELOPER");
			fv = PlayerPrefs.GetInt("FULLVERSION");
			noa = PlayerPrefs.GetInt("NOADVERTS");
			rnk = PlayerPrefs.GetInt("RANK ");
	  		
			// GetInt returns 0 for a missing key, so a fresh install loads every counter as 0;
			// negative stored values are also reset to 0.
			staticV.BossesKilledTank = PlayerPrefs.GetInt("BOSSESKILLED");
			if(staticV.BossesKilledTank < 0 || staticV.BossesKilledTank == null) {
				staticV.BossesKilledTank = 0;	
			}
			
			staticV.BossesKilledTrex = PlayerPrefs.GetInt("BOSSESKILLEDTREX");
			if(staticV.BossesKilledTrex < 0 || staticV.BossesKilledTrex == null) {
				staticV.BossesKilledTrex = 0;	
			}
			
			staticV.BossesKilledSuff = PlayerPrefs.GetInt("BOSSESKILLEDSUFF");
			if(staticV.BossesKilledSuff < 0 || staticV.BossesKilledSuff == null) {
				staticV.BossesKilledSuff = 0;
			}	
	
			staticV.BossesKilledSpino = PlayerPrefs.GetInt("BOSSESKILLEDSPINO");
			if(staticV.BossesKilledSpino < 0 || staticV.BossesKilledSpino == null) {
				staticV.BossesKilledSpino = 0;	
			}
			
			staticV.BossesKilledTri = PlayerPrefs.GetInt("BOSSESKILLEDTRI");
			if(staticV.BossesKilledTri < 0 || staticV.BossesKilledTri == null) {
				staticV.BossesKilledTri = 0;	
			}
			
			staticV.BossesKilledAnk = PlayerPrefs.GetInt("BOSSESKILLEDANK");
			if(staticV.BossesKilledAnk < 0 || staticV.BossesKilledAnk == null) {
				staticV.BossesKilledAnk = 0;	
			}
			
			staticV.BossesKilledCar = PlayerPrefs.GetInt("BOSSESKILLEDCAR");
			if(staticV.BossesKilledCar < 0 || staticV.BossesKilledCar == null) {
				staticV.BossesKilledCar = 0;	
			}
			
			staticV.GamesPlayed = PlayerPrefs.GetInt("GAMESPLAYED");
			if(staticV.GamesPlayed < 0 || staticV.GamesPlayed == null) {
				staticV.GamesPlayed = 0;	
			}
			
			staticV.PagesViewed = PlayerPrefs.GetInt("PAGESVIEWED");
			if(staticV.PagesViewed < 0 || staticV.PagesViewed == null) {
				staticV.PagesViewed = 0;	
			}
			
			staticV.TimesDied = PlayerPrefs.GetInt("TIMESDIED");
			if(staticV.TimesDied < 0 || staticV.TimesDied == null) {
				staticV.TimesDied = 0;	
			}
	  		
			staticV.exp = PlayerPrefs.GetInt("EXP");
			// These feed the ban and mute checks: the cheat check needs fullBan at 0 and fullMute
			// at most 100, while loadLevel posts scores only when both are 0.
			staticV.fullMute = PlayerPrefs.GetInt("uhwujdnbhh");
			staticV.fullBan = PlayerPrefs.GetInt("hug8ui02i3");
			
			// GetString returns an empty string for a missing key, so each setting below falls
			// back to its default on a fresh install.
			staticV.inverty = PlayerPrefs.GetString("INVERTY");
			staticV.invertx = PlayerPrefs.GetString("INVERTX");
			if(staticV.invertx == null || staticV.invertx == string.Empty) {
				staticV.invertx = "No";	
			}
	
			if(staticV.inverty == null || staticV.inverty == string.Empty) {
				staticV.inverty = "No";
			}
			
			// An empty or single-space name becomes the placeholder; names longer than 18
			// characters are treated as cheating further down.
			staticV.RaptorName = PlayerPrefs.GetString("RaptorsName");
			if(staticV.RaptorName == string.Empty || staticV.RaptorName == null || staticV.RaptorName == " ") {
				staticV.RaptorName = "enter name";	
			}
			
			// Skin is kept in 1 to 20; e.g. a stored 0 or 21 both become 1.
			staticV.RaptorSkin = PlayerPrefs.GetInt("RaptorSkinNumber");
			if(staticV.RaptorSkin <=0 || staticV.RaptorSkin == null || staticV.RaptorSkin >= 21) {
				staticV.RaptorSkin = 1;	
			}
			
			// The pet number gets no default here; a value above 9 counts as cheating below.
			staticV.petNumber = PlayerPrefs.GetInt("PETNUMBER");
			staticV.wepNumber = PlayerPrefs.GetInt("WEPNUMBER");
			// Weapon values outside 2 to 20 become 1, so the stored range is 1 to 20.
			if(staticV.wepNumber <= 1 || staticV.wepNumber == null || staticV.wepNumber >= 21) {
				staticV.wepNumber = 1;	
			}
			
			staticV.hairNumber = PlayerPrefs.GetInt("HAIRNUMBER");
			// Hair values outside 2 to 27 become 1.
			if(staticV.hairNumber <=1 || staticV.hairNumber == null || staticV.hairNumber >= 28) {
				staticV.hairNumber = 1;	
			}
			
			staticV.easterEggFound = PlayerPrefs.GetInt("EASTEREGG");
			staticV.easterEggCamoFound = PlayerPrefs.GetInt("EASTEREGGCAMO6");
	
			staticV.blood = PlayerPrefs.GetString("BLOOD");
			if(staticV.blood == null || staticV.blood == string.Empty) {
				staticV.blood = "On";	
			}
			
			staticV.lights = PlayerPrefs.GetString("LIGHTS");
			if(staticV.lights == null || staticV.lights == string.Empty) {
				staticV.lights = "On";	
			}
			
			staticV.shadows = PlayerPrefs.GetString("SHADOWS");
			if(staticV.shadows == null || staticV.shadows == string.Empty) {
				staticV.shadows = "Off";	
			}
			
			staticV.quality = PlayerPrefs.GetString("QUALITY");
			if(staticV.quality == null || staticV.quality == string.Empty) {
				staticV.quality = "Medium";	
			}
	
			staticV.basicAim = PlayerPrefs.GetString("BASICAIM");
			if(staticV.basicAim == string.Empty || staticV.basicAim == null) {
				staticV.basicAim = "Off";	
			}
			
			staticV.colour = PlayerPrefs.GetString("COLOUR");
			if(staticV.colour == string.Empty || staticV.colour == null) {
				staticV.colour = "green";	
			}
	
			// Volume is not read from storage here; only a non-positive value is raised to 1.
			if(staticV.volume <= 0 || staticV.volume == null) {
				staticV.volume = 1;	
			}
			
			// Camera distance setting, defaulting to Normal when nothing is stored.
			staticV.cameraDistance = PlayerPrefs.GetString("HNHFHNASIDHFN");
			if(staticV.cameraDistance == string.Empty || staticV.cameraDistance == null) {
				staticV.cameraDistance = "Normal";	
			}
			
			// Developers always get fixed low-cost display settings and the Dev colour; for anyone
			// else a stored Dev colour is replaced with green.
			if(staticV.isDev == true) {
				staticV.colour = "Dev";
				staticV.shadows = "Off";
				staticV.blood = "Off";
				staticV.quality = "Low";
				staticV.readTerms = true;
			} else {
				if (staticV.colour == "Dev") {
					staticV.colour = "green";
				}
			}
		
		
			totalBossKills = (staticV.BossesKilledAnk + staticV.BossesKilledCar + staticV.BossesKilledTri + staticV.BossesKilledSuff + staticV.BossesKilledTank + staticV.BossesKilledTrex + staticV.BossesKilledSpino);
	
			if (staticV.exp <= 150) {
				staticV.exp = 150;	
			}
		
			// Same formula as in Start, but a result of 0 is raised to 1; e.g. a new player with
			// every counter 0 and exp floored to 150 gets 150 / 100 = 1.
			staticV.rank = (staticV.BossesKilledAnk + staticV.BossesKilledCar + staticV.BossesKilledSuff + staticV.BossesKilledTri + staticV.BossesKilledTank + staticV.BossesKilledTrex + staticV.BossesKilledSpino + (staticV.GamesPlayed * 2) + staticV.PagesViewed + staticV.TimesDied + staticV.exp) / 100;
			if(staticV.rank <=0 || staticV.rank == null) {
				staticV.rank = 1;	
			}
		
		
		if(staticV.isDev == false && staticV.isAdmin == false) {//makes sure people are safe and cheaters can be caught
		
			// Any single condition calls cheater; the three tests on each of isd, fv and noa
			// together match any non-zero value, and any positive stored rank also matches.
			if(staticV.RaptorName.Length > 18 || staticV.hairNumber > 27 || staticV.petNumber > 9 || staticV.fullBan != 0 || staticV.fullMute > 100 || staticV.wepNumber > 20 || staticV.RaptorSkin > 20 || staticV.TimesDied > 99999 || staticV.PagesViewed > 99999 || staticV.GamesPlayed > 99999 || staticV.BossesKilledTank > 9999 || staticV.BossesKilledTrex > 9999 || staticV.BossesKilledSpino > 9999 || staticV.BossesKilledTri > 9999 || rnk > 0 || staticV.BossesKilledAnk > 9999 || staticV.BossesKilledCar > 9999 || staticV.BossesKilledSuff > 9999 || staticV.exp > 9999999 || isd > 0 || isd != 0 || isd < 0 || fv > 0 || fv != 0 || fv < 0 || noa > 0 || noa != 0 || noa < 0 || noa > 0) {
				cheater();	
			}
			// The name goes through censor and is replaced by what checkWords(1) returns, so later
			// use of RaptorName, including PostScore, sees the returned text.
			censor.inputField = staticV.RaptorName;
			staticV.RaptorName = censor.checkWords(1);
			
			// The colour must be one of the listed names, otherwise it is reported as cheating.
			if(staticV.colour != "green" && staticV.colour != "white" && staticV.colour != "blue" && staticV.colour != "yellow" && staticV.colour != "orange" && staticV.colour != "purple" && staticV.colour != "red" && staticV.colour != "aqua" && staticV.colour != "Dev" && staticV.colour != "pink" && staticV.isDev == false && staticV.isAdmin == false) {
				cheater();
			}
		}
		
		
		
		// Started last so that cheatDetected and totalBossKills are already settled when the
		// coroutine reads them.
		StartCoroutine(loadLevel());//pause, then submit score and show touch prompt
			
	}
	
	/// <summary>
	/// Developers and admins are never flagged; for everyone else the flag is set and the report
	/// coroutine from cheatSubmit runs on this component.
	/// </summary>
	public virtual void cheater () {
	
		if (staticV.isDev == true || staticV.isAdmin == true) {
			
		} else {
			cheatDetected = true;
			StartCoroutine(cheatSubmit.sendCheat());
		}
	}
	
	
	
	public virtual IEnumerator loadLevel () {
	
		yield return new WaitForSeconds(0.5f);// small pause
		
		if(staticV.isDev == false && staticV.isAdmin == false) {//submit scores for top 100 if higher rank and more boss kills
		
			if(cheatDetected == false && staticV.fullBan == 0 && staticV.fullMute == 0) {
			
				// Both thresholds must hold; e.g. rank 150 with 90 boss kills posts nothing.
				if(staticV.rank >= 100 && totalBossKills >= 100) {
					StartCoroutine(PostScore());
				}
			}
			
		}
		
		// The prompt appears about 3.5 seconds after loadLevel starts; developers are then sent
		// straight to the Menu scene.
		yield return new WaitForSeconds(3);
		if(cheatDetected == false) {
			touchText.SetActive(true);
			touchObj.SetActive(true);	
		}
		if(staticV.isDev == true) {
			Application.LoadLevel("Menu");
		}
	}
	
	
	
	
	/// <summary>
	/// Sends name, rank, total boss kills and the device's identifier and model as form fields,
	/// waits for the request to finish and disposes it without reading the reply.
	/// </summary>
	public virtual IEnumerator PostScore () {
	
		WWWForm form = new WWWForm();
		form.AddField("name", staticV.RaptorName);
		form.AddField("rank", staticV.rank);//sends player name and rank to up list in web server database
		form.AddField("bosskills", totalBossKills);
		form.AddField("uniqueID", SystemInfo.deviceUniqueIdentifier);
		form.AddField("deviceModel", SystemInfo.deviceModel);
		
		WWW www = new WWW("http://www.scores.example/highscores/ScoresROd.php?", form);// url
		yield return www;
		www.Dispose();
	}

}
