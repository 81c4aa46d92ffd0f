/*
 * Shows one of twenty weapon models and fills public display fields with its name, damage, fire
 * rate, range, piercing and info text, all read from static fields on staticC. Start calls setup,
 * which turns the number saved in staticV.wepNumber into state, then calls cycle, which displays
 * whatever state holds. cycle compares staticV.rank with a fixed rank per weapon. Only an unlocked
 * weapon is written back to staticV.wepNumber, and that value is stored under the PlayerPrefs key
 * WEPNUMBER on every call. Nothing here watches state, so any code that changes it must call cycle
 * again for the model and stats to follow.
 */
using System;
using UnityEngine;

/// <summary>
/// Weapon picker for the character creator: state is the weapon shown (1 to 20), and cycle()
/// refreshes the stat fields and saves the choice only if the player's rank unlocks it.
/// </summary>
[Serializable]
public class WeaponSelection : MonoBehaviour
{
	/// <summary>
	/// Index of the weapon on display, 1 to 20; values outside that range make cycle() change
	/// nothing but the saved number.
	/// </summary>
	public int state;

	/// <summary>
	/// True while the weapon on display needs a higher rank than staticV.rank. Every branch of
	/// cycle sets it one way or the other, so it only means something once cycle has run.
	/// </summary>
	public bool showlocked;

	/// <summary>
	/// Rank needed for the weapon on display; only written when that weapon is locked, so it is
	/// stale while showlocked is false.
	/// </summary>
	public int unlockedAt = 1;

	public tabPages PageTabs;

	/// <summary>
	/// All twenty model references must be assigned, since hide() and the matching branches of
	/// setup and cycle call SetActive on them with no null check.
	/// </summary>
	public GameObject pistol;

	public GameObject iphoneTaser;

	public GameObject colt;

	public GameObject kunai;

	public GameObject paintballGun;

	public GameObject crossbow;

	public GameObject ak47;

	public GameObject potato;

	public GameObject shotgun;

	public GameObject tommyGun;

	public GameObject m16;

	public GameObject sa80;

	public GameObject laser;

	public GameObject apocalypticShotgun;

	public GameObject hmg;

	public GameObject gatling;

	public GameObject sniper;

	public GameObject grenadeLauncher;

	public GameObject rpg;

	public GameObject rocketLauncher;

	/// <summary>
	/// Each cycle call with a state of 1 to 20 rewrites the wep fields below; outside that range
	/// they keep their previous values.
	/// </summary>
	public string wepName = string.Empty;

	/// <summary>
	/// For the shotgun, apocalypticShotgun and gatling this is a multiple of the stored damage; for
	/// the other weapons it is a plain copy.
	/// </summary>
	public float wepDamage;

	/// <summary>
	/// Copied unchanged for every weapon except the gatling, where it is halved.
	/// </summary>
	public float wepRoF;

	public float wepRange;

	/// <summary>
	/// Holds "Yes" or "No", converted from the weapon's boolean piercing flag in staticC.
	/// </summary>
	public string wepPierce = string.Empty;

	public string wepInfo = string.Empty;

	/// <summary>
	/// setup() must run first so state is set before cycle() reads it; false keeps the opening
	/// display silent.
	/// </summary>
	public virtual void Start()
	{
		setup();
		// setup only switches a model on, so this call is what fills the stat fields and
		// showlocked. It also writes WEPNUMBER, saving the loaded choice again as the screen
		// opens.
		cycle(false);
	}

