// Stand-in for Unity's engine: its serialiser's rules, as Instantiate (deep copy) and JsonUtility use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serializer
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;
        static bool IsSerializableClass(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType
            && t.Assembly != typeof(object).Assembly && !t.IsAbstract;

        internal static bool IsSerializableType(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsSerializableClass(t)
            || (t.IsArray && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType()))
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializableType(t.GetGenericArguments()[0]));

        /// <summary>The fields Unity serialises: public or [SerializeField], of a serialisable type, declared in the game's own types.</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && !IsEngineType(t); t = t.BaseType) chain.Insert(0, t);
            return chain.SelectMany(t => t.GetFields(Fields)).Where(f => !f.IsNotSerialized && !f.IsInitOnly
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType));
        }

        /// <summary>As Unity's serialiser leaves a new object: no null arrays, lists, strings or nested serialisable classes.</summary>
        internal static void FillDefaults(object o, int depth = 0)
        {
            // Objects nested deeper than seven levels below the first are created but left
            // unfilled here. Unity's serialiser allows ten levels of nesting.
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(o.GetType()))
            {
                if (f.GetValue(o) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(o, "");
                else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType) f.SetValue(o, Activator.CreateInstance(t));
                else if (IsSerializableClass(t) && !typeof(Object).IsAssignableFrom(t))
                {
                    object v = Activator.CreateInstance(t, true);
                    FillDefaults(v, depth + 1);
                    f.SetValue(o, v);
                }
            }
        }

        /// <summary>A copy of a field's value: arrays, lists and serialisable classes copied, references into the copied hierarchy remapped.</summary>
        internal static object CloneValue(object v, IDictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object r) ? r : o;
                case string _: return v;
                case Array a:
                    var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map), i);
                    return copy;
                case IDictionary d: return Activator.CreateInstance(v.GetType(), d);
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) list.Add(CloneValue(e, map));
                    return list;
            }
            Type t = v.GetType();
            if (t.IsValueType || !IsSerializableClass(t)) return v;
            object n = Activator.CreateInstance(t, true);
            foreach (FieldInfo f in SerializedFields(t)) f.SetValue(n, CloneValue(f.GetValue(v), map));
            return n;
        }

        /// <summary>Copies a component's state: every field of the engine's own types, the serialised fields of the game's.</summary>
        internal static void CopyComponent(Component from, Component to, IDictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                if (!IsEngineType(t)) continue;
                foreach (FieldInfo f in t.GetFields(Fields)) f.SetValue(to, CloneValue(f.GetValue(from), map));
            }
            foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, CloneValue(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            // Assets and other non-scene objects are copied memberwise here, so arrays, lists and
            // nested objects stay shared with the original, and unserialised fields carry over.
            // Unity's Instantiate copies them through its serialiser instead.
            if (original is ScriptableObject || original is Material || !(original is GameObject || original is Component))
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Engine.wakeSuppressed++;
            GameObject root;
            try
            {
                root = CopyTree(source, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) Serializer.CopyComponent(c, (Component)pair.Value, map);
                root.name = source.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, false);
                else { root.transform.position = source.transform.position; root.transform.rotation = source.transform.rotation; }
                if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
            }
            finally { Engine.wakeSuppressed--; }
            Engine.Wake(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject g, IDictionary<object, object> map)
        {
            Transform from = g.transform;
            var n = new GameObject(g.name, from is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { tag = g.tag };
            n.SetActive(g.activeSelf);
            map[g] = n;
            map[from] = n.transform;
            n.transform.localPosition = from.localPosition;
            n.transform.localRotation = from.localRotation;
            n.transform.localScale = from.localScale;
            if (from is RectTransform rt) ((RectTransform)n.transform).sizeDelta = rt.sizeDelta;
            foreach (Component c in g.components.Where(c => !(c is Transform)))
                map[c] = n.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in from.children)
                CopyTree(child.gameObject, map).transform.SetParent(n.transform, false);
            return n;
        }
    }

    public static class JsonUtility
    {
        static readonly Dictionary<int, Object> referenced = new Dictionary<int, Object>();

        public static string ToJson(object obj)
        {
            var sb = new StringBuilder();
            WriteObject(sb, obj);
            return sb.ToString();
        }

        /// <summary>
        /// Any class can be created here, including MonoBehaviour and ScriptableObject types.
        /// Unity's JsonUtility.FromJson refuses those types with an exception.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            return (T)ReadObject(typeof(T), doc.RootElement);
        }

        static void WriteObject(StringBuilder sb, object obj)
        {
            sb.Append('{');
            bool first = true;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (!first) sb.Append(',');
                first = false;
                sb.Append('"').Append(f.Name).Append("\":");
                WriteValue(sb, f.GetValue(obj), f.FieldType);
            }
            sb.Append('}');
        }

        static IEnumerable<FieldInfo> Fields(Type t) => t.Assembly == typeof(Object).Assembly
            ? t.GetFields(BindingFlags.Instance | BindingFlags.Public) : Serializer.SerializedFields(t);

        static void WriteValue(StringBuilder sb, object v, Type type)
        {
            switch (v)
            {
                case null when typeof(Object).IsAssignableFrom(type): sb.Append("{\"instanceID\":0}"); break;
                case null when type == typeof(string): sb.Append("\"\""); break;
                case null: sb.Append(type.IsArray || type.IsGenericType ? "[]" : "{}"); break;
                case Object o: referenced[o.GetInstanceID()] = o; sb.Append("{\"instanceID\":").Append(o.GetInstanceID()).Append('}'); break;
                case string s: sb.Append(JsonSerializer.Serialize(s)); break;
                case bool b: sb.Append(b ? "true" : "false"); break;
                case Enum e: sb.Append(Convert.ToInt64(e)); break;
                case float f: sb.Append(f.ToString("R", CultureInfo.InvariantCulture)); break;
                case double d: sb.Append(d.ToString("R", CultureInfo.InvariantCulture)); break;
                case IList list:
                    sb.Append('[');
                    Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    for (int i = 0; i < list.Count; i++) { if (i > 0) sb.Append(','); WriteValue(sb, list[i], element); }
                    sb.Append(']');
                    break;
                default:
                    if (v.GetType().IsPrimitive) sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
                    else WriteObject(sb, v);
                    break;
            }
        }

        static object ReadObject(Type type, JsonElement e)
        {
            object obj = Activator.CreateInstance(type, true);
            foreach (FieldInfo f in Fields(type))
                if (e.TryGetProperty(f.Name, out JsonElement p)) f.SetValue(obj, ReadValue(f.FieldType, p));
            return obj;
        }

        static object ReadValue(Type type, JsonElement e)
        {
            if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ToString();
            if (type == typeof(bool)) return e.ValueKind == JsonValueKind.True;
            if (type.IsEnum) return Enum.ToObject(type, e.GetInt64());
            if (type.IsPrimitive) return Convert.ChangeType(e.GetDouble(), type, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(type))
                return e.TryGetProperty("instanceID", out JsonElement id) && referenced.TryGetValue(id.GetInt32(), out Object o) && o ? o : null;
            if (type.IsArray || type.IsGenericType)
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = e.EnumerateArray().Select(x => ReadValue(element, x)).ToList();
                if (!type.IsArray) { var list = (IList)Activator.CreateInstance(type); items.ForEach(i => list.Add(i)); return list; }
                var array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }
            return ReadObject(type, e);
        }
    }
}
