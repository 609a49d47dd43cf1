// Stand-in for Unity's player loop: the scene registry, lifecycle messages, coroutines and delayed Destroy, one 1/60 s frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double until;
        public WaitForSecondsRealtime(float time) { until = Time.realtime + time; }
        public override bool keepWaiting => Time.realtime < until - 1e-6;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal bool Done;
        internal object Wait;          // what it waits for: null (a frame), WaitForSeconds, WaitForEndOfFrame, Coroutine, WWW, AsyncOperation
        internal double ResumeAt;
        internal int ResumeFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            Owner = owner; Stack.Push(root);
        }
        internal void Stop()
        {
            Done = true;
            Owner.coroutines.Remove(this);
        }
    }

    public static class EngineLoop
    {
        /// <summary>
        /// Each frame moves the clock on by exactly 1/60 s, while Unity's frame time follows the
        /// real frame rate.
        /// </summary>
        const double Step = 1.0 / 60.0;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();

        public static bool QuitRequested { get; internal set; }

        public static IEnumerable<GameObject> Roots
        {
            get
            {
                foreach (var go in objects.ToArray())
                    if (!go.destroyed && go.transform.parent == null) yield return go;
            }
        }

        // ---------- the frame ----------
        public static void Frame()
        {
            var live = new List<Component>();
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy) live.AddRange(go.components);

            foreach (var c in live)
                if (c is MonoBehaviour mb && !mb.started && Runs(mb))
                {
                    mb.started = true;
                    var m = Lifecycle(mb.GetType(), "Start");
                    if (m != null && CallMethod(mb, m, null) is IEnumerator e && Runs(mb)) mb.StartCoroutine(e);
                }
            foreach (var c in live)
                if (c is MonoBehaviour mb && mb.started && Runs(mb)) Call(mb, "Update");
            foreach (var c in live)
                if (!(c is MonoBehaviour) && !c.destroyed && c.go.activeInHierarchy && (!(c is Behaviour b) || b.m_Enabled))
                {
                    try { c.EngineTick(); } catch (Exception ex) { Debug.LogException(ex); }
                }

            foreach (var co in running.ToArray())
            {
                if (co.Done || co.Wait is WaitForEndOfFrame) continue;
                if (Ready(co)) Advance(co);
            }
            foreach (var c in live)
                if (c is MonoBehaviour mb && mb.started && Runs(mb)) Call(mb, "LateUpdate");

            foreach (var p in pendingDestroy.ToArray())
                if (p.Value <= Time.timeD + 1e-6) { pendingDestroy.Remove(p); if (!Object.IsNull(p.Key)) DestroyNow(p.Key); }

            foreach (var co in running.ToArray())
                if (!co.Done && co.Wait is WaitForEndOfFrame) Advance(co);

            Input.NextFrame();
            running.RemoveAll(co => co.Done);
            objects.RemoveAll(go => go.destroyed);
            Time.Advance(Step);
        }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.m_Enabled && mb.go.activeInHierarchy;

        public static void Reset()
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null)
                {
                    try { DestroyNow(go); } catch (Exception ex) { Debug.LogException(ex); }
                }
            objects.Clear();
            running.Clear();
            pendingDestroy.Clear();
            Time.ResetClock();
            Input.Reset();
            PlayerPrefs.Forget();
            Resources.ClearCache();
            GUIUtility.systemCopyBuffer = "";
            QuitRequested = false;
        }

        // ---------- registry and lifecycle ----------
        internal static void Register(GameObject go)
        {
            if (go.inScene) return;
            go.inScene = true;
            objects.Add(go);
            foreach (var t in go.transform.children.ToArray()) Register(t.gameObject);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.go.activeInHierarchy) AwakeAndEnable(c);
        }

        static bool AwakeAndEnable(Component c)
        {
            if (c.destroyed) return true;
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour) Call((MonoBehaviour)c, "Awake");
            }
            if (!c.go.activeInHierarchy) return false;
            if (c is MonoBehaviour mb && mb.m_Enabled && !mb.enableCalled && !mb.destroyed) CallEnable(mb);
            return c.go.activeInHierarchy;
        }

        // The object has just become active in the hierarchy: Awake (first time) and OnEnable down the tree.
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
                if (!AwakeAndEnable(c)) return;
            foreach (var t in go.transform.children.ToArray())
                if (t.gameObject.activeSelf) Activate(t.gameObject);
        }

        // The object has just stopped being active in the hierarchy: OnDisable down the tree, coroutines end.
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    if (mb.enableCalled) CallDisable(mb);
                    mb.StopAllCoroutines();
                }
            foreach (var t in go.transform.children.ToArray())
                if (t.gameObject.activeSelf) Deactivate(t.gameObject);
        }

        internal static void CallEnable(MonoBehaviour mb) { mb.enableCalled = true; Call(mb, "OnEnable"); }
        internal static void CallDisable(MonoBehaviour mb) { mb.enableCalled = false; Call(mb, "OnDisable"); }

        // ---------- destroy ----------
        internal static void ScheduleDestroy(Object obj, float t) =>
            pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeD + Math.Max(0f, t)));

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.enableCalled) CallDisable(mb);
                DestroyComponent(c);
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToArray()) DestroyComponent(c);
            foreach (var t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
            go.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (mb.awoken) Call(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (var go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                else foreach (var c in go.components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---------- messages by reflection ----------
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        // A method of that name with the given parameter count (-1: 1 if any else 0), of any visibility, on the type or its bases.
        static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (methodCache.TryGetValue(key, out var found)) return found;
            for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == paramCount) { found = m; break; }
            methodCache[key] = found;
            return found;
        }

        internal static MethodInfo Lifecycle(Type type, string name) => FindMethod(type, name, 0);

        internal static MethodInfo FindMessage(Type type, string name, object arg)
        {
            MethodInfo one = FindMethod(type, name, 1), zero = FindMethod(type, name, 0);
            if (arg != null && one != null && one.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) return one;
            return zero ?? one;
        }

        internal static object CallMethod(object target, MethodInfo m, object[] args)
        {
            if (args != null)
            {
                var ps = m.GetParameters();
                if (ps.Length == 1 && args[0] == null && ps[0].ParameterType.IsValueType) args = new[] { Activator.CreateInstance(ps[0].ParameterType) };
            }
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); return null; }
        }

        static void Call(MonoBehaviour mb, string message)
        {
            var m = Lifecycle(mb.GetType(), message);
            if (m == null) return;
            object r = CallMethod(mb, m, null);
            // Any lifecycle message that returns an IEnumerator, Update and LateUpdate among them,
            // is run as a coroutine here, while Unity accepts Start as a coroutine but reports a
            // script error for Update and LateUpdate.
            if (r is IEnumerator e && mb.go.activeInHierarchy && !mb.destroyed) mb.StartCoroutine(e);
        }

        // ---------- coroutines ----------
        internal static void StartRoutine(Coroutine c)
        {
            running.Add(c);
            Advance(c);
        }

        static bool Ready(Coroutine c)
        {
            switch (c.Wait)
            {
                case null: return Time.frameCount >= c.ResumeFrame;
                case WaitForSeconds _: return Time.frameCount >= c.ResumeFrame && Time.timeD >= c.ResumeAt - 1e-6;
                case Coroutine other: return other.Done;
                case WWW www: return www.isDone;
                case AsyncOperation op: return op.isDone && Time.frameCount >= c.ResumeFrame;
                default: return Time.frameCount >= c.ResumeFrame;
            }
        }

        static void Advance(Coroutine c)
        {
            while (!c.Done)
            {
                IEnumerator top = c.Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.Stop(); return; }
                if (c.Done) return;
                if (!more)
                {
                    c.Stack.Pop();
                    if (c.Stack.Count == 0) { c.Stop(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.Stack.Push(nested); continue; }
                c.Wait = y is YieldInstruction || y is WWW || y is AsyncOperation ? y : null;
                c.ResumeFrame = Time.frameCount + 1;
                if (y is WaitForSeconds ws) c.ResumeAt = Time.timeD + ws.seconds;
                return;
            }
        }
    }
}
