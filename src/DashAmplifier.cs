/*
 * Drives an amplifier zone's looping sound and marks it as the player's active amplifier. When an
 * object on `layer` enters the trigger, it sets `Player._.dash.activeAmp`, and the sound restarts
 * at `minPitch` and full volume. `Update` then raises the pitch toward `maxPitch`. When the object
 * leaves, `activeAmp` is cleared, the volume fades out and the source is disabled.
 */
using UnityEngine;

public class DashAmplifier : MonoBehaviour
{
    // SERIALIZED
    public LayerMask layer;
    [Header("Audio")]
    AudioSource sfx;
    public float pitchIncreaseDur = 2f;
    public float minPitch;
    public float maxPitch;
    private float currentPitch;
    public float volDecreaseDur = 0.2f;
    private float currentVol = 1f;
    public bool soundActive;
    internal Rigidbody2D rb;

    // BUILT-IN FUNCS
    protected void Awake()
    {
        rb = GetComponentInParent<Rigidbody2D>();
        sfx = GetComponent<AudioSource>();
        sfx.enabled = false;
    }

    void Update()
    {
        if (soundActive)
        {
            sfx.enabled = true;
            // `currentPitch` is a 0–1 fraction, so with `pitchIncreaseDur` 2 the pitch reaches
            // `maxPitch` after two seconds and holds there.
            currentPitch = Mathf.Clamp01(currentPitch + Time.deltaTime / pitchIncreaseDur);
        }
        else
        {
            // With `volDecreaseDur` 0.2 the volume falls from 1 to 0 in 0.2 seconds, while the
            // pitch stays where it stopped.
            currentVol = Mathf.Clamp01(currentVol - Time.deltaTime / volDecreaseDur);
        }
        sfx.pitch = Mathf.Lerp(minPitch, maxPitch, currentPitch);
        sfx.volume = currentVol;
        if (currentVol == 0f)
        {
            sfx.enabled = false;
        }
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (layer.IsGameObjectInMask(collision.gameObject))
        {
            Player._.dash.activeAmp = this;
            soundActive = true;
            currentPitch = 0f;
            currentVol = 1f;
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (layer.IsGameObjectInMask(collision.gameObject))
        {
            Player._.dash.activeAmp = null;
            soundActive = false;
        }
    }


}
