/*
 * Shared base for DeathRay states: it stamps the entry time and flags _requestTrigger while the
 * toggle is out of step.
 */
using UnityEngine;

namespace CRT.ToggleableStates.DR
{
    public abstract class BaseDRState : ToggleState
    {
        protected DeathRay dr;

        protected bool _requestTrigger;
        public float _triggeredTime;

        protected BaseDRState(DeathRay sm) : base(sm)
        {
            dr = sm;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            _triggeredTime = Time.time;
        }

        public override void Update()
        {
            base.Update();
            // This is true when currentToggle differs from isToggled XOR oppositeToggle. For
            // example, with both toggles true and currentToggle true, a request is raised.
            if (LevelManager._.isToggled ^ (dr.oppositeToggle != dr.currentToggle))
            {
                _requestTrigger = true;
            }
        }
    }
}
