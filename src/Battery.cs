using CRT.BatteryStates;
using UnityEngine;

/// <summary>
/// Dash charge pickup. It starts active, is picked up while the player is inside its trigger, and
/// respawns once the player no longer holds its charge.
/// </summary>
public class Battery : StateMachine
{
    public static readonly int ActiveKey = Animator.StringToHash("Active");
    public static readonly int InactiveKey = Animator.StringToHash("Inactive");
    public static readonly int PickupKey = Animator.StringToHash("Pickup");
    public static readonly int SpawnKey = Animator.StringToHash("Spawn");

    public LayerMask playerLayer;
    public SoundCard pickup;

    internal bool _inPlayer;
    internal Animator anim;
    internal AudioSource sfx;

    public override BaseState StartState()
    {
        return new ActiveState(this);
    }

    protected override void Awake()
    {
        base.Awake();
        anim = GetComponent<Animator>();
        sfx = GetComponent<AudioSource>();
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);

        // Only colliders on playerLayer count, and any single exit clears the flag.
        if (CalvotroUtils.IsGameObjectInMask(playerLayer, collision.gameObject)) _inPlayer = true;
    }

    protected override void OnTriggerExit2D(Collider2D collision)
    {
        base.OnTriggerExit2D(collision);

        if (CalvotroUtils.IsGameObjectInMask(playerLayer, collision.gameObject)) _inPlayer = false;
    }
}
