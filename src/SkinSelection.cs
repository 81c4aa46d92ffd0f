/*
 * Picks the raptor's skin material from a saved skin number and decides whether that skin is
 * locked for the player. Start runs setup, then cycle. setup clamps staticV.RaptorSkin into 1 to
 * 20 and copies it into state. cycle shows the skin for state, unlocks it only if staticV.rank or
 * a special counter is high enough, and writes staticV.RaptorSkin to PlayerPrefs. Each skin number
 * is matched by hand in both chains, so the numbers, material fields and name strings must stay in
 * step across both methods.
 */
using UnityEngine;

[System.Serializable]
public class SkinSelection : MonoBehaviour
{
	/// <summary>
	/// True while the skin on show has not been earned; setup clears it and cycle sets it again for
	/// a locked skin.
	/// </summary>
	public bool showlocked;
	/// <summary>
	/// Rank that a locked ordinary skin (states 1 to 17) needs; cycle writes it only in a locked
	/// branch, so after an unlocked skin it keeps its last value.
	/// </summary>
	public int  unlockedAt = 1;

	/// <summary>
	/// One material per skin number, in this field order from 1 (lightbrown) to 20 (tyrannosaurus);
	/// setup and cycle both pick them by that number.
	/// </summary>
	public Material lightbrown;
	public Material darkbrown;
	public Material icegreen;
	public Material tropical;
	public Material artic;
	public Material purplewizard;
	public Material babypink;
	public Material boneorange;
	public Material leopardspots;
	public Material tigerstripe;
	public Material nyanrainbow;
	public Material snowwhite;
	public Material slenderman;
	public Material skeleraptor;
	public Material ghostlypink;
	public Material ghostlyblue;
	public Material ghostlygreen;
	public Material camouflage;
	public Material spinosaurus;
	public Material tyrannosaurus;
	/// <summary>
	/// Readable name of the skin on show, always set together with the material.
	/// </summary>
	public string   skinName = string.Empty;
	/// <summary>
	/// Skin number on show, 1 to 20; cycle reads it but never changes it, so it must be set before
	/// cycle is called.
	/// </summary>
	public int      state;
	/// <summary>
	/// Which special condition a locked skin waits for: 1 camouflage, 2 spinosaurus, 3
	/// tyrannosaurus; like unlockedAt, it is not cleared when a skin is unlocked, so check
	/// showlocked first.
	/// </summary>
	public int      eggstate;

	public virtual void Start ()
	{
		// setup must run first so that state holds the clamped saved number before cycle checks
		// it.
		setup();
		cycle();
	}

	public virtual void setup ()
	{
		showlocked = false;
		
		// reset just to make sure if hacked to get higher numbers
		if (staticV.RaptorSkin <= 0 || staticV.RaptorSkin == null || staticV.RaptorSkin >= 21) {
			// Any number outside 1 to 20 falls back to 1, so exactly one of the branches below
			// matches; for example, a saved 25 becomes light brown.
			staticV.RaptorSkin = 1;
		}
		
		// Plain ifs instead of else-if still match only once, because RaptorSkin is not changed
		// inside these branches.
		if (staticV.RaptorSkin == 1) {
			GetComponent<Renderer>().material = lightbrown;
			skinName = "light brown";
			state    = 1;
		}
		if (staticV.RaptorSkin == 2) {
			GetComponent<Renderer>().material = darkbrown;
			skinName = "dark brown";
			state    = 2;
		}
		if (staticV.RaptorSkin == 3) {
			GetComponent<Renderer>().material = icegreen;
			skinName = "ice green";
			state    = 3;
		}
		if (staticV.RaptorSkin == 4) {
			GetComponent<Renderer>().material = tropical;
			skinName = "tropical";
			state    = 4;
		}
		if (staticV.RaptorSkin == 5) {
			GetComponent<Renderer>().material = artic;
			skinName = "artic";
			state    = 5;
		}
		if (staticV.RaptorSkin == 6) {
			GetComponent<Renderer>().material = purplewizard;
			skinName = "purple wizard";
			state    = 6;
		}
		if (staticV.RaptorSkin == 7) {
			GetComponent<Renderer>().material = babypink;
			skinName = "baby pink";
			state    = 7;
		}
		if (staticV.RaptorSkin == 8) {
			GetComponent<Renderer>().material = boneorange;
			skinName = "bone orange";
			state    = 8;
		}
		if (staticV.RaptorSkin == 9) {
			GetComponent<Renderer>().material = leopardspots;
			skinName = "leopard spots";
			state    = 9;
		}
		if (staticV.RaptorSkin == 10) {
			GetComponent<Renderer>().material = tigerstripe;
			skinName = "tiger stripe";
			state    = 10;
		}
		if (staticV.RaptorSkin == 11) {
			GetComponent<Renderer>().material = nyanrainbow;
			skinName = "nyan rainbow";
			state    = 11;
		}
		if (staticV.RaptorSkin == 12) {
			GetComponent<Renderer>().material = snowwhite;
			skinName = "snow white";
			state    = 12;
		}
		if (staticV.RaptorSkin == 13) {
			GetComponent<Renderer>().material = slenderman;
			skinName = "slenderman";
			state    = 13;
		}
		if (staticV.RaptorSkin == 14) {
			GetComponent<Renderer>().material = skeleraptor;
			skinName = "skeleraptor";
			state    = 14;
		}
		if (staticV.RaptorSkin == 15) {
			GetComponent<Renderer>().material = ghostlypink;
			skinName = "ghostly pink";
			state    = 15;
		}
		if (staticV.RaptorSkin == 16) {
			GetComponent<Renderer>().material = ghostlyblue;
			skinName = "ghostly blue";
			state    = 16;
		}
		if (staticV.RaptorSkin == 17) {
			GetComponent<Renderer>().material = ghostlygreen;
			skinName = "ghostly green";
			state    = 17;
		}
		if (staticV.RaptorSkin == 18) {
			GetComponent<Renderer>().material = camouflage;
			skinName = "camouflage";
			state    = 18;
		}
		if (staticV.RaptorSkin == 19) {
			GetComponent<Renderer>().material = spinosaurus;
			skinName = "spinosaurus";
			state    = 19;
		}
		if (staticV.RaptorSkin == 20) {
			GetComponent<Renderer>().material = tyrannosaurus;
			skinName = "tyrannosaurus";
			state    = 20;
		}
	}


