/*
 * Holds the player's states, layered by inheritance. BasePlayerState handles the environment
 * toggle and sprite facing. BaseMovementState adds climb and dash requests and external-velocity
 * decay, and the grounded, aerial and coyote states build on it. Climbing, dash-amp, death and
 * transition states sit beside them. Input-driven states split the work: Update turns input into
 * _requested flags and FixedUpdate acts on them, so a press read between physics steps is not
 * lost. States hand off through QueueState and through sm.bufferedState, which constructors and
 * OnEnter methods set and which FallState queues on landing.
 */
using UnityEngine;

namespace CRT.PlayerStates
{
    public abstract class BasePlayerState : BaseState
    {
        protected readonly Player player;
        /// <summary>
        /// Set in Update and cleared in FixedUpdate right after ToggleEnvironment runs, so one
        /// request gives one toggle.
        /// </summary>
        protected bool _requestedToggle;
        /// <summary>
        /// When false, Update leaves facing alone; climbing, dash and dash-amp states clear it so
        /// their own facing is kept.
        /// </summary>
        protected bool animFlipSprite = true;

        public BasePlayerState(Player sm) : base(sm) => player = sm;

        public override void Update()
        {
            base.Update();

            // Only this method's work stops while paused: derived Update overrides still run after
            // base.Update returns.
            if (GameManager.isPaused) return;

            // A toggle can only be requested once toggle.cooldown has dropped below zero.
            if (player._input.togglePress && player.toggle.cooldown < 0f)
            {
                _requestedToggle = true;
            }

            if (!animFlipSprite) return;

            // Flips when the sprite faces against the input, that is facing left (flipX) with
            // rightward input or facing right with leftward input; zero input keeps the current
            // facing.
            if (player.sr.flipX && player._input.horizontal > 0f || !player.sr.flipX && player._input.horizontal < 0f)
            {
                player.sr.flipX = !player.sr.flipX;
            }

            player.overchargeIndicator.flipX = player.sr.flipX;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // The toggle runs before any derived FixedUpdate logic, because every override calls
            // base.FixedUpdate first.
            if (_requestedToggle)
            {
                player.toggle.ToggleEnvironment();
                _requestedToggle = false;
            }
        }
    }

    public abstract class BaseMovementState : BasePlayerState
    {
        /// <summary>
        /// _requestedDash is only set while a battery is active.
        /// </summary>
        protected bool _requestedDash;
        protected bool _requestedClimbHold;
        protected bool _requestedClimbPress;

        public BaseMovementState(Player sm) : base(sm)
        {
        }

        public override void Update()
        {
            base.Update();

            // Holding up latches a climb request, and it stays set across physics steps until the
            // ladder check in FixedUpdate fails.
            if (player._input.vertical > 0f)
            {
                _requestedClimbHold = true;
            }
            if (player._input.verticalPress)
            {
                _requestedClimbPress = true;
            }
            if (player._input.dashPress && player.dash.activeBattery != null)
            {
                _requestedDash = true;
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if (_requestedClimbHold)
            {
                // While the hold is latched and the player is on a ladder, ClimbEnter is queued
                // again each step. A jump off the ladder sets _disableHoldLatching to stop this,
                // and ClimbEnter clears it.
                if (player.ladder.OnLadder && !player.ladder._disableHoldLatching)
                {
                    sm.QueueState(new ClimbEnter(player));
                }
                else
                {
                    _requestedClimbHold = false;
                }
            }
            // A fresh vertical press works even with _disableHoldLatching set. It is dropped on
            // any step off a ladder, so pressing before reaching one does nothing.
            if (_requestedClimbPress && player.ladder.OnLadder)
            {
                sm.QueueState(new ClimbEnter(player));
            }
            else
            {
                _requestedClimbPress = false;
            }
            // The state check keeps a press during a dash from restarting it; the battery handed
            // over is the one active at this step.
            if (_requestedDash && player.currentState is not DashState)
            {
                sm.QueueState(new DashState(player, player.dash.activeBattery));
            }

            // Update external velocity
            player._externalVel = Vector2.MoveTowards(player._externalVel, Vector2.zero, player.externalDecel * Time.deltaTime);
        }
    }
    /// <summary>
    /// Holds the ground movement shared by Idle and Move: the jump and coyote checks, momentum
    /// taken from the ground, and acceleration on flat ground or slopes.
    /// </summary>
    public abstract class BaseGroundedState : BaseMovementState
    {
        protected bool _requestedJump;

