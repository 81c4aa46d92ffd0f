/*
 * Unless `staticV.isDev` is set, plays a random clip from `SoundsToUse` every 5 seconds after a
 * 5-second delay, using the AudioSource's current volume and pitch.
 */
using System;
using UnityEngine;

[Serializable]
public class RandomSoundRepeatableCloseUp : MonoBehaviour
{
    public AudioClip[] SoundsToUse;
    
    public virtual void Start()
    {
        if (!staticV.isDev)
        {
            InvokeRepeating("PlayRandom", 5f, 5f);
        }
    }
    
    public virtual void PlayRandom()
    {
        GetComponent<AudioSource>().clip = SoundsToUse[UnityEngine.Random.Range(0, SoundsToUse.Length)];
        GetComponent<AudioSource>().Play();
    }
}
