/*
 * Waits destroyTime seconds after the object starts, then activates touchGUI if it is assigned.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WaitActivateObject : MonoBehaviour
{
	public float destroyTime = 2.0f;
	public GameObject touchGUI;
	
	virtual public IEnumerator Start()
	{
		yield return new WaitForSeconds (destroyTime);
		
		if( touchGUI != null )
			touchGUI.gameObject.SetActive(true);
	}
}
