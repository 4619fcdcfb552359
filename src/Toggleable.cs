/// <summary>
/// State machine that follows the level toggle. currentToggle records which way its states last
/// switched it.
/// </summary>
public abstract class Toggleable : StateMachine
{
    [ReadOnly] public bool currentToggle;

    /// <summary>
    /// Called by LevelManager after a death: back to the start state, untoggled.
    /// </summary>
    public virtual void ResetState()
    {
        currentToggle = false;
        ChangeState(StartState());
    }
}
