/*
 * Runs a two-state machine for a platform that switches solidity with the level toggle. Each
 * frame, BaseTPState flags a request when currentToggle differs from isToggled XOR oppositeToggle;
 * the next fixed step flips currentToggle and queues the other state. DisablePlatform turns the
 * collider off and shows the disabled sprites at once. EnablePlatform switches its indicator at
 * once but restores the collider and body sprite only when _inPlayer is false.
 */
namespace CRT.ToggleableStates.TP
{
    public abstract class BaseTPState : ToggleState
    {
        protected TogglePlatform tp;
        
        protected bool _requestTrigger;
        
        public BaseTPState(TogglePlatform sm) : base(sm)
        {
            tp = sm;
        }

        public override void Update()
        {
            base.Update();
            if (LevelManager._.isToggled ^ (tp.oppositeToggle != tp.currentToggle))
            {
                _requestTrigger = true;
            }
        }
    }

    public class DisablePlatform : BaseTPState
    {
        public DisablePlatform(TogglePlatform sm) : base(sm) { }
        public override void OnEnter()
        {
            base.OnEnter();
            tp.col.enabled = false;
            tp.sr.sprite = tp.disableSprite;
            tp.toggle.sprite = tp.disableIndicator;

            tp.toggleSound.PlayRandomOneShot(tp.sfx);
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (_requestTrigger)
            {
                tp.currentToggle = true;
                sm.QueueState(new EnablePlatform(tp));
            }
        }
    }

    public class EnablePlatform : BaseTPState
    {
        public EnablePlatform(TogglePlatform sm) : base(sm) { }
        public override void OnEnter()
        {
            base.OnEnter();
            

            tp.toggle.sprite = tp.enableIndicator;

            tp.toggleSound.PlayRandomOneShot(tp.sfx);
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (_requestTrigger)
            {
                tp.currentToggle = false;
                sm.QueueState(new DisablePlatform(tp));
            }

            // This is checked every fixed step, so the collider returns on the first step where
            // _inPlayer is clear. Repeated calls to Enable simply reassign the same values.
            if (!tp._inPlayer)
            {
                Enable();
            }
        }
        private void Enable()
        {
            tp.col.enabled = true;
            tp.sr.sprite = tp.enableSprite;
        }
    }
}
