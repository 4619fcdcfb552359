/*
 * Spins the object about the z axis at rotateSpeed degrees per second.
 */
using UnityEngine;

public class ObjectRotator : MonoBehaviour
{
    public float rotateSpeed;

    private void FixedUpdate()
    {
        transform.Rotate(new Vector3(0, 0, rotateSpeed * Time.deltaTime));
    }
}
