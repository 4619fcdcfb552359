// Stand-in for the engine's JsonUtility (not the engine; lets the scripts run here): public and
// [SerializeField] fields (not [NonSerialized]), nested [Serializable] types, arrays and List<T>, enums as
// numbers; references to engine Objects are left out. The text is made and read by System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine {
    public static class JsonUtility {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions {
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) {
            if (obj == null) return "";
            return WriteObject(obj).ToJsonString(new JsonSerializerOptions(Options) { WriteIndented = prettyPrint });
        }
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type) {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            // Activator builds any type here, including MonoBehaviour and ScriptableObject
            // subclasses. The engine's FromJson refuses those types with an ArgumentException.
            object o = Activator.CreateInstance(type, true);
            ReadObject(JsonNode.Parse(json) as JsonObject, o);
            return o;
        }

        private static IEnumerable<FieldInfo> Fields(Type type) {
            var stack = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType) stack.Insert(0, t);
            foreach (var t in stack)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly
                        && !typeof(Object).IsAssignableFrom(f.FieldType) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        yield return f;
        }

        private static JsonObject WriteObject(object o) {
            var jo = new JsonObject();
            foreach (var f in Fields(o.GetType())) jo[f.Name] = Write(f.GetValue(o), f.FieldType);
            return jo;
        }
        private static JsonNode Write(object v, Type t) {
            // A null list or a null nested object is written here as JSON null. The engine has no
            // null for these: it writes an empty array or an object holding the default field
            // values.
            if (v == null) return t == typeof(string) ? JsonValue.Create("") : null;
            if (t.IsEnum) return JsonValue.Create(Convert.ToInt64(v));
            if (t.IsPrimitive || v is string || v is decimal) return JsonSerializer.SerializeToNode(v, t, Options);
            if (v is IList list) {
                var et = ElementType(t);
                var ja = new JsonArray();
                foreach (var e in list) ja.Add(Write(e, et));
                return ja;
            }
            return WriteObject(v);
        }

        private static void ReadObject(JsonObject jo, object target) {
            if (jo == null) return;
            foreach (var f in Fields(target.GetType()))
                if (jo.TryGetPropertyValue(f.Name, out var node)) f.SetValue(target, Read(node, f.FieldType, f.GetValue(target)));
        }
        private static object Read(JsonNode node, Type t, object existing) {
            if (node == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsEnum) return Enum.ToObject(t, node.GetValue<long>());
            if (t.IsPrimitive || t == typeof(string) || t == typeof(decimal)) return node.Deserialize(t, Options);
            if (typeof(IList).IsAssignableFrom(t)) {
                var et = ElementType(t);
                var ja = node as JsonArray ?? new JsonArray();
                if (t.IsArray) {
                    var arr = Array.CreateInstance(et, ja.Count);
                    for (int i = 0; i < ja.Count; i++) arr.SetValue(Read(ja[i], et, null), i);
                    return arr;
                }
                var l = (IList)Activator.CreateInstance(t);
                foreach (var e in ja) l.Add(Read(e, et, null));
                return l;
            }
            object o = existing ?? Activator.CreateInstance(t, true);
            ReadObject(node as JsonObject, o);
            return o;
        }

        private static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : typeof(object);
    }
}