        public BaseGroundedState(Player sm) : base(sm) { }

        public override void Update()
        {
            base.Update();

            if (player._input.jumpDown)
            {
                _requestedJump = true;
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // A jump request takes priority: the return skips the coyote check and all ground
            // movement for this step.
            if (_requestedJump)
            {
                player.QueueState(new JumpState(player, false));
                return;
            }

            // Leaving the ground without jumping starts coyote time, and the movement below still
            // runs for this step.
            if (!player.ground.IsGrounded)
            {
                player.QueueState(new CoyoteState(player));
            }

            // Handle momentum 
            player._momentum = player.ground.RelativeVel;
            // Momentum follows ground.RelativeVel on every grounded step. The SmoothDamp velocity
            // used by aerial states is zeroed, so damping after takeoff starts fresh.
            player._momentumDecel = Vector2.zero;

            // Input against the current x velocity zeroes the whole velocity, giving an instant
            // turnaround instead of decelerating through zero.
            if (((player._vel.x > 0f && player._input.horizontal < 0f) || (player._vel.x < 0f && player._input.horizontal > 0f)))
            {
                player._vel = Vector2.zero;
            }

            var input = new Vector2(player._input.horizontal, 0f);
            // On a slope the input becomes a slope-aligned vector, and the whole velocity is
            // clamped and decelerated. On flat ground only x is touched.
            if (player.ground.OnSlope)
            {
                player._vel += player.moveAccel * Time.fixedDeltaTime * player.ground.SlopeVector(input);
                player._vel = Vector2.ClampMagnitude(player._vel, player.moveSpeed);

                if (player._input.horizontal == 0f)
                {
                    player._vel = Vector2.MoveTowards(player._vel, Vector2.zero, player.moveDecel * Time.deltaTime);
                }
            }
            else
            {
                // Example: moveAccel 100 with a 0.02 s step adds 2 per step, so from rest x
                // reaches a moveSpeed of 8 after four steps and is clamped there.
                player._vel += player.moveAccel * Time.fixedDeltaTime * input;

                player._vel.x = Mathf.Clamp(player._vel.x, -player.moveSpeed, player.moveSpeed);

                if (player._input.horizontal == 0f)
                {
                    // Inside FixedUpdate, Unity's Time.deltaTime returns the fixed step, so this
                    // rate matches the aerial decel that uses fixedDeltaTime.
                    player._vel.x = Mathf.MoveTowards(player._vel.x, 0f, player.moveDecel * Time.deltaTime);
                }
            }
        }
    }

    public class IdleState : BaseGroundedState
    {
        bool _requestedMove;

        public IdleState(Player sm) : base(sm) { }

        public override void OnEnter()
        {
            base.OnEnter();

            player.anim.PlayInFixedTime(Player.IdleKey);
        }

        public override void Update()
        {
            base.Update();

            if (player._input.horizontal != 0f)
            {
                _requestedMove = true;
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if (_requestedMove)
            {
                player.QueueState(new MoveState(player));
            }
        }
    }
    public class MoveState : BaseGroundedState
    {
        bool _requestedStop;
        float _lastPlayedFootstep;

        public MoveState(Player sm) : base(sm) { }

        public override void OnEnter()
        {
            base.OnEnter();

            player.anim.PlayInFixedTime(Player.MoveKey);
            // Backdates the footstep timer so the first step plays firstStepDelay after entering.
            // With interval 0.3 and delay 0.1 the stored time is now minus 0.2, so the check in
            // Update passes just after 0.1 s.
            _lastPlayedFootstep = Time.time - player.sfx.footstepInterval + player.sfx.firstStepDelay;
        }

        public override void Update()
        {
            base.Update();

            if (player._input.horizontal == 0f)
            {
                _requestedStop = true;
            }

            // Footsteps repeat every footstepInterval of frame time while in this state, whatever
            // the speed.
            if (Time.time - _lastPlayedFootstep > player.sfx.footstepInterval)
            {
                player.sfx.PlayRandomOneShot(player.sfx.walk);
                _lastPlayedFootstep = Time.time;
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if (_requestedStop)
            {
                player.QueueState(new IdleState(player));
            }
        }
    }

