// Stand-in for the engine's Component and Behaviour: a part of a GameObject, and one that can be switched
// on and off (not the engine; lets the scripts run here).

namespace UnityEngine {
    public class Component : Object {
        internal GameObject gameObjectField;

        public GameObject gameObject => gameObjectField;
        public Transform transform => gameObjectField?.transform;
        public override string name { get => gameObjectField?.name; set { if (gameObjectField != null) gameObjectField.name = value; } }
        /// <summary>
        /// Setting forwards to the GameObject, which accepts any string here, while Unity throws
        /// for a tag that is not defined in the tag manager.
        /// </summary>
        public string tag { get => gameObjectField.tag; set => gameObjectField.tag = value; }
        public bool CompareTag(string t) => gameObjectField.CompareTag(t);

        internal override bool IsMarked => marked || destroyed || gameObjectField == null || gameObjectField.IsMarked;

        public T GetComponent<T>() => gameObjectField.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObjectField.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObjectField.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => gameObjectField.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component {
        internal bool enabledField = true;
        public virtual bool enabled {
            get => enabledField;
            set { if (enabledField == value) return; enabledField = value; if (this is MonoBehaviour mb) World.UpdateLive(mb); }
        }
        public bool isActiveAndEnabled => enabledField && gameObjectField != null && !gameObjectField.isPrefab && gameObjectField.activeInHierarchy;
    }
}
