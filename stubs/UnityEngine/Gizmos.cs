// Stand-in for the engine's Gizmos (not the engine; lets the scripts run here): nothing is drawn.
namespace UnityEngine {
    public static class Gizmos {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }
}
