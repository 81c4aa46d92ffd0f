/*
 * Moves a pet object toward `target` every frame with per-axis SmoothDamp and turns it to face the
 * target on the horizontal plane. It also picks the active pet model from `pets` by the index
 * `petNo`. That index comes from the inspector, is forced to 3 for dummies, or is read from
 * `networkCustomisation` while no model is chosen. Trigger contacts start a coroutine that offsets
 * the model half a unit along a random axis for half a second. When both `target` and
 * `targetPlayer` are null, the object destroys itself after eight seconds; `petOwnerDefeated`
 * detaches it and hands it to physics.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class PetFollow : MonoBehaviour
{
    public Transform target;
    public Transform targetPlayer;
    public float smoothTime = 0.3f;
    public GameObject[] pets;
    /// <summary>
    /// Transform of the chosen entry in `pets`; `avoidObject` offsets its local position, so a
    /// trigger before it is set would fail there.
    /// </summary>
    private Transform pet;
    /// <summary>
    /// Index into `pets`, where 0 means no pet. Following, dodging and the defeat handling each
    /// require it to be above zero.
    /// </summary>
    public int petNo;
    public bool isDummy;
    public bool isCreating;
    private bool destroying;
    private Vector3 targetRotation;
    private Transform thisTransform;
    /// <summary>
    /// SmoothDamp keeps each axis's current speed here between frames. Resetting it mid-follow
    /// would make the motion jump.
    /// </summary>
    private Vector3 velocity;
    public NetworkCustomisation networkCustomisation;

    public virtual void Start()
    {
        thisTransform = transform;
        if (isDummy)
        {
            // A dummy always shows entry 3, so `pets` needs at least four entries.
            petNo = 3;
            pet = pets[petNo].transform;
        }
    }
    
    public virtual void Update()
    {
        // While `isCreating` is set, the model is re-read every frame so an index written from
        // outside, such as by PetsSelection, shows at once.
        if (isCreating && petNo > 0)
        {
            pet = pets[petNo].transform;
        }
        if (petNo > 0 && targetPlayer && target)
        {
            // Each axis is damped and written back before the next axis reads the position.
            // `smoothTime` (0.3) is roughly how long SmoothDamp takes to close the gap.
            float newX = Mathf.SmoothDamp(thisTransform.position.x, target.position.x, ref velocity.x, smoothTime);
            Vector3 position = thisTransform.position;
            position.x = newX;
            thisTransform.position = position;
            float newY = Mathf.SmoothDamp(thisTransform.position.y, target.position.y, ref velocity.y, smoothTime);
            position = thisTransform.position;
            position.y = newY;
            thisTransform.position = position;
            float newZ = Mathf.SmoothDamp(thisTransform.position.z, target.position.z, ref velocity.z, smoothTime);
            position = thisTransform.position;
            position.z = newZ;
            thisTransform.position = position;
            // The look point uses the pet's own height, so LookAt turns it only about the vertical
            // axis, never pitching it up or down.
            targetRotation = new Vector3(target.position.x, base.transform.position.y, target.position.z);
            base.transform.LookAt(targetRotation);
        }
        else if (pet == null && !isCreating && !isDummy)
        {
            // Reached only when the follow branch is skipped and no model is set. An index outside
            // 1..Length-1 leaves `pet` null, so this branch runs again next frame.
            petNo = networkCustomisation.petNumber;
            if (petNo > 0 && petNo < pets.Length)
            {
                pet = pets[petNo].transform;
            }
        }
        // The `destroying` flag makes sure the delayed destroy is started once.
        if ((target == null && targetPlayer == null) && !destroying)
        {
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
        // A defeated pet has `petNo` 0, so it no longer dodges.
        if (petNo > 0)
        {
            StartCoroutine(avoidObject());
        }
    }
    
    public virtual IEnumerator avoidObject()
    {
        // With int arguments the upper bound is excluded, so this yields 1 to 4. Values 1 and 2
        // shift the model to +x and -x, and 3 and 4 shift it to +z and -z.
        int direction = UnityEngine.Random.Range(1, 5);
        if (direction == 1)
        {
            Vector3 localPosition = pet.transform.localPosition;
            localPosition.x = 0.5f;
            pet.transform.localPosition = localPosition;
            yield return new WaitForSeconds(0.5f);
            // The position is read again after the wait, so only the shifted axis is set back to
            // 0. Each branch sets the axis to an absolute value rather than adding to it.
            localPosition = pet.transform.localPosition;
            localPosition.x = 0;
            pet.transform.localPosition = localPosition;
        }
        else if (direction == 2)
        {
            Vector3 localPosition = pet.transform.localPosition;
            localPosition.x = -0.5f;
            pet.transform.localPosition = localPosition;
            yield return new WaitForSeconds(0.5f);
            localPosition = pet.transform.localPosition;
            localPosition.x = 0;
            pet.transform.localPosition = localPosition;
        }
        else if (direction == 3)
        {
            Vector3 localPosition = pet.transform.localPosition;
            localPosition.z = 0.5f;
            pet.transform.localPosition = localPosition;
            yield return new WaitForSeconds(0.5f);
            localPosition = pet.transform.localPosition;
            localPosition.z = 0;
            pet.transform.localPosition = localPosition;
        }
        else if (direction == 4)
        {
            Vector3 localPosition = pet.transform.localPosition;
            localPosition.z = -0.5f;
            pet.transform.localPosition = localPosition;
            yield return new WaitForSeconds(0.5f);
            localPosition = pet.transform.localPosition;
            localPosition.z = 0;
            pet.transform.localPosition = localPosition;
        }
        else
        {
            Vector3 localPosition = pet.transform.localPosition;
            localPosition.y = 0.5f;
            pet.transform.localPosition = localPosition;
            yield return new WaitForSeconds(0.5f);
            localPosition = pet.transform.localPosition;
            localPosition.y = 0;
            pet.transform.localPosition = localPosition;
        }
    }

    /// <summary>
    /// Network entry point that lets peers run the same defeat handling.
    /// </summary>
    [RPC]
    public virtual void petOwnerDefeatedNetwork()
    {
        petOwnerDefeated();
    }
    
    public virtual void petOwnerDefeated()
    {
        if (petNo > 0)
        {
            // Unparenting stops the owner from carrying the pet, the Rigidbody lets it fall, and
            // the sphere collider gives it a body. Setting `petNo` to 0 ends following, and the
            // guard above turns later calls into no-ops, so the components are never added twice.
            transform.parent = null;
            Rigidbody rigidbody = gameObject.AddComponent<Rigidbody>();
            rigidbody.angularDrag = 0;
            SphereCollider sphereCollider = gameObject.AddComponent<SphereCollider>();
            sphereCollider.radius = 0.25f;
            petNo = 0;
        }
    }

}
