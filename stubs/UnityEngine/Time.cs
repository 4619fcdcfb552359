// Stand-in for the engine's Time (not the engine; lets the scripts run here): a fixed 0.02 s frame scaled by
// timeScale; inside FixedUpdate deltaTime is the fixed step.
namespace UnityEngine {
    public static class Time {
        internal const float Frame = 0.02f;
        internal static double timeD, unscaledD;

        public static float time => (float)timeD;
        public static float deltaTime { get; internal set; } = Frame;
        public static float fixedDeltaTime { get; set; } = Frame;
        public static float timeScale { get; set; } = 1f;
        public static float unscaledTime => (float)unscaledD;
        public static int frameCount { get; private set; }

        internal static void EndFrame() {
            timeD += (double)Frame * timeScale;
            unscaledD += Frame;
            frameCount++;
        }
        internal static void Reset() {
            timeD = 0; unscaledD = 0; frameCount = 0;
            timeScale = 1f; fixedDeltaTime = Frame; deltaTime = Frame;
        }
    }
}
