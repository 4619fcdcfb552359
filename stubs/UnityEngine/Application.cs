// Stand-in for the engine's Application and Screen (not the engine; lets the scripts run here): Quit is
// recorded in Host.QuitRequested; the screen is 1920x1080.
namespace UnityEngine {
    public static class Application {
        public static bool isPlaying => true;
        public static string persistentDataPath => Host.DataPath;
        public static void Quit() => Host.QuitRequested = true;
    }

    public static class Screen {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static void SetResolution(int width, int height, bool fullscreen) {
            Screen.width = width; Screen.height = height; fullScreen = fullscreen;
        }
        internal static void Reset() { width = 1920; height = 1080; fullScreen = true; }
    }
}
