/*
 * Destroys its own game object lifespan seconds after it wakes.
 */
using System;
using UnityEngine;
[Serializable]
public class Autodestruct : MonoBehaviour
{
	public float lifespan;
	
	public virtual void  Awake () 
	{
		Destroy(gameObject, lifespan);
	}
	
	public virtual void  Main () 
	{
	}
	
}
