// Stand-in for the engine's scene management (not the engine; lets the scripts run here): scenes are built in
// code by builders registered with Host.RegisterScene; loads and unloads are taken at the start of the next frame.
using System;
using UnityEngine.Events;

namespace UnityEngine {
    public class AsyncOperation : YieldInstruction {
        public bool isDone { get; private set; }
        internal void Complete() {
            isDone = true;
        }
    }
}

namespace UnityEngine.SceneManagement {
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene> {
        private readonly int _handle;
        internal Scene(int handle) { _handle = handle; }
        public int handle => _handle;
        public string name => World.FindScene(_handle)?.name;
        public static bool operator ==(Scene a, Scene b) => a._handle == b._handle;
        public static bool operator !=(Scene a, Scene b) => a._handle != b._handle;
        public bool Equals(Scene o) => _handle == o._handle;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => _handle;
        public override string ToString() => name ?? "(invalid scene)";
    }

    public static class SceneManager {
        /// Raised after a loaded scene's Awake/OnEnable, before its Start.
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseLoaded(Scene s, LoadSceneMode mode) {
            try { sceneLoaded?.Invoke(s, mode); } catch (Exception e) { Debug.LogException(e); }
        }
        internal static void ClearEvents() => sceneLoaded = null;

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
            World.pendingLoads.Add((sceneName, mode, false, null));
        public static AsyncOperation UnloadSceneAsync(string sceneName) {
            var op = new AsyncOperation();
            World.pendingLoads.Add((sceneName, LoadSceneMode.Single, true, op));
            return op;
        }
    }
}
