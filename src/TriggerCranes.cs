/*
 * When the player enters the trigger, plays four cranes' animations and sounds in a timed
 * sequence, at most once every 35 seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TriggerCranes : MonoBehaviour
{
	public GameObject crane1S;
	public GameObject crane1A;
	public GameObject crane2S;
	public GameObject crane2A;
	public GameObject crane3S;
	public GameObject crane3A;
	public GameObject crane4S;
	public GameObject crane4A;
	public bool        timeout;

	public virtual void OnTriggerEnter ( Collider otherObject  )
	{
		if (otherObject.gameObject.tag == "Player") {
			// timeout blocks retriggering until time() clears it 35 seconds later, even if the
			// player leaves and comes back.
			if (timeout == false) {
				timeout = true;
				StartCoroutine(time());
				StartCoroutine(cranes());
			}
		}
	}

	public virtual IEnumerator time ()
	{
		yield return new WaitForSeconds(35);
		timeout  = false;
	}

	public virtual IEnumerator cranes ()
	{
		crane1A.GetComponent<Animation>().Play();
		crane1S.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(0.5f);
		crane2A.GetComponent<Animation>().Play();
		crane2S.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(2);

		// Cranes 3 and 4 run only if both of their objects are assigned, while cranes 1 and 2 must
		// be set; the cranes start 0, 0.5, 2.5 and 3 seconds after entry.
		if (crane3A && crane3S) {
			crane3A.GetComponent<Animation>().Play();
			crane3S.GetComponent<AudioSource>().Play();	
			yield return new WaitForSeconds(0.5f);
		}

		if (crane4A && crane4S) {
			crane4A.GetComponent<Animation>().Play();
			crane4S.GetComponent<AudioSource>().Play();	
			yield return new WaitForSeconds(2);
		}
	}
}