	/// <summary>
	/// Shows the saved weapon and points state at it, so the screen opens on the last saved choice.
	/// </summary>
	public virtual void setup()
	{
		// All models are cleared first so only the one switched on below stays visible.
		hide();
		// Cleared without looking at rank; the cycle call made from Start then sets the real value
		// for the restored weapon.
		showlocked = false;
		// Out-of-range numbers (0, negatives, 21 or more) fall back to the pistol so state always
		// ends in 1 to 20.
		if (staticV.wepNumber <= 1 || staticV.wepNumber == null || staticV.wepNumber >= 21)
		{
			// wepNumber itself is left untouched here. With a saved 25, the pistol shows and state
			// becomes 1, and 25 is only replaced by 1 when cycle runs with rank 1 or more; with
			// rank 0, the 25 is saved again.
			pistol.gameObject.SetActive(true);
			// 1 is the value cycle's first branch matches, so the fallback always renders the
			// pistol's stats.
			state = 1;
		}
		// These are separate ifs, but the values tested cover every integer without overlap (at
		// most 1, each of 2 to 20, at least 21). So exactly one branch runs and one model ends up
		// shown.
		if (staticV.wepNumber == 2)
		{
			iphoneTaser.gameObject.SetActive(true);
			state = 2;
		}
		if (staticV.wepNumber == 3)
		{
			colt.gameObject.SetActive(true);
			state = 3;
		}
		if (staticV.wepNumber == 4)
		{
			kunai.gameObject.SetActive(true);
			state = 4;
		}
		if (staticV.wepNumber == 5)
		{
			paintballGun.gameObject.SetActive(true);
			state = 5;
		}
		if (staticV.wepNumber == 6)
		{
			crossbow.gameObject.SetActive(true);
			state = 6;
		}
		if (staticV.wepNumber == 7)
		{
			ak47.gameObject.SetActive(true);
			state = 7;
		}
		if (staticV.wepNumber == 8)
		{
			potato.gameObject.SetActive(true);
			state = 8;
		}
		if (staticV.wepNumber == 9)
		{
			shotgun.gameObject.SetActive(true);
			state = 9;
		}
		if (staticV.wepNumber == 10)
		{
			tommyGun.gameObject.SetActive(true);
			state = 10;
		}
		if (staticV.wepNumber == 11)
		{
			m16.gameObject.SetActive(true);
			state = 11;
		}
		if (staticV.wepNumber == 12)
		{
			sa80.gameObject.SetActive(true);
			state = 12;
		}
		if (staticV.wepNumber == 13)
		{
			laser.gameObject.SetActive(true);
			state = 13;
		}
		if (staticV.wepNumber == 14)
		{
			apocalypticShotgun.gameObject.SetActive(true);
			state = 14;
		}
		if (staticV.wepNumber == 15)
		{
			hmg.gameObject.SetActive(true);
			state = 15;
		}
		if (staticV.wepNumber == 16)
		{
			gatling.gameObject.SetActive(true);
			state = 16;
		}
		if (staticV.wepNumber == 17)
		{
			sniper.gameObject.SetActive(true);
			state = 17;
		}
		if (staticV.wepNumber == 18)
		{
			grenadeLauncher.gameObject.SetActive(true);
			state = 18;
		}
		if (staticV.wepNumber == 19)
		{
			rpg.gameObject.SetActive(true);
			state = 19;
		}
		if (staticV.wepNumber == 20)
		{
			rocketLauncher.gameObject.SetActive(true);
			// No branch here needs a rank check, because setup only restores the display and
			// leaves the unlock decision to cycle.
			state = 20;
		}
	}

