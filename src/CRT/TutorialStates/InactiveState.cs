/*
 * Cycles a tutorial popup driven by _inPlayer. InactiveState hides the popup at zero scale and
 * waits for _inPlayer; Activate then plays a sound and grows the popup over lerpDur. ActiveState
 * snaps it to full size and waits for _inPlayer to clear, after which Deactivate shrinks it back
 * before InactiveState. Both transition states set bufferedState in their constructors, so the
 * follow-up is recorded when the queue call creates them, and neither reads _inPlayer itself.
 */
using UnityEngine;

namespace CRT.TutorialStates
{
    public class InactiveState : BaseTutorialState
    {
        public InactiveState(Tutorial sm) : base(sm) {}
        public override void OnEnter()
        {
            base.OnEnter();
            tut.popup.localScale = Vector2.zero;
            tut.popup.localPosition = Vector2.zero;
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (tut._inPlayer)
            {
                sm.QueueState(new Activate(tut));
            }
        }
    }
    public class Activate : BaseTutorialState
    {
        private Vector2 currentScale;
        private Vector2 currentPos;
        public Activate(Tutorial sm) : base(sm)
        {
            duration = tut.lerpDur;
            sm.bufferedState = new ActiveState(tut);
        }
        public override void OnEnter()
        {
            base.OnEnter();
            tut.enable.PlayRandomOneShot(tut.sfx);
        }
        public override void Update()
        {
            base.Update();
            // 1 - age/duration runs from 0 to 1 as age counts down, so the popup grows from zero
            // to full scale and position.
            currentScale = Vector2.Lerp(Vector2.zero, tut.popupScale, 1f - (age / duration));
            // For example, an age of a quarter of duration gives a weight of 0.75, placing the
            // popup three quarters of the way to popupPos.
            currentPos = Vector2.Lerp(Vector2.zero, tut.popupPos, 1f - (age / duration));
            tut.popup.localScale = currentScale; 
            tut.popup.localPosition = currentPos;
        }
    }
    public class ActiveState : BaseTutorialState
    {
        public ActiveState(Tutorial sm) : base(sm) {}
        public override void OnEnter()
        {
            base.OnEnter();
            // Snaps to the exact targets, since the last lerp frame need not land on a weight of
            // exactly 1.
            tut.popup.localScale = tut.popupScale;
            tut.popup.localPosition = tut.popupPos;
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // Leaving ends the active phase at once, and the shrink starts from the full
            // popupScale and popupPos.
            if (!tut._inPlayer)
            {
                sm.QueueState(new Deactivate(tut));
            }
        }
    }
    public class Deactivate : BaseTutorialState
    {
        private Vector2 currentScale;
        private Vector2 currentPos;
        public Deactivate(Tutorial sm) : base(sm)
        {
            duration = tut.lerpDur;
            // Buffers InactiveState, which re-zeroes the popup when it is entered.
            sm.bufferedState = new InactiveState(tut);
        }
        public override void OnEnter()
        {
            base.OnEnter();
            tut.disable.PlayRandomOneShot(tut.sfx);
        }
        public override void Update()
        {
            base.Update();
            // Lerp weight runs from 0 to 1 as age counts down, so the popup shrinks from full
            // scale and position back to zero.
            currentScale = Vector2.Lerp(tut.popupScale, Vector2.zero, 1f - (age / duration));
            currentPos = Vector2.Lerp(tut.popupPos, Vector2.zero, 1f - (age / duration));
            tut.popup.localScale = currentScale; 
            tut.popup.localPosition = currentPos;
        }
    }
}
