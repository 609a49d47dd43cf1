// Stand-in for Unity's Object: names, identity, "destroyed equals null", Instantiate (tree copy), Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Only HideAndDontSave is declared here, while Unity's HideFlags also has None,
    /// HideInHierarchy, HideInInspector, DontSave and other flags.
    /// </summary>
    [Flags]
    public enum HideFlags { HideAndDontSave = 61 }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        internal bool destroyed;
        string objName = "";

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objName;
        internal virtual void SetName(string value) { objName = value ?? ""; }

        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => instanceId;
        public override int GetHashCode() => instanceId;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        // ---------- Instantiate ----------
        public static Object Instantiate(Object original) => Clone(original, null);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        static Object Clone(Object original, Transform parent)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // An asset (material, clip, ...): a field-by-field copy with a new identity.
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                foreach (var f in AllFields(original.GetType()))
                    if (!f.IsInitOnly && !f.IsStatic) f.SetValue(copy, f.GetValue(original));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CopyTree(srcGo, map);
            foreach (var pair in map)
                if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
            clone.name = srcGo.name + "(Clone)";
            clone.transform.SetParentRaw(parent);
            EngineLoop.Register(clone);
            if (clone.activeInHierarchy) EngineLoop.Activate(clone);
            return original is Component ? map[original] : clone;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false);
            map[src] = go;
            go.tag = src.tag; go.layer = src.layer; go.activeSelfRaw = src.activeSelf; go.hideFlags = src.hideFlags;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachRaw(nc);
                map[c] = nc;
            }
            for (int i = 0; i < st.childCount; i++)
            {
                var child = CopyTree(st.GetChild(i).gameObject, map);
                child.transform.SetParentRaw(t);
            }
            return go;
        }

        // Serialized fields: public or [SerializeField], not static, const, readonly or [NonSerialized].
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            foreach (var f in AllFields(type))
            {
                if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                yield return f;
            }
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        internal static List<FieldInfo> AllFields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out var list)) return list;
                list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        list.Add(f);
                fieldCache[type] = list;
                return list;
            }
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(src.GetType()))
            {
                object v = CopyValue(f.GetValue(src), f.FieldType, map, 0);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        static readonly object Skip = new object();
        static bool Serializable(Type t) => t.IsSerializable && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);

        static object CopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (depth > 7) return Skip;
            if (v is Array arr)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) { var e = CopyValue(arr.GetValue(i), t.GetElementType(), map, depth + 1); if (e != Skip) na.SetValue(e, i); }
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) { var c = CopyValue(e, t.GetGenericArguments()[0], map, depth + 1); nl.Add(c == Skip ? null : c); }
                return nl;
            }
            if (t.IsValueType)
            {
                object boxed = v; // struct copy; remap references held inside
                foreach (var f in SerializedFields(t)) if (!f.FieldType.IsPrimitive) { var c = CopyValue(f.GetValue(v), f.FieldType, map, depth + 1); if (c != Skip) f.SetValue(boxed, c); }
                return boxed;
            }
            if (Serializable(t))
            {
                object n;
                try { n = Activator.CreateInstance(t, true); } catch { return Skip; }
                foreach (var f in SerializedFields(t)) { var c = CopyValue(f.GetValue(v), f.FieldType, map, depth + 1); if (c != Skip) f.SetValue(n, c); }
                return n;
            }
            return Skip; // not serialized by the engine: the copy keeps what a new instance has
        }

        // ---------- Destroy ----------
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
        /// <summary>
        /// The allowDestroyingAssets argument is ignored in this stub, so an asset is destroyed
        /// like any other object, whereas Unity refuses to destroy assets and logs an error unless
        /// that flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            EngineLoop.DestroyNow(obj);
        }
        /// <summary>
        /// This does nothing in this stub, whereas Unity moves the target's root object into a
        /// scene that survives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        // ---------- Find ----------
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in EngineLoop.FindObjects(type)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var o in EngineLoop.FindObjects(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }
    }
}
