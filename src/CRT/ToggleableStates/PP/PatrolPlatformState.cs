/*
 * Moves a platform between pointA and pointB as the level toggle changes. BasePPState flags a
 * request when isToggled differs from currentToggle. On the next fixed step it flips currentToggle
 * and queues MovePlatform toward pointB if true or pointA if false; because MovePlatform inherits
 * this, a toggle mid-trip reverses it. On arrival, MovePlatform queues StopPlatform, or, with
 * yeetPlayer, a CoyoteTransferState that holds the platform at the destination and buffers
 * StopPlatform.
 */
using UnityEngine;

namespace CRT.ToggleableStates.PP
{
    public abstract class BasePPState : ToggleState
    {
        protected PatrolPlatform pp;
        protected bool _requestTrigger;

        public BasePPState(PatrolPlatform sm) : base(sm)
        {
            pp = sm;
        }

        public override void Update()
        {
            base.Update();
            if (LevelManager._.isToggled != pp.currentToggle)
            {
                _requestTrigger = true;
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (_requestTrigger)
            {
                pp.currentToggle = !pp.currentToggle;
                sm.QueueState(new MovePlatform(pp, pp.currentToggle ? pp.pointB : pp.pointA));
            }
        }
    }

    public class StopPlatform : BasePPState
    {
        public StopPlatform(PatrolPlatform sm) : base(sm) { }
        public override void OnEnter()
        {
            base.OnEnter();
            pp.directionIndicator.sprite = pp.currentToggle ? pp.offRight : pp.offLeft;
            pp.sfx.Stop();
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // Velocity is reset every fixed step rather than once on entry, so any velocity picked
            // up in the meantime is cleared.
            pp.rb.velocity = Vector2.zero;
        }
    }

    public class MovePlatform : BasePPState
    {
        protected readonly Transform _destination;

        public MovePlatform(PatrolPlatform sm, Transform destination) : base(sm)
        {
            _destination = destination;
        }
        public override void OnEnter()
        {
            base.OnEnter();
            pp.directionIndicator.sprite = pp.currentToggle ? pp.onRight : pp.onLeft;
            pp.sfx.time = Random.value * pp.sfx.clip.length;
            pp.sfx.Play();
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // The sign follows the travel direction, so the end-point transforms spin one way on
            // the trip to pointB and the other way on the way back.
            var rotationAmount = (pp.currentToggle ? pp.moveSpeed : -pp.moveSpeed) * pp.speenyAngularVelocity;
            pp.pointA.Rotate(new Vector3(0, 0, rotationAmount * Time.deltaTime));
            pp.pointB.Rotate(new Vector3(0, 0, rotationAmount * Time.deltaTime));

            Vector2 distActual = _destination.position - pp.rb.transform.position;
            // Arrival counts when the platform is within one physics step of travel. For example,
            // moveSpeed 5 and fixedDeltaTime 0.02 give 0.1 units, so a full-speed step cannot jump
            // over the point.
            if (distActual.magnitude <= Time.fixedDeltaTime * pp.moveSpeed)
            {
                if (!pp.yeetPlayer)
                {
                    sm.QueueState(new StopPlatform(pp));
                }
                else
                {
                    sm.QueueState(new CoyoteTransferState(pp, _destination));
                }
            }
            pp.rb.velocity = distActual.normalized * pp.moveSpeed;

        }
    }

    /// <summary>
    /// Derives from ToggleState directly, so it repeats the toggle check itself. A toggle during
    /// the hold sends the platform off with a MovePlatform, and the hold lasts coyoteTransferDur.
    /// </summary>
    public class CoyoteTransferState : ToggleState
    {
        protected bool _requestTrigger;

        protected PatrolPlatform pp;
        Vector2 _vel;
        private readonly Transform _destination;

        public CoyoteTransferState(PatrolPlatform sm, Transform destination) : base(sm)
        {
            pp = sm;
            duration = pp.coyoteTransferDur;
            _destination = destination;
        }
        public override void OnEnter()
        {
            base.OnEnter();
            _vel = pp.rb.velocity;
            pp.rb.MovePosition(_destination.position);
            sm.bufferedState = new StopPlatform(pp);
        }
        public override void Update()
        {
            base.Update();
            if (LevelManager._.isToggled != pp.currentToggle)
            {
                _requestTrigger = true;
            }
        }
        public override void FixedUpdate()
        {
            if (_requestTrigger)
            {
                pp.currentToggle = !pp.currentToggle;
                sm.QueueState(new MovePlatform(pp, pp.currentToggle ? pp.pointB : pp.pointA));
            }
            base.FixedUpdate();
            // Velocity keeps the captured arrival value while MovePosition pins the body at the
            // destination every fixed step.
            pp.rb.velocity = _vel;
            pp.rb.MovePosition(_destination.position);
        }
    }
}