    /// <summary>
    /// Holds the air control and gravity shared by JumpState and FallState.
    /// </summary>
    public abstract class BaseAerialState : BaseMovementState
    {
        protected float fallAcceleration;
        protected float apexPoint;
        /// <summary>
        /// fallMultiplier scales both gravity and the apex bonus; FallState raises it once control
        /// has ended.
        /// </summary>
        protected float fallMultiplier = 1f;

        public BaseAerialState(Player sm) : base(sm) { }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // Player input
            var input = new Vector2(player._input.horizontal, 0f);
            player._vel += player.moveAccel * Time.fixedDeltaTime * input;

            // The air speed cap is moveSpeed less half the apex bonus, floored at zero. For
            // example moveSpeed 8 and moveApexBonus 2 give 7, leaving room for the bonus added
            // after this clamp.
            var applied = Mathf.Clamp(
                player.moveSpeed - player.moveApexBonus * 0.5f, 0f, player.moveSpeed
            );
            player._vel.x = Mathf.Clamp(player._vel.x, -applied, applied);

            if (player._input.horizontal == 0f)
            {
                player._vel.x = Mathf.MoveTowards(player._vel.x, 0f, player.moveDecel * Time.fixedDeltaTime);
            }

            // Handle gravity
            apexPoint = Mathf.InverseLerp(player.jumpApexThreshold, 0f, Mathf.Abs(player._vel.y));
            // apexPoint is 1 at zero vertical speed and 0 once |vy| reaches jumpApexThreshold, so
            // gravity grows toward maxFallSpeed near the apex. For example, threshold 10 and vy 5
            // give 0.5, and with fall speeds 20 and 60 that gives an acceleration of 40.
            fallAcceleration = Mathf.Lerp(player.minFallSpeed, player.maxFallSpeed, apexPoint);

            // Once vy is below fallClamp it is held there, and no gravity is applied on that step.
            if (player._vel.y < player.fallClamp) player._vel.y = player.fallClamp;
            else player._vel.y -= fallAcceleration * fallMultiplier * Time.fixedDeltaTime;

            // Apply bonus at apex of jump
            var dir = player._input.horizontal != 0f ? Mathf.Sign(player._input.horizontal) : 0f;
            // The bonus pushes only in the input's direction, scaled by how close the player is to
            // the apex. It is added after the speed clamp, so it can exceed the cap.
            var apexBonus = dir * player.moveApexBonus * apexPoint;
            player._vel.x += apexBonus * fallMultiplier;

            // Update momentum decel
            player._momentum = Vector2.SmoothDamp(player._momentum, Vector2.zero, ref player._momentumDecel, player.momentumDecelTime, player.momentumDecelClamp);
        }
    }
    public class JumpState : BaseAerialState
    {
        /// <summary>
        /// A preBuffered jump ends as soon as minJumpDur has passed, whatever the button does,
        /// giving a minimum-height jump.
        /// </summary>
        readonly bool preBuffered;
        protected bool _requestedFall;

        /// <summary>
        /// hitHeadTime accumulates while the head ray hits and is not reset during this jump.
        /// </summary>
        float hitHeadTime;
        float timer;

        public JumpState(Player sm, bool _preBuffered = false) : base(sm)
        {
            preBuffered = _preBuffered;
        }

        public override void OnEnter()
        {
            base.OnEnter();

            player.anim.PlayInFixedTime(Player.JumpKey);
            // Vertical speed is set rather than added, so any downward speed is replaced by the
            // burst.
            player._vel.y = player.jumpStrengthBurst;

            // Particles
            player.feet.SpawnBurstParticles(player.feet.jumpBurstCount);

            // Audio
            player.sfx.PlayRandomOneShot(player.sfx.jump);
        }

