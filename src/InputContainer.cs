/*
 * Serializable input snapshot: two axes plus jump press, release and hold flags and other presses.
 */
using UnityEngine;

[System.Serializable]
public struct InputContainer
{
    public float horizontal;
    public float vertical;

    public bool jumpDown;
    public bool jumpUp;
    public bool jumpHeld;
    public bool togglePress;
    public bool dashPress;
    public bool verticalPress;
}
