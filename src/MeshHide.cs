/*
 * When staticV.isDev is true, disables the listed mesh renderers at start and skips empty array
 * slots.
 */
using UnityEngine;

[System.Serializable]
public class MeshHide : MonoBehaviour {
	
	public MeshRenderer[] MeshRArray;
	// Use this for initialization

	public virtual void Start () {
		if (staticV.isDev == true) {
			foreach (MeshRenderer MR in MeshRArray) {
				if (MR) {
					MR.enabled = false;
				}
			}
		}
	}
}
