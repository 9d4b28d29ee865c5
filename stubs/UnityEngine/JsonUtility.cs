// Stand-in for Unity's JsonUtility, handing the JSON text on to System.Text.Json (Utf8JsonWriter to
// write, JsonDocument to read) and following Unity's serializer rules through reflection: the
// public fields and [SerializeField] private fields (not readonly, static, const or [NonSerialized])
// of the object, base class fields first, and of nested [Serializable] classes and structs; arrays
// and List<T> of those; enums as numbers; Vector2/3, Quaternion and Color as their fields; no
// properties, no dictionaries, no references to Unity objects. A null string is written as "", a null
// array or list as [], a null nested object as a fresh one. Floats are written short and exact
// (1.0, 0.1). Reading fills the fields named in the JSON and keeps the others as the type's default
// constructor left them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine {
    public static class JsonUtility {
        const int maxDepth = 10;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly standIns = typeof(JsonUtility).Assembly;
        static readonly Type[] unityStructs = { typeof(Vector2), typeof(Vector3), typeof(Quaternion), typeof(Color) };

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint) {
            if (obj == null) return "";
            if (obj is Object && !(obj is MonoBehaviour) && !(obj is ScriptableObject))
                throw new ArgumentException("JsonUtility.ToJson does not support engine types.");
            var stream = new MemoryStream();
            var options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var writer = new Utf8JsonWriter(stream, options)) writeObject(writer, obj, 0);
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type) {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (string.IsNullOrWhiteSpace(json)) return null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsArray || isList(type))
                throw new ArgumentException("JSON must represent an object type.");
            JsonDocument doc;
            try {
                doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            } catch (JsonException e) {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            using (doc) {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                var result = create(type);
                readFields(result, doc.RootElement, 0);
                return result;
            }
        }

        // ---- which fields and types Unity serializes ----

        static FieldInfo[] fieldsOf(Type type) {
            lock (fieldCache) {
                if (fieldCache.TryGetValue(type, out var cached)) return cached;
                var chain = new List<Type>();
                for (var t = type; t != null && t != typeof(object) && !(t.Assembly == standIns && typeof(Object).IsAssignableFrom(t)); t = t.BaseType)
                    chain.Insert(0, t);
                var list = new List<FieldInfo>();
                foreach (var t in chain) {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if (f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                        if (serializable(f.FieldType, true)) list.Add(f);
                    }
                }
                return fieldCache[type] = list.ToArray();
            }
        }

        static bool isList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static Type elementOf(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

        static bool serializable(Type t, bool allowCollection) {
            if (t.IsArray || isList(t)) return allowCollection && (!t.IsArray || t.GetArrayRank() == 1) && serializable(elementOf(t), false);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            return isComposite(t);
        }

        // a nested class or struct written as a JSON object
        static bool isComposite(Type t) {
            if (Array.IndexOf(unityStructs, t) >= 0) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsAbstract || t.IsInterface || t.IsPrimitive || t.IsEnum || t.IsPointer) return false;
            if (t.Assembly == typeof(object).Assembly || (t.Namespace ?? "").StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object create(Type type) {
            if (type.IsValueType) return Activator.CreateInstance(type);
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        // ---- writing ----

        static void writeObject(Utf8JsonWriter w, object obj, int depth) {
            w.WriteStartObject();
            if (depth <= maxDepth) {
                foreach (var f in fieldsOf(obj.GetType())) {
                    w.WritePropertyName(f.Name);
                    writeValue(w, f.FieldType, f.GetValue(obj), depth);
                }
            }
            w.WriteEndObject();
        }

        static void writeValue(Utf8JsonWriter w, Type type, object value, int depth) {
            if (type == typeof(string)) { w.WriteStringValue((string)value ?? ""); return; }
            if (type == typeof(bool)) { w.WriteBooleanValue((bool)value); return; }
            if (type == typeof(float)) { writeFloat(w, (float)value); return; }
            if (type == typeof(double)) { writeDouble(w, (double)value); return; }
            if (type.IsEnum) { w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture)); return; }
            if (type == typeof(ulong)) { w.WriteNumberValue((ulong)value); return; }
            if (type == typeof(char)) { w.WriteNumberValue((char)value); return; }
            if (type.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture)); return; }
            if (type.IsArray || isList(type)) {
                var element = elementOf(type);
                w.WriteStartArray();
                if (value != null) foreach (var item in (IEnumerable)value) writeValue(w, element, item, depth);
                w.WriteEndArray();
                return;
            }
            writeObject(w, value ?? create(type), depth + 1);
        }

        static void writeFloat(Utf8JsonWriter w, float f) {
            if (float.IsNaN(f) || float.IsInfinity(f)) { w.WriteStringValue(f.ToString(CultureInfo.InvariantCulture)); return; }
            w.WriteRawValue(withPoint(f.ToString("R", CultureInfo.InvariantCulture)));
        }

        static void writeDouble(Utf8JsonWriter w, double d) {
            if (double.IsNaN(d) || double.IsInfinity(d)) { w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture)); return; }
            w.WriteRawValue(withPoint(d.ToString("R", CultureInfo.InvariantCulture)));
        }

        static string withPoint(string s) => s.IndexOfAny(new[] { '.', 'E', 'e' }) >= 0 ? s : s + ".0";

        // ---- reading ----

        static void readFields(object target, JsonElement json, int depth) {
            if (depth > maxDepth) return;
            foreach (var f in fieldsOf(target.GetType())) {
                if (!json.TryGetProperty(f.Name, out var element)) continue;
                if (tryRead(f.FieldType, element, f.GetValue(target), depth, out var value)) f.SetValue(target, value);
            }
        }

        static bool tryRead(Type type, JsonElement e, object existing, int depth, out object value) {
            value = null;
            switch (e.ValueKind) {
                case JsonValueKind.Undefined: return false;
                case JsonValueKind.Null:
                    return !type.IsValueType && !isComposite(type);   // a null string, array or list
            }
            if (type == typeof(string)) {
                value = e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
                return e.ValueKind != JsonValueKind.Object && e.ValueKind != JsonValueKind.Array;
            }
            if (type == typeof(bool)) {
                if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False) value = e.GetBoolean();
                else if (e.ValueKind == JsonValueKind.Number) value = e.GetDouble() != 0;
                else if (e.ValueKind == JsonValueKind.String && bool.TryParse(e.GetString(), out var b)) value = b;
                return value != null;
            }
            if (type.IsPrimitive || type.IsEnum) {
                string text = e.ValueKind == JsonValueKind.Number ? e.GetRawText() : e.ValueKind == JsonValueKind.String ? e.GetString() : null;
                if (text == null) return false;
                if (type.IsEnum) {
                    if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n)) value = Enum.ToObject(type, n);
                    else if (Enum.TryParse(type, text, out var named)) value = named;
                    return value != null;
                }
                if (type == typeof(float) || type == typeof(double)) {
                    if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return false;
                    value = type == typeof(float) ? (object)(float)d : d;
                    return true;
                }
                if (type == typeof(ulong) && ulong.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var u)) { value = u; return true; }
                if (!decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var m)) return false;
                try { value = Convert.ChangeType(decimal.Truncate(m), type, CultureInfo.InvariantCulture); } catch (OverflowException) { return false; }
                return true;
            }
            if (type.IsArray || isList(type)) {
                if (e.ValueKind != JsonValueKind.Array) return false;
                var element = elementOf(type);
                var items = new List<object>();
                foreach (var item in e.EnumerateArray())
                    items.Add(tryRead(element, item, null, depth, out var v) ? v : element.IsValueType ? Activator.CreateInstance(element) : null);
                if (type.IsArray) {
                    var array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    value = array;
                } else {
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (var item in items) list.Add(item);
                    value = list;
                }
                return true;
            }
            if (e.ValueKind != JsonValueKind.Object) return false;
            value = existing ?? create(type);
            readFields(value, e, depth + 1);
            return true;
        }
    }
}
