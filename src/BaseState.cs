using UnityEngine;

/// <summary>
/// One state of a StateMachine. A timed state (duration above 0) ends by itself: age counts down
/// from duration to 0, then the buffered state, or the machine's default, is queued.
/// </summary>
public abstract class BaseState
{
    protected readonly StateMachine sm;
    protected float duration;
    protected float age;

    public BaseState(StateMachine sm)
    {
        this.sm = sm;
    }

    public virtual void OnEnter()
    {
        age = duration;
    }

    public virtual void OnExit() { }

    public virtual void Update() { }

    public virtual void FixedUpdate()
    {
        if (duration <= 0f) return;

        age = Mathf.Max(age - Time.fixedDeltaTime, 0f);
        // Queued like any other request, so a state queued earlier in the same step wins.
        if (age == 0f)
        {
            sm.QueueState(sm.bufferedState ?? sm.DefaultState());
        }
    }

    public virtual void OnCollisionEnter2D(Collision2D collision) { }
}
