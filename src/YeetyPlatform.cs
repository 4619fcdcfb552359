using CRT.ToggleableStates.YP;
using UnityEngine;

/// <summary>
/// Platform that dashes between pointA and pointB on each level toggle and flings its rider.
/// </summary>
public class YeetyPlatform : Toggleable
{
    public Transform pointA;
    public Transform pointB;
    public SpriteRenderer directionIndicator;
    public float coyoteTransferDur = 0.1f;

    // PRIVATE
    internal Rigidbody2D rb;

    // STATE MACHINE
    public override BaseState StartState()
    {
        return new StopState(this);
    }

    protected override void Awake()
    {
        base.Awake();
        rb = GetComponent<Rigidbody2D>();
    }

    public override void ResetState()
    {
        // The indicator flips with every toggle, so a toggled platform flips it back.
        if (currentToggle)
        {
            directionIndicator.flipX = !directionIndicator.flipX;
        }
        base.ResetState();
        // Untoggled means pointA, so the platform goes back there.
        rb.position = pointA.position;
    }
}
