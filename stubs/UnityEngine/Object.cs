// Stand-in for the engine's Object: null semantics for destroyed objects, deferred Destroy, Instantiate with
// reference remapping, FindObjectsOfType, DontDestroyOnLoad (not the engine; lets the scripts run here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        private static int nextId;
        private readonly int instanceId = ++nextId;
        private string _name;
        internal bool destroyed;  // really gone: compares equal to null
        internal bool marked;     // Destroy was called; goes at the end of the frame

        public virtual string name { get => _name; set => _name = value; }

        /// Marked for destruction (itself, its object or a parent) or already destroyed.
        internal virtual bool IsMarked => marked || destroyed;
        internal bool IsMarkedForDestroy() => IsMarked;

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object ob ? this == ob : o == null && destroyed;
        public override int GetHashCode() => instanceId;
        public override string ToString() => IsNull(this) ? "null" : $"{name} ({GetType().FullName})";

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) {
            if (IsNull(obj)) return;
            if (t > 0f) World.timedDestroys.Add((obj, Time.timeD + t));
            else World.MarkDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target) {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go) || go.isPrefab) return;
            World.MoveToScene(go.transform.root.gameObject, World.DdolScene());
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object => Find(typeof(T), includeInactive).Cast<T>().ToArray();
        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object => (T)Find(typeof(T), includeInactive).FirstOrDefault();

        private static IEnumerable<Object> Find(Type type, bool includeInactive) {
            foreach (var go in World.objects.ToArray()) {
                if (go.isPrefab || go.IsMarked || !(includeInactive || go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.IsMarked) yield return c;
            }
        }

        // ---- Instantiate ----
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);

        private static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot) {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) { // a ScriptableObject or other plain Object
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                Messages.Call(copy, "Awake"); Messages.Call(copy, "OnEnable");
                return copy;
            }
            World.Suspend();
            GameObject root;
            try {
                root = CloneTree(srcGo, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component sc && pair.Value is Component dc && !(sc is Transform)) CopyFields(sc, dc, map);
                root.name = srcGo.name + "(Clone)";
                Transform t = root.transform, st = srcGo.transform;
                if (parent == null || worldStays) { t.position = st.position; t.rotation = st.rotation; }
                if (parent != null) t.SetParentInternal(parent, worldStays);
                if (pos != null) { t.position = pos.Value; t.rotation = rot.Value; }
            } finally { World.Resume(); }
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map) {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.activeSelfField = src.activeSelf; go.tag = src.tag; go.layer = src.layer;
            map[src] = go; map[src.transform] = go.transform;
            var st = src.transform; var dt = go.transform;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            if (st is RectTransform srt) ((RectTransform)dt).CopyFrom(srt);
            foreach (var c in src.components.ToArray()) {
                if (c is Transform || c.IsMarked) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                if (c is Behaviour b) ((Behaviour)nc).enabledField = b.enabledField;
                map[c] = nc;
            }
            foreach (var child in st.children.ToArray()) {
                if (child.gameObject.IsMarked) continue;
                var cc = CloneTree(child.gameObject, map);
                cc.transform.SetParentInternal(dt, false);
            }
            return go;
        }

        // Copies every instance field declared below the stand-in's base classes, remapping references.
        internal static void CopyFields(object src, object dst, Dictionary<object, object> map) {
            // Every instance field below the engine base classes is copied here, including private
            // fields without SerializeField and fields marked NonSerialized, whereas Unity's
            // Instantiate copies only serialized fields and leaves the others at their initial
            // values.
            for (var t = src.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!CloneValue(f.GetValue(src), f.FieldType, map, out var v)) continue;
                    f.SetValue(dst, v);
                }
        }
        private static bool IsEngineBase(Type t) =>
            t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) ||
            t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(ValueType);

        private static bool IsUnityEvent(Type t) {
            for (; t != null; t = t.BaseType) if (t.FullName == "UnityEngine.Events.UnityEventBase") return true;
            return false;
        }

        // false: leave the copy's own (constructor) value in place.
        private static bool CloneValue(object v, Type declared, Dictionary<object, object> map, out object result) {
            result = v;
            // A UnityEvent field gets a new, empty event of the same type, so listeners set up in
            // the original are not carried over, whereas Unity's Instantiate copies the event's
            // serialized (persistent) listeners.
            if (IsUnityEvent(declared) || (v != null && IsUnityEvent(v.GetType()))) {
                var et = v?.GetType() ?? declared;
                if (et.IsAbstract) return false;
                result = Activator.CreateInstance(et, true); return true;
            }
            if (v == null) return true;
            var t = v.GetType();
            if (v is Object o) { if (map.TryGetValue(o, out var m)) result = m; return true; }
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return true;
            // Two fields holding the same plain object share one copy in the clone here, whereas
            // Unity serializes such objects inline, so without SerializeReference each field gets
            // its own copy.
            if (map.TryGetValue(v, out var seen) && !t.IsValueType) { result = seen; return true; }
            if (v is Array arr) {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                map[v] = na;
                for (int i = 0; i < arr.Length; i++)
                    na.SetValue(CloneValue(arr.GetValue(i), t.GetElementType(), map, out var e) ? e : arr.GetValue(i), i);
                result = na; return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                var et = t.GetGenericArguments()[0];
                foreach (var e in (IList)v) nl.Add(CloneValue(e, et, map, out var ce) ? ce : e);
                result = nl; return true;
            }
            if (t.IsValueType) {
                if (!t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace == "UnityEngine") return true;
                var boxed = Activator.CreateInstance(t);
                CopyFields(v, boxed, map); result = boxed; return true;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) {
                var n = Activator.CreateInstance(t, true);
                map[v] = n;
                CopyFields(v, n, map); result = n; return true;
            }
            return false;
        }
    }
}
