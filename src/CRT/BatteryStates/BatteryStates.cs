/*
 * Runs a battery's pickup cycle through its state machine. ActiveState waits for the player to
 * touch the battery, hands the overcharge to the player's dash and queues PickupState. PickupState
 * plays a sound and stores InactiveState in bufferedState. InactiveState waits until the dash no
 * longer holds this battery, then queues SpawnState.
 */
using UnityEngine;

namespace CRT.BatteryStates
{
    public class BatteryState : BaseState
    {
        protected readonly Battery battery;
        protected readonly float animTransitionDur = 0.05f;
        /// <summary>
        /// animLength is the duration given to PickupState and SpawnState; every state's animation
        /// crossfades over animTransitionDur.
        /// </summary>
        protected readonly float animLength = 0.2f;

        public BatteryState(Battery sm) : base(sm) => battery = sm;
    }

    public class ActiveState : BatteryState
    {
        public ActiveState(Battery sm) : base(sm) { }

        public override void OnEnter()
        {
            base.OnEnter();

            battery.anim.CrossFadeInFixedTime(Battery.ActiveKey, animTransitionDur);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // The touch is checked in FixedUpdate, so pickup happens on a physics step rather than
            // mid-frame.
            if (battery._inPlayer)
            {
                Player._.dash.PickupOvercharge(battery);
                sm.QueueState(new PickupState(battery));
            }
        }
    }

    public class InactiveState : BatteryState
    {
        public InactiveState(Battery sm) : base(sm) { }

        public override void OnEnter()
        {
            base.OnEnter();

            battery.anim.CrossFadeInFixedTime(Battery.InactiveKey, animTransitionDur);
        }

        public override void Update()
        {
            base.Update();

            // Respawns once the player's active battery is anything other than this one, including
            // none.
            if (Player._.dash.activeBattery != battery)
            {
                sm.QueueState(new SpawnState(battery));
            }
        }
    }

    public class PickupState : BatteryState
    {
        public PickupState(Battery sm) : base(sm)
        {
            duration = animLength;
            sm.bufferedState = new InactiveState(sm);
        }

        public override void OnEnter()
        {
            base.OnEnter();

            battery.pickup.PlayRandomOneShot(battery.sfx);
            battery.anim.CrossFadeInFixedTime(Battery.PickupKey, animTransitionDur);
        }
    }

    public class SpawnState : BatteryState
    {
        public SpawnState(Battery sm) : base(sm)
        {
            duration = animLength;
        }

        public override void OnEnter()
        {
            base.OnEnter();

            battery.anim.CrossFadeInFixedTime(Battery.SpawnKey, animTransitionDur);
        }
    }
}
