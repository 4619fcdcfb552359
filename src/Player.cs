/*
 * Player controller built on `StateMachine`. It gathers its sibling components in `Awake`, and the
 * current state sets `_vel`, `_momentum` and `_externalVel`. Each physics step moves the
 * `Rigidbody2D` by their sum. It starts in `IdleState` and falls back to `MoveState`. It switches
 * to `DeathHit` when the death checker or a dash amplifier raises a death, or to `LevelTransition`
 * on `OnAdvanceLevel`. `Player._` holds the single kept instance across scene loads.
 */
using System;
using UnityEngine;
using CRT.PlayerStates;

[RequireComponent(typeof(IInputManager))]
[RequireComponent(typeof(DeathChecker), typeof(GroundChecker), typeof(LadderChecker))]
[RequireComponent(typeof(PlayerDash), typeof(PlayerToggle))]
[RequireComponent(typeof(GhostTrail), typeof(FeetPic), typeof(PlayerSFX))]
public class Player : StateMachine
{
    // ANIMATION KEYS
    public static readonly int IdleKey = Animator.StringToHash("Idle");
    public static readonly int MoveKey = Animator.StringToHash("Move");
    public static readonly int JumpKey = Animator.StringToHash("Jump");
    public static readonly int JumpApexKey = Animator.StringToHash("JumpApex");
    public static readonly int FallKey = Animator.StringToHash("Fall");
    public static readonly int ClimbKey = Animator.StringToHash("Climb");
    public static readonly int DashVerticalKey = Animator.StringToHash("DashVertical");
    public static readonly int DashHorizontalKey = Animator.StringToHash("DashHorizontal");
    public static readonly int DeathKey = Animator.StringToHash("Death");
    public static readonly int ToggleBlend = Animator.StringToHash("Toggle");
    public static readonly int AnimSpeed = Animator.StringToHash("AnimSpeed");

    // SERIALIZED VARS
    [Header("MOVEMENT")]
    public float moveAccel = 90f;
    public float moveDecel = 60f;
    public float moveSpeed = 13f;
    public float moveApexBonus = 2f;
    public float climbSpeed = 5f;

    [Header("JUMPING")]
    public float jumpStrengthBurst = 30f;
    public float jumpStrengthHold = 10f;
    public float jumpApexThreshold = 10f;
    public float coyoteTimeThreshold = 0.1f;
    public float jumpBufferDur = 0.15f;
    public float minJumpDur = 0.02f;
    public float headNudgeDur = 0.2f;
    public float earlyFallGravityModifier = 3f;
    public float momentumDecelTime = 1f;
    public float momentumDecelClamp = 15f;

    [Header("GRAVITY")]
    public float fallClamp = -30f;
    public float minFallSpeed = 80f;
    public float maxFallSpeed = 120f;

    [Header("EXTERNAL FORCE")]
    public float externalSpeedClamp = 50f;
    public float externalDecel = 50f;

    // PUBLIC ATTRIBS [Not Serialized]
    public static Player _;
    public Collider2D bodyCol;
    public CircleCollider2D headCol;
    public SpriteRenderer overchargeIndicator;
    public TrailRenderer momentumTrail;
    internal Rigidbody2D rb;
    internal Animator anim;
    internal SpriteRenderer sr;
    internal IInputManager inputManager;
    internal GroundChecker ground;
    internal LadderChecker ladder;
    internal DeathChecker death;
    internal PlayerDash dash;
    internal PlayerToggle toggle;
    internal GhostTrail trail;
    internal FeetPic feet;
    internal PlayerSFX sfx;
    /// <summary>
    /// Reads the current input snapshot from whichever `IInputManager` is attached.
    /// </summary>
    internal InputContainer _input { get { return inputManager.input; } }

    [ReadOnly] public Vector2 _vel;
    [ReadOnly] public Vector2 CurrentVelocity;
    [ReadOnly] public Vector2 _momentum;
    [ReadOnly] public Vector2 _momentumDecel;
    [ReadOnly] public Vector2 _externalVel;

    // STATE MACHINE
    public override BaseState StartState()
    {
        return new IdleState(this);
    }

    public override BaseState DefaultState()
    {
        return new MoveState(this);
    }

    // BUILT IN FUNCTIONS
    protected override void Awake()
    {
        base.Awake();
        // A later copy destroys its own object. `Destroy` takes effect at frame end, so the rest
        // of this `Awake` still runs for that copy.
        if (_ == null) { _ = this; DontDestroyOnLoad(_);  }
        else { Destroy(gameObject); }

        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        sr = GetComponent<SpriteRenderer>();
        inputManager = GetComponent<IInputManager>();
        ground = GetComponent<GroundChecker>();
        ladder = GetComponent<LadderChecker>();
        death = GetComponent<DeathChecker>();
        dash = GetComponent<PlayerDash>();
        toggle = GetComponent<PlayerToggle>();
        trail = GetComponent<GhostTrail>();
        feet = GetComponent<FeetPic>();
        sfx = GetComponent<PlayerSFX>();
    }

    protected override void Start()
    {
        base.Start();
        // Both death sources route to `OnDeath`, and `OnDestroy` removes these handlers again.
        death.OnColDeath += OnDeath;
        dash.OnAmpDeath += OnDeath;
    }

    private void OnDestroy()
    {
        death.OnColDeath -= OnDeath;
        dash.OnAmpDeath -= OnDeath;
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        // External speed is capped at `externalSpeedClamp` before summing, so a (0,60) push
        // becomes (0,50) with the default clamp.
        _externalVel = Vector2.ClampMagnitude(_externalVel, externalSpeedClamp);
        CurrentVelocity = _vel + _momentum + _externalVel;
        // This is a kinematic move by velocity times the step: `_vel` (5,0), momentum (3,0) and
        // external (0,50) at a step of 0.02 move the body by (0.16, 1.0).
        rb.MovePosition(rb.position + CurrentVelocity * Time.fixedDeltaTime);
        // The momentum trail shows only when momentum is non-zero and the body is airborne and not
        // dashing.
        momentumTrail.emitting = _momentum.magnitude > 0.0000001f && !ground.IsGrounded && !dash._inDash;
    }
    #region HELPERS
    public void ResetBody()
    {
        dash.Init();
        ladder.Init();
        _vel = Vector2.zero;
        _momentum = Vector2.zero;
        _momentumDecel = Vector2.zero;
        _externalVel = Vector2.zero;
        // Clearing `prevGround` makes `PrevRelativeVel` report zero instead of an old platform's
        // velocity.
        ground.prevGround = default;
    }

    public void OnAdvanceLevel()
    {
        ChangeState(new LevelTransition(this));
    }
    
    public static System.Action OnDeathRecorded;
    public void OnDeath()
    {
        // Only a `BasePlayerState` switches to `DeathHit`, so other states ignore further death
        // events. `DeathHit` receives the last summed velocity.
        if (currentState is BasePlayerState)
        {
            ChangeState(new DeathHit(this, CurrentVelocity));
        }
    }
    #endregion
}
