using CRT.ToggleableStates.PP;
using UnityEngine;

/// <summary>
/// Platform that travels to pointB while the level is toggled and back to pointA while it is not,
/// carrying the player through its rigidbody's velocity.
/// </summary>
public class PatrolPlatform : Toggleable
{
    public Transform pointA;
    public Transform pointB;
    public float moveSpeed = 5f;
    public float speenyAngularVelocity = 10f;
    public bool yeetPlayer;
    public float coyoteTransferDur = 0.1f;

    [Header("Indicator")]
    public SpriteRenderer directionIndicator;
    public Sprite onLeft;
    public Sprite onRight;
    public Sprite offLeft;
    public Sprite offRight;

    // PRIVATE
    internal Rigidbody2D rb;
    internal AudioSource sfx;

    // STATE MACHINE
    public override BaseState StartState()
    {
        return new StopPlatform(this);
    }

    protected override void Awake()
    {
        base.Awake();
        rb = GetComponent<Rigidbody2D>();
        sfx = GetComponent<AudioSource>();
    }

    public override void ResetState()
    {
        base.ResetState();
        // Untoggled means pointA, so the platform goes back there.
        rb.position = pointA.position;
    }
}
