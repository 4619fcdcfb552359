/*
 * Runs the overcharge timer and its indicator, and watches dash amplifiers. Picking up a `Battery`
 * fills the timer, which drains in `Update` only while not dashing. The timer drives a mask sprite
 * from `maskMax` down to `maskMin`, and dropping below zero loses the overcharge. While an
 * amplifier set by `DashAmplifier` is active and no dash is running, `OnAmpDeath` fires every
 * physics step.
 */
using System;
using UnityEngine;

public class PlayerDash : MonoBehaviour
{
    // SERIALIZED VARS
    public float overchargeDur = 5f;
    public float dashDur = 1f;
    public float dashSpeedStart = 15f;
    public float dashSpeedEnd = 9f;
    public float dashAmpSpeed = 12f;
    public SpriteRenderer overchargeIndicator;
    public SpriteRenderer overchargeMask;
    public float maskMax;
    public float maskMin;

    // PUBLIC ATTRIBS [Not Serialized]
    internal float overchargeTimer;
    internal Battery activeBattery;
    internal bool _inDash;

    [Header("Dash Amplifier")]
    public LayerMask groundLayer;
    internal DashAmplifier activeAmp;
    public event Action OnAmpDeath;


    // FUNCTIONS
    public void Init()
    {
        LoseOvercharge();
        _inDash = false;
        activeAmp = null; 
        overchargeMask.enabled = false;
    }

    private void Update()
    {
        LerpOverchargeMask();
        SetMaskSprite();
    }

    private void FixedUpdate()
    {
        if (activeAmp && !_inDash)
        {
            OnAmpDeath?.Invoke();
        }
    }

    public void PickupOvercharge(Battery selected)
    {
        activeBattery = selected;
        overchargeTimer = overchargeDur;
        overchargeMask.enabled = true;
    }

    public void LoseOvercharge()
    {
        overchargeMask.transform.localPosition = new Vector2(0, maskMin);
        overchargeTimer = 0f;
        activeBattery = null;
        overchargeMask.enabled = false;
    }

    private void LerpOverchargeMask()
    {
        if (!_inDash)
        {
            overchargeTimer -= Time.deltaTime;
        }
        // With no overcharge, the timer goes negative after one frame, so `LoseOvercharge` runs
        // every frame and keeps the mask at `maskMin` and hidden.
        if (overchargeTimer < 0f)
        {
            LoseOvercharge();
            return;
        }

        // With `overchargeDur` 5 and 2.5 seconds left, t is 0.5 and the mask sits midway between
        // `maskMax` and `maskMin`.
        var maskYPos = Mathf.Lerp(maskMax, maskMin, 1 - overchargeTimer / overchargeDur);
        overchargeMask.transform.localPosition = new Vector2(0, maskYPos);
    }

    private void SetMaskSprite()
    {
        overchargeMask.sprite = overchargeIndicator.sprite;
        var localScale = overchargeMask.transform.localScale;
        // Mirrors the mask to match the indicator's `flipX`.
        localScale.x = overchargeIndicator.flipX ? -1 : 1;
        overchargeMask.transform.localScale = localScale;
    }

    internal Vector2 RelativeVel
    {
        get
        {
            if (!activeAmp || !activeAmp.rb)
            {
                return Vector2.zero;
            }
            return activeAmp.rb.velocity;
        }
    }
}
