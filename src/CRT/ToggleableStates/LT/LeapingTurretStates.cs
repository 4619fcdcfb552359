/*
 * Turret variant of the DeathRay states. While disabled, it holds its range at maxRange and turns
 * to face the player; on a toggle request, it sets currentToggle and queues whatever EnableState
 * returns.
 */
using CRT.ToggleableStates.DR;
using UnityEngine;

namespace CRT.ToggleableStates.LT
{
    public class DisableTurret : BaseDRState
    {
        public DisableTurret(DeathRay sm) : base(sm)
        {

        }
        public override void OnEnter()
        {
            base.OnEnter();
            dr._currentRange = dr.maxRange;
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (_requestTrigger)
            {
                dr.currentToggle = true;
                sm.QueueState(dr.EnableState());
            }

            var playerDirection = (Vector2)(Player._.bodyCol.bounds.center - dr.transform.position);
            var angle = Mathf.Atan2(playerDirection.y, playerDirection.x) * Mathf.Rad2Deg;
            // Atan2 measures from the +x axis, so subtracting 90 aims the local up axis at the
            // player. For example, a player straight above gives 90 - 90 = 0.
            dr.transform.rotation = Quaternion.Euler(0, 0, angle - 90);
        }
    }

    public class EnableTurret : EnableRay
    {
        public EnableTurret(DeathRay sm) : base(sm)
        {

        }
    }
}
