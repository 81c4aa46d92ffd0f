/*
 * Holds a boss's hit points, applies damage from colliders touching it, and on the server drives
 * the health bar and death. Damage lowers hitPoints only when isServer is set. On the server,
 * LateUpdate either redraws the bar or, at zero, sends Died to the other peers plus a buffered
 * DiedBufferK and then runs DiedReceiver locally. If DiedBufferK has set isDead to 1 before Start
 * runs, Start destroys the parent at once.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class DamageEnemy : MonoBehaviour {

	private float maximumHitPoints;
	public int hitPoints;
	
	public GameObject hitExplosion;
	public GameObject deathExplosion;
	public GameObject deathGolem;
	
	public GameObject parent;
	public GameObject hitSound;
	public bool isServer;
	
	public GUITexture healthGUI;
	private float healthGUIWidth;
	
	public GameObject twentyExp;
	
	private bool canBufferKill;
	private bool timeout;
	public int isDead;

	public DamageEnemy() {
		maximumHitPoints = 600f;
		hitPoints = 100;
		isServer = true;
		canBufferKill = true;
	}

	public virtual void Start() {
		if (isDead == 1 && canBufferKill) {
			isDead = 0;
			UnityEngine.Object.Destroy(parent.gameObject);
		}

		canBufferKill = false;

		if (!Network.isServer) {
			healthGUI.enabled = false;
			isServer = false;
		} else {
			healthGUIWidth = healthGUI.pixelInset.width;
			InvokeRepeating("bossRegen", 6, 6);
		}
	}

	public virtual void UpdateGUI() {
		// Float division: 300 of 600 points gives 0.5, so the bar ends half its starting width
		// past xMin.
		float fraction = Mathf.Clamp01(hitPoints / maximumHitPoints);
		float barEnd = healthGUI.pixelInset.xMin + healthGUIWidth * fraction;

		Rect inset = healthGUI.pixelInset;
		inset.xMax = barEnd;
		healthGUI.pixelInset = inset;
	}

	public virtual void ApplyDamage(float Damage) {
		hitSound.gameObject.GetComponent<AudioSource>().Play();
		// On clients only the hit sound plays; hitPoints is left unchanged.
		if (isServer) hitPoints = (int) (hitPoints - Damage);
	}

	public virtual void OnTriggerStay(Collider other) {
		// timeout allows one hit per half second while a collider stays inside. The electric tag
		// deals 10 damage.
		if (other.gameObject.tag == "electric" && !timeout) {
			timeout = true;
			StartCoroutine(timeoutz());

			ApplyDamage(10);
		}
		
		if (other.gameObject.tag == "bullet2" && !timeout) {
			timeout = true;
			StartCoroutine(timeoutz());

			ApplyDamage(staticC.iphoneTaserDamage);
		}
	}

	public virtual IEnumerator timeoutz() {
		yield return new WaitForSeconds(0.5f);
		timeout = false;
	}

	public virtual void LateUpdate() {
		if (isServer) {	
			if (hitPoints <= 0) {
				GetComponent<NetworkView>().RPC("Died", RPCMode.Others);
				GetComponent<NetworkView>().RPC("DiedBufferK", RPCMode.OthersBuffered, 1);
				DiedReceiver();
			} else {
				UpdateGUI();
			}

			// The cap of 600 is applied after the check, so any excess is clamped before the next
			// redraw.
			if (hitPoints >= maximumHitPoints) hitPoints = (int) maximumHitPoints;
		}
	}
	
	public virtual void bossRegen() {
	}

	[RPC]
	public virtual void Died() {
		DiedReceiver();
	}
	
	[RPC]
	public virtual void DiedBufferK(int isDeadzK) {
		isDead = isDeadzK;
	}

	public virtual void DiedReceiver() {
		GetComponent<Collider>().enabled = false;
		
		if (staticV.quality != "Low") Instantiate(deathExplosion, transform.position, transform.rotation);
		Instantiate(deathGolem, transform.position, transform.rotation);

		// Rewards apply only when staticV.defeated is false. Exp is capped at 9999999 and the boss
		// count at 9999 before both are saved.
		if (!staticV.defeated) {
			staticV.exp = staticV.exp + 15;
			if (staticV.exp >= 9999999) staticV.exp = 9999999;
				
			staticV.BossesKilledTank = staticV.BossesKilledTank + 1;
			if (staticV.BossesKilledTank >= 9999) staticV.BossesKilledTank = 9999;
			
			PlayerPrefs.SetInt("BOSSESKILLED", staticV.BossesKilledTank);
			
			PlayerPrefs.SetInt("EXP", staticV.exp);
			
			Instantiate(twentyExp);
		}
		
		UnityEngine.Object.Destroy(parent.gameObject);
	}

	public virtual void Main() {
	}

}
