/*
 * Sound asset that plays a random clip from its list at a random pitch between minPitch and
 * maxPitch and at a fixed volume.
 */
using UnityEngine;
using Random = UnityEngine.Random;

[CreateAssetMenu(fileName = "Sound", menuName = "ScriptableObjects/SoundCard")]
public class SoundCard : ScriptableObject {
    public AudioClip[] sounds;

    [Range(0f, 3f)] public float maxPitch = 1.2f;
    [Range(0f, 3f)] public float minPitch = 0.8f;
    [Range(0f, 1f)] public float volume = 1f;

    public void PlayRandomOneShot(AudioSource sound) {
        var clip = sounds[ Random.Range(0, sounds.Length) ];

        // The pitch stays set on the given source after this call.
        sound.pitch = Random.Range(minPitch, maxPitch);
        sound.PlayOneShot(clip, volume);
    }
}
