/*
 * Caches this object's AudioSource in Awake and plays a SoundCard's random one-shot through it.
 */
using UnityEngine;

public class SFXSource : MonoBehaviour {
    internal AudioSource sound;

    protected virtual void Awake() {
        sound = GetComponent<AudioSource>();
    }

    public virtual void PlayRandomOneShot(SoundCard card) {
        card.PlayRandomOneShot(sound);
    }
}
