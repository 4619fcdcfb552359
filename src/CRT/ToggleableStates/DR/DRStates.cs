/*
 * Switches a death ray on and off. Each state flips dr.currentToggle and queues the other when
 * _requestTrigger is set, and alwaysOn rays ignore the off request. While on, the beam grows over
 * the toggle cooldown, stops at whatever it hits, and kills the player if that is the hit.
 */
using UnityEngine;

namespace CRT.ToggleableStates.DR
{
    public class DisableRay : BaseDRState
    {
        public DisableRay(DeathRay sm) : base(sm) { }

        public override void OnEnter()
        {
            base.OnEnter();
            dr._currentRange = 0f;
            dr.laserSprite.color = Color.clear;
            dr.sfx.Stop();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (_requestTrigger)
            {
                dr.currentToggle = true;
                sm.QueueState(dr.EnableState());
            }
        }
    }
    public class EnableRay : BaseDRState
    {
        public EnableRay(DeathRay sm) : base(sm) { }

        public override void OnEnter()
        {
            base.OnEnter();
            dr._currentRange = 0f;
            dr.laserSprite.color = Color.white;
            // Starting at a random point in the clip keeps rays enabled together out of sync.
            dr.sfx.time = Random.value * dr.sfx.clip.length;
            dr.sfx.Play();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (_requestTrigger && !dr.alwaysOn)
            {
                dr.currentToggle = false;
                sm.QueueState(dr.DisableState());
            }


            dr._currentRange = Mathf.Lerp(0, dr.maxRange, (Time.time - _triggeredTime) / Player._.toggle.toggleCooldown);

            if (dr.rayHit)
            {
                var dist = dr.rayHit.distance;
                var normalized = dist / dr.maxRange;
                // Rewinds _triggeredTime so the range equals the hit distance. For example,
                // maxRange 10, cooldown 0.5 and a hit at 4 give 0.4 and a time 0.2 s back, so the
                // lerp yields 4.
                _triggeredTime = Time.time - (normalized * Player._.toggle.toggleCooldown);

                if (dr.rayHit.collider.CompareTag("Player"))
                {
                    Player._.OnDeath();
                }
            }
        }
    }
}
