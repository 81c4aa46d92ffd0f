/*
 * Shows the saved weapon and hat on a player model outside network play, reading staticV.wepNumber
 * and staticV.hairNumber once at Start. Each value selects one GameObject field to activate.
 * Values outside the known range fall back to the pistol or the empty hat. The code only activates
 * objects and never deactivates them, so any object left active in the scene stays visible next to
 * the chosen one.
 */
using System;
using UnityEngine;

[Serializable]
public class OfflineHatWeapon : MonoBehaviour
{
	public GameObject meshBody;
	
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
	
	public GameObject none;
	
	public GameObject paper;
	
	public GameObject rayman;
	
	public GameObject rasta;
	
	public GameObject party;
	
	public GameObject santa;
	
	public GameObject pumpkin;
	
	public GameObject goku;
	
	public GameObject viking;
	
	public GameObject rabbit;
	
	public GameObject green;
	
	public GameObject blue;
	
	public GameObject witch;
	
	public GameObject bat;
	
	public GameObject top;
	
	public GameObject mario;
	
	public GameObject anime;
	
	public GameObject storm;
	
	public GameObject link;
	
	public GameObject crab;
	
	public GameObject skyrim;
	
	public GameObject ironclosed;
	
	public GameObject ironopen;
	
	public GameObject egg;
	
	public GameObject tank;
	
	public GameObject spino;
	
	public GameObject trex;
	
	/// <summary>
	/// Weapons are set up before hats; the two are independent, and each activates one child.
	/// </summary>
	public virtual void Start ()
	{
		setupWeapons();
		setupHats();
	}
	
	/// <summary>
	/// Values 2 to 20 each map to one weapon field in declaration order: for example, 7 activates
	/// ak47 and 20 activates rocketLauncher.
	/// </summary>
	public virtual void setupWeapons ()
	{
		// Anything at or below 1, or at 21 and above, shows the pistol, so 0, negative or larger
		// values never leave the hand empty. Value 1 also maps here.
		if (staticV.wepNumber <= 1 || staticV.wepNumber == null || staticV.wepNumber >= 21)
		{
			pistol.gameObject.SetActive(true);
		}
		if (staticV.wepNumber == 2)
		{
			iphoneTaser.gameObject.SetActive(true);
		}
		if (staticV.wepNumber == 3)
		{
			colt.gameObject.SetActive(true);
		}
		if (staticV.wepNumber == 4)
		{
			kunai.gameObject.SetActive(true);
		}
		if (staticV.wepNumber == 5)
		{
			paintballGun.gameObject.SetActive(true);
		}
		if (staticV.wepNumber == 6)
		{
			crossbow.gameObject.SetActive(true);
		}
		if (staticV.wepNumber == 7)
		{
			ak47.gameObject.SetActive(true);
		}
		if (staticV.wepNumber == 8)
		{
			potato.gameObject.SetActive(true);
		}
		if (staticV.wepNumber == 9)
		{
			shotgun.gameObject.SetActive(true);
		}
		if (staticV.wepNumber == 10)
		{
			tommyGun.gameObject.SetActive(true);
		}
		if (staticV.wepNumber == 11)
		{
			m16.gameObject.SetActive(true);
		}
		if (staticV.wepNumber == 12)
		{
			sa80.gameObject.SetActive(true);
		}
		if (staticV.wepNumber == 13)
		{
			laser.gameObject.SetActive(true);
		}
		if (staticV.wepNumber == 14)
		{
			apocalypticShotgun.gameObject.SetActive(true);
		}
		if (staticV.wepNumber == 15)
		{
			hmg.gameObject.SetActive(true);
		}
		if (staticV.wepNumber == 16)
		{
			gatling.gameObject.SetActive(true);
		}
		if (staticV.wepNumber == 17)
		{
			sniper.gameObject.SetActive(true);
		}
		if (staticV.wepNumber == 18)
		{
			grenadeLauncher.gameObject.SetActive(true);
		}
		if (staticV.wepNumber == 19)
		{
			rpg.gameObject.SetActive(true);
		}
		if (staticV.wepNumber == 20)
		{
			rocketLauncher.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Values 2 to 27 each map to one hat field in declaration order: for example, 2 activates
	/// paper and 27 activates trex.
	/// </summary>
	public virtual void setupHats ()
	{
		// At or below 1, or at 28 and above, the "none" object is shown instead, so every number
		// activates exactly one hat object.
		if (staticV.hairNumber <= 1 || staticV.hairNumber == null || staticV.hairNumber >= 28)
		{
			none.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 2)
		{
			paper.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 3)
		{
			rayman.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 4)
		{
			rasta.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 5)
		{
			party.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 6)
		{
			santa.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 7)
		{
			pumpkin.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 8)
		{
			goku.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 9)
		{
			viking.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 10)
		{
			rabbit.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 11)
		{
			green.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 12)
		{
			blue.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 13)
		{
			witch.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 14)
		{
			bat.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 15)
		{
			top.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 16)
		{
			mario.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 17)
		{
			anime.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 18)
		{
			storm.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 19)
		{
			link.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 20)
		{
			crab.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 21)
		{
			skyrim.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 22)
		{
			ironclosed.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 23)
		{
			ironopen.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 24)
		{
			egg.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 25)
		{
			tank.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 26)
		{
			spino.gameObject.SetActive(true);
		}
		if (staticV.hairNumber == 27)
		{
			trex.gameObject.SetActive(true);
		}
	}
}
