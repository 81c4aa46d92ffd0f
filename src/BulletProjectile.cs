/*
 * Drives a fired round. Start looks up the weapon's speed, range and flags from staticC by
 * bulletNumber, records the firing point and pushes the rigidbody forward once. From then on
 * checkPos polls every 0.2 seconds and removes the round once it is past its range. OnTriggerEnter
 * decides on each hit whether the round is destroyed, spawns an explosion, passes on, or sticks in
 * place until destroyImpale removes it six seconds later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BulletProjectile : MonoBehaviour {
	/// <summary>
	/// Picks the weapon whose stats Start loads, from 1 to 20. Any other value leaves speed and
	/// range at 0 and every flag false. It is read only in Start, so it must be set before Start
	/// runs.
	/// </summary>
	public int bulletNumber = 0;
	float speed = 0;
	float range = 0;
	bool piercing = false;
	bool impale = false;
	bool explosion = false;
	bool physics = false;
	public Vector3 startPos;
	public GameObject explosionOBJ;
	
public virtual void  Start (){
		if(bulletNumber == 1){
			speed = staticC.pistolPSpeed;
			range = staticC.pistolRange;
			piercing = staticC.pistolPiercing;
		}
		else if(bulletNumber == 2){
			speed = staticC.iphoneTaserPSpeed;
			range = staticC.iphoneTaserRange;
			piercing = staticC.iphoneTaserPiercing;
		}
		else if(bulletNumber == 3){
			speed = staticC.coltPSpeed;
			range = staticC.coltRange;
			piercing = staticC.coltPiercing;
		}
		else if(bulletNumber == 4){
			speed = staticC.kunaiPSpeed;
			// Kunai, potato and grenade-launcher rounds get 2.5 times the listed range, so a
			// listed range of 10 lets the round fly 25 units before checkPos removes it.
			range = staticC.kunaiRange * 2.5f;
			piercing = staticC.kunaiPiercing;
			impale = true;
		}
		else if(bulletNumber == 5){
			speed = staticC.paintballGunPSpeed;
			range = staticC.paintballGunRange;
			piercing = staticC.paintballGunPiercing;
		}
		else if(bulletNumber == 6){
			speed = staticC.crossbowPSpeed;
			range = staticC.crossbowRange;
			piercing = staticC.crossbowPiercing;
			impale = true;
		}
		else if(bulletNumber == 7){
			speed = staticC.ak47PSpeed;
			range = staticC.ak47Range;
			piercing = staticC.ak47Piercing;
		}
		else if(bulletNumber == 8){
			speed = staticC.potatoPSpeed;
			range = staticC.potatoRange * 2.5f;
			piercing = staticC.potatoPiercing;
			// Only round 8 sets physics, which lets it pass through players and enemies after
			// touching one (see OnTriggerEnter).
			physics = true;
		}
		else if(bulletNumber == 9){
			speed = staticC.shotgunPSpeed;
			range = staticC.shotgunRange;
			piercing = staticC.shotgunPiercing;
		}
		else if(bulletNumber == 10){
			speed = staticC.tommyGunPSpeed;
			range = staticC.tommyGunRange;
			piercing = staticC.tommyGunPiercing;
		}
		else if(bulletNumber == 11){
			speed = staticC.m16PSpeed;
			range = staticC.m16Range;
			piercing = staticC.m16Piercing;
		}
		else if(bulletNumber == 12){
			speed = staticC.sa80PSpeed;
			range = staticC.sa80Range;
			piercing = staticC.sa80Piercing;
		}
		else if(bulletNumber == 13){
			speed = staticC.laserPSpeed;
			range = staticC.laserRange;
			piercing = staticC.laserPiercing;
		}
		else if(bulletNumber == 14){
			speed = staticC.apocalypticShotgunPSpeed;
			range = staticC.apocalypticShotgunRange;
			piercing = staticC.apocalypticShotgunPiercing;
		}
		else if(bulletNumber == 15){
			speed = staticC.hmgPSpeed;
			range = staticC.hmgRange;
			piercing = staticC.hmgPiercing;
		}
		else if(bulletNumber == 16){
			speed = staticC.gatlingPSpeed;
			range = staticC.gatlingRange;
			piercing = staticC.gatlingPiercing;
		}
		else if(bulletNumber == 17){
			speed = staticC.sniperPSpeed;
			range = staticC.sniperRange;
			piercing = staticC.sniperPiercing;
		}
		else if(bulletNumber == 18){
			speed = staticC.grenadeLauncherPSpeed;
			range = staticC.grenadeLauncherRange * 2.5f;
			piercing = staticC.grenadeLauncherPiercing;
			explosion = true;
		}
		else if(bulletNumber == 19){
			speed = staticC.rpgPSpeed;
			range = staticC.rpgRange;
			piercing = staticC.rpgPiercing;
			explosion = true;
		}
		else if(bulletNumber == 20){
			speed = staticC.rocketLauncherPSpeed;
			range = staticC.rocketLauncherRange;
			piercing = staticC.rocketLauncherPiercing;
			explosion = true;
		}
		
		// checkPos measures distance from this point.
		startPos = transform.position;
		// The first check comes 0.2 seconds after spawn and then every 0.2 seconds, so a round can
		// overshoot its range by up to 0.2 seconds of travel. With range 0 the first check always
		// destroys it.
		InvokeRepeating("checkPos",0.2f,0.2f);
		// This is the only push the round gets, in the default force mode, so its flight then
		// depends on the rigidbody alone. A speed of 20 gives a force of 400 along forward.
		GetComponent<Rigidbody>().AddForce(transform.forward * speed * 20);
	}
	
public virtual void  checkPos (){
		// The range is the straight-line distance from where the round was fired, whichever way
		// it flies; a round carried by what it impaled is left to destroyImpale.
		if(transform.parent == null && Vector3.Distance(transform.position, startPos) >= range){
			Destroy(gameObject);
		}
	}
	
public virtual void  OnTriggerEnter ( Collider  other  ){
		// A solid, non-trigger hit ends only rounds that neither pierce nor impale and are not
		// round 8. Every other hit, including any trigger volume, falls to the else branch.
		if(!other.GetComponent<Collider>().isTrigger && !piercing && !impale && bulletNumber != 8){
			if(!explosion) Destroy(gameObject);
			else{
				// Only explosive rounds that hit something solid get here. The explosion spawns at
				// the round's position and rotation just before the round is removed.
				Instantiate(explosionOBJ, transform.position, transform.rotation);
				Destroy(gameObject);
			}
		}
		else{
			// For the physics round, touching a Player or enemy only turns its own collider off,
			// so it keeps flying and registers no more hits. A piercing round that neither impales
			// nor uses physics does nothing here and flies on to its range.
			if(physics && (other.gameObject.tag == "Player" || other.gameObject.tag == "enemy")){
				GetComponent<Collider>().enabled = false;
			}
			else if(impale){
				// Impaling rounds pass through objects with these tags and names without stopping.
				if(other.gameObject.tag != "damage5" && other.gameObject.tag != "damage10" && other.gameObject.name != "Trigger" && other.gameObject.name != "TriggerReach" && other.gameObject.tag != "Finish" && other.gameObject.tag != "Pet" && other.gameObject.name != "TriggerEat" && other.gameObject.tag != "death" && other.gameObject.name != "bossBlockerCollider"){
					// Objects whose name contains "Pickup " are passed through the same way.
					if(other.gameObject.name.Contains("Pickup ")) return;
					
					// Freezing the body and disabling the collider stops the round where it hit
					// and prevents further hits.
					GetComponent<Rigidbody>().isKinematic = true;
					GetComponent<Collider>().enabled = false;
					if(other.gameObject.tag == "Player" || other.gameObject.tag == "enemy" || other.gameObject.tag == "Impale"){
						// Once parented, the round moves with that object. Anything else, such as
						// scenery, leaves the round fixed where it stopped.
						transform.parent = other.gameObject.transform;
					}
					// Every stuck round is removed six seconds later, whether parented or not.
					StartCoroutine(destroyImpale());
				}
			}
		}
	}
	
public virtual IEnumerator destroyImpale (){
		yield return new WaitForSeconds(6);
		Destroy(gameObject);
	}
	
public virtual void  Main (){}
}
