/*
 * Drives an interactive prop that cycles through objects or materials, or plays a jetpack
 * animation, and keeps the choice in step across the network. Action or a player entering the
 * trigger advances a local state index. The server then clears this view's buffered RPCs and
 * re-buffers the new index, so late joiners receive only the latest state. Wrapping back to index
 * 0 awards experience, which is capped at 9999999 and saved under "EXP". hasWaited and the wait
 * coroutine debounce repeated triggers.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class NetworkTriggerCycleObject : MonoBehaviour
{
	/// <summary>
	/// Index into objects or materials; it wraps to 0 after the last element, so those arrays must
	/// not be empty.
	/// </summary>
	private int state;
	
	public GameObject OBJ1;
	
	public GameObject handle;
	
	public string @event;
	
	public Material[] materials;
	
	public GameObject[] objects;
	
	public OptionsMenu optionsMenu;
	
	/// <summary>
	/// Debounce flag: false blocks Action and OnTriggerEnter until wait or JetpackClose sets it
	/// back.
	/// </summary>
	private bool hasWaited;
	
	public NetworkTriggerCycleObject ()
	{
		@event = "none";
		hasWaited = true;
	}
	
	/// <summary>
	/// Each chosen RPC runs on all peers, and each peer then advances its own state. The server's
	/// value is re-sent as the buffered authority.
	/// </summary>
	public virtual void Action ()
	{
		if (hasWaited)
		{
			hasWaited = false;
			if (@event == "jetpack")
			{
				GetComponent<NetworkView>().RPC("Njetpack", RPCMode.All);
			}
			if (@event == "weapons" || @event == "hats")
			{
				GetComponent<NetworkView>().RPC("Nweaponhats", RPCMode.All);
			}
			if (@event == "skins")
			{
				GetComponent<NetworkView>().RPC("Nskins", RPCMode.All);
			}
			StartCoroutine(wait());
		}
	}
	
	/// <summary>
	/// Plays the prop's animation forward, then JetpackClose reverses it and hides OBJ1 about 11.5
	/// seconds later.
	/// </summary>
	[RPC]
	public virtual void Njetpack ()
	{
		GetComponent<AudioSource>().Play();
		if (handle != null)
		{
			handle.GetComponent<Animation>().CrossFade("leaver");
		}
		OBJ1.gameObject.SetActive(true);
		OBJ1.GetComponent<AudioSource>().Play();
		OBJ1.GetComponent<Animation>()["JetpackStart"].speed = 1;
		OBJ1.GetComponent<Animation>().Play();
		StartCoroutine(JetpackClose());
	}
	
	[RPC]
	public virtual void Nweaponhats ()
	{
		GetComponent<AudioSource>().Play();
		if (handle != null)
		{
			handle.GetComponent<Animation>().CrossFade("leaver");
		}
		// Example with three objects: state 2 becomes 3, which is greater than 2, so it wraps to 0
		// and grants the xp below.
		state++;
		if (state > objects.Length - 1)
		{
			state = 0;
		}
		// RemoveRPCs drops earlier buffered calls for this view before the new AllBuffered call,
		// so the buffer holds one state and not a growing history.
		if (Network.isServer)
		{
			Network.RemoveRPCs(GetComponent<NetworkView>().viewID);
			GetComponent<NetworkView>().RPC("NetworkSetObject", RPCMode.AllBuffered, state);
		}
		if (state == 0)
		{
			StartCoroutine(optionsMenu.adventuretext("Fashion Designer! +1 xp"));
			staticV.exp++;
			if (staticV.exp >= 9999999)
			{
				staticV.exp = 9999999;
			}
			PlayerPrefs.SetInt("EXP", staticV.exp);
		}
	}
	
	[RPC]
	public virtual void Nskins ()
	{
		GetComponent<AudioSource>().Play();
		if (handle != null)
		{
			handle.GetComponent<Animation>().CrossFade("leaver");
		}
		state++;
		if (state > materials.Length - 1)
		{
			state = 0;
		}
		if (Network.isServer)
		{
			Network.RemoveRPCs(GetComponent<NetworkView>().viewID);
			GetComponent<NetworkView>().RPC("NetworkSetObjectMaterials", RPCMode.AllBuffered, state);
		}
		// On wrap the save runs for any event, but xp is only added for "skins".
		if (state == 0)
		{
			if (@event == "skins")
			{
				StartCoroutine(optionsMenu.adventuretext("Fashion Designer! +1 xp"));
				staticV.exp++;
				if (staticV.exp >= 9999999)
				{
					staticV.exp = 9999999;
				}
			}
			PlayerPrefs.SetInt("EXP", staticV.exp);
		}
	}
	
	/// <summary>
	/// Runs locally for whichever peer detects the player, without an RPC. Only the server's copy
	/// broadcasts the state.
	/// </summary>
	public virtual void OnTriggerEnter (Collider otherObject)
	{
		if (otherObject.gameObject.tag == "Player" && hasWaited)
		{
			if (@event == "didyouknow" || @event == "tv")
			{
				GetComponent<AudioSource>().Play();
				state++;
				if (state > objects.Length - 1)
				{
					state = 0;
				}
				if (Network.isServer)
				{
					Network.RemoveRPCs(GetComponent<NetworkView>().viewID);
					GetComponent<NetworkView>().RPC("NetworkSetObject", RPCMode.AllBuffered, state);
				}
				StartCoroutine(wait());
				if (state == 0)
				{
					if (@event == "didyouknow")
					{
						StartCoroutine(optionsMenu.adventuretext("Smartie Pants! +3 xp"));
						staticV.exp += 3;
					}
					else
					{
						if (@event == "tv")
						{
							StartCoroutine(optionsMenu.adventuretext("TV Addict! +2 xp"));
							staticV.exp += 2;
						}
					}
					if (staticV.exp >= 9999999)
					{
						staticV.exp = 9999999;
					}
					PlayerPrefs.SetInt("EXP", staticV.exp);
				}
			}
		}
	}
	
	public virtual IEnumerator wait ()
	{
		hasWaited = false;
		yield return new WaitForSeconds(0.5f);
		hasWaited = true;
	}
	
	/// <summary>
	/// Hides every object and then shows only objects[state]; State must be a valid index.
	/// </summary>
	[RPC]
	public virtual void NetworkSetObject (int State)
	{
		state = State;
		int index = 0;
		GameObject[] objectList = objects;
		for (int count = objectList.Length; index < count; index++)
		{
			objectList[index].SetActive(false);
		}
		objects[state].SetActive(true);
	}
	
	[RPC]
	public virtual void NetworkSetObjectMaterials (int State)
	{
		state = State;
		OBJ1.GetComponent<Renderer>().material = materials[state];
	}
	
	/// <summary>
	/// Setting speed to -1 and time to the clip length plays the opening animation backwards from
	/// its end.
	/// </summary>
	public virtual IEnumerator JetpackClose ()
	{
		yield return new WaitForSeconds(10f);
		OBJ1.GetComponent<Animation>()["JetpackStart"].speed = -1;
		OBJ1.GetComponent<Animation>()["JetpackStart"].time = OBJ1.GetComponent<Animation>()["JetpackStart"].length;
		OBJ1.GetComponent<Animation>().Play();
		yield return new WaitForSeconds(1.5f);
		hasWaited = true;
		OBJ1.gameObject.SetActive(false);
	}
}
