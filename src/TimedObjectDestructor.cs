/*
 * Removes its game object timeOut seconds after it wakes, and can first detach its children so
 * they stay.
 */
using UnityEngine;

[System.Serializable]
public class TimedObjectDestructor : MonoBehaviour
{
	public float timeOut     = 1f;
	public bool  detachChildren;

	public virtual void Awake ()
	{
		Invoke("DestroyNow", timeOut);
	}

	public virtual void DestroyNow ()
	{
		if (detachChildren) {
			transform.DetachChildren();
		}
		DestroyObject(gameObject);
	}
}
