/*
 * Moves its object on Awake to (PositionX, PositionY, 1), which default to 0.013 and 0.949.
 */
using System;
using System.Runtime;
using UnityEngine;

[System.Serializable]
public class setPosition : MonoBehaviour
{
    public float PositionX;
    public float PositionY;
    
    public setPosition() : base()
    {
        PositionX = 0.013f;
        PositionY = 0.949f;
    }
    
    public virtual  void Awake()
    {
        transform.position = new Vector3(PositionX, PositionY, 1);
    }
}
