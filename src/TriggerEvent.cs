/*
 * Opens and closes a lever-driven object and keeps players in step through Unity NetworkView RPCs.
 * Action toggles on status and calls open or close both locally and on other peers, while leaving
 * the trigger closes it again locally only. @event picks the behaviour: 0 and 3 animate the object
 * and play a sound, 1 shows or hides it, and 2 runs a trap door clip forward or backward. On the
 * server, 3 also keeps one buffered state for players who join later.
 */
using UnityEngine;

[System.Serializable]
public class TriggerEvent : MonoBehaviour
{
	public GameObject @object;
	public GameObject handle;
	/// <summary>
	/// 0 is closed and 1 is open; open and close set it first, so later checks see the new state.
	/// </summary>
	int               status;
	public int        @event;

	public virtual void Action ()
	{
		if (status == 0) {
			open();
			// The RPC is sent by method name, so open and close must keep these names and their
			// RPC attribute.
			GetComponent<NetworkView>().RPC("open", RPCMode.Others);
		} else {
			close();
			GetComponent<NetworkView>().RPC("close", RPCMode.Others);
		}
	}

	public virtual void OnTriggerExit ( Collider otherObject  )
	{
		// Closes only on this peer, without an RPC; leaving never closes it for enemies or for
		// @event 3.
		if (status == 1 && otherObject.tag != "enemy" && @event != 3) {
			close();
		}
	}

	[RPC]
	public virtual void NetworkSetObject ( int State  )
	{
		status = State;
		if (State == 1) {
			@object.GetComponent<Animation>().CrossFade("Open");
		}
		if (State == 0) {
			@object.GetComponent<Animation>().CrossFade("Close");
		}
	}

	[RPC]
	public virtual void open ()
	{
		status = 1;
		if (@event == 0 || @event == 3) {
			@object.GetComponent<Animation>().CrossFade("Open");
			handle.GetComponent<Animation>().CrossFade("leaver");
			@object.GetComponent<AudioSource>().Play();
			if (@event == 3 && Network.isServer) {
				// Drops the earlier buffered calls for this view, then buffers only the current
				// state, so a late joiner replays one NetworkSetObject call instead of the whole
				// history.
				Network.RemoveRPCs(GetComponent<NetworkView>().viewID);
				GetComponent<NetworkView>().RPC("NetworkSetObject", RPCMode.OthersBuffered, status);
			}
		} else  if (@event == 1) {               
			handle.GetComponent<Animation>().CrossFade("leaver");
			GetComponent<AudioSource>().Play();
			@object.SetActive(true);			
		} else  if (@event == 2) {
			@object.GetComponent<Animation>()["cabinTrapDoor"].wrapMode = WrapMode.ClampForever;
			@object.GetComponent<Animation>()["cabinTrapDoor"].speed    = 2;
			@object.GetComponent<Animation>()["cabinTrapDoor"].time     = 0;
			@object.GetComponent<Animation>().CrossFade("cabinTrapDoor");
			handle.GetComponent<Animation>().CrossFade("leaver");
			@object.gameObject.GetComponent<AudioSource>().Play();
		}
	}

	[RPC]
	public virtual void close ()
	{
		status = 0;
		if (@event == 0 || @event == 3) {
			handle.GetComponent<Animation>().CrossFade("leaver");
			@object.GetComponent<Animation>().CrossFade("Close");
			@object.GetComponent<AudioSource>().Play();
			if (@event == 3 && Network.isServer) {
				// Nothing is buffered after closing, so a late joiner gets no stored call for this
				// view.
				Network.RemoveRPCs(GetComponent<NetworkView>().viewID);
			}	
		} else  if (@event == 1) {  
			handle.GetComponent<Animation>().CrossFade("leaver");
			GetComponent<AudioSource>().Stop();
			@object.gameObject.SetActive(false);			
		} else  if (@event == 2) {

			@object.GetComponent<Animation>()["cabinTrapDoor"].wrapMode = WrapMode.Once;
			// Playing at -2 from the clip's length runs the door back to its start at double
			// speed, the reverse of open's forward run from 0.
			@object.GetComponent<Animation>()["cabinTrapDoor"].speed    = -2;
			@object.GetComponent<Animation>()["cabinTrapDoor"].time     = @object.GetComponent<Animation>()["cabinTrapDoor"].length;
			@object.GetComponent<Animation>().CrossFade("cabinTrapDoor");
			handle.GetComponent<Animation>().CrossFade("leaver");
			@object.GetComponent<AudioSource>().Play();
		}
	}
}
