/*
 * Alternates a networked alert between a green state with normal gravity and a red state with
 * weaker gravity. The server starts a 30-second repeating timer on alert, which sends a buffered
 * setAlert call to every peer. setAlert then plays a clip, recolours both lights, swaps the sign
 * materials and sets Physics.gravity. alertStatus is the flag that alert reads to pick the next
 * state and that setAlert updates.
 */
using System;
using UnityEngine;

[Serializable]
public class GravityController : MonoBehaviour
{
	public AudioClip greenAlert;

	public AudioClip redAlert;

	public Color lightColour;

	public Color lightColourOrigional;

	public GameObject lightObj;

	public GameObject[] alertSigns;

	public Material alertLight;

	public Material alertSignWarnM;

	public Material alertSignOnM;

	private int alertStatus;

	public GravityController()
	{
		lightColour = Color.red;
		lightColourOrigional = Color.grey;
	}

	public virtual void Start()
	{
		if (!lightObj)
		{
			lightObj = GameObject.Find("Directional light");
		}
		if (Network.isServer)
		{
			this.alertStatus = 0;
			InvokeRepeating("alert", 30, 30);
		}
		// alertStatus is 0 by default, so this takes the green branch unless setAlert ran first.
		if (this.alertStatus == 0)
		{
			alertLight.color = Color.green;
			Physics.gravity = new Vector3(0, -9.81f, 0);
		}
		else
		{
			alertLight.color = Color.grey;
			Physics.gravity = new Vector3(0, -5.81f, 0);
		}
	}

	public virtual void alert()
	{
		// Clearing group 3's buffered calls before sending leaves only the newest state for peers
		// that join later.
		Network.RemoveRPCsInGroup(3);
		GetComponent<NetworkView>().group = 3;
		if (this.alertStatus == 0)
		{
			GetComponent<NetworkView>().RPC("setAlert", RPCMode.AllBuffered, 1);
		}
		else
		{
			GetComponent<NetworkView>().RPC("setAlert", RPCMode.AllBuffered, 0);
		}
	}

	[RPC]
	public virtual void setAlert(int statusAlert)
	{
		// Any value other than 1 resets to green.
		if (statusAlert == 1)
		{
			GetComponent<AudioSource>().PlayOneShot(redAlert);
			this.alertStatus = 1;
			alertLight.color = Color.grey;
			lightObj.GetComponent<Light>().color = lightColour;
			int i = 0;
			var signs = alertSigns;
			for (int count = signs.Length; i < count; i++)
			{
				signs[i].GetComponent<Renderer>().material = alertSignWarnM;
			}
			Physics.gravity = new Vector3(0, -5.81f, 0);
		}
		else
		{
			GetComponent<AudioSource>().PlayOneShot(greenAlert);
			this.alertStatus = 0;
			alertLight.color = Color.green;
			lightObj.GetComponent<Light>().color = lightColourOrigional;
			int j = 0;
			var signs = alertSigns;
			for (int count = signs.Length; j < count; j++)
			{
				signs[j].GetComponent<Renderer>().material = alertSignOnM;
			}
			Physics.gravity = new Vector3(0, -9.81f, 0);
		}
	}
}
