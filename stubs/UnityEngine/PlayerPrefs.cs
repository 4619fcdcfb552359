// Stand-in for the engine's PlayerPrefs (not the engine; lets the scripts run here): values kept in one JSON
// file under Application.persistentDataPath, read on first use and written through on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
    public static class PlayerPrefs {
        private sealed class Store {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        private static Store store;
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions {
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };
        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Store S {
            get {
                if (store != null) return store;
                try { store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), Options) : null; }
                catch (System.Exception e) { Debug.LogWarning($"PlayerPrefs file unreadable, starting empty: {e.Message}"); }
                return store ??= new Store();
            }
        }
        private static void Write() {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store, Options));
        }
        internal static void Invalidate() => store = null;

        private static void Set<T>(Dictionary<string, T> d, string key, T value) {
            S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key);
            d[key] = value;
            // Writes the file on every set, whereas Unity keeps changes in memory until Save or
            // quit.
            Write();
        }
        public static void SetString(string key, string value) => Set(S.strings, key, value);
        public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
        public static void Save() { if (store != null) Write(); }
    }
}
