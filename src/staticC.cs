/*
 * Every value here is a public static field that is not readonly, so a write at runtime changes it
 * for every script that reads it. The Customise tests also derive their expected stat bars from
 * these values: damage bar width is 2.38 × damage, rate bar width is 143 − 71.5 × rof, and range
 * bar width is 2.03 × range.
 */
using System;
using UnityEngine;

/// <summary>
/// The weapon table: for each weapon its name, info, damage per hit, rate of fire (seconds between
/// shots), range, projectile speed and whether its rounds pierce. Later unlocks hit harder.
/// </summary>
[Serializable]
public class staticC : MonoBehaviour
{
	// 1 Pistol
	public static string pistolName = "Pistol";
	/// <summary>
	/// Info strings hold a newline that splits the description over two lines; the Customise tests
	/// compare against it with the newline escaped.
	/// </summary>
	public static string pistolInfo = "A trusty sidearm.\nEvery raptor starts with one.";
	/// <summary>
	/// Damage rises with every entry in table order, from 8 here to 60 for the rocket launcher.
	/// </summary>
	public static float pistolDamage = 8;
	/// <summary>
	/// A rof of 0.5 means two shots a second, so the pistol deals 8 × 2 = 16 damage per second.
	/// </summary>
	public static float pistolRof = 0.5f;
	public static float pistolRange = 30;
	public static float pistolPSpeed = 60;
	public static bool pistolPiercing = false;

	// 2 Phone Taser (no bullet; it hurts by touch)
	public static string iphoneTaserName = "Phone Taser";
	public static string iphoneTaserInfo = "Zaps whoever it touches.\nGet up close and hold it there.";
	/// <summary>
	/// Per the Aftiki Beach test, one touch takes a 100-point enemy down to 100 − 10 = 90.
	/// </summary>
	public static float iphoneTaserDamage = 10;
	public static float iphoneTaserRof = 1;
	/// <summary>
	/// With a range of 3 and a projectile speed of 0, the taser only works at touching distance.
	/// </summary>
	public static float iphoneTaserRange = 3;
	public static float iphoneTaserPSpeed = 0;
	public static bool iphoneTaserPiercing = false;

	// 3 Colt
	public static string coltName = "Colt";
	public static string coltInfo = "An old six shooter\nwith a heavy kick.";
	/// <summary>
	/// The colt's Customise bars come out at 2.38 × 12 = 28.56, 143 − 71.5 × 0.7 = 92.95 and 2.03 ×
	/// 35 = 71.05.
	/// </summary>
	public static float coltDamage = 12;
	public static float coltRof = 0.7f;
	public static float coltRange = 35;
	public static float coltPSpeed = 65;
	public static bool coltPiercing = false;

	// 4 Kunai (impales; BulletProjectile flies it 2.5x its range)
	public static string kunaiName = "Kunai";
	public static string kunaiInfo = "Thrown blades that stick\nin whatever they hit.";
	public static float kunaiDamage = 14;
	public static float kunaiRof = 0.8f;
	/// <summary>
	/// The 2.5× flight from the comment above gives 14 × 2.5 = 35 metres.
	/// </summary>
	public static float kunaiRange = 14;
	public static float kunaiPSpeed = 45;
	public static bool kunaiPiercing = false;

	// 5 Paintball Gun
	public static string paintballGunName = "Paintball Gun";
	public static string paintballGunInfo = "Quick paint pellets.\nMessy, and they sting.";
	/// <summary>
	/// At a rof of 0.35 this is about 2.9 shots a second, roughly 43 damage per second.
	/// </summary>
	public static float paintballGunDamage = 15;
	public static float paintballGunRof = 0.35f;
	public static float paintballGunRange = 32;
	public static float paintballGunPSpeed = 55;
	public static bool paintballGunPiercing = false;

	// 6 Crossbow (impales)
	public static string crossbowName = "Crossbow";
	public static string crossbowInfo = "Silent bolts that impale\ntheir target.";
	public static float crossbowDamage = 18;
	public static float crossbowRof = 1.2f;
	public static float crossbowRange = 45;
	public static float crossbowPSpeed = 70;
	public static bool crossbowPiercing = false;

	// 7 AK-47
	public static string ak47Name = "AK-47";
	public static string ak47Info = "A tough automatic rifle\nthat never jams.";
	/// <summary>
	/// The T-Rex damage test expects an "ak" hit to lower boss health by exactly this value.
	/// </summary>
	public static float ak47Damage = 19;
	/// <summary>
	/// A rof of 0.2 gives five shots a second, so 19 × 5 = 95 damage per second.
	/// </summary>
	public static float ak47Rof = 0.2f;
	public static float ak47Range = 42;
	public static float ak47PSpeed = 75;
	public static bool ak47Piercing = false;

	// 8 Potato Gun (bounces; BulletProjectile flies it 2.5x its range)
	public static string potatoName = "Potato Gun";
	public static string potatoInfo = "Launches spuds that bounce\naround the map.";
	public static float potatoDamage = 20;
	public static float potatoRof = 1;
	/// <summary>
	/// With the 2.5× flight it reaches 16 × 2.5 = 40 metres.
	/// </summary>
	public static float potatoRange = 16;
	public static float potatoPSpeed = 40;
	public static bool potatoPiercing = false;

	// 9 Shotgun
	public static string shotgunName = "Shotgun";
	public static string shotgunInfo = "Devastating up close,\nweak from afar.";
	/// <summary>
	/// Damage stays the same at any distance here, so being weak from afar depends on the range of
	/// 22.
	/// </summary>
	public static float shotgunDamage = 24;
	public static float shotgunRof = 1.1f;
	public static float shotgunRange = 22;
	public static float shotgunPSpeed = 60;
	public static bool shotgunPiercing = false;

