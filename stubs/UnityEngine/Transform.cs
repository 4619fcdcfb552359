// Stand-in for the engine's Transform and RectTransform: parent and children, local and world position,
// rotation and scale through the parents, UI sizes (not the engine; lets the scripts run here).
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : Component {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 _localPosition, _localScale = Vector3.one;
        private Quaternion _localRotation = Quaternion.identity;

        internal Transform() { }

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
        public Vector3 localScale { get => _localScale; set => _localScale = value; }

        public Vector3 position {
            get => parentField == null ? _localPosition : parentField.TransformPoint(_localPosition);
            set => _localPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
        }
        public Quaternion rotation {
            get => parentField == null ? _localRotation : parentField.rotation * _localRotation;
            set => _localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// Multiplies the scales axis by axis and ignores parent rotation, unlike Unity, whose
        /// lossyScale comes from the full world matrix.
        /// </summary>
        public Vector3 lossyScale => parentField == null ? _localScale : Vector3.Scale(parentField.lossyScale, _localScale);

        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }

        public Vector3 TransformPoint(Vector3 p) {
            var q = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
            return parentField == null ? q : parentField.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p) {
            if (parentField != null) p = parentField.InverseTransformPoint(p);
            p = Quaternion.Inverse(_localRotation) * (p - _localPosition);
            return new Vector3(Div(p.x, _localScale.x), Div(p.y, _localScale.y), Div(p.z, _localScale.z));
        }
        private static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public void Rotate(Vector3 eulers) => _localRotation = _localRotation * Quaternion.Euler(eulers);

        public Transform parent { get => parentField; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.parentField != null) t = t.parentField; return t; } }

        public void SetParent(Transform p, bool worldPositionStays) {
            SetParentInternal(p, worldPositionStays);
            World.UpdateTree(gameObject);
        }
        internal void SetParentInternal(Transform p, bool worldPositionStays) {
            if (p == this || p == parentField) return;
            Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
            parentField?.children.Remove(this);
            parentField = p;
            p?.children.Add(this);
            if (p != null) World.MoveToScene(gameObject, p.gameObject.scene.handle);
            if (worldPositionStays) {
                position = pos; rotation = rot;
                if (p != null) { var ps = p.lossyScale; _localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z)); }
                else _localScale = scale;
            }
        }
    }

    public sealed class RectTransform : Transform {
        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// Built from sizeDelta and pivot alone, which matches Unity only when the anchors
        /// coincide; Unity also adds the anchors' share of the parent's size.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
        internal void CopyFrom(RectTransform o) { sizeDelta = o.sizeDelta; pivot = o.pivot; }
    }
}
