/*
 * Each LateUpdate while `staticV.basicAim` is "Off", keeps `rotateAt`'s local angle on one axis
 * within `min`..`max` degrees of its angle at start. Only the owning NetworkView's instance stays
 * enabled.
 */
using System;
using UnityEngine;

[Serializable]
public class RotationConstraintNetwork : MonoBehaviour
{
    public ConstraintAxis2 axis;
    public float min;
    public float max;
    private Transform thisTransform;
    private Vector3 rotateAround;
    private Quaternion minQuaternion;
    private Quaternion maxQuaternion;
    private float range;
    public Transform rotateAt;
    
    public virtual void Start()
    {
        // Disabling stops LateUpdate on copies owned by others, though the rest of `Start` still
        // runs.
        if (GetComponent<NetworkView>().isMine)
        {
            enabled = true;
        }
        else
        {
            enabled = false;
        }
        rotateAt = rotateAt.transform;
        ConstraintAxis2 constraintAxis = axis;
        if (constraintAxis == ConstraintAxis2.X)
        {
            rotateAround = Vector3.right;
        }
        else if (constraintAxis == ConstraintAxis2.Y)
        {
            rotateAround = Vector3.up;
        }
        else if (constraintAxis == ConstraintAxis2.Z)
        {
            rotateAround = Vector3.forward;
        }
        // The int cast indexes Vector3 components, so X, Y and Z must convert to 0, 1 and 2.
        Quaternion startRotation = Quaternion.AngleAxis(rotateAt.localRotation.eulerAngles[(int)axis], rotateAround);
        minQuaternion = startRotation * Quaternion.AngleAxis(min, rotateAround);
        maxQuaternion = startRotation * Quaternion.AngleAxis(max, rotateAround);
        // For example, `min` -30 and `max` 30 give a range of 60.
        range = max - min;
    }
    
    public virtual void LateUpdate()
    {
        if (staticV.basicAim == "Off")
        {
            Quaternion localRotation = rotateAt.localRotation;
            Quaternion axisRotation = Quaternion.AngleAxis(localRotation.eulerAngles[(int)axis], rotateAround);
            float angleToMin = Quaternion.Angle(axisRotation, minQuaternion);
            float angleToMax = Quaternion.Angle(axisRotation, maxQuaternion);
            // Inside the arc neither angle exceeds `range`. With start 0 and limits of ±30, an
            // angle of 45 is 75 from min and 15 from max, so it is clamped to max.
            if ((angleToMin > range || angleToMax > range))
            {
                Vector3 eulerAngles = localRotation.eulerAngles;
                if (angleToMin > angleToMax)
                {
                    eulerAngles[(int)axis] = maxQuaternion.eulerAngles[(int)axis];
                }
                else
                {
                    eulerAngles[(int)axis] = minQuaternion.eulerAngles[(int)axis];
                }
                // Only the constrained axis is replaced; the other two angles are kept.
                rotateAt.localEulerAngles = eulerAngles;
            }
        }
    }
}
