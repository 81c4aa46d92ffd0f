/*
 * When a "Player"-tagged object enters, hides the pickup's visual and collider and plays its
 * sound, then restores both after `hideTime` seconds.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Pickups : MonoBehaviour
{
    /// <summary>
    /// Cleared while hidden, so a second entry cannot restart the timer before it finishes.
    /// </summary>
    private bool hasWaited = true;
    public GameObject hideObject;
    public float hideTime = 4f;
    
    public virtual void OnTriggerEnter(Collider other)
    {
        if ((other.gameObject.tag == "Player" && hasWaited))
        {
            hideObject.SetActive(false);
            GetComponent<Collider>().enabled = false;
            GetComponent<AudioSource>().Play();
            hasWaited = false;
            StartCoroutine(wait());
        }
    }
    
    public virtual IEnumerator wait()
    {
        yield return new WaitForSeconds(hideTime);
        hideObject.SetActive(true);
        GetComponent<Collider>().enabled = true;
        hasWaited = true;
    }
}
