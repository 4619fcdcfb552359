// Stand-in for the engine's GameObject: components, activation with OnEnable/OnDisable down the tree, tag,
// layer, scene, SendMessage (not the engine; lets the scripts run here).
using System;
using System.Collections.Generic;
using System.Linq;
using SceneManagementScene = UnityEngine.SceneManagement.Scene;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool isPrefab, dying;
        internal int sceneHandle;
        private Transform _transform;

        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components) {
            this.name = name;
            World.Register(this);
            _transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(_transform);
            foreach (var t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public GameObject gameObject => this;
        public Transform transform => _transform;
        /// <summary>
        /// Any string is accepted as a tag in this stub; Unity throws when assigning a tag that is
        /// not defined in the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored as the layer here; Unity only accepts layers 0 to 31 and logs an error
        /// for others.
        /// </summary>
        public int layer { get; set; }
        public bool CompareTag(string t) => tag == t;
        public SceneManagementScene scene => World.SceneFor(sceneHandle);

        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (_transform?.parentField == null || _transform.parentField.gameObject.activeInHierarchy);
        public void SetActive(bool value) {
            if (activeSelfField == value || destroyed) return;
            activeSelfField = value;
            World.UpdateTree(this);
        }

        internal override bool IsMarked => marked || destroyed || (_transform?.parentField != null && _transform.parentField.gameObject.IsMarked);

        internal void Attach(Component c) {
            c.gameObjectField = this;
            components.Add(c);
        }

        internal void ReplaceTransform(RectTransform rt) {
            var old = _transform;
            rt.localPosition = old.localPosition; rt.localRotation = old.localRotation; rt.localScale = old.localScale;
            rt.gameObjectField = this;
            rt.parentField = old.parentField;
            if (old.parentField != null) old.parentField.children[old.parentField.children.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (var c in rt.children) c.parentField = rt;
            old.children.Clear(); old.parentField = null;
            components[components.IndexOf(old)] = rt;
            _transform = rt;
            old.destroyed = true;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) {
            if (type == typeof(Transform)) return _transform;
            if (type == typeof(RectTransform)) {
                if (!(_transform is RectTransform)) ReplaceTransform(new RectTransform());
                return _transform;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && !req.IsAbstract && !req.IsInterface && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            World.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list) {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.components) if (c is T t && !c.destroyed) list.Add(t);
            foreach (var ch in go.transform.children.ToArray()) Collect(ch.gameObject, includeInactive, list);
        }
        public T GetComponentInParent<T>(bool includeInactive = false) {
            for (var t = _transform; t != null; t = t.parentField) {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                foreach (var c in t.gameObject.components) if (c is T r && !c.destroyed) return r;
            }
            return default;
        }

        /// Calls the named method on every MonoBehaviour here (even disabled ones); not on inactive, prefab or dying objects.
        public void SendMessage(string methodName, object value = null) {
            if (destroyed || isPrefab || IsMarked || !activeInHierarchy) return;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.IsMarked) Messages.Call(mb, methodName, value);
        }
    }
}