        public override void Update()
        {
            base.Update();

            /*
             * Handle timers
             */
            timer += Time.deltaTime;

            // No fall can be requested before minJumpDur, so even a tap gives a jump at least that
            // long.
            if (timer < player.minJumpDur)
            {
                return;
            }

            if (preBuffered)
            {
                _requestedFall = true;
            }
            else if (!player._input.jumpHeld || hitHeadTime > player.headNudgeDur)
            {
                _requestedFall = true;
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // An ended jump passes true, so FallState starts with early-fall gravity; a natural
            // fall once vy turns negative does not.
            if (_requestedFall)
            {
                sm.QueueState(new FallState(player, true));
            }
            else if (player._vel.y < 0f)
            {
                sm.QueueState(new FallState(player));
            }

            // Head detection
            var hitHead = Physics2D.Raycast(player.headCol.bounds.max, Vector2.up, player.ground.groundedRayLength, player.ground.groundLayer);
            // The ray starts at the head collider's top corner and reuses the grounded ray length
            // and layer. Once contact lasts longer than headNudgeDur, the next Update requests the
            // fall.
            if (hitHead)
            {
                hitHeadTime += Time.fixedDeltaTime;
            }

            // Hold lift is added after gravity and after the vy check above, offsetting part of
            // the fall acceleration for as long as this state lasts.
            player._vel.y += player.jumpStrengthHold * Time.fixedDeltaTime;
        }
    }
    public class FallState : BaseAerialState
    {
        /// <summary>
        /// endedControl means the jump was cut short or down was held. It switches gravity to
        /// earlyFallGravityModifier and plays the fall animation once.
        /// </summary>
        bool endedControl;
        /// <summary>
        /// bufferTimer holds the time of the last jump press or release, starting at zero.
        /// </summary>
        float bufferTimer;
        bool playedFallAnim;

        public FallState(Player sm, bool _endedControl = false) : base(sm)
        {
            endedControl = _endedControl;
        }

        public override void OnEnter()
        {
            base.OnEnter();

            player.anim.PlayInFixedTime(Player.JumpApexKey);
        }

        public override void Update()
        {
            base.Update();

            // A jump press buffers a full JumpState to be queued on landing.
            if (player._input.jumpDown)
            {
                sm.bufferedState = new JumpState(player);
                bufferTimer = Time.time;
            }
            // Releasing jump while a buffer exists swaps in a preBuffered JumpState, so the
            // landing jump has minimum height.
            if (sm.bufferedState != null && player._input.jumpUp)
            {
                sm.bufferedState = new JumpState(player, true);
                bufferTimer = Time.time;
            }

            // The buffer expires jumpBufferDur after the last press or release. Because
            // bufferTimer starts at zero, the first Update also clears a state buffered before
            // entry, such as the FallState from dash or coyote, once Time.time is at least
            // jumpBufferDur.
            if (Time.time - bufferTimer >= player.jumpBufferDur)
            {
                sm.bufferedState = null;
            }

            // Holding down ends control for the rest of this fall; nothing here sets it back to
            // false.
            if (player._input.vertical < 0f)
            {
                endedControl = true;
            }

            fallMultiplier = endedControl ? player.earlyFallGravityModifier : 1f;

            if (!playedFallAnim && endedControl)
            {
                playedFallAnim = true;
                player.anim.PlayInFixedTime(Player.FallKey);
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // Landing needs ground contact and a body velocity that isn't rising. It goes to the
            // buffered jump if one exists, otherwise to MoveState, which queues Idle itself when
            // there is no input.
            if (player.ground.IsGrounded && player.rb.velocity.y <= 0f)
            {
                if (sm.bufferedState == null)
                {
                    player.QueueState(new MoveState(player));
                }
                else
                {
                    player.QueueState(sm.bufferedState);
                }
            }
        }

        public override void OnExit()
        {
            base.OnExit();

            // Vertical speeds are zeroed whichever state comes next.
            player._vel.y = 0f;
            player._externalVel.y = 0f;

            if (player.ground.OnSlope)
            {
                // On a slope the remaining velocity is re-aimed along the slope and capped at
                // moveSpeed.
                player._vel = Vector2.ClampMagnitude(player.ground.SlopeVector(player._vel), player.moveSpeed);
            }

            if (player.ground.IsGrounded)
            {
                // A landing at or below fallClamp counts as a hard fall and spawns hardFallCount
                // particles.
                var isHardFall = player.CurrentVelocity.y <= player.fallClamp;
                var count = isHardFall ? player.feet.hardFallCount : player.feet.softFallCount;

                // Particles
                player.feet.SpawnBurstParticles(count);

                // Audio
                player.sfx.PlayRandomOneShot(player.sfx.land);
            }
        }
    }

