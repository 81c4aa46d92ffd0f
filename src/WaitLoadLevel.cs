/*
 * Loads the scene named levelName once destroyTime seconds have passed after the object starts.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WaitLoadLevel : MonoBehaviour
{
	public float destroyTime = 2.0f;
	public string levelName = "Startup";
	
	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds (destroyTime);

		Application.LoadLevel(levelName);
	}
}
