using System;
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class PetFollow : MonoBehaviour
{
    public Transform target;
    public Transform targetPlayer;
    public float smoothTime = 0.3f;
    public GameObject[] pets;
    private Transform pet;
    public int petNo;
    public bool isDummy;
    public bool isCreating;
    private bool destroying;
    private Vector3 targetRotation;
    private Transform thisTransform;
    private Vector3 velocity;
    public NetworkCustomisation networkCustomisation;

    public virtual void Start()
    {
        thisTransform = transform;
        if (isDummy)
        {
            petNo = 3;
            pet = pets[petNo].transform;
        }
    }
    
    public virtual void Update()
    {
        // While isCreating is set, the shown pet is re-read from petNo every frame so a selection
        // change shows at once. A petNo of 0 means no pet.
        if (isCreating && petNo > 0)
        {
            pet = pets[petNo].transform;
        }
        if (petNo > 0 && targetPlayer && target)
        {
            // Each axis is damped separately and keeps its own velocity component across frames.
            // Resetting velocity makes the motion jump. smoothTime is roughly the time taken to
            // reach target.
            float num = Mathf.SmoothDamp(thisTransform.position.x, target.position.x, ref velocity.x, smoothTime);
            Vector3 vector = thisTransform.position;
            vector.x = num;
            thisTransform.position = vector;
            float num2 = Mathf.SmoothDamp(thisTransform.position.y, target.position.y, ref velocity.y, smoothTime);
            Vector3 vector3 = thisTransform.position;
            vector3.y = num2;
            thisTransform.position = vector3;
            float num3 = Mathf.SmoothDamp(thisTransform.position.z, target.position.z, ref velocity.z, smoothTime);
            Vector3 vector5 = thisTransform.position;
            vector5.z = num3;
            thisTransform.position = vector5;
            // The look point uses this object's own height, so the pet only turns about the
            // vertical axis and never tilts.
            targetRotation = new Vector3(target.position.x, base.transform.position.y, target.position.z);
            base.transform.LookAt(targetRotation);
        }
        else if (pet == null && !isCreating && !isDummy)
        {
            // Until a pet is found, petNo is polled from the network settings every frame. A value
            // of 0 or past the end of pets leaves pet null, and the poll runs again next frame.
            petNo = networkCustomisation.petNumber;
            if (petNo > 0 && petNo < Extensions.get_length(pets))
            {
                pet = pets[petNo].transform;
            }
        }
        if ((target == null && targetPlayer == null) && !destroying)
        {
            // The flag makes sure only one destroy coroutine starts. The 8 second delay leaves a
            // dropped pet visible for a while.
            destroying = true;
            StartCoroutine(waitDestroy());
        }
    }
    
    public virtual IEnumerator waitDestroy()
    {
        yield return new WaitForSeconds(8f);
        Destroy(gameObject);
    }
    
    public virtual void OnTriggerEnter(Collider other)
    {
        if (petNo > 0)
        {
            StartCoroutine(avoidObject());
        }
    }
    
    public virtual IEnumerator avoidObject()
    {
        // The integer overload excludes the upper bound, so this gives 1 to 4. The pet is nudged
        // 0.5 units and set back to 0 after 0.5 s.
        int num = UnityBuiltins.parseInt(UnityEngine.Random.Range(1, 5));
        if (num == 1)
        {
            Vector3 vector = pet.transform.localPosition;
            vector.x = 0.5f;
            pet.transform.localPosition = vector;
            yield return new WaitForSeconds(0.5f);
            Vector3 vector3 = pet.transform.localPosition;
            vector3.x = 0;
            pet.transform.localPosition = vector3;
        }
        else if (num == 2)
        {
            Vector3 vector5 = pet.transform.localPosition;
            vector5.x = -0.5f;
            pet.transform.localPosition = vector5;
            yield return new WaitForSeconds(0.5f);
            Vector3 vector7 = pet.transform.localPosition;
            vector7.x = 0;
            pet.transform.localPosition = vector7;
        }
        else if (num == 3)
        {
            Vector3 vector9 = pet.transform.localPosition;
            vector9.z = 0.5f;
            pet.transform.localPosition = vector9;
            yield return new WaitForSeconds(0.5f);
            Vector3 vector11 = pet.transform.localPosition;
            vector11.z = 0;
            pet.transform.localPosition = vector11;
        }
        else if (num == 4)
        {
            Vector3 vector13 = pet.transform.localPosition;
            vector13.z = -0.5f;
            pet.transform.localPosition = vector13;
            yield return new WaitForSeconds(0.5f);
            Vector3 vector15 = pet.transform.localPosition;
            vector15.z = 0;
            pet.transform.localPosition = vector15;
        }
        else
        {
            Vector3 vector17 = pet.transform.localPosition;
            vector17.y = 0.5f;
            pet.transform.localPosition = vector17;
            yield return new WaitForSeconds(0.5f);
            Vector3 vector19 = pet.transform.localPosition;
            vector19.y = 0;
            pet.transform.localPosition = vector19;
        }
    }

    /// <summary>
    /// Network entry point, so every copy drops the pet.
    /// </summary>
    [RPC]
    public virtual void petOwnerDefeatedNetwork()
    {
        petOwnerDefeated();
    }
    
    public virtual void petOwnerDefeated()
    {
        // Setting petNo to 0 below means this runs only once. It also stops following in Update
        // and stops obstacle dodging.
        if (petNo > 0)
        {
            Rigidbody rigidbody = null;
            // Unparenting lets the new Rigidbody fall in world space instead of being carried
            // along.
            transform.parent = null;
            rigidbody = gameObject.AddComponent<Rigidbody>();
            rigidbody.angularDrag = 0;
            SphereCollider sphereCollider = null;
            sphereCollider = gameObject.AddComponent<SphereCollider>();
            sphereCollider.radius = 0.25f;
            petNo = 0;
        }
    }

}
