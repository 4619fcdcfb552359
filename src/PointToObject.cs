/*
 * Fades a reticle sprite in while the mouse is over this object and out when it leaves. Coroutines
 * step the material alpha in 0.1 increments every 0.05 s, and Start makes the sprite invisible
 * first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using CRT.ToggleableStates.TP;
using CRT.ToggleableStates.PP;

public class PointToObject : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer reticleSprite;

    void Start()
    {
        // Overwrites any inspector-assigned value with this object's own SpriteRenderer.
        reticleSprite = GetComponent<SpriteRenderer>();
        var col = reticleSprite.material.color;
        col.a = 0;
        reticleSprite.material.color = col;

    }
    IEnumerator FadeIn()
    {
        for (float i = 0.1f; i <= 1; i += 0.1f)
        {
            var col = reticleSprite.material.color;
            col.a = i;
            reticleSprite.material.color = col;
            yield return new WaitForSeconds(0.05f);
        }
    }
    IEnumerator FadeOut()
    {
        // The -0.05 bound lets the last step, which lands near zero after float rounding, still
        // run.
        for (float i = 0.9f; i >= -.05; i -= 0.1f)
        {
            var col = reticleSprite.material.color;
            col.a = i;
            reticleSprite.material.color = col;
            yield return new WaitForSeconds(0.05f);
        }
    }

    public void startFadeIn()
    {
        StartCoroutine(FadeIn());
    }
    public void startFadeOut()
    {
        StartCoroutine(FadeOut());
    }

    void OnMouseEnter()
    {
        startFadeIn();
    }

    void OnMouseExit()
    {
        startFadeOut();
    }
}
