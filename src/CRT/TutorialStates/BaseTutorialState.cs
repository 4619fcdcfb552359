/*
 * Base for tutorial popup states, giving each subclass direct access to its Tutorial.
 */
namespace CRT.TutorialStates
{
    public abstract class BaseTutorialState : BaseState
    {
        protected Tutorial tut;
        
        protected BaseTutorialState(Tutorial sm) : base(sm)
        {
            tut = sm;
        }
    }
}