	/// <summary>
	/// Fills the displayed stats for the weapon at state, shows its model, and plays its sound when
	/// doSound is true.
	/// </summary>
	public virtual void cycle(bool doSound)
	{
		// Each branch repeats one pattern: hide all, copy stats, check rank, show the model, maybe
		// play sound.
		if (state == 1)
		{
			// Clearing every model first means the one switched on further down is the only one
			// visible, whichever weapon was shown before.
			hide();
			// Stats are read from staticC on each call, so changes made there appear the next time
			// cycle runs for this state.
			wepName = staticC.pistolName;
			wepDamage = staticC.pistolDamage;
			wepRoF = staticC.pistolRof;
			wepRange = staticC.pistolRange;
			if (staticC.pistolPiercing)
			{
				wepPierce = "Yes";
			}
			else
			{
				wepPierce = "No";
			}
			wepInfo = staticC.pistolInfo;
			// Unlocked weapons become the saved choice; locked ones only record their unlock rank,
			// leaving the previous choice in staticV.wepNumber.
			if (staticV.rank >= 1)
			{
				showlocked = false;
				// This is the only kind of line that changes the saved choice. For example, with
				// rank 5, moving to state 3 stores 3, while moving to state 5 (needs rank 8) sets
				// unlockedAt to 8 and keeps 3 as wepNumber.
				staticV.wepNumber = 1;
			}
			else
			{
				// With rank 0 even the pistol is locked and unlockedAt becomes 1. The test is "at
				// least", so reaching exactly a threshold unlocks that weapon.
				unlockedAt = 1;
				showlocked = true;
			}
			// The model is switched on whether or not the weapon is locked, so a weapon marked by
			// showlocked can still be previewed.
			pistol.gameObject.SetActive(true);
			if (doSound)
			{
				// Needs an AudioSource on each weapon object, or this call throws when doSound is
				// true.
				pistol.gameObject.GetComponent<AudioSource>().Play();
			}
		}
		else if (state == 2)
		{
			hide();
			wepName = staticC.iphoneTaserName;
			wepDamage = staticC.iphoneTaserDamage;
			wepRoF = staticC.iphoneTaserRof;
			wepRange = staticC.iphoneTaserRange;
			if (staticC.iphoneTaserPiercing)
			{
				wepPierce = "Yes";
			}
			else
			{
				wepPierce = "No";
			}
			wepInfo = staticC.iphoneTaserInfo;
			// For weapons 1 to 4 the rank needed equals the index, so rank 2 unlocks pistol and
			// iphoneTaser but not colt.
			if (staticV.rank >= 2)
			{
				showlocked = false;
				staticV.wepNumber = 2;
			}
			else
			{
				unlockedAt = 2;
				showlocked = true;
			}
			iphoneTaser.gameObject.SetActive(true);
			if (doSound)
			{
				iphoneTaser.gameObject.GetComponent<AudioSource>().Play();
			}
		}
		else if (state == 3)
		{
			hide();
			wepName = staticC.coltName;
			wepDamage = staticC.coltDamage;
			wepRoF = staticC.coltRof;
			wepRange = staticC.coltRange;
			if (staticC.coltPiercing)
			{
				wepPierce = "Yes";
			}
			else
			{
				wepPierce = "No";
			}
			wepInfo = staticC.coltInfo;
			if (staticV.rank >= 3)
			{
				showlocked = false;
				staticV.wepNumber = 3;
			}
			else
			{
				unlockedAt = 3;
				showlocked = true;
			}
			colt.gameObject.SetActive(true);
			if (doSound)
			{
				colt.gameObject.GetComponent<AudioSource>().Play();
			}
		}
		else if (state == 4)
		{
			hide();
			wepName = staticC.kunaiName;
			wepDamage = staticC.kunaiDamage;
			wepRoF = staticC.kunaiRof;
			wepRange = staticC.kunaiRange;
			if (staticC.kunaiPiercing)
			{
				wepPierce = "Yes";
			}
			else
			{
				wepPierce = "No";
			}
			wepInfo = staticC.kunaiInfo;
			if (staticV.rank >= 4)
			{
				showlocked = false;
				staticV.wepNumber = 4;
			}
			else
			{
				unlockedAt = 4;
				showlocked = true;
			}
			kunai.gameObject.SetActive(true);
			if (doSound)
			{
				kunai.gameObject.GetComponent<AudioSource>().Play();
			}
		}
		else if (state == 5)
		{
			hide();
			wepName = staticC.paintballGunName;
			wepDamage = staticC.paintballGunDamage;
			wepRoF = staticC.paintballGunRof;
			wepRange = staticC.paintballGunRange;
			if (staticC.paintballGunPiercing)
			{
				wepPierce = "Yes";
			}
			else
			{
				wepPierce = "No";
			}
			wepInfo = staticC.paintballGunInfo;
			// Unlock ranks are not equal to the index from here on: weapon 5 needs rank 8, weapon
			// 20 needs rank 100.
			if (staticV.rank >= 8)
			{
				showlocked = false;
				staticV.wepNumber = 5;
			}
			else
			{
				unlockedAt = 8;
				showlocked = true;
			}
			paintballGun.gameObject.SetActive(true);
			if (doSound)
			{
				paintballGun.gameObject.GetComponent<AudioSource>().Play();
			}
		}
		else if (state == 6)
		{
			hide();
			wepName = staticC.crossbowName;
			wepDamage = staticC.crossbowDamage;
			wepRoF = staticC.crossbowRof;
			wepRange = staticC.crossbowRange;
			if (staticC.crossbowPiercing)
			{
				wepPierce = "Yes";
			}
			else
			{
				wepPierce = "No";
			}
			wepInfo = staticC.crossbowInfo;
			// Across all twenty branches the thresholds strictly rise (1, 2, 3, 4, 8, 10, 13, 16,
			// 18, 21, 24, 27, 28, 30, 40, 46, 47, 57, 63, 100). Any rank therefore unlocks a run
			// of weapons starting at 1; for example, rank 20 unlocks weapons 1 to 9 and locks 10
			// onward.
			if (staticV.rank >= 10)
			{
				showlocked = false;
				staticV.wepNumber = 6;
			}
			else
			{
				unlockedAt = 10;
				showlocked = true;
			}
			crossbow.gameObject.SetActive(true);
			if (doSound)
			{
				crossbow.gameObject.GetComponent<AudioSource>().Play();
			}
		}
		else if (state == 7)
		{
			hide();
			wepName = staticC.ak47Name;
			wepDamage = staticC.ak47Damage;
			wepRoF = staticC.ak47Rof;
			wepRange = staticC.ak47Range;
			if (staticC.ak47Piercing)
			{
				wepPierce = "Yes";
			}
			else
			{
				wepPierce = "No";
			}
			wepInfo = staticC.ak47Info;
			if (staticV.rank >= 13)
			{
				showlocked = false;
				staticV.wepNumber = 7;
			}
			else
			{
				unlockedAt = 13;
				showlocked = true;
			}
			ak47.gameObject.SetActive(true);
			if (doSound)
			{
				ak47.gameObject.GetComponent<AudioSource>().Play();
			}
		}
		else if (state == 8)
		{
			hide();
			wepName = staticC.potatoName;
			wepDamage = staticC.potatoDamage;
			wepRoF = staticC.potatoRof;
			wepRange = staticC.potatoRange;
			if (staticC.potatoPiercing)
			{
				wepPierce = "Yes";
			}
			else
			{
				wepPierce = "No";
			}
			wepInfo = staticC.potatoInfo;
			if (staticV.rank >= 16)
			{
				showlocked = false;
				staticV.wepNumber = 8;
			}
			else
			{
				unlockedAt = 16;
				showlocked = true;
			}
			potato.gameObject.SetActive(true);
			if (doSound)
			{
				potato.gameObject.GetComponent<AudioSource>().Play();
			}
		}
		else if (state == 9)
		{
			hide();
			wepName = staticC.shotgunName;
			// Shown damage is doubled for the shotgun, e.g. a stored 10 displays as 20.
			wepDamage = staticC.shotgunDamage * 2;
			wepRoF = staticC.shotgunRof;
			wepRange = staticC.shotgunRange;
			if (staticC.shotgunPiercing)
			{
				wepPierce = "Yes";
			}
			else
			{
				wepPierce = "No";
			}
			wepInfo = staticC.shotgunInfo;
			if (staticV.rank >= 18)
			{
				showlocked = false;
				staticV.wepNumber = 9;
			}
			else
			{
				unlockedAt = 18;
				showlocked = true;
			}
			shotgun.gameObject.SetActive(true);
			if (doSound)
			{
				shotgun.gameObject.GetComponent<AudioSource>().Play();
			}
		}
		else if (state == 10)
		{
			hide();
			wepName = staticC.tommyGunName;
			wepDamage = staticC.tommyGunDamage;
			wepRoF = staticC.tommyGunRof;
			wepRange = staticC.tommyGunRange;
			if (staticC.tommyGunPiercing)
			{
				wepPierce = "Yes";
			}
			else
			{
				wepPierce = "No";
			}
			wepInfo = staticC.tommyGunInfo;
			if (staticV.rank >= 21)
			{
				showlocked = false;
				staticV.wepNumber = 10;
			}
			else
			{
				unlockedAt = 21;
				showlocked = true;
			}
			tommyGun.gameObject.SetActive(true);
			if (doSound)
			{
				tommyGun.gameObject.GetComponent<AudioSource>().Play();
			}
		}
		else if (state == 11)
		{
			hide();
			wepName = staticC.m16Name;
			wepDamage = staticC.m16Damage;
			wepRoF = staticC.m16Rof;
			wepRange = staticC.m16Range;
			if (staticC.m16Piercing)
			{
				wepPierce = "Yes";
			}
			else
			{
				wepPierce = "No";
			}
			wepInfo = staticC.m16Info;
			if (staticV.rank >= 24)
			{
				showlocked = false;
				staticV.wepNumber = 11;
			}
			else
			{
				unlockedAt = 24;
				showlocked = true;
			}
			m16.gameObject.SetActive(true);
			if (doSound)
			{
				m16.gameObject.GetComponent<AudioSource>().Play();
			}
		}
		else if (state == 12)
		{
			hide();
			wepName = staticC.sa80Name;
			wepDamage = staticC.sa80Damage;
			wepRoF = staticC.sa80Rof;
			wepRange = staticC.sa80Range;
			if (staticC.sa80Piercing)
			{
				wepPierce = "Yes";
			}
			else
			{
				wepPierce = "No";
			}
			wepInfo = staticC.sa80Info;
			if (staticV.rank >= 27)
			{
				showlocked = false;
				staticV.wepNumber = 12;
			}
			else
			{
				unlockedAt = 27;
				showlocked = true;
			}
			sa80.gameObject.SetActive(true);
			if (doSound)
			{
				sa80.gameObject.GetComponent<AudioSource>().Play();
			}
		}
		else if (state == 13)
		{
			hide();
			wepName = staticC.laserName;
			wepDamage = staticC.laserDamage;
			wepRoF = staticC.laserRof;
			wepRange = staticC.laserRange;
			if (staticC.laserPiercing)
			{
				wepPierce = "Yes";
			}
			else
			{
				wepPierce = "No";
			}
			wepInfo = staticC.laserInfo;
			if (staticV.rank >= 28)
			{
				showlocked = false;
				staticV.wepNumber = 13;
			}
			else
			{
				unlockedAt = 28;
				showlocked = true;
			}
			laser.gameObject.SetActive(true);
			if (doSound)
			{
				laser.gameObject.GetComponent<AudioSource>().Play();
			}
		}
		else if (state == 14)
		{
			hide();
			wepName = staticC.apocalypticShotgunName;
			// Shown damage is tripled here, e.g. a stored 10 displays as 30.
			wepDamage = staticC.apocalypticShotgunDamage * 3;
			// Only damage is scaled for this weapon; fire rate and range are copied as stored.
			wepRoF = staticC.apocalypticShotgunRof;
			wepRange = staticC.apocalypticShotgunRange;
			if (staticC.apocalypticShotgunPiercing)
			{
				wepPierce = "Yes";
			}
			else
			{
				wepPierce = "No";
			}
			wepInfo = staticC.apocalypticShotgunInfo;
			if (staticV.rank >= 30)
			{
				showlocked = false;
				staticV.wepNumber = 14;
			}
			else
			{
				unlockedAt = 30;
				showlocked = true;
			}
			apocalypticShotgun.gameObject.SetActive(true);
			if (doSound)
			{
				apocalypticShotgun.gameObject.GetComponent<AudioSource>().Play();
			}
		}
		else if (state == 15)
		{
			hide();
			wepName = staticC.hmgName;
			wepDamage = staticC.hmgDamage;
			wepRoF = staticC.hmgRof;
			wepRange = staticC.hmgRange;
			if (staticC.hmgPiercing)
			{
				wepPierce = "Yes";
			}
			else
			{
				wepPierce = "No";
			}
			wepInfo = staticC.hmgInfo;
			if (staticV.rank >= 40)
			{
				showlocked = false;
				staticV.wepNumber = 15;
			}
			else
			{
				unlockedAt = 40;
				showlocked = true;
			}
			hmg.gameObject.SetActive(true);
			if (doSound)
			{
				hmg.gameObject.GetComponent<AudioSource>().Play();
			}
		}
		else if (state == 16)
		{
			hide();
			wepName = staticC.gatlingName;
			// Damage shown doubled and fire rate halved, e.g. stored 5 and 0.2 display as 10 and
			// 0.1.
			wepDamage = staticC.gatlingDamage * 2;
			wepRoF = staticC.gatlingRof / 2;
			wepRange = staticC.gatlingRange;
			if (staticC.gatlingPiercing)
			{
				wepPierce = "Yes";
			}
			else
			{
				wepPierce = "No";
			}
			wepInfo = staticC.gatlingInfo;
			if (staticV.rank >= 46)
			{
				showlocked = false;
				staticV.wepNumber = 16;
			}
			else
			{
				unlockedAt = 46;
				showlocked = true;
			}
			gatling.gameObject.SetActive(true);
			if (doSound)
			{
				gatling.gameObject.GetComponent<AudioSource>().Play();
			}
		}
		else if (state == 17)
		{
			hide();
			wepName = staticC.sniperName;
			wepDamage = staticC.sniperDamage;
			wepRoF = staticC.sniperRof;
			wepRange = staticC.sniperRange;
			if (staticC.sniperPiercing)
			{
				wepPierce = "Yes";
			}
			else
			{
				wepPierce = "No";
			}
			wepInfo = staticC.sniperInfo;
			if (staticV.rank >= 47)
			{
				showlocked = false;
				staticV.wepNumber = 17;
			}
			else
			{
				unlockedAt = 47;
				showlocked = true;
			}
			sniper.gameObject.SetActive(true);
			if (doSound)
			{
				sniper.gameObject.GetComponent<AudioSource>().Play();
			}
		}
		else if (state == 18)
		{
			hide();
			wepName = staticC.grenadeLauncherName;
			wepDamage = staticC.grenadeLauncherDamage;
			wepRoF = staticC.grenadeLauncherRof;
			wepRange = staticC.grenadeLauncherRange;
			if (staticC.grenadeLauncherPiercing)
			{
				wepPierce = "Yes";
			}
			else
			{
				wepPierce = "No";
			}
			wepInfo = staticC.grenadeLauncherInfo;
			if (staticV.rank >= 57)
			{
				showlocked = false;
				staticV.wepNumber = 18;
			}
			else
			{
				unlockedAt = 57;
				showlocked = true;
			}
			grenadeLauncher.gameObject.SetActive(true);
			if (doSound)
			{
				grenadeLauncher.gameObject.GetComponent<AudioSource>().Play();
			}
		}
		else if (state == 19)
		{
			hide();
			wepName = staticC.rpgName;
			wepDamage = staticC.rpgDamage;
			wepRoF = staticC.rpgRof;
			wepRange = staticC.rpgRange;
			if (staticC.rpgPiercing)
			{
				wepPierce = "Yes";
			}
			else
			{
				wepPierce = "No";
			}
			wepInfo = staticC.rpgInfo;
			if (staticV.rank >= 63)
			{
				showlocked = false;
				staticV.wepNumber = 19;
			}
			else
			{
				unlockedAt = 63;
				showlocked = true;
			}
			rpg.gameObject.SetActive(true);
			if (doSound)
			{
				rpg.gameObject.GetComponent<AudioSource>().Play();
			}
		}
		else if (state == 20)
		{
			hide();
			wepName = staticC.rocketLauncherName;
			wepDamage = staticC.rocketLauncherDamage;
			wepRoF = staticC.rocketLauncherRof;
			wepRange = staticC.rocketLauncherRange;
			if (staticC.rocketLauncherPiercing)
			{
				wepPierce = "Yes";
			}
			else
			{
				wepPierce = "No";
			}
			wepInfo = staticC.rocketLauncherInfo;
			// 100 is the highest threshold in cycle. Below it, weapon 20's model and stats can be
			// viewed, but the weapon is never saved as the choice.
			if (staticV.rank >= 100)
			{
				showlocked = false;
				staticV.wepNumber = 20;
			}
			else
			{
				unlockedAt = 100;
				showlocked = true;
			}
			rocketLauncher.gameObject.SetActive(true);
			if (doSound)
			{
				// Play follows SetActive(true) in every branch; Unity does not play an AudioSource
				// whose object is inactive, so reversing the two would silence the sound.
				rocketLauncher.gameObject.GetComponent<AudioSource>().Play();
			}
		}
		// Saved on every call, locked or not; when locked this rewrites the last unlocked choice,
		// so a locked weapon is never stored.
		PlayerPrefs.SetInt("WEPNUMBER", staticV.wepNumber);
	}

