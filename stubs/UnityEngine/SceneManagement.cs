// Stand-in for the engine's scene management (not the engine; lets the scripts run here): scenes are built in
// code by builders registered with Host.RegisterScene; loads and unloads are taken at the start of the next frame.
using System;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine {
    public class AsyncOperation : YieldInstruction {
        private Action<AsyncOperation> _completed;
        public bool isDone { get; private set; }
        public float progress => isDone ? 1f : 0f;
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed {
            add { if (isDone) value?.Invoke(this); else _completed += value; }
            remove => _completed -= value;
        }
        internal void Complete() {
            isDone = true;
            try { _completed?.Invoke(this); } catch (Exception e) { Debug.LogException(e); }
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
        public bool isLoaded => World.FindScene(_handle)?.loaded ?? false;
        public int buildIndex => World.FindScene(_handle)?.buildIndex ?? -1;
        public bool IsValid() => World.FindScene(_handle) != null;
        public int rootCount => GetRootGameObjects().Length;
        public GameObject[] GetRootGameObjects() {
            int h = _handle;
            return World.objects.Where(g => !g.isPrefab && g.sceneHandle == h && g.transform.parentField == null).ToArray();
        }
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
        public static int sceneCount => World.scenes.Count(s => !s.ddol);
        public static Scene GetActiveScene() => new Scene(World.ActiveSceneHandle());
        public static bool SetActiveScene(Scene scene) {
            var s = World.FindScene(scene.handle);
            if (s == null || !s.loaded || s.ddol) return false;
            World.activeScene = s.handle;
            return true;
        }
        public static Scene GetSceneAt(int index) => new Scene(World.scenes.Where(s => !s.ddol).ElementAt(index).handle);
        public static Scene GetSceneByName(string name) =>
            new Scene(World.scenes.FirstOrDefault(s => !s.ddol && s.name == name)?.handle ?? 0);

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
            World.pendingLoads.Add((sceneName, mode, false, null));
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) =>
            LoadScene(NameOf(sceneBuildIndex), mode);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) {
            var op = new AsyncOperation();
            World.pendingLoads.Add((sceneName, mode, false, op));
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(string sceneName) {
            var op = new AsyncOperation();
            World.pendingLoads.Add((sceneName, LoadSceneMode.Single, true, op));
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(Scene scene) => UnloadSceneAsync(scene.name);

        private static string NameOf(int buildIndex) =>
            buildIndex >= 0 && buildIndex < World.buildOrder.Count ? World.buildOrder[buildIndex] : $"#{buildIndex}";
    }
}
