/*
 * After destroyTime seconds, destroys the parent object, else disables this object's collider,
 * else destroys this object; destroyParent is checked before hideCollider.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WaitDestroy : MonoBehaviour
{
	public float destroyTime = 2.0f;
	public bool destroyParent;
	public bool hideCollider;
	
	virtual public IEnumerator Start()
	{
		yield return new WaitForSeconds (destroyTime);
		if(destroyParent)
			Destroy(this.transform.parent.gameObject);
		else if(  hideCollider  )
			GetComponent<Collider>().enabled = false;
		else
			Destroy(this.gameObject);
	}
}
