/*
 * Turns this object toward the camera each physics step, looking up "Main Camera" by name until it
 * has a reference.
 */
using UnityEngine;

[System.Serializable]
public class FacePlayersCamera : MonoBehaviour {
	
	public Transform cameraOBJ;

	public virtual void FixedUpdate() {
		if (!cameraOBJ) cameraOBJ = GameObject.Find("Main Camera").transform; 
		else if (cameraOBJ) transform.LookAt(cameraOBJ);
	}

	public virtual void Main() {
	}

}
