// Stand-in for the engine's host (not the engine; lets the scripts run here): the Host API that the example
// and the tests drive (scenes, prefabs, frames, input, reset), and the world it keeps: objects, activation
// messages, deferred Awake while a scene or prefab is built, deferred destroys, scenes and the frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public static class Host {
        public static void RegisterScene(string name, Action build) {
            World.builders[name] = build;
        }

        /// Objects made inside are prefabs: in no scene, get no messages, not found by Find*. Returns the root.
        public static GameObject BuildPrefab(Func<GameObject> build) {
            World.prefabDepth++;
            try { return build(); } finally { World.prefabDepth--; }
        }

        public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) World.Frame(); }

        public static void KeyDown(KeyCode key) => Input.Press(key);
        public static void KeyUp(KeyCode key) => Input.Release(key);
        public static void MouseDown(int button) => Input.Press(KeyCode.Mouse0 + button);
        public static void MouseUp(int button) => Input.Release(KeyCode.Mouse0 + button);
        public static void MoveMouse(float x, float y) => Input.mousePositionField = new Vector3(x, y, 0);

        /// Destroys every object (OnDisable/OnDestroy run) and clears scenes, loads, input, time, quit and errors.
        public static void Reset() {
            World.Reset();
            Input.Reset();
            Time.Reset();
            Screen.Reset();
            Cursor.visible = true;
            SceneManager.ClearEvents();
            PlayerPrefs.Invalidate();
            Physics2D.ResetState();
            QuitRequested = false;
            Errors.Clear();
        }

        public static bool QuitRequested { get; internal set; }
        public static IReadOnlyList<string> LoadedScenes => World.scenes.Where(s => !s.ddol).Select(s => s.name).ToList();
        public static List<Exception> Errors { get; } = new List<Exception>();

        private static string dataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");
        public static string DataPath { get => dataPath; set { dataPath = value; PlayerPrefs.Invalidate(); } }
    }

    internal static class World {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<(Object obj, double due)> timedDestroys = new List<(Object, double)>();
        internal static readonly List<GameObject> pendingActivation = new List<GameObject>();
        internal static int suspend, prefabDepth, buildingScene;
        private static bool inFrame;

        // ---- objects and messages ----
        internal static void Register(GameObject go) {
            objects.Add(go);
            if (prefabDepth > 0) go.isPrefab = true;
            else go.sceneHandle = buildingScene != 0 ? buildingScene : ActiveSceneHandle();
            if (suspend > 0 && !go.isPrefab) pendingActivation.Add(go);
        }

        internal static void ComponentAdded(Component c) {
            if (c.gameObject.isPrefab) return;
            if (suspend > 0) { if (!pendingActivation.Contains(c.gameObject)) pendingActivation.Add(c.gameObject); }
            else if (c is MonoBehaviour mb) UpdateLive(mb);
        }

        internal static void Suspend() => suspend++;
        internal static void Resume() {
            if (--suspend > 0) return;
            while (pendingActivation.Count > 0) {
                var list = pendingActivation.ToArray();
                pendingActivation.Clear();
                var inList = new HashSet<GameObject>(list);
                foreach (var go in list) {
                    if (go.destroyed) continue;
                    var chain = new List<GameObject>();
                    for (var t = go.transform.parentField; t != null; t = t.parentField)
                        if (inList.Contains(t.gameObject)) chain.Insert(0, t.gameObject);
                    foreach (var a in chain) UpdateComponents(a);
                    UpdateTree(go);
                }
            }
        }

        private static void UpdateComponents(GameObject go) {
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) UpdateLive(mb);
        }

        internal static void UpdateTree(GameObject go) {
            if (go.isPrefab || go.destroyed) return;
            if (suspend > 0) { if (!pendingActivation.Contains(go)) pendingActivation.Add(go); return; }
            UpdateComponents(go);
            foreach (var ch in go.transform.children.ToArray()) UpdateTree(ch.gameObject);
        }

        /// Sends Awake on first activation, then OnEnable/OnDisable on changes of the live state only.
        internal static void UpdateLive(MonoBehaviour mb) {
            var go = mb.gameObject;
            if (mb.destroyed || go == null || go.isPrefab) return;
            if (suspend > 0) { if (!pendingActivation.Contains(go)) pendingActivation.Add(go); return; }
            bool active = go.activeInHierarchy;
            if (mb.inAwake) return; // the outer call sends OnEnable once Awake is over
            if (active && !mb.awoken) {
                mb.awoken = mb.inAwake = true;
                try { Messages.Call(mb, "Awake"); } finally { mb.inAwake = false; }
                active = go.activeInHierarchy && !mb.destroyed;
            }
            bool want = active && mb.enabled && !mb.destroyed && !go.dying;
            if (want && !mb.enableSent) { mb.enableSent = true; Messages.Call(mb, "OnEnable"); }
            else if (!want && mb.enableSent) { mb.enableSent = false; Messages.Call(mb, "OnDisable"); }
            if (!go.activeInHierarchy) Coroutines.StopAll(mb);
        }

        internal static void MarkDestroy(Object o) {
            if (o.marked || o.destroyed) return;
            o.marked = true;
            pendingDestroy.Add(o);
        }

        /// Destroys now: OnDisable, then OnDestroy (for ones that woke), children with the parent.
        internal static void DestroyNow(Object o) {
            if (o.destroyed) return;
            o.marked = true;
            switch (o) {
                case GameObject go: {
                    var tree = new List<GameObject>();
                    void Walk(GameObject g) { if (g.destroyed) return; tree.Add(g); foreach (var c in g.transform.children.ToArray()) Walk(c.gameObject); }
                    Walk(go);
                    foreach (var g in tree) g.dying = true;
                    foreach (var g in tree)
                        foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
                            if (mb.enableSent) { mb.enableSent = false; Messages.Call(mb, "OnDisable"); }
                    foreach (var g in tree)
                        foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
                            if (mb.awoken && !mb.destroyed) Messages.Call(mb, "OnDestroy");
                    foreach (var g in tree) {
                        foreach (var c in g.components.ToArray()) {
                            if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                            c.destroyed = true;
                        }
                        g.destroyed = true;
                        objects.Remove(g);
                    }
                    go.transform.parentField?.children.Remove(go.transform);
                    break;
                }
                case Transform t:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                case Component c: {
                    if (c is MonoBehaviour mb) {
                        if (mb.enableSent) { mb.enableSent = false; Messages.Call(mb, "OnDisable"); }
                        if (mb.awoken) Messages.Call(mb, "OnDestroy");
                        Coroutines.StopAll(mb);
                    }
                    c.destroyed = true;
                    c.gameObject?.components.Remove(c);
                    break;
                }
                default:
                    Messages.Call(o, "OnDisable"); Messages.Call(o, "OnDestroy");
                    o.destroyed = true;
                    break;
            }
        }

        internal static void ProcessDestroys() {
            foreach (var td in timedDestroys.ToArray())
                if (Time.timeD + 1e-6 >= td.due) { timedDestroys.Remove(td); MarkDestroy(td.obj); }
            while (pendingDestroy.Count > 0) {
                var o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        // ---- scenes ----
        internal sealed class SceneData { public string name; public int handle; public bool loaded, ddol; }
        internal static readonly Dictionary<int, SceneData> allScenes = new Dictionary<int, SceneData>();
        internal static readonly List<SceneData> scenes = new List<SceneData>(); // loaded, in load order
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<(string name, LoadSceneMode mode, bool unload, AsyncOperation op)> pendingLoads =
            new List<(string, LoadSceneMode, bool, AsyncOperation)>();
        internal static int activeScene;
        private static int nextHandle;

        internal static Scene SceneFor(int handle) => new Scene(handle);
        internal static SceneData FindScene(int handle) => allScenes.TryGetValue(handle, out var s) ? s : null;

        private static SceneData NewScene(string name, bool ddol = false) {
            var s = new SceneData { name = name, handle = ++nextHandle, loaded = true, ddol = ddol };
            allScenes[s.handle] = s;
            scenes.Add(s);
            return s;
        }

        internal static int ActiveSceneHandle() {
            if (FindScene(activeScene) is { loaded: true }) return activeScene;
            var first = scenes.FirstOrDefault(s => !s.ddol) ?? NewScene("Untitled");
            return activeScene = first.handle;
        }

        internal static int DdolScene() => (scenes.FirstOrDefault(s => s.ddol) ?? NewScene("DontDestroyOnLoad", true)).handle;

        internal static void MoveToScene(GameObject go, int handle) {
            go.sceneHandle = handle;
            foreach (var c in go.transform.children) MoveToScene(c.gameObject, handle);
        }

        private static void DestroyScene(SceneData s) {
            foreach (var go in objects.ToArray())
                if (!go.isPrefab && go.sceneHandle == s.handle && go.transform.parentField == null) DestroyNow(go);
            s.loaded = false;
            scenes.Remove(s);
            if (activeScene == s.handle) activeScene = scenes.FirstOrDefault(x => !x.ddol)?.handle ?? 0;
        }

        private static void Load(string name, LoadSceneMode mode) {
            if (!builders.TryGetValue(name, out var build)) {
                // An unregistered scene is logged through LogException in this stub, so it also
                // lands in Host.Errors; Unity logs an error for a scene missing from the build and
                // throws nothing.
                Debug.LogException(new ArgumentException($"Scene '{name}' couldn't be loaded: it is not registered with Host.RegisterScene."));
                return;
            }
            if (mode == LoadSceneMode.Single)
                foreach (var s in scenes.Where(x => !x.ddol).ToArray()) DestroyScene(s);
            var sd = NewScene(name);
            if (mode == LoadSceneMode.Single || FindScene(activeScene) is not { loaded: true }) activeScene = sd.handle;
            buildingScene = sd.handle;
            Suspend();
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { buildingScene = 0; Resume(); }
            SceneManager.RaiseLoaded(new Scene(sd.handle), mode);
        }

        private static void Unload(string name) {
            var s = scenes.FirstOrDefault(x => !x.ddol && x.name == name);
            if (s == null) { Debug.LogError($"Scene to unload is invalid: {name}"); return; }
            DestroyScene(s);
        }

        // ---- the frame ----
        private static List<MonoBehaviour> Live() {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects.ToArray()) {
                if (go.isPrefab || go.IsMarked || !go.activeInHierarchy) continue;
                foreach (var c in go.components) if (c is MonoBehaviour mb && mb.enableSent && !mb.IsMarked) list.Add(mb);
            }
            return list;
        }
        private static bool IsLive(MonoBehaviour mb) => mb.enableSent && !mb.IsMarked;
        private static void EnsureStarted(MonoBehaviour mb) {
            if (mb.started || !IsLive(mb)) return;
            mb.started = true;
            Messages.Call(mb, "Start");
        }
        private static void Run(string message) {
            foreach (var mb in Live()) {
                EnsureStarted(mb);
                if (IsLive(mb)) Messages.Call(mb, message);
            }
        }

        internal static void Frame() {
            if (inFrame) throw new InvalidOperationException("Host.Step called from inside a frame.");
            inFrame = true;
            try {
                var loads = pendingLoads.ToArray();
                pendingLoads.Clear();
                foreach (var l in loads) {
                    if (l.unload) Unload(l.name); else Load(l.name, l.mode);
                    l.op?.Complete();
                }
                Time.deltaTime = Time.Frame * Time.timeScale;
                foreach (var mb in Live()) EnsureStarted(mb);
                // FixedUpdate and the physics step run exactly once per frame here whenever
                // timeScale is above zero, while Unity runs them zero or more times per frame
                // depending on how much time has passed.
                if (Time.timeScale > 0f) {
                    Time.deltaTime = Time.fixedDeltaTime;
                    Run("FixedUpdate");
                    Physics2D.Step(Time.fixedDeltaTime);
                }
                Time.deltaTime = Time.Frame * Time.timeScale;
                Run("Update");
                Coroutines.Step();
                Physics2D.MouseStep();
                ProcessDestroys();
                Time.EndFrame();
                Input.EndFrame();
            } finally { inFrame = false; }
        }

        internal static void Reset() {
            pendingLoads.Clear();
            suspend = 0; prefabDepth = 0; buildingScene = 0;
            pendingActivation.Clear();
            foreach (var go in objects.ToArray()) if (!go.destroyed && go.transform.parentField == null) DestroyNow(go);
            foreach (var go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            pendingDestroy.Clear(); timedDestroys.Clear();
            Coroutines.Clear();
            scenes.Clear(); allScenes.Clear(); activeScene = 0;
            inFrame = false;
        }
    }
}