    /// <summary>
    /// Ladder states derive from BasePlayerState, not BaseMovementState. While climbing there are
    /// no dash or climb requests, no external-velocity decay and no sprite flip.
    /// </summary>
    public abstract class BaseClimbingState : BasePlayerState
    {
        protected Vector2 moveDir;

        protected bool _requestedJump;

        public BaseClimbingState(Player sm) : base(sm)
        {
            animFlipSprite = false;
        }

        public override void Update()
        {
            base.Update();

            moveDir = new Vector2(0f, player._input.vertical);

            if (player._input.jumpDown)
            {
                _requestedJump = true;
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // Velocity is replaced every step with vertical climb speed, so nothing carries over
            // and no gravity acts on the ladder.
            player._vel = player.climbSpeed * moveDir;

            if (_requestedJump)
            {
                // Stops the held-up relatch in BaseMovementState, so jumping off while holding up
                // doesn't grab the ladder again.
                player.ladder._disableHoldLatching = true;
                // Jump with down held drops off the ladder; any other direction jumps.
                sm.QueueState(player._input.vertical < 0f ? new FallState(player) : new JumpState(player));
            }

            if (!player.ladder.OnLadder)
            {
                // Leaving the top while holding up gives a preBuffered, minimum-height hop;
                // otherwise the player falls.
                sm.QueueState(player._input.vertical > 0f ? new JumpState(player, true) : new FallState(player));
            }
        }
    }
    public class ClimbEnter : BaseClimbingState
    {
        float _startX;
        float _targetX;

        public ClimbEnter(Player sm) : base(sm)
        {
            duration = 0.1f;
        }

        public override void OnEnter()
        {
            base.OnEnter();

            player.anim.PlayInFixedTime(Player.ClimbKey);
            player.sfx.PlayRandomOneShot(player.sfx.cling);
            // Facing is reset because climbing states never flip the sprite.
            player.sr.flipX = false; 
            player.ladder._disableHoldLatching = false;
            player._externalVel = Vector2.zero;

            _startX = player.transform.position.x;
            _targetX = player.ladder.LadderTileCenter.x;

            // ClimbMove is buffered as the follow-up, and it stops into ClimbIdle itself when
            // there is no input.
            player.bufferedState = new ClimbMove(player);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // x eases from _startX to the ladder tile centre with t = 1 - age / duration, where t
            // is 0 when age equals duration and 1 when age is 0.
            var x = Mathf.SmoothStep(_startX, _targetX, 1f - age / duration);
            var pos = player.transform.position;
            pos.x = x;
            player.transform.position = pos;
        }
    }
    public class ClimbIdle : BaseClimbingState
    {
        bool _requestedMove;

        public ClimbIdle(Player sm) : base(sm) { }

        public override void OnEnter()
        {
            base.OnEnter();

            // Freezes the climb animation on a resting pose. Loop progress is snapped to 0.5 or
            // the end, so 0.3 becomes 0.5 and 0.7 becomes 1, and then speed is set to zero.
            var info = player.anim.GetCurrentAnimatorStateInfo(0);
            var progress = info.normalizedTime % 1f;
            var val = (progress < 0.5f) ? 0.5f : 1f;
            player.anim.Play(Player.ClimbKey, -1, val);
            player.anim.SetFloat(Player.AnimSpeed, 0f);
        }

        public override void Update()
        {
            base.Update();

            if (moveDir != Vector2.zero)
            {
                _requestedMove = true;
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if (_requestedMove)
            {
                sm.QueueState(new ClimbMove(player));
            }
        }
    }
    public class ClimbMove : BaseClimbingState
    {
        bool _requestedStop;
        float _lastClimbPlayed;

        public ClimbMove(Player sm) : base(sm) { }

        public override void OnEnter()
        {
            base.OnEnter();

            // The first climb sound plays one climbInterval after entering, not at once.
            _lastClimbPlayed = Time.time;
        }

