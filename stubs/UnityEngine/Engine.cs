// Stand-in for Unity's engine: the player loop (lifecycle messages, Invoke, coroutines, destruction,
// scene loads) that the host steps one fixed frame at a time. Engine is host-side, not Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, -1f));
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, repeatRate));
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);
        public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => i.owner == (object)this && i.method == methodName);

        /// <summary>
        /// The routine runs to its first yield at once, even on an inactive object. Unity refuses
        /// to start a coroutine there and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            Engine.Advance(c);
            return c;
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> waitUntil;
    }
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
    }

    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int wakeSuppressed;

        internal sealed class Invocation
        {
            public readonly MonoBehaviour owner; public readonly string method; public float due; public readonly float repeat;
            public Invocation(MonoBehaviour owner, string method, float due, float repeat) { this.owner = owner; this.method = method; this.due = due; this.repeat = repeat; }
        }

        // ---- host side ----
        /// <summary>Runs one frame: Start, triggers, Update, Invoke, coroutines, LateUpdate, destruction, scene load.</summary>
        public static void Step()
        {
            Time.BeginFrame();
            List<Component> all = AllActiveObjects().SelectMany(g => g.components).ToList();
            foreach (var mb in all.OfType<MonoBehaviour>())
                if (mb.live && !mb.started && !mb.destroyed) { mb.started = true; Send(mb, "Start"); }
            Physics.SendTriggers();
            foreach (Component c in all)
            {
                if (c.destroyed) continue;
                if (c is MonoBehaviour m) { if (m.live && m.started) Send(m, "Update"); }
                else if (!(c is Behaviour b) || b.isActiveAndEnabled) c.EngineUpdate();
            }
            foreach (var inv in invokes.ToList())
            {
                if (inv.due > Time.time || !invokes.Contains(inv)) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (inv.repeat >= 0) inv.due += Math.Max(inv.repeat, 1e-6f); else invokes.Remove(inv);
                Send(inv.owner, inv.method);
            }
            foreach (var co in coroutines.ToList())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                if (co.waitUntil == null || co.waitUntil()) Advance(co);
            }
            foreach (var mb in all.OfType<MonoBehaviour>()) if (mb.live && mb.started && !mb.destroyed) Send(mb, "LateUpdate");
            DestroyPending();
            SceneManager.LoadPending();
        }

        /// <summary>The end of a frame: what was destroyed during it goes.</summary>
        static void DestroyPending()
        {
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        /// <summary>Runs frames for that many seconds of real time (60 a second, whatever Time.timeScale is).</summary>
        public static void Run(float seconds) { for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n; i++) Step(); }

        /// <summary>Destroys every object, kept ones too, and drops pending invokes and coroutines: a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject g in roots.ToList()) DestroyNow(g);
            destroyQueue.Clear(); invokes.Clear(); coroutines.Clear();
            Physics.Reset();
            Input.ResetAll();
            Time.timeScale = 1f;
            Time.time = 0f;
            Debug.isDebugBuild = true;
        }

        /// <summary>Builds a scene with waking held back, then wakes what it built (as Unity's loader does).</summary>
        internal static void Build(Action builder)
        {
            wakeSuppressed++;
            try { builder?.Invoke(); }
            finally { wakeSuppressed--; }
            foreach (GameObject g in roots.ToList()) Wake(g);
            DestroyPending(); // the load ends its frame: what the new scene's Awake destroyed is gone before any Start
        }

        // ---- object tree ----
        internal static IEnumerable<GameObject> Subtree(GameObject g, bool activeOnly)
        {
            if (activeOnly && !g.activeSelf) yield break;
            yield return g;
            foreach (Transform t in g.transform.children.ToList())
                foreach (GameObject c in Subtree(t.gameObject, activeOnly)) yield return c;
        }
        internal static IEnumerable<GameObject> AllActiveObjects() => roots.ToList().SelectMany(r => Subtree(r, true)).Where(g => !g.destroyed);

        // ---- lifecycle ----
        internal static void Wake(GameObject g)
        {
            if (wakeSuppressed > 0 || g.destroyed || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToList())
            {
                if (c.destroyed) continue;
                if (!c.awoken) { c.awoken = true; if (c is MonoBehaviour) Send(c, "Awake"); }
                if (c is Behaviour b && b.enabled && !b.live && g.activeInHierarchy) Enable(b);
            }
            foreach (Transform t in g.transform.children.ToList()) Wake(t.gameObject);
        }
        internal static void Enable(Behaviour b) { b.live = true; if (b is MonoBehaviour) Send(b, "OnEnable"); }
        internal static void SendDisable(Behaviour b) { b.live = false; if (b is MonoBehaviour) Send(b, "OnDisable"); }
        internal static void Disable(GameObject g)
        {
            foreach (GameObject s in Subtree(g, false).ToList())
                foreach (Behaviour b in s.components.OfType<Behaviour>().ToList()) if (b.live) SendDisable(b);
        }

        /// <summary>
        /// A Transform only gets marked destroyed here. Unity does not allow destroying a Transform
        /// and leaves it in place.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                Disable(g);
                foreach (GameObject s in Subtree(g, false).ToList())
                {
                    foreach (Component c in s.components.ToList()) { if (c.awoken && c is MonoBehaviour) Send(c, "OnDestroy"); c.destroyed = true; }
                    s.destroyed = true;
                }
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform); else roots.Remove(g);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.live) SendDisable(b);
                if (c.awoken && c is MonoBehaviour) Send(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        internal static void DestroyScene()
        {
            foreach (GameObject g in roots.Where(r => !r.keepOnLoad).ToList()) DestroyNow(g);
            destroyQueue.Clear();
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                if (m != null) break;
            }
            return methods[(type, name)] = m;
        }

        internal static void Send(Object target, string name, object arg = null)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { LogException(target, name, e.InnerException); }
        }
        internal static void LogException(Object target, string name, Exception e)
        {
            string where = target is Component c ? c.gameObject.name : target.name;
            Console.Error.WriteLine($"Exception in {target.GetType().Name}.{name} on '{where}': {e.GetType().Name}: {e.Message}\n{e.StackTrace}");
        }

        // ---- coroutines ----
        internal static void Advance(Coroutine co)
        {
            co.waitUntil = null;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(co.owner, "coroutine", e); more = false; co.stack.Clear(); }
                if (!more) { if (co.stack.Count > 0) co.stack.Pop(); continue; }
                switch (top.Current)
                {
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    case AsyncOperation op: co.waitUntil = () => op.isDone; return;
                    // A yielded Coroutine lands here too and waits one frame. In Unity, yielding a
                    // Coroutine waits until that coroutine finishes.
                    default: { int frame = Time.frameCount; co.waitUntil = () => Time.frameCount > frame; return; }
                }
            }
            coroutines.Remove(co);
        }
    }
}
