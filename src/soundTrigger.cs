/*
 * Hides the listed objects, disables the collider and plays the sound when a Player enters, then
 * brings both back after waitTime seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime;
using UnityEngine;

[System.Serializable]
public class soundTrigger : MonoBehaviour
{
    public bool hasWaited;
    public GameObject[] activeObjects;
    public float waitTime;
    
    public soundTrigger() : base()
    {
        hasWaited = true;
        waitTime = 4f;
    }
    
    public virtual  void OnTriggerEnter(Collider otherObject)
    {
        if (otherObject.gameObject.tag == "Player" && hasWaited)
        {
            for (int i = 0; i < activeObjects.Length; i++)
                activeObjects[i].SetActive(false);
            // With the collider off, no trigger fires again until wait turns it back on.
            GetComponent<Collider>().enabled = false;
            GetComponent<AudioSource>().Play();
            hasWaited = false;
            StartCoroutine(wait());
        }
    }
    
    public virtual IEnumerator wait()
    {
        yield return new WaitForSeconds(waitTime);
        for (int index = 0; index < activeObjects.Length; index++)
            activeObjects[index].SetActive(true);
        GetComponent<Collider>().enabled = true;
        // Only set back to true here, so overlapping entries during the wait are ignored.
        hasWaited = true;
    }
}
