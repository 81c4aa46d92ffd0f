/*
 * Sets the speed of the animation state named namez on this object's Animation component, then
 * starts playback.
 */
using System;
using UnityEngine;
[Serializable]
public class AnimationSpeed : MonoBehaviour
{
	public string namez;
	public float speedz;
	
	public AnimationSpeed ()
	{
		speedz = 1.0f;
	}
	
	public virtual void  Start () 
	{
		GetComponent<Animation>()[namez].speed = speedz;
		GetComponent<Animation>().Play();
	}
	
	public virtual void  Main () 
	{
	}
	
}
