// Stand-in for the engine's MonoBehaviour and its messages: methods found by name on the class or a base
// class, public or not, called once on the most derived (not the engine; lets the scripts run here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public class MonoBehaviour : Behaviour {
        internal bool awoken, inAwake, enableSent, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);
        public void StopAllCoroutines() => Coroutines.StopAll(this);
    }

    internal static class Messages {
        private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo Find(Type type, string name) {
            if (cache.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                foreach (var mi in t.GetMethods(Flags))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; break; }
            return cache[(type, name)] = m;
        }

        /// Calls the message if the target has it; exceptions go to Debug.LogException. A returned IEnumerator runs as a coroutine.
        internal static void Call(object target, string name, object arg = null) {
            var m = Find(target.GetType(), name);
            if (m == null) return;
            var ps = m.GetParameters();
            if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) return;
            try {
                var r = m.Invoke(target, ps.Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            } catch (TargetInvocationException ex) {
                Debug.LogException(ex.InnerException ?? ex);
            } catch (Exception ex) {
                Debug.LogException(ex);
            }
        }
    }
}
