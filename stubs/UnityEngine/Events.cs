// Stand-in for the engine's UnityEvent: a plain list of listeners, no persistent (inspector) calls (not the engine; lets the scripts run here)
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        // Listeners added or removed while invoking take effect on the next Invoke.
        public void Invoke() { foreach (var l in listeners.ToArray()) l?.Invoke(); }
    }
}
