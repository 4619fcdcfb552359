/*
 * A MonoBehaviour whose Update method runs no code each frame.
 */
using UnityEngine;

public class EditorTest : MonoBehaviour
{
    void Update()
    {

    }
}
