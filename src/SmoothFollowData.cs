/*
 * Holds serializable follow-camera tuning values with defaults for name, distance 10, height 5 and
 * distance scale 1. It has no methods.
 */
using UnityEngine;

[System.Serializable]
public class SmoothFollowData
{
    public string name = "Camera";

    public float rotationDamping;

    public float heightDamping;
    public float distance = 10.0f;
    public float height = 5.0f;
    public float distanceScale = 1.0f;
    public float angleOffset;
    public Vector3 positionOffset;
    public Vector3 rotationOffset;
    public bool isDetectWall;
    public LayerMask cullLayer;
}
