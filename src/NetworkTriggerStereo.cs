/*
 * Cycles a stereo through tracks when a player walks into its trigger, and keeps the choice in
 * step across peers. The server re-buffers the chosen index with RemoveRPCs, then sends an
 * AllBuffered PlaySound. Index 0 means silence and grants 1 xp.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class NetworkTriggerStereo : MonoBehaviour
{
	private bool hasWaited;
	
	public GameObject[] objects;
	
	private int soundActive;
	
	public OptionsMenu optionsMenu;
	
	public NetworkTriggerStereo ()
	{
		hasWaited = true;
	}
	
	public virtual void OnTriggerEnter (Collider otherObject)
	{
		if (otherObject.gameObject.tag == "Player" && hasWaited)
		{
			// Example with four objects: index 3 advances to 4, which wraps to 0, and everything
			// stops.
			soundActive++;
			if (soundActive > objects.Length - 1)
			{
				soundActive = 0;
			}
			GetComponent<AudioSource>().Play();
			if (Network.isServer)
			{
				Network.RemoveRPCs(GetComponent<NetworkView>().viewID);
				GetComponent<NetworkView>().RPC("PlaySound", RPCMode.AllBuffered, soundActive);
			}
			StartCoroutine(wait());
			if (soundActive == 0)
			{
				StartCoroutine(optionsMenu.adventuretext("DJ In the house! +1 xp"));
				staticV.exp++;
				if (staticV.exp >= 9999999)
				{
					staticV.exp = 9999999;
				}
				PlayerPrefs.SetInt("EXP", staticV.exp);
			}
		}
	}
	
	public virtual IEnumerator wait ()
	{
		hasWaited = false;
		yield return new WaitForSeconds(0.5f);
		hasWaited = true;
	}
	
	[RPC]
	public virtual void PlaySound (int SoundActive)
	{
		soundActive = SoundActive;
		int index = 0;
		GameObject[] objectList = objects;
		for (int count = objectList.Length; index < count; index++)
		{
			objectList[index].GetComponent<AudioSource>().Stop();
		}
		// Index 0 stops every track and plays none, so objects[0]'s own audio is never started
		// here.
		if (soundActive != 0)
		{
			objects[soundActive].GetComponent<AudioSource>().Play();
		}
	}
}
