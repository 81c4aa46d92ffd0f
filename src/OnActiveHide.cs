/*
 * Switches its GameObject off three seconds after any camera starts rendering it, via a coroutine.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class OnActiveHide : MonoBehaviour
{
	public virtual IEnumerator OnBecameVisible()
	{
		yield return new WaitForSeconds(3f);
		gameObject.SetActive(false);
	}
}
