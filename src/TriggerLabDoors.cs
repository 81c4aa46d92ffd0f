/*
 * Plays the open animation when the player enters the trigger and the close animation when they
 * leave, with the same sound each time.
 */
using UnityEngine;

[System.Serializable]
public class TriggerLabDoors : MonoBehaviour
{
	public GameObject animationObject;


	public virtual void OnTriggerEnter ( Collider otherObject  )
	{
		if (otherObject.gameObject.tag == "Player") {
			animationObject.GetComponent<Animation>().CrossFade("open");
			GetComponent<AudioSource>().Play();	
		}
	}

	public virtual void OnTriggerExit ( Collider otherObject  )
	{
		if (otherObject.gameObject.tag == "Player") {
			animationObject.GetComponent<Animation>().CrossFade("close");
			GetComponent<AudioSource>().Play();	
		}
	}
}
