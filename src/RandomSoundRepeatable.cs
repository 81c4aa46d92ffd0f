/*
 * Unless `staticV.isDev` is set, starts after 2 seconds and repeats every `repeatz` seconds. Each
 * time it sets a random clip, volume (0.2 to 0.5) and pitch (0.9 to 1.1) on the AudioSource, then
 * plays after `waitz` seconds.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class RandomSoundRepeatable : MonoBehaviour
{
    public AudioClip[] SoundsToUse;
    /// <summary>
    /// Read once in `Start`, so changing it later does not alter the interval.
    /// </summary>
    public float repeatz = 3.5f;
    public float startz = 3.5f;
    private float waitz = 1f;
    private float pitchz = 1f;
    private float volumez = 1f;
    
    public virtual void Start()
    {
        if (!staticV.isDev)
        {
            InvokeRepeating("PlayRandom", 2f, repeatz);
        }
    }
    
    public virtual void PlayRandom()
    {
        UnityEngine.Random.Range(0, 6f);
        float volume = UnityEngine.Random.Range(0.2f, 0.5f);
        float pitch = UnityEngine.Random.Range(0.9f, 1.1f);
        GetComponent<AudioSource>().volume = volume;
        GetComponent<AudioSource>().pitch = pitch;
        // The upper bound is excluded, so the index stays valid, but at least one clip is
        // required.
        GetComponent<AudioSource>().clip = SoundsToUse[UnityEngine.Random.Range(0, SoundsToUse.Length)];
        StartCoroutine(PlayDelay());
    }
    
    public virtual IEnumerator PlayDelay()
    {
        yield return new WaitForSeconds(waitz);
        GetComponent<AudioSource>().Play();
    }
}