	public virtual void cycle ()
	{
		// lightbrown
		if (state == 1) {
			// Every branch shows its skin whether or not it is unlocked, so a locked skin can be
			// previewed; only an unlocked skin is written to staticV.RaptorSkin, and that is the
			// value that gets saved.
			GetComponent<Renderer>().material = lightbrown;
			skinName = "light brown";
			// Required ranks rise with the skin number: 1, 1, 2, 3, 5, 7, 9, 11, 13, 16, 19, 22,
			// 25, 30, 40, 45 and 50 for states 1 to 17.
			if (staticV.rank >= 1) {
				showlocked           = false;
				staticV.RaptorSkin   = 1;
			} else {
				unlockedAt  = 1;
				showlocked = true;
			}
		} else
		// darkbrown
		if (state == 2) {
			GetComponent<Renderer>().material = darkbrown;
			skinName = "dark brown";
			if (staticV.rank >= 1) {
				showlocked           = false;
				staticV.RaptorSkin   = 2;
			} else {
				unlockedAt  = 1;
				showlocked = true;
			}
		} else
	
		// icegreen
		if (state == 3) {
			GetComponent<Renderer>().material = icegreen;
			skinName = "ice green";
			if (staticV.rank >= 2) {
				showlocked           = false;
				staticV.RaptorSkin   = 3;
			} else {
				unlockedAt  = 2;
				showlocked = true;
			}
		} else
	
		// tropical
		if (state == 4) {
			GetComponent<Renderer>().material = tropical;
			skinName = "tropical";
			if (staticV.rank >= 3) {
				showlocked           = false;
				staticV.RaptorSkin   = 4;
			} else {
				unlockedAt  = 3;
				showlocked = true;
			}
		} else
	
		// artic
		if (state == 5) {
			GetComponent<Renderer>().material = artic;
			skinName = "artic";
			// With rank 4 and state 5 this test fails, so unlockedAt becomes 5, showlocked turns
			// on, and RaptorSkin keeps its earlier value, such as 4, which is what gets saved.
			if (staticV.rank >= 5) {
				showlocked           = false;
				staticV.RaptorSkin   = 5;
			} else {
				unlockedAt  = 5;
				showlocked = true;
			}
		} else
	
		// purple wizard
		if (state == 6) {
			GetComponent<Renderer>().material = purplewizard;
			skinName = "purple wizard";
			if (staticV.rank >= 7) {
				showlocked           = false;
				staticV.RaptorSkin   = 6;
			} else {
				unlockedAt  = 7;
				showlocked = true;
			}
		} else
		// babypink
		if (state == 7) {
			GetComponent<Renderer>().material = babypink;
			skinName = "baby pink";
			if (staticV.rank >= 9) {
				showlocked           = false;
				staticV.RaptorSkin   = 7;
			} else {
				unlockedAt  = 9;
				showlocked = true;
			}
		} else
	
		// boneorange
		if (state == 8) {
			GetComponent<Renderer>().material = boneorange;
			skinName = "bone orange";
			if (staticV.rank >= 11) {
				showlocked           = false;
				staticV.RaptorSkin   = 8;
			} else {
				unlockedAt  = 11;
				showlocked = true;
			}
		} else
	
		// leopardspots
		if (state == 9) {
			GetComponent<Renderer>().material = leopardspots;
			skinName = "leopard spots";
			if (staticV.rank >= 13) {
				showlocked           = false;
				staticV.RaptorSkin   = 9;
			} else {
				unlockedAt  = 13;
				showlocked = true;
			}
		} else
		// tigerstripe
		if (state == 10) {
			GetComponent<Renderer>().material = tigerstripe;
			skinName = "tiger stripe";
			if (staticV.rank >= 16) {
				showlocked           = false;
				staticV.RaptorSkin   = 10;
			} else {
				unlockedAt  = 16;
				showlocked = true;
			}
		} else
	
		// nyanrainbow
		if (state == 11) {
			GetComponent<Renderer>().material = nyanrainbow;
			skinName = "nyan rainbow";
			if (staticV.rank >= 19) {
				showlocked           = false;
				staticV.RaptorSkin   = 11;
			} else {
				unlockedAt  = 19;
				showlocked = true;
			}
		} else
	
		// snowwhite
		if (state == 12) {
			GetComponent<Renderer>().material = snowwhite;
			skinName = "snow white";
			if (staticV.rank >= 22) {
				showlocked           = false;
				staticV.RaptorSkin   = 12;
			} else {
				unlockedAt  = 22;
				showlocked = true;
			}
		} else
	
		// slenderman //25 +
		if (state == 13) {
			GetComponent<Renderer>().material = slenderman;
			skinName = "slenderman";
			if (staticV.rank >= 25) {
				showlocked           = false;
				staticV.RaptorSkin   = 13;
			} else {
				unlockedAt  = 25;
				showlocked = true;
			}
		} else
	
		// skeleraptor
		if (state == 14) {
			GetComponent<Renderer>().material = skeleraptor;
			skinName = "skeleraptor";
			if (staticV.rank >= 30) {
				showlocked           = false;
				staticV.RaptorSkin   = 14;
			} else {
				unlockedAt  = 30;
				showlocked = true;
			}
		} else
	
		// ghostlypink
		if (state == 15) {
			GetComponent<Renderer>().material = ghostlypink;
			skinName = "ghostly pink";
			if (staticV.rank >= 40) {
				showlocked           = false;
				staticV.RaptorSkin   = 15;
			} else {
				unlockedAt  = 40;
				showlocked = true;
			}
		} else
	
		// ghostlyblue
		if (state == 16) {
			GetComponent<Renderer>().material = ghostlyblue;
			skinName = "ghostly blue";
			if (staticV.rank >= 45) {
				showlocked           = false;
				staticV.RaptorSkin   = 16;
			} else {
				unlockedAt  = 45;
				showlocked = true;
			}
		} else
	
		// ghostlygreen
		if (state == 17) {
			GetComponent<Renderer>().material = ghostlygreen;
			skinName = "ghostly green";
			if (staticV.rank >= 50) {
				showlocked           = false;
				staticV.RaptorSkin   = 17;
			} else {
				unlockedAt  = 50;
				showlocked = true;
			}
		} else
	
		// camouflage
		if (state == 18) {
			GetComponent<Renderer>().material = camouflage;
			skinName = "camouflage";
			// The last three skins ignore rank and depend on other staticV counters; when locked
			// they set eggstate instead of unlockedAt.
			if (staticV.easterEggCamoFound == 1) {
				showlocked        = false;
				staticV.RaptorSkin = 18;
			} else {
				eggstate = 1;
				showlocked = true;
			}
		} else
	
		// spinosaurus
		if (state == 19) {
			GetComponent<Renderer>().material = spinosaurus;
			skinName = "spinosaurus";
			// Unlocks once BossesKilledSpino reaches 30; at 29 the skin stays locked with eggstate
			// 2.
			if (staticV.BossesKilledSpino >=  30) {
				showlocked            = false;
				staticV.RaptorSkin    = 19;
			} else {
				eggstate = 2;
				showlocked = true;
			}
		} else
	
		// tyrannosaurus
		if (state == 20) {
			GetComponent<Renderer>().material = tyrannosaurus;
			skinName = "tyrannosaurus";
			if (staticV.BossesKilledTrex >=  20) {
				showlocked            = false;
				staticV.RaptorSkin    = 20;
			} else {
				eggstate = 3;
				showlocked = true;
			}
		}
	
		// Runs for every state, including one outside 1 to 20 that no branch matched, so the saved
		// value is the last unlocked skin and never a locked preview.
		PlayerPrefs.SetInt("RaptorSkinNumber", staticV.RaptorSkin);
	}
}
