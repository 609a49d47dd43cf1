// Stand-in for Unity's GameObject: a named, tagged node of the scene tree holding components, with active state and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfRaw = true;
        internal bool inScene;
        readonly Transform tr;
        string objTag = "Untagged";

        public GameObject() : this("New Game Object", true) { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            tr = new Transform();
            AttachRaw(tr);
            if (register) EngineLoop.Register(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public string tag { get => objTag; set => objTag = value ?? "Untagged"; }
        public int layer { get; set; }
        public bool CompareTag(string t) => objTag == t;

        public bool activeSelf => activeSelfRaw;
        public bool activeInHierarchy => activeSelfRaw && (tr.parent == null ? inScene : tr.parent.gameObject.activeInHierarchy);
        // Active by the activeSelf chain alone (also for prefab assets, which are not in the scene).
        internal bool ActiveChain => activeSelfRaw && (tr.parent == null || tr.parent.gameObject.ActiveChain);

        public void SetActive(bool value)
        {
            if (activeSelfRaw == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfRaw = value;
            bool now = activeInHierarchy;
            if (!was && now) EngineLoop.Activate(this);
            else if (was && !now) EngineLoop.Deactivate(this);
        }

        internal void AttachRaw(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        // ---------- components ----------
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return tr;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            AttachRaw(c);
            if (inScene) EngineLoop.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in components) if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }
        public T[] GetComponents<T>() { var l = new List<T>(); GetComponents(l); return l.ToArray(); }
        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (var c in components) if (!c.destroyed && c is T t) results.Add(t);
        }
        public Component[] GetComponents(Type type)
        {
            var l = new List<Component>();
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) l.Add(c);
            return l.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var l = new List<Component>();
            Collect(type, includeInactive, l, true);
            return l.Count > 0 ? l[0] : null;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); GetComponentsInChildren(includeInactive, l); return l.ToArray(); }
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            var l = new List<Component>();
            Collect(typeof(T), includeInactive, l, false);
            foreach (var c in l) results.Add((T)(object)c);
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var l = new List<Component>();
            Collect(type, includeInactive, l, false);
            return l.ToArray();
        }

        void Collect(Type type, bool includeInactive, List<Component> into, bool first)
        {
            if (!includeInactive && !ActiveChain) return;
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) { into.Add(c); if (first) return; }
            for (int i = 0; i < tr.childCount; i++)
            {
                tr.GetChild(i).gameObject.Collect(type, includeInactive, into, first);
                if (first && into.Count > 0) return;
            }
        }

        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = tr; t != null; t = t.parent)
                if (t.gameObject.ActiveChain) { var c = t.gameObject.GetComponent(type); if (c != null) return c; }
            return null;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            for (Transform t = tr; t != null; t = t.parent)
                if (includeInactive || t.gameObject.ActiveChain)
                    foreach (var c in t.gameObject.components) if (!c.destroyed && c is T x) l.Add(x);
            return l.ToArray();
        }

        // ---------- messages ----------
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        bool Broadcast(string methodName, object parameter)
        {
            bool any = Deliver(methodName, parameter);
            for (int i = 0; i < tr.childCount; i++) any |= tr.GetChild(i).gameObject.Broadcast(methodName, parameter);
            return any;
        }
        // Messages are not sent to objects that are inactive in the scene.
        bool Deliver(string methodName, object value)
        {
            bool any = false;
            if (inScene && !activeInHierarchy) return false;
            foreach (var c in components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                MethodInfo m = EngineLoop.FindMessage(c.GetType(), methodName, value);
                if (m == null) continue;
                any = true;
                var ps = m.GetParameters();
                object r = EngineLoop.CallMethod(c, m, ps.Length == 0 ? null : new[] { value });
                if (r is System.Collections.IEnumerator e) ((MonoBehaviour)c).StartCoroutine(e);
            }
            return any;
        }

        // ---------- finding ----------
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (var go in EngineLoop.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (slash < 0) { if (go.name == name) return go; continue; }
                if (go.transform.parent != null || go.name != first) continue;
                var t = go.transform.Find(path.Substring(slash + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in EngineLoop.AllObjects()) if (go.activeInHierarchy && go.objTag == tag) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var l = new List<GameObject>();
            foreach (var go in EngineLoop.AllObjects()) if (go.activeInHierarchy && go.objTag == tag) l.Add(go);
            return l.ToArray();
        }
    }
}
