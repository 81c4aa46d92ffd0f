/*
 * Deactivates its game object two seconds after it starts, using a coroutine Start.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class HideAfterDelay : MonoBehaviour
{
	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(2f);
		gameObject.SetActive(false);
	}
}