        public override void Update()
        {
            base.Update();

            // Speed is set every frame because ClimbIdle zeroes it; -1 plays the climb backward
            // while moving down.
            player.anim.SetFloat(Player.AnimSpeed, moveDir.y >= 0f ? 1 : -1);

            if (moveDir == Vector2.zero)
            {
                _requestedStop = true;
            }

            if (Time.time - _lastClimbPlayed > player.sfx.climbInterval)
            {
                player.sfx.PlayRandomOneShot(player.sfx.climb);
                _lastClimbPlayed = Time.time;
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if (_requestedStop)
            {
                sm.QueueState(new ClimbIdle(player));
            }
        }
    }

    /// <summary>
    /// Gives a grace period after walking off a ledge. It derives from BaseMovementState, so there
    /// is no air control or apex gravity here, only constant minFallSpeed gravity.
    /// </summary>
    public class CoyoteState : BaseMovementState
    {
        protected bool _requestedJump;

        public CoyoteState(Player sm) : base(sm)
        {
            duration = player.coyoteTimeThreshold;
        }

        public override void OnEnter()
        {
            base.OnEnter();

            player.anim.PlayInFixedTime(Player.JumpApexKey);

            // FallState is buffered as the follow-up.
            sm.bufferedState = new FallState(player);
            player._vel.y = 0f;
            // Momentum comes from the previous step's ground velocity because the current ground
            // is gone. It is not decayed during this state.
            player._momentum = player.ground.PrevRelativeVel;
        }

        public override void Update()
        {
            base.Update();

            if (player._input.jumpDown)
            {
                _requestedJump = true;
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if (_requestedJump)
            {
                // A jump inside the window is a full jump.
                sm.QueueState(new JumpState(player));
            }

            /*
            * Gravity
            */

            if (player._vel.y < player.fallClamp)
            {
                player._vel.y = player.fallClamp;
            }
            else
            {
                player._vel.y -= player.minFallSpeed * Time.fixedDeltaTime;
            }

            if (player.ground.IsGrounded)
            {
                // Touching ground again replaces the buffered follow-up with IdleState.
                sm.bufferedState = new IdleState(player);
            }
        }
    }

    public class DashState : BaseMovementState
    {
        Vector2 _dashDir;
        float _currentSpeed;
        float _dashSpeedBoost;

        readonly Battery _battery;

        /// <summary>
        /// The direction is fixed at construction: the input normalized, or the facing direction
        /// when input is near zero.
        /// </summary>
        public DashState(Player sm, Battery battery) : base(sm)
        {
            _battery = battery;
            animFlipSprite = false;
            duration = player.dash.dashDur;

            var input = new Vector2(player._input.horizontal, player._input.vertical);
            if (input.magnitude > 1e-07f)
            {
                _dashDir = input.normalized;
            }
            else
            {
                _dashDir = player.sr.flipX ? Vector2.left : Vector2.right;
            }

            // FallState is buffered as the follow-up.
            sm.bufferedState = new FallState(player);
        }

        public override void OnEnter()
        {
            base.OnEnter();

            // The flip is done once here because animFlipSprite is off for the dash.
            if (player.sr.flipX && player._input.horizontal > 0f || !player.sr.flipX && player._input.horizontal < 0f)
            {
                player.sr.flipX = !player.sr.flipX;
            }

            player.overchargeIndicator.flipX = player.sr.flipX;

            // Animation
            var isVert = _dashDir.y * _dashDir.y == 1f;
            // Only a purely vertical direction, where y squared is exactly 1, picks the vertical
            // animation; a diagonal such as 0.707 uses the horizontal one.
            player.anim.PlayInFixedTime(isVert ? Player.DashVerticalKey : Player.DashHorizontalKey);

            player.dash._inDash = true;
            player.trail.StartTrail();

            SingletonPersist<RippleEnabler>._.Ripple(player.transform.position, 0.08f);
            SingletonPersist<ScreenShakeController>._.StartShake(0.15f, 0.3f);

            // Check whether to boost speed by existing momentum
            if (Vector2.Dot(player._momentum, _dashDir) >= 0f)
            {
                // Momentum that isn't against the dash adds its full magnitude as a flat boost for
                // the whole dash; opposing momentum adds nothing.
                _dashSpeedBoost = player._momentum.magnitude;
            }

            // Kill momentum so that dash speed can take over and decel by itself
            player._momentum = Vector2.zero;
            player._momentumDecel = Vector2.zero;

            player.sfx.PlayRandomOneShot(player.sfx.dash);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // Set speed every frame instead of acceleration since it's a set speed that gets decreased along a predictable curve
            _currentSpeed = Mathf.SmoothStep(player.dash.dashSpeedStart, player.dash.dashSpeedEnd, 1f - age / duration);
            // Example: dashSpeedStart 20, dashSpeedEnd 10 and t 0.5 give 15, and a boost of 3
            // makes 18 along _dashDir.
            player._vel = _dashDir * (_currentSpeed + _dashSpeedBoost);

            // handle dash amp
            if (player.dash.activeAmp != null)
            {
                // An active amp hands over to DashAmpState with the trail and _inDash still on.
                player.QueueState(new DashAmpState(player));
            }
        }