	/// <summary>
	/// Turns off all twenty models; any weapon added must be listed here or it stays visible beside
	/// the next one.
	/// </summary>
	public virtual void hide()
	{
		// The order here differs from the field order, but all twenty models are covered.
		// SetActive(false) on an already hidden object changes nothing, so calling hide in setup
		// and again in cycle on start leaves the same result.
		pistol.gameObject.SetActive(false);
		iphoneTaser.gameObject.SetActive(false);
		colt.gameObject.SetActive(false);
		kunai.gameObject.SetActive(false);
		crossbow.gameObject.SetActive(false);
		ak47.gameObject.SetActive(false);
		paintballGun.gameObject.SetActive(false);
		shotgun.gameObject.SetActive(false);
		m16.gameObject.SetActive(false);
		sa80.gameObject.SetActive(false);
		tommyGun.gameObject.SetActive(false);
		laser.gameObject.SetActive(false);
		potato.gameObject.SetActive(false);
		apocalypticShotgun.gameObject.SetActive(false);
		hmg.gameObject.SetActive(false);
		gatling.gameObject.SetActive(false);
		sniper.gameObject.SetActive(false);
		grenadeLauncher.gameObject.SetActive(false);
		rocketLauncher.gameObject.SetActive(false);
		// rpg comes after rocketLauncher here, the reverse of the field order; only that every
		// model is listed matters.
		rpg.gameObject.SetActive(false);
	}
}
