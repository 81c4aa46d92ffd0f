/*
 * Keeps the attached object alive when a new scene loads.
 */
using System;
using UnityEngine;

[Serializable]
public class DontDestroyOnLoad : MonoBehaviour
{
	public virtual void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}
}
