/*
 * Fires a networked projectile. Action allocates one network view ID and sends the fireball RPC to
 * every peer, including the sender. Each peer plays the lever animation and sound, spawns the
 * projectile at the launcher, and gives the clone that shared ID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FireballLauncher : MonoBehaviour
{
	public GameObject animationObject;
	
	public Rigidbody projectile;
	
	public Transform launcherTransform;

	private bool canFire = true;
	
	void Action () 
	{
		if(canFire)
		{
			NetworkViewID viewID = Network.AllocateViewID();
			GetComponent<NetworkView>().RPC("fireball", RPCMode.All, viewID);
		}
	}
	
	[RPC]
	void fireball(NetworkViewID viewID)
	{
		animationObject.GetComponent<Animation>().CrossFade("leaver");
		GetComponent<AudioSource>().Play();
		Rigidbody clone;
		clone = Instantiate(projectile, launcherTransform.position, launcherTransform.rotation) as Rigidbody;
		NetworkView cloneNetview;
		cloneNetview = clone.GetComponent(typeof (NetworkView)) as NetworkView;
		cloneNetview.viewID = viewID;
		StartCoroutine(AntiSpam());
	}
	
	/// <summary>
	/// Clears canFire for three seconds on each peer that ran fireball, then crossfades the lever
	/// animation back.
	/// </summary>
	IEnumerator AntiSpam()
	{
		canFire = false;
		yield return new WaitForSeconds(3f);
		animationObject.GetComponent<Animation>().CrossFade("leaver");
		canFire = true;
	}
}
