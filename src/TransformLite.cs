/*
 * Serializable position and rotation pair, without scale.
 */
using UnityEngine;

[System.Serializable]
public struct TransformLite
{
    public Vector3 pos;
    public Quaternion rot;
}
