/*
 * Field that pushes along its own axis, with strength going from `forceStart` at the pivot to
 * `forceEnd` at the far side. Its `ITriggerAcceptor` callbacks set `_applyForce` while something
 * is inside, and `AppliedForce` gives the push at a point. `Start` sizes the particle effect from
 * the same force values.
 */
using CRT.ToggleableStates.FF;
using UnityEngine;

public class ForceField : Toggleable, ITriggerAcceptor
{
    public static readonly int OnKey = Animator.StringToHash("On");
    public static readonly int OffKey = Animator.StringToHash("Off");

    // SERIALIZED VAR
    public bool oppositeToggle;
    public float particleSpeedScalar = 0.5f;
    public float particleAmountScalar = 0.5f;

    [ReadOnly] public bool _applyForce;
    public float forceStart;
    public float forceEnd;

    // PUBLIC ATTRIBS
    public BoxCollider2D col;
    public ParticleSystem ps;

    // PRIVATE
    internal Animator anim;
    internal AudioSource sfx;

    // STATE MACHINE
    public override BaseState StartState()
    {
        if (!oppositeToggle)
        {
            return new DisableForce(this);
        }
        else
        {
            return new EnableForce(this);
        }
    }

    // PHYSICS
    public Vector2 AppliedForce(Vector2 intersectedPos)
    {
        var startPos = (Vector2)transform.position;
        // The pivot is mirrored through the collider center, so the axis runs from the pivot to
        // the center and on for the same length again.
        var maxAxisPoint = startPos + ((Vector2)col.bounds.center - startPos) * 2;
        Vector2 forceDir = (maxAxisPoint - startPos).normalized;
        float distFromStart = Vector2.Dot(intersectedPos - startPos, forceDir);
        // `Lerp` clamps t to 0–1. For example, pivot (0,0), center (0,2) and point (1,1) give axis
        // end (0,4) and distance 1 of 4, so `forceStart` 10 and `forceEnd` 2 give a push of 8
        // pointing up.
        float forcePower = Mathf.Lerp(forceStart, forceEnd, distFromStart / Vector2.Distance(startPos, maxAxisPoint));
        return forcePower * forceDir;
    }

    // FUNCTIONS
    protected override void Awake()
    {
        base.Awake();
        anim = GetComponent<Animator>();
        sfx = GetComponent<AudioSource>();
    }

    protected override void Start()
    {
        base.Start();
        float distance = col.size.y;
        float force = (forceStart + forceEnd) * 0.5f * particleSpeedScalar;
        var main = ps.main;
        main.startSpeed = forceStart * particleSpeedScalar;
        // The lifetime lets particles at the mean scaled speed cross `col.size.y`. For example,
        // starts 10 and 6 with scalar 0.5 give speed 4, so a size of 8 lives 2 seconds.
        main.startLifetime = distance / force;
        var emission = ps.emission;
        emission.rateOverTime = force * particleAmountScalar;
        var limitVelocityOverLifetime = ps.limitVelocityOverLifetime;
        var curve = AnimationCurve.Linear(0, forceStart, 1, forceEnd);
        limitVelocityOverLifetime.limit = new ParticleSystem.MinMaxCurve(particleSpeedScalar, curve)
        {
            mode = ParticleSystemCurveMode.Curve
        };
    }

    public void _OnTriggerEnter2D(Collider2D collision)
    {
        _applyForce = true;
    }

    public void _OnTriggerExit2D(Collider2D collision)
    {
        _applyForce = false;
    }
}
