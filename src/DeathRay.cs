/*
 * Beam hazard built on `Toggleable`. It starts in `EnableRay` when `alwaysOn` or `oppositeToggle`
 * is set, and in `DisableRay` otherwise. Each physics step casts a ray along `transform.up` for
 * `_currentRange` against `blockingLayers`, then stretches `laserSprite` to the blocker or to full
 * range. `ResetState` zeroes the range and clears the stored hit.
 */
using CRT.ToggleableStates;
using CRT.ToggleableStates.DR;
using UnityEngine;

public class DeathRay : Toggleable
{
    public static readonly int GreenKey = Animator.StringToHash("Green");
    public static readonly int RedKey = Animator.StringToHash("Red");

    public float maxRange = 10f;
    public bool oppositeToggle;
    public bool alwaysOn;

    // PRIVATE
    internal RaycastHit2D rayHit;
    [ReadOnly] public float _currentRange;
    public LayerMask blockingLayers;
    public SpriteRenderer laserSprite;
    internal AudioSource sfx;
    float minBeamLength;
    float beamOffset;

    // STATE MACHINE
    public override BaseState StartState()
    {
        if (!alwaysOn && !oppositeToggle)
        {
            return DisableState();
        }
        else
        {
            return EnableState();
        }
    }

    public virtual ToggleState DisableState()
    {
        return new DisableRay(this);
    }

    public virtual ToggleState EnableState()
    {
        return new EnableRay(this);
    }

    // OVERRIDES
    protected override void Awake()
    {
        base.Awake();
        sfx = GetComponent<AudioSource>();
    }

    protected override void Start()
    {
        base.Start();
        GetComponent<Animator>().PlayInFixedTime(alwaysOn ? RedKey : GreenKey);
        // The sprite's starting height is the shortest the beam may be drawn.
        minBeamLength = laserSprite.size.y;
        beamOffset = -laserSprite.transform.localPosition.y;
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        rayHit = Physics2D.Raycast(transform.position, transform.up, _currentRange, blockingLayers);
        var newLength = _currentRange;
        if (rayHit)
        {
            newLength = rayHit.distance;
        }
        // `beamOffset` is the negated local y of the sprite, so the length is measured from the
        // sprite's own origin. For example, a hit at 4 with the sprite at y 0.5 gives 3.5, which
        // is raised to `minBeamLength` if below it.
        newLength += beamOffset;
        if (newLength < minBeamLength)
        {
            newLength = minBeamLength;
        }
        var newSize = laserSprite.size;
        newSize.y = newLength;
        laserSprite.size = newSize;
    }

    public override void ResetState()
    {
        base.ResetState();
        _currentRange = 0f;
        rayHit = new RaycastHit2D();
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawLine(transform.position, transform.position + transform.up * maxRange);
    }
}