        public override void OnExit()
        {
            base.OnExit();

            // When handing off to DashAmpState, the overcharge, _inDash and trail are left for
            // that state to end.
            if (sm.nextState is not DashAmpState)
            {
                // Overcharge is only lost if the battery used is still the active one.
                if (player.dash.activeBattery == _battery)
                {
                    player.dash.LoseOvercharge();
                }
                player.dash._inDash = false;
                player.trail.StopTrail();
            }

            // Leaves the dash at normal move speed along the dash direction.
            player._vel = _dashDir * player.moveSpeed;
        }
    }
    /// <summary>
    /// Moves the player during an amp. It derives from BasePlayerState, so there is no gravity, air
    /// control or dash and climb requests, and velocity stays at the dashAmpSpeed set on entry.
    /// </summary>
    public class DashAmpState : BasePlayerState
    {
        Vector2 _dashDir;

        public DashAmpState(Player sm) : base(sm)
        {
            animFlipSprite = false;
        }

        public override void OnEnter()
        {
            base.OnEnter();

            var contacts = new ContactPoint2D[1];
            // Reads at most one contact and moves the body 0.2 units along its normal, away from
            // the surface it touched.
            if (player.rb.GetContacts(contacts) != 0)
            {
                var normal = contacts[0].normal;
                player.rb.position = player.rb.position + normal * 0.2f;
            }

            player.dash._inDash = true;
            player._externalVel = Vector2.zero;
            // A zero _vel gives a zero direction and so no travel.
            _dashDir = player._vel.normalized;
            player._vel = player.dash.dashAmpSpeed * _dashDir;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (!player.dash.activeAmp)
            {
                // Once the amp is gone, the player falls with normal gravity.
                sm.QueueState(new FallState(player));
            }
            // Momentum mirrors dash.RelativeVel while amped and is zeroed in OnExit.
            player._momentum = player.dash.RelativeVel;
        }

        public override void OnCollisionEnter2D(Collision2D collision)
        {
            base.OnCollisionEnter2D(collision);
            // Hitting anything on dash.groundLayer while amped kills the player.
            if (CalvotroUtils.IsGameObjectInMask(player.dash.groundLayer, collision.gameObject))
            {
                player.OnDeath();
            }
        }

        public override void OnExit()
        {
            base.OnExit();

            player.dash._inDash = false;
            player._momentum = Vector2.zero;
            player.trail.StopTrail();
        }
    }

    /// <summary>
    /// Handles scripted sequences. Body simulation is off for the whole state, and these states
    /// derive from BaseState directly, so there is no input, toggle or facing handling.
    /// </summary>
    public abstract class BaseInactiveState : BaseState
    {
        protected Player player;

        public BaseInactiveState(Player sm) : base(sm)
        {
            player = sm;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            player.rb.simulated = false;
        }

        public override void OnExit()
        {
            base.OnExit();
            player.rb.simulated = true;
        }
    }
    public class DeathHit : BaseInactiveState
    {
        readonly Vector2 _targetPos;

        public DeathHit(Player sm, Vector2 initialDir) : base(sm)
        {
            // The knockback target lies knockbackDist opposite initialDir; a zero direction keeps
            // the player in place.
            if (initialDir == Vector2.zero)
            {
                _targetPos = player.transform.position;
            }
            else
            {
                _targetPos = (Vector2)player.transform.position + (player.death.knockbackDist * -initialDir.normalized);
            }

            duration = player.death.animDur;
        }

