/*
 * Launches the ball along its forward direction once at start, then nudges it on each collision.
 * The sign of the z push depends on which area trigger it last stayed in.
 */
using System;
using UnityEngine;

[Serializable]
public class Projectiletennisball : MonoBehaviour
{
    public float speed = 1000f;
    public int areaNo = 2;
    
    public virtual void Start()
    {
        // The two negations cancel, so this is a single push of `speed` (1000) along forward.
        GetComponent<Rigidbody>().AddForce(-transform.forward * -speed);
    }
    
    public virtual void OnCollisionEnter(Collision collision)
    {
        // The int overload excludes the upper bound, giving -5 to 4.
        int sidewaysPush = UnityEngine.Random.Range(-5, 5);
        if (collision.gameObject.tag == "Player")
        {
            // Hits on a player push harder along z (12 against 3). Area 2 pushes toward +z and
            // area 1 toward -z.
            if (areaNo == 2)
            {
                gameObject.GetComponent<Rigidbody>().AddForce(sidewaysPush, 20, 12);
            }
            else
            {
                gameObject.GetComponent<Rigidbody>().AddForce(sidewaysPush, 20, -12);
            }
        }
        else
        {
            // Objects tagged "Finish" add no force.
            if (collision.gameObject.tag == "Finish")
            {
                return;
            }
            if (areaNo == 2)
            {
                gameObject.GetComponent<Rigidbody>().AddForce(sidewaysPush, 20, 3);
            }
            else
            {
                gameObject.GetComponent<Rigidbody>().AddForce(sidewaysPush, 20, -3);
            }
        }
    }
    
    public virtual void OnTriggerStay(Collider otherObject)
    {
        // Any trigger not named "area1" sets area 2, so the last trigger reported in a frame
        // decides.
        if (otherObject.gameObject.name == "area1")
        {
            areaNo = 1;
        }
        else
        {
            areaNo = 2;
        }
    }
}
