/*
 * Stores the first instance passed to Startup in _, keeps it across scene loads and runs RunOnce;
 * later instances destroy their GameObject, in play mode only.
 */
using UnityEngine;

public abstract class SingletonPersist<T> : MonoBehaviour where T : MonoBehaviour {
    public static T _;

    protected void Startup(T instance) {
        if (!Application.isPlaying) return;

        if (_ == null) {
            _ = instance;
            DontDestroyOnLoad(_);
            RunOnce();
        }
        else {
            Destroy(gameObject);
        }
    }

    protected virtual void RunOnce() { }
}
