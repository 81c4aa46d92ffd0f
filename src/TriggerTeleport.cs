/*
 * Moves whatever enters this trigger to the teleportEnd object's position and plays a sound at
 * each end. In Chill out Spa anything that enters is moved, and the first five tennis balls or
 * enemies each earn 2 xp, saved under EXP. In other levels only the local raptor moves, and only
 * when pet 5 is chosen; the other peers get an RPC that plays the sounds without moving anything.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TriggerTeleport : MonoBehaviour
{
	public GameObject teleportEnd;
	public OptionsMenu optionsMenu;
	/// <summary>
	/// Counts the xp awards this teleporter has given. After five it gives no more xp, but objects
	/// are still teleported.
	/// </summary>
	int bonusesGiven = 0;


	public virtual void Start ()
	{
		// Hides the root renderer unless pet 5 is chosen or the level is the spa, where the
		// teleporter always stays visible.
		if (staticV.petNumber != 5 && Application.loadedLevelName != "Chill out Spa") {
			transform.root.gameObject.GetComponent<Renderer>().enabled = false;
		}
	}

	public virtual void OnTriggerEnter ( Collider other  )
	{

		if (Application.loadedLevelName == "Chill out Spa") {
			GetComponent<AudioSource>().Play();
			if (other.tag == "tennisBall" && bonusesGiven < 5) {
				bonusesGiven++;
				StartCoroutine(optionsMenu.adventuretext("Tennis Ball Teleported +2 xp"));
				staticV.exp += 2;
				// Caps exp before saving it: 9999998 + 2 becomes 9999999.
				if (staticV.exp >= 9999999) {
					staticV.exp = 9999999;
				}
				PlayerPrefs.SetInt("EXP", staticV.exp);
			} else  if (other.tag == "enemy" && bonusesGiven < 5) {
				bonusesGiven++;
				StartCoroutine(optionsMenu.adventuretext("Boss Teleported +2 xp"));
				staticV.exp += 2;
				if (staticV.exp >= 9999999) {
					staticV.exp = 9999999;
				}
				PlayerPrefs.SetInt("EXP", staticV.exp);
			}

			other.transform.position = teleportEnd.transform.position;
			teleportEnd.GetComponent<AudioSource>().Play();
		} else  if (other.gameObject.tag == "Player" && staticV.petNumber == 5 && other.gameObject.name == "raptorbonedMine") {
			// Peers play the entry sound and then, 0.2 seconds later, the exit sound.
			GetComponent<NetworkView>().RPC("networkTeleportSound", RPCMode.Others);			
			GetComponent<AudioSource>().Play();
			other.transform.position = teleportEnd.transform.position;
			teleportEnd.GetComponent<AudioSource>().Play();
		}
	}

	[RPC]
	public virtual IEnumerator networkTeleportSound ()
	{
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(0.2f);
		teleportEnd.GetComponent<AudioSource>().Play();
	}
}
