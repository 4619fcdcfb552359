/*
 * Moves a platform between pointA and pointB within the player's toggle cooldown. StopState alone
 * reads the level toggle: on a mismatch it flips currentToggle and the indicator, then queues
 * YeetState. YeetState moves at constant speed for its duration and buffers a CoyoteTransferState
 * that pins the platform at the end point; that state in turn buffers StopState. Neither YeetState
 * nor CoyoteTransferState reads the toggle.
 */
using UnityEngine;

namespace CRT.ToggleableStates.YP
{
    public abstract class BaseYPState : ToggleState
    {
        protected YeetyPlatform yp;
        
        protected bool _requestTrigger;
        
        protected BaseYPState(YeetyPlatform sm) : base(sm)
        {
            yp = sm;
        }
    }

    public class StopState : BaseYPState
    {
        public StopState(YeetyPlatform sm) : base(sm) {}
        public override void OnEnter()
        {
            base.OnEnter();
        }
        public override void Update()
        {
            base.Update();
            if (LevelManager._.isToggled != yp.currentToggle)
            {
                _requestTrigger = true;
            }
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (_requestTrigger)
            {
                yp.currentToggle = !yp.currentToggle;
                yp.directionIndicator.flipX = !yp.directionIndicator.flipX;
                sm.QueueState(new YeetState(yp));
            }
            yp.rb.velocity = Vector2.zero;
        }
    }
    public class YeetState : BaseYPState
    {
        Vector2 fromPos;
        Vector2 toPos;
        float moveSpeed;
        public YeetState(YeetyPlatform sm) : base(sm)
        {
            // Leaves coyoteTransferDur of the cooldown for the hold that follows. For example, a
            // cooldown of 1.0 and a hold of 0.2 give 0.8 s; toggleCooldown must exceed
            // coyoteTransferDur for the duration to be positive.
            duration = Player._.toggle.toggleCooldown - yp.coyoteTransferDur;
        }
        public override void OnEnter()
        {
            base.OnEnter();
            fromPos = yp.currentToggle ? yp.pointA.position : yp.pointB.position;
            toPos = yp.currentToggle ? yp.pointB.position : yp.pointA.position;
            // The speed covers the whole gap in exactly duration; for example, 4 units over 0.8 s
            // gives 5 units per second.
            moveSpeed = Vector2.Distance(fromPos, toPos) / duration;
            sm.bufferedState = new CoyoteTransferState(yp, toPos);
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            yp.rb.velocity = moveSpeed * (toPos - fromPos).normalized;
        }
    }
    public class CoyoteTransferState : BaseYPState
    {
        Vector2 _vel;
        private readonly Vector2 _stayPos;
        public CoyoteTransferState(YeetyPlatform sm, Vector2 stayPos) : base(sm)
        {
            duration = yp.coyoteTransferDur;
            _stayPos = stayPos;
        }
        public override void OnEnter()
        {
            base.OnEnter();
            _vel = yp.rb.velocity;
            sm.bufferedState = new StopState(yp);
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            yp.rb.MovePosition(_stayPos);
            // Pins the platform in place while it still reports the velocity it arrived with.
            yp.rb.velocity = _vel;
        }
    }
}
