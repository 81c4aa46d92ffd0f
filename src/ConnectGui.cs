/*
 * Starts a server (32 connections, port 25000) unless a NetworkLevelLoad exists, in which case
 * this component disables itself.
 */
using UnityEngine;

[System.Serializable]
public class ConnectGui : MonoBehaviour {
	public Transform playerPrefab;

	public virtual void Awake() {
		if (FindObjectOfType(typeof(NetworkLevelLoad))) this.enabled = false; else Network.InitializeServer(32, 25000, false);
	}

	public virtual void Main() {
	}

}
