using UnityEngine;

[System.Serializable]
public class FollowTransformSte : MonoBehaviour {

	public Transform targetTransform;
	private Transform thisTransform;
	
	public virtual void Start() {
		thisTransform = transform;
	}
	
	public virtual void LateUpdate() {
		var arr = new GameObject[0]; //Declaring a temporary array of GameobjectObjects
		// The tag search repeats every frame until a "Player" object named raptorbonedMine is
		// found, and the last match wins. After that, only the position is copied.
		if (!targetTransform) { 
			arr = null; //Clearing the array from any previous Gameobject
			arr = GameObject.FindGameObjectsWithTag("Player"); //Finding all objects with tag "player" and storing them in arr
			foreach (var go in arr) if (go.name == "raptorbonedMine") targetTransform = go.transform;
		} else {
			thisTransform.position = targetTransform.position; 
		}		
	}

	public virtual void Main() {
	}

}
