using UnityEngine;

/// <summary>
/// Per-scene singleton: each new instance becomes _, and nothing is kept across scene loads.
/// Registration happens in the subclass's Awake through Startup.
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T _;

    protected void Startup(T instance)
    {
        // The newest instance wins, so a level loaded next to an old one takes over before the old
        // one is unloaded.
        _ = instance;
    }
}
