// Stand-in for Unity's player loop (not Unity API): EngineLoop.Frame() runs one frame - Start, FixedUpdate,
// Physics2D.Simulate, Update, coroutines, LateUpdate, end-of-frame coroutines, then the destroy
// queue and pending scene loads. It keeps the registry of live objects. Messages finds and calls the life-cycle
// and SendMessage methods by reflection (private and inherited ones too), cached per type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> s_gameObjects = new List<GameObject>();
        internal static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Object> s_destroyQueue = new List<Object>();
        static readonly List<(Object obj, double at)> s_delayed = new List<(Object, double)>();
        static readonly Stack<List<Behaviour>> s_defer = new Stack<List<Behaviour>>();
        internal static bool s_inFrame;

        /// <summary>Exceptions thrown by game code during messages and coroutines (logged, as Unity does, then kept here).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>Raised by Reset, for other stand-ins that keep static state.</summary>
        public static event Action OnReset;

        /// <summary>Runs one frame of 1/60 s of unscaled time.</summary>
        public static void Frame()
        {
            if (s_inFrame) throw new InvalidOperationException("EngineLoop.Frame called during a frame");
            s_inFrame = true;
            try
            {
                Time.Advance();
                RunStarts();
                // FixedUpdate and the 2D physics step run exactly once per frame here, stepped by
                // fixedDeltaTime. Unity instead runs as many fixed steps as the accumulated time
                // calls for, which may be none or several in one frame.
                if (Time.timeScale > 0f)
                {
                    CallAll("FixedUpdate");
                    Physics2D.Simulate(Time.fixedDeltaTime);
                    RunStarts();
                }
                CallAll("Update");
                RunCoroutines(false);
                CallAll("LateUpdate");
                RunCoroutines(true);
                Input.EndFrame();
                FlushDestroys();
            }
            finally { s_inFrame = false; }
            SceneManager.RunPending();
            Compact();
        }

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void RunSeconds(float seconds)
        {
            for (int n = (int)Math.Round(seconds / FrameTime); n > 0; n--) Frame();
        }

        /// <summary>Destroys every object and clears the static state (time, input, prefs, scenes).</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_gameObjects.ToArray())
                if (!go.m_destroyed && ReferenceEquals(go.transform.m_parent, null)) DestroyNow(go);
            s_gameObjects.Clear(); s_behaviours.Clear(); s_coroutines.Clear();
            s_destroyQueue.Clear(); s_delayed.Clear(); s_defer.Clear();
            s_inFrame = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            SceneManager.ResetState();
            Exceptions.Clear();
            OnReset?.Invoke();
        }

        static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (Behaviour b in s_behaviours.ToArray())
                {
                    if (!b.m_live || b.m_started || b.m_destroyed) continue;
                    b.m_started = any = true;
                    if (Messages.Call(b, "Start") is IEnumerator routine && b is MonoBehaviour mb) mb.StartCoroutine(routine);
                }
            }
        }

        static void CallAll(string message)
        {
            foreach (Behaviour b in s_behaviours.ToArray())
                if (b.m_live && b.m_started && !b.m_destroyed) Messages.Call(b, message);
        }

        // ---- coroutines ----
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done) continue;
                if (!Object.Alive(co.m_owner)) { co.m_done = true; continue; }
                if (endOfFrame != co.m_wait is WaitForEndOfFrame) continue;
                if (!endOfFrame && co.m_stepFrame == Time.frameCount) continue;
                bool ready = co.m_wait switch
                {
                    WaitForSeconds _ => Time.s_time >= co.m_until - 1e-6,
                    Coroutine c => c.m_done,
                    AsyncOperation op => op.isDone,
                    _ => true,
                };
                if (ready) Step(co);
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        /// <summary>Runs a coroutine up to its next yield (into nested enumerators, out of finished ones).</summary>
        internal static void Step(Coroutine co)
        {
            co.m_stepFrame = Time.frameCount;
            co.m_wait = null;
            while (!co.m_done)
            {
                if (co.m_stack.Count == 0) { co.m_done = true; break; }
                IEnumerator e = co.m_stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Report(ex); co.m_done = true; break; }
                if (co.m_done) break;
                if (!more) { co.m_stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator nested) { co.m_stack.Push(nested); continue; }
                if (y is WaitForSeconds w) co.m_until = Time.s_time + w.m_seconds;
                co.m_wait = y;
                break;
            }
            // Coroutines that yielded this one go on at once, as in Unity.
            if (co.m_done)
                foreach (Coroutine w in s_coroutines.ToArray())
                    if (ReferenceEquals(w.m_wait, co) && !w.m_done) Step(w);
        }

        // ---- deferred Awake/OnEnable while a tree is being made ----
        internal static void BeginDefer() => s_defer.Push(new List<Behaviour>());
        internal static void EndDefer()
        {
            List<Behaviour> list = s_defer.Pop();
            foreach (Behaviour b in list) b.m_queued = false;
            foreach (Behaviour b in list) b.Refresh();
        }
        internal static bool Defer(Behaviour b)
        {
            if (s_defer.Count == 0) return false;
            if (!b.m_queued) { b.m_queued = true; s_defer.Peek().Add(b); }
            return true;
        }

        // ---- destroying ----
        internal static void QueueDestroy(Object o, float t)
        {
            if (t > 0f) s_delayed.Add((o, Time.s_time + t));
            else if (!s_destroyQueue.Contains(o)) s_destroyQueue.Add(o);
        }

        static void FlushDestroys()
        {
            foreach (var d in s_delayed.ToArray())
            {
                if (Time.s_time < d.at - 1e-6) continue;
                s_delayed.Remove(d);
                s_destroyQueue.Add(d.obj);
            }
            while (s_destroyQueue.Count > 0)
            {
                Object o = s_destroyQueue[0];
                s_destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        /// <summary>OnDisable then OnDestroy on the behaviours; the objects then compare equal to null.</summary>
        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o)) return;
            if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            var comps = new List<Component>();
            GameObject go = o as GameObject;
            bool isGameObject = !ReferenceEquals(go, null);
            if (isGameObject) CollectTree(go, comps);
            else if (o is Component c) comps.Add(c);
            else if (o is ScriptableObject) { Messages.Call(o, "OnDisable"); Messages.Call(o, "OnDestroy"); }
            foreach (Component c in comps)
            {
                if (c is Behaviour b && b.m_live) { b.m_live = false; Messages.Call(b, "OnDisable"); }
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (Component c in comps)
                if (c is Behaviour b && b.m_awoken && !b.m_destroyed) Messages.Call(b, "OnDestroy");
            foreach (Component c in comps)
            {
                c.m_destroyed = true;
                c.m_gameObject.m_destroyed |= isGameObject;
            }
            o.m_destroyed = true;
            if (isGameObject) go.transform.m_parent?.m_children.Remove(go.transform);
            else if (comps.Count > 0) comps[0].m_gameObject.m_components.Remove(comps[0]);
        }

        static void CollectTree(GameObject go, List<Component> into)
        {
            into.AddRange(go.m_components);
            foreach (Transform t in go.transform.m_children) CollectTree(t.gameObject, into);
        }

        static void Compact()
        {
            s_gameObjects.RemoveAll(g => g.m_destroyed);
            s_behaviours.RemoveAll(b => b.m_destroyed);
        }

        internal static void Report(Exception ex)
        {
            Exceptions.Add(ex);
            Debug.LogException(ex);
        }
    }

    /// <summary>Finds message methods by name (public or not, declared on the type or a base), cached per type.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, bool), MethodInfo> s_cache = new Dictionary<(Type, string, bool), MethodInfo>();

        static MethodInfo Find(Type type, string name, bool allowParam)
        {
            if (s_cache.TryGetValue((type, name, allowParam), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && !m.IsGenericMethodDefinition && (n == 0 || (allowParam && n == 1))) { found = m; break; }
                }
            }
            return s_cache[(type, name, allowParam)] = found;
        }

        /// <summary>Calls a parameterless life-cycle method if the object has one; returns its result.</summary>
        internal static object Call(object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, false);
            return m == null ? null : Run(target, m, null);
        }

        /// <summary>Calls a method taking no parameter or one (given value); false if there is none.</summary>
        internal static bool Send(object target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name, true);
            if (m != null) Run(target, m, m.GetParameters().Length == 0 ? null : new[] { value });
            return m != null;
        }

        static object Run(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { EngineLoop.Report(e.InnerException ?? e); return null; }
        }
    }
}
