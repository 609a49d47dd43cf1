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
        internal GameObject(string name, bool register)
        {
            this.name = name;
            tr = new Transform();
            AttachRaw(tr);
            if (register) EngineLoop.Register(this);
        }

        public Transform transform => tr;
        public string tag { get => objTag; set => objTag = value ?? "Untagged"; }
        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31 and reports an error for
        /// any other value.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// A tag that is not defined simply compares false here, while Unity reports an error for
        /// it.
        /// </summary>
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
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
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
        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (var c in components) if (!c.destroyed && c is T t) l.Add(t);
            return l.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var l = new List<Component>();
            Collect(type, includeInactive, l, true);
            return l.Count > 0 ? l[0] : null;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<Component>();
            Collect(typeof(T), includeInactive, l, false);
            return l.ConvertAll(c => (T)(object)c).ToArray();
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

        // ---------- messages ----------
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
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
    }
}
