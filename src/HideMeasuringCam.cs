using UnityEngine;

// This script simply disables a camera as soon as it enters the Start function.
public class HideMeasuringCam : MonoBehaviour
{
    void Start()
    {
        // Deactivates the whole object, not just this component, on its first Start.
        gameObject.SetActive(false);
    }
}