	// 10 Tommy Gun
	public static string tommyGunName = "Tommy Gun";
	public static string tommyGunInfo = "A gangster's favourite.\nSprays fast.";
	/// <summary>
	/// A rof of 0.15 gives about 6.7 shots a second, roughly 167 damage per second.
	/// </summary>
	public static float tommyGunDamage = 25;
	public static float tommyGunRof = 0.15f;
	public static float tommyGunRange = 40;
	public static float tommyGunPSpeed = 75;
	public static bool tommyGunPiercing = false;

	// 11 M16
	public static string m16Name = "M16";
	public static string m16Info = "An accurate assault rifle\nfor the long run.";
	public static float m16Damage = 27;
	public static float m16Rof = 0.2f;
	public static float m16Range = 48;
	public static float m16PSpeed = 80;
	public static bool m16Piercing = false;

	// 12 SA80
	public static string sa80Name = "SA80";
	public static string sa80Info = "A compact rifle with\ngreat range.";
	public static float sa80Damage = 29;
	public static float sa80Rof = 0.25f;
	public static float sa80Range = 50;
	public static float sa80PSpeed = 80;
	public static bool sa80Piercing = false;

	// 13 Laser (pierces)
	public static string laserName = "Laser";
	public static string laserInfo = "A beam of light that\npierces through targets.";
	public static float laserDamage = 31;
	public static float laserRof = 0.35f;
	public static float laserRange = 58;
	public static float laserPSpeed = 100;
	/// <summary>
	/// Only the laser, the HMG and the sniper rifle have piercing set to true.
	/// </summary>
	public static bool laserPiercing = true;

	// 14 Apocalyptic Shotgun
	public static string apocalypticShotgunName = "Apocalyptic Shotgun";
	public static string apocalypticShotgunInfo = "The end of the world\nin a single blast.";
	/// <summary>
	/// Compared with the shotgun it fires slightly faster (1 against 1.1) and reaches 28 metres
	/// instead of 22.
	/// </summary>
	public static float apocalypticShotgunDamage = 36;
	public static float apocalypticShotgunRof = 1;
	public static float apocalypticShotgunRange = 28;
	public static float apocalypticShotgunPSpeed = 60;
	public static bool apocalypticShotgunPiercing = false;

	// 15 HMG (pierces)
	public static string hmgName = "HMG";
	public static string hmgInfo = "A heavy machine gun.\nIts rounds go right through.";
	public static float hmgDamage = 38;
	/// <summary>
	/// A rof of 0.15 with 38 damage gives about 253 damage per second, the highest rate among the
	/// piercing weapons.
	/// </summary>
	public static float hmgRof = 0.15f;
	public static float hmgRange = 55;
	public static float hmgPSpeed = 85;
	public static bool hmgPiercing = true;

	// 16 Gatling Gun
	public static string gatlingName = "Gatling Gun";
	public static string gatlingInfo = "Spinning barrels,\nendless bullets.";
	public static float gatlingDamage = 40;
	/// <summary>
	/// A rof of 0.1, the fastest in the table, gives ten shots a second, so 400 damage per second.
	/// </summary>
	public static float gatlingRof = 0.1f;
	public static float gatlingRange = 52;
	public static float gatlingPSpeed = 85;
	public static bool gatlingPiercing = false;

	// 17 Sniper Rifle (pierces)
	public static string sniperName = "Sniper Rifle";
	public static string sniperInfo = "One shot from far away.\nPierces all in its path.";
	public static float sniperDamage = 48;
	/// <summary>
	/// A rof of 1.6 gives 48 / 1.6 = 30 damage per second, traded for the longest range of 70 and
	/// the fastest projectile at 120.
	/// </summary>
	public static float sniperRof = 1.6f;
	public static float sniperRange = 70;
	public static float sniperPSpeed = 120;
	public static bool sniperPiercing = true;

	// 18 Grenade Launcher (explodes; BulletProjectile flies it 2.5x its range)
	public static string grenadeLauncherName = "Grenade Launcher";
	public static string grenadeLauncherInfo = "Lobs grenades that\nexplode on impact.";
	public static float grenadeLauncherDamage = 52;
	public static float grenadeLauncherRof = 1.4f;
	/// <summary>
	/// With the 2.5× flight it reaches 18 × 2.5 = 45 metres.
	/// </summary>
	public static float grenadeLauncherRange = 18;
	public static float grenadeLauncherPSpeed = 35;
	public static bool grenadeLauncherPiercing = false;

	// 19 RPG (explodes)
	public static string rpgName = "RPG";
	public static string rpgInfo = "A rocket propelled grenade.\nBig bang.";
	/// <summary>
	/// The T-Rex damage test expects an "Explosion 19 RPG(Clone)" trigger to remove exactly this
	/// much health.
	/// </summary>
	public static float rpgDamage = 56;
	public static float rpgRof = 1.7f;
	public static float rpgRange = 58;
	public static float rpgPSpeed = 45;
	public static bool rpgPiercing = false;

	// 20 Rocket Launcher (explodes)
	public static string rocketLauncherName = "Rocket Launcher";
	public static string rocketLauncherInfo = "The biggest blast there is.\nFor the highest ranks.";
	/// <summary>
	/// At 60 damage every 1.5 seconds this makes 40 damage per second.
	/// </summary>
	public static float rocketLauncherDamage = 60;
	public static float rocketLauncherRof = 1.5f;
	public static float rocketLauncherRange = 65;
	public static float rocketLauncherPSpeed = 50;
	public static bool rocketLauncherPiercing = false;
}
