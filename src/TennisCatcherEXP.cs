/*
 * Awards 5 experience points when a collider tagged tennisBall enters this trigger, caps and saves
 * the total, and plays a sound; after 10 seconds it removes the ball and rearms the trigger.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TennisCatcherEXP : MonoBehaviour
{
	public OptionsMenu optionsMenu;


	public virtual IEnumerator OnTriggerEnter ( Collider other  )
	{
		if (other.gameObject.tag == "tennisBall") {
			// Stays off for the 10-second wait so the same ball cannot score again.
			GetComponent<Collider>().enabled = false;
			StartCoroutine(optionsMenu.adventuretext("Tennis Ball Caught +5 xp"));
			staticV.exp += 5;
			if (staticV.exp >= 9999999) {
				staticV.exp = 9999999;
			}
			PlayerPrefs.SetInt("EXP", staticV.exp);
			GetComponent<AudioSource>().Play();			
			yield return new WaitForSeconds(10);
			if (other.gameObject != null) {
				Destroy(other.gameObject);
			}
			GetComponent<Collider>().enabled = true;
		}
	}
}
