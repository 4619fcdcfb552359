/*
 * Runs a two-state machine for a force field. Each frame, BaseFFState compares the level toggle
 * with the field's own toggle; on a mismatch, the next fixed step flips currentToggle and queues
 * the other state. EnableForce starts the animation, particles and sound, and pushes the player
 * while _applyForce is set; DisableForce stops them. Each new state object starts with
 * _requestTrigger false, so a request is handled once per state.
 */
using UnityEngine;

namespace CRT.ToggleableStates.FF
{
    public abstract class BaseFFState : ToggleState
    {
        protected ForceField ff;

        protected bool _requestTrigger;

        public BaseFFState(ForceField sm) : base(sm)
        {
            ff = sm;
        }

        public override void Update()
        {
            base.Update();
            // The target currentToggle is isToggled XOR oppositeToggle, so setting oppositeToggle
            // makes the field follow the inverse of the level toggle.
            if (LevelManager._.isToggled ^ (ff.oppositeToggle != ff.currentToggle))
            {
                _requestTrigger = true;
            }
        }
    }

    public class DisableForce : BaseFFState
    {
        public DisableForce(ForceField sm) : base(sm) {}
        public override void OnEnter()
        {
            base.OnEnter();
            ff.anim.PlayInFixedTime(ForceField.OffKey);
            ff.ps.Stop();
            ff.sfx.Stop();
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (_requestTrigger)
            {
                ff.currentToggle = true;
                sm.QueueState(new EnableForce(ff));
            }
        }
    }
    public class EnableForce : BaseFFState
    {
        public EnableForce(ForceField sm) : base (sm)
        {

        }
        public override void OnEnter()
        {
            base.OnEnter();
            ff.anim.PlayInFixedTime(ForceField.OnKey);
            ff.ps.Play();
            // Starts the clip at a random offset; for example, a value of 0.5 on a 4 s clip begins
            // playback at 2 s.
            ff.sfx.time = Random.value * ff.sfx.clip.length;
            ff.sfx.Play();
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (_requestTrigger)
            {
                ff.currentToggle = false;
                sm.QueueState(new DisableForce(ff));
            }
            if (!ff._applyForce)
                return;

            // Force reaches the player only during movement states, and is added to _externalVel
            // scaled by the frame time.
            if (Player._.currentState is PlayerStates.BaseMovementState)
            {
                Player._._externalVel += ff.AppliedForce(Player._.transform.position) * Time.deltaTime;
            }
        }
    }
}
