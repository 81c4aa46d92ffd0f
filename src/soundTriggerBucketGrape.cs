/*
 * Counts Player entries into a grape trigger, playing sounds and animations and lifting a bar each
 * time; every twentieth entry awards 2 xp, saves it and drops the bar back.
 */
using System;
using System.Runtime;
using UnityEngine;

[System.Serializable]
public class soundTriggerBucketGrape : MonoBehaviour
{
    public GameObject animationOBJ1;
    public GameObject animationOBJ2;
    /// <summary>
    /// Per instance and never saved, so the count restarts with the scene.
    /// </summary>
    private int grapeNo;
    public GameObject winBar;
    public OptionsMenu optionsMenu;
    
    public soundTriggerBucketGrape() : base()
    {
    }
    
    public virtual  void OnTriggerEnter(Collider otherObject)
    {
        if (otherObject.gameObject.tag == "Player")
        {
            GetComponent<AudioSource>().Play();
            animationOBJ1.GetComponent<Animation>().Play();
            animationOBJ2.GetComponent<Animation>().Play();
            grapeNo++;
            winBar.gameObject.transform.localPosition = winBar.gameObject.transform.localPosition + new Vector3(0, 0.05f, 0);
            // Twenty rises of 0.05 add up to 1, which the drop below takes off again, returning
            // the bar to its starting height.
            if (grapeNo >= 20)
            {
                grapeNo = 0;
                winBar.GetComponent<AudioSource>().Play();
                StartCoroutine(optionsMenu.adventuretext("Made some Juice +2 xp"));
                staticV.exp += 2;
                // Experience is capped at 9999999 before it is saved.
                if (staticV.exp >= 9999999)
                    staticV.exp = 9999999;
                PlayerPrefs.SetInt("EXP", staticV.exp);
                winBar.gameObject.transform.localPosition = winBar.gameObject.transform.localPosition - new Vector3(0, 1f, 0);
            }
        }
    }
}
