/*
 * Loads the Menu scene as soon as a finger is down on the assigned touch pad.
 */
using UnityEngine;

[System.Serializable]
public class ExtrasUpdate : MonoBehaviour {

	public GameObject touchText;
	public TouchStart touchPad;
	
	public virtual void Update() {
		if (touchPad.IsFingerDown()) Application.LoadLevel("Menu");
	}
	
	public virtual void Main() {
	}

}
