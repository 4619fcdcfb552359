/*
 * Base for toggleable-object states, keeping the machine typed as Toggleable for subclasses.
 */
namespace CRT.ToggleableStates
{
    public abstract class ToggleState : BaseState
    {
        protected readonly Toggleable toggleable;

        public ToggleState(Toggleable sm) : base(sm)
        {
            toggleable = sm;
        }
    }
}
