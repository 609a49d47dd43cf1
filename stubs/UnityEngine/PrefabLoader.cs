// Stand-in for Unity's prefab assets: builds an object tree (kept out of the scene, not awake) from the JSON prefab format of DESIGN.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        static readonly JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        internal static GameObject Load(string json, string path)
        {
            using var doc = JsonDocument.Parse(json, options);
            var pending = new List<KeyValuePair<Component, JsonElement>>();
            GameObject root = Build(doc.RootElement, null, pending, path);
            foreach (var p in pending)
                foreach (var prop in p.Value.EnumerateObject())
                    if (prop.Name != "type") SetMember(p.Key, prop.Name, prop.Value, root, path);
            return root;
        }

        static GameObject Build(JsonElement e, Transform parent, List<KeyValuePair<Component, JsonElement>> pending, string path)
        {
            var go = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : "GameObject", false);
            Transform t = go.transform;
            if (parent != null) t.SetParentRaw(parent);
            if (e.TryGetProperty("active", out var a)) go.activeSelfRaw = a.GetBoolean();
            if (e.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
            if (e.TryGetProperty("layer", out var layer)) go.layer = layer.GetInt32();
            if (e.TryGetProperty("position", out var pos)) t.localPosition = (Vector3)Convert(pos, typeof(Vector3), go, path);
            if (e.TryGetProperty("euler", out var eu)) t.localEulerAngles = (Vector3)Convert(eu, typeof(Vector3), go, path);
            if (e.TryGetProperty("scale", out var sc)) t.localScale = (Vector3)Convert(sc, typeof(Vector3), go, path);
            if (e.TryGetProperty("components", out var comps))
                foreach (var c in comps.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    Type type = FindComponentType(typeName);
                    if (type == null) { Debug.LogError("Prefab " + path + ": unknown component type " + typeName); continue; }
                    Component comp = type == typeof(Transform) ? t : (Component)Activator.CreateInstance(type, true);
                    if (comp != t) go.AttachRaw(comp);
                    pending.Add(new KeyValuePair<Component, JsonElement>(comp, c));
                }
            if (e.TryGetProperty("children", out var children))
                foreach (var c in children.EnumerateArray()) Build(c, t, pending, path);
            return go;
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        internal static Type FindComponentType(string name)
        {
            lock (types)
            {
                if (types.TryGetValue(name, out var t)) return t;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (asm.IsDynamic) continue;
                    Type[] all;
                    try { all = asm.GetTypes(); } catch (ReflectionTypeLoadException ex) { all = ex.Types; }
                    foreach (var x in all)
                        if (x != null && (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x)) { t = x; break; }
                    if (t != null) break;
                }
                if (t != null) types[name] = t;
                return t;
            }
        }

        // Sets a public or [SerializeField] field, or a public settable property, of that name.
        internal static void SetMember(object target, string member, JsonElement value, GameObject root, string path)
        {
            Type type = target.GetType();
            foreach (var f in Object.AllFields(type))
                if (f.Name == member && !f.IsStatic && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null))
                {
                    f.SetValue(target, Convert(value, f.FieldType, root, path));
                    return;
                }
            var p = type.GetProperty(member, BindingFlags.Instance | BindingFlags.Public);
            if (p != null && p.CanWrite && p.GetSetMethod() != null)
            {
                p.SetValue(target, Convert(value, p.PropertyType, root, path));
                return;
            }
            Debug.LogWarning("Prefab " + path + ": " + type.Name + " has no field " + member);
        }

        static object Convert(JsonElement v, Type t, GameObject root, string path)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("res", out var res))
                {
                    bool comp = typeof(Component).IsAssignableFrom(t);
                    Object o = Resources.Load(res.GetString(), comp ? typeof(GameObject) : t);
                    if (o == null) Debug.LogWarning("Prefab " + path + ": no resource " + res.GetString());
                    return comp && o is GameObject g ? g.GetComponent(t) : o;
                }
                if (v.ValueKind == JsonValueKind.String)
                {
                    Transform found = root.transform.Find(v.GetString());
                    if (found == null) { Debug.LogWarning("Prefab " + path + ": no object at " + v.GetString()); return null; }
                    if (t.IsAssignableFrom(typeof(GameObject))) return found.gameObject;
                    Component c = found.GetComponent(t);
                    if (c == null) Debug.LogWarning("Prefab " + path + ": no " + t.Name + " on " + v.GetString());
                    return c;
                }
                throw new FormatException("Prefab " + path + ": bad reference " + v);
            }
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.Number ? v.GetDouble() != 0 : v.GetBoolean();
            if (t.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive || t == typeof(decimal))
            {
                double d = v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetDouble();
                return System.Convert.ChangeType(d, t, CultureInfo.InvariantCulture);
            }
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                var arr = Array.CreateInstance(et, v.GetArrayLength());
                int i = 0;
                foreach (var e in v.EnumerateArray()) arr.SetValue(Convert(e, et, root, path), i++);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(t);
                foreach (var e in v.EnumerateArray()) list.Add(Convert(e, et, root, path));
                return list;
            }
            if (v.ValueKind == JsonValueKind.Array)
            {
                // Vector2/3/4, Color, Quaternion, Rect, Color32 ...: a constructor taking that many numbers.
                int count = v.GetArrayLength();
                foreach (var ctor in t.GetConstructors())
                {
                    var ps = ctor.GetParameters();
                    if (ps.Length != count || !Array.TrueForAll(ps, p => p.ParameterType.IsPrimitive)) continue;
                    var args = new object[count];
                    int i = 0;
                    foreach (var e in v.EnumerateArray()) { args[i] = System.Convert.ChangeType(e.GetDouble(), ps[i].ParameterType, CultureInfo.InvariantCulture); i++; }
                    return ctor.Invoke(args);
                }
                throw new FormatException("Prefab " + path + ": cannot make " + t.Name + " from " + v);
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                object o = Activator.CreateInstance(t, true);
                foreach (var prop in v.EnumerateObject()) SetMember(o, prop.Name, prop.Value, root, path);
                return o;
            }
            throw new FormatException("Prefab " + path + ": cannot make " + t.Name + " from " + v);
        }
    }
}
