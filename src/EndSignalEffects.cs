/*
 * Plays the end sound and stops the particles whenever the game manager signals a level advance,
 * unsubscribing on destroy.
 */
using UnityEngine;

public class EndSignalEffects : MonoBehaviour
{
    public AudioSource endSound;
    public ParticleSystem ps;

    private void Start()
    {
        SingletonPersist<GameManager>._.OnAdvanceLevel += OnSignalPickup;
    }

    private void OnDestroy()
    {
        SingletonPersist<GameManager>._.OnAdvanceLevel -= OnSignalPickup;
    }

    private void OnSignalPickup()
    {
        endSound.Play();
        ps.Stop();
    }
}