        public override void OnEnter()
        {
            base.OnEnter();

            // DeathTransition is built here, so its start position is the position on entering
            // DeathHit, not the knocked-back one.
            player.bufferedState = new DeathTransition(player, Singleton<LevelManager>._.RespawnPoint);
            player.anim.PlayInFixedTime(Player.DeathKey);

            SingletonPersist<RippleEnabler>._.Ripple(player.transform.position, duration);
            SingletonPersist<ScreenShakeController>._.StartShake(0.2f, 0.5f);

            player.sfx.PlayRandomOneShot(player.sfx.death);

            // Enable TV static overlay
            TvStaticEnabler.EnableStatic();
        }

        public override void Update()
        {
            base.Update();

            var color = Color.white;
            // Alpha goes from 1 to 0 along t = 1 - age / duration.
            color.a = Mathf.SmoothStep(1f, 0f, 1f - age / duration);

            player.sr.color = color;
            player.dash.overchargeIndicator.color = color;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // Each step lerps from the current position, so the approach eases out rather than
            // following a fixed path.
            player.transform.position = Vector2.Lerp(player.transform.position, _targetPos, 1f - age / duration);
        }

        public override void OnExit()
        {
            base.OnExit();

            player.ResetBody();
            Player.OnDeathRecorded?.Invoke();
        }
    }
    public class DeathTransition : BaseInactiveState
    {
        readonly Vector2 _targetPos;
        readonly Vector2 _startPos;

        public DeathTransition(Player sm, Vector2 targetPos) : base(sm)
        {
            _targetPos = targetPos;
            _startPos = player.transform.position;

            // The duration keeps the travel speed constant: 12 units at transitionSpeed 24 take
            // 0.5 s, and a zero distance falls back to 0.1 s.
            var dur = Vector2.Distance(_startPos, _targetPos) / player.death.transitionSpeed;
            duration = dur > 0f ? dur : 0.1f;
        }

        public override void OnEnter()
        {
            base.OnEnter();

            player.sr.color = Color.clear;
            player.dash.overchargeIndicator.color = Color.clear;

            // The level resets while the hidden player travels to the respawn point.
            Singleton<LevelManager>._.ResetLevelState();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            var pos = Vector2.Lerp(_startPos, _targetPos, 1f - age / duration);
            player.transform.position = pos;
        }

        public override void OnExit()
        {
            base.OnExit();

            // Snaps to the exact target in case the last step didn't reach t = 1.
            player.transform.position = _targetPos;

            // Re-enable player sprites
            player.sr.color = Color.white;
            player.dash.overchargeIndicator.color = Color.white;

            // Stop TV static overlay
            TvStaticEnabler.DisableStatic();
        }
    }

    public class LevelTransition : BaseInactiveState
    {
        Vector2 _startPos;

        public LevelTransition(Player sm) : base(sm)
        {
            duration = GameManager.CurrentLevel.cameraLerpDur;
        }

        public override void OnEnter()
        {
            base.OnEnter();

            player.anim.PlayInFixedTime(Player.DashVerticalKey);
            _startPos = player.transform.position;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // The spawn point is read every step, so the path follows it if it moves.
            var pos = Vector2.Lerp(_startPos, Singleton<LevelManager>._.spawnPoint.position, 1f - age / duration);
            player.transform.position = pos;
        }
    }
    public class ActTransitionState : BaseInactiveState
    {
        Vector2 startPos;
        readonly Vector2 endPos;
        readonly bool _enableTrail;

        public ActTransitionState(Player sm, float dur, Vector2 target, bool enableTrail) : base(sm)
        {
            duration = dur;
            endPos = target;
            _enableTrail = enableTrail;
        }

        public override void OnEnter()
        {
            base.OnEnter();

            if (_enableTrail)
            {
                player.trail.StartTrail();
            }

            player.anim.PlayInFixedTime(Player.DashVerticalKey);

            startPos = player.transform.position;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // The start point drifts toward the spawn point at one unit per second, and the player
            // is placed between it and endPos.
            startPos = Vector2.MoveTowards(startPos, Singleton<LevelManager>._.spawnPoint.position, Time.deltaTime);

            var pos = Vector2.Lerp(startPos, endPos, 1f - age / duration);
            player.transform.position = pos;
        }
    }
}
