/*
 * Lists the same three axes, X, Y and Z, as a separate serializable enum.
 */
using UnityEngine;

[System.Serializable]
public enum ConstraintAxis2
{
	X,
	Y,
	Z
};
