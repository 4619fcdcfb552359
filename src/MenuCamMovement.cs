/*
 * Moves this object up and down between two marker objects, reversing after it passes either one.
 */
using UnityEngine;

public class MenuCamMovement : MonoBehaviour {
    [SerializeField] private float YSpeed;
    [SerializeField] private GameObject StartPoint;
    [SerializeField] private GameObject EndPoint;
    private Vector3 CamSpeed;
    private bool GoingUp = true;

    private void Start() {
        // The step is applied per frame and not scaled by time: a YSpeed of 5 moves 0.005 units
        // each frame.
        CamSpeed = new Vector3(0, YSpeed / 1000, 0);
    }

    private void Update() {
        if (GoingUp) {
            transform.position += CamSpeed;
            if (transform.position.y > EndPoint.transform.position.y) GoingUp = false;
        }
        else if (!GoingUp) {
            transform.position -= CamSpeed;
            if (transform.position.y < StartPoint.transform.position.y) GoingUp = true;
        }
    }
}
