using UnityEngine;

/// <summary>
/// Runs one BaseState at a time. The first state queued during a physics step is entered at the
/// end of that step; ChangeState switches at once.
/// </summary>
public abstract class StateMachine : MonoBehaviour
{
    public BaseState currentState;
    /// <summary>
    /// The queued state. It stays set while the old state's OnExit runs.
    /// </summary>
    public BaseState nextState;
    /// <summary>
    /// Follows the current state when it times out. Entering it clears it.
    /// </summary>
    public BaseState bufferedState;

    public abstract BaseState StartState();

    public virtual BaseState DefaultState()
    {
        return StartState();
    }

    public void QueueState(BaseState state)
    {
        if (nextState == null)
        {
            nextState = state;
        }
    }

    /// <summary>
    /// Any state queued earlier in the step is dropped.
    /// </summary>
    public void ChangeState(BaseState state)
    {
        nextState = state;
        currentState?.OnExit();
        currentState = state;
        nextState = null;
        if (state == bufferedState)
        {
            bufferedState = null;
        }
        currentState.OnEnter();
    }

    protected virtual void Awake() { }

    protected virtual void Start()
    {
        ChangeState(StartState());
    }

    protected virtual void Update()
    {
        currentState.Update();
    }

    protected virtual void FixedUpdate()
    {
        currentState.FixedUpdate();
        if (nextState != null)
        {
            ChangeState(nextState);
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision) { }

    protected virtual void OnTriggerExit2D(Collider2D collision) { }

    protected virtual void OnCollisionEnter2D(Collision2D collision)
    {
        // Collision messages also reach a machine that has not started yet.
        currentState?.OnCollisionEnter2D(collision);
    }
}
