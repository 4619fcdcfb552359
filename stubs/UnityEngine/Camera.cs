// Stand-in for the engine's Camera (not the engine; lets the scripts run here): orthographic, looking down
// -z from its position; viewport and screen points from its position, size and the Screen (rotation ignored).
namespace UnityEngine {
    public class Camera : Behaviour {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float aspect => (float)Screen.width / Screen.height;

        /// The first live camera tagged "MainCamera".
        public static Camera main {
            get {
                foreach (var go in World.objects)
                    if (!go.isPrefab && !go.IsMarked && go.activeInHierarchy && go.CompareTag("MainCamera"))
                        foreach (var c in go.components)
                            if (c is Camera cam && cam.enabled && !cam.destroyed) return cam;
                return null;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 p) {
            var c = transform.position;
            return new Vector3((p.x - c.x) / (2f * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2f * orthographicSize) + 0.5f, p.z - c.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        public Vector3 ScreenToWorldPoint(Vector3 p) {
            var c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                               c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize, c.z + p.z);
        }
    }
}
