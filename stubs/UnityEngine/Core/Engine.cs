// Stand-in for Unity's player loop: one frame loop with simulated time, the MonoBehaviour lifecycle, object registry and destruction.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop that the start and the tests drive: Step() runs one frame of FrameStep seconds of simulated time.
    /// Order in a frame: input, FixedUpdate, Start, Update, coroutines/Invoke/tweens/awaits, LateUpdate, scene loads, end of frame, destruction.
    /// </summary>
    public static partial class Engine
    {
        public static float FrameStep = 1f / 60f;
        /// <summary>When true, exceptions thrown by project code inside the loop are rethrown instead of only logged.</summary>
        public static bool ThrowExceptions;
        /// <summary>Every exception that project code threw inside the loop since the last Reset.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>Extra per-frame work (tweens, awaits); each runs after Update.</summary>
        internal static readonly List<Action> UpdateHooks = new List<Action>();
        internal static readonly List<Action> LateHooks = new List<Action>();
        /// <summary>Runs when Reset is called (stand-ins clear their own state).</summary>
        public static event Action OnReset;

        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<WeakReference<ScriptableObject>> s_Assets = new List<WeakReference<ScriptableObject>>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Object> s_PendingDestroy = new List<Object>();
        static readonly List<(double due, Action act)> s_Scheduled = new List<(double, Action)>();
        internal static readonly FrameContext SyncContext = new FrameContext();
        public static bool InFrame { get; private set; }

        internal static void Register(GameObject go) { lock (s_GameObjects) s_GameObjects.Add(go); }
        internal static void Register(ScriptableObject so) { lock (s_Assets) s_Assets.Add(new WeakReference<ScriptableObject>(so)); }
        internal static IEnumerable<GameObject> AllGameObjects() { lock (s_GameObjects) return s_GameObjects.Where(g => !g.m_Destroyed).ToArray(); }
        internal static IEnumerable<ScriptableObject> AllScriptableObjects()
        {
            lock (s_Assets) return s_Assets.Select(w => w.TryGetTarget(out var s) ? s : null).Where(s => Object.Alive(s)).ToArray();
        }
        internal static IEnumerable<GameObject> Roots() => AllGameObjects().Where(g => g.m_Transform.m_Parent == null);
        internal static int RootIndex(GameObject go) => Roots().Where(g => g.m_Scene == go.m_Scene).ToList().IndexOf(go);
        internal static void Schedule(float seconds, Action a) => s_Scheduled.Add((Time.s_Time + seconds, a));

        /// <summary>Finds a GameObject by path "Root/Child/Leaf" (from any root) or by name; active ones unless includeInactive.</summary>
        public static GameObject FindGameObject(string pathOrName, bool includeInactive)
        {
            if (string.IsNullOrEmpty(pathOrName)) return null;
            var all = AllGameObjects().Where(g => includeInactive || g.activeInHierarchy).ToList();
            var p = pathOrName.TrimStart('/');
            if (p.Contains('/'))
            {
                var hit = all.FirstOrDefault(g => PathOf(g) == p);
                if (hit != null) return hit;
                return all.FirstOrDefault(g => PathOf(g).EndsWith("/" + p, StringComparison.Ordinal));
            }
            return all.FirstOrDefault(g => g.name == p);
        }
        public static string PathOf(GameObject go)
        {
            var parts = new List<string>();
            for (var t = go.m_Transform; t != null; t = t.m_Parent) parts.Add(t.m_GameObject.name);
            parts.Reverse();
            return string.Join("/", parts);
        }
        public static IReadOnlyList<GameObject> GameObjects => AllGameObjects().ToList();

        /// <summary>Destroys every object, clears input, coroutines, timers and time; for a fresh start (tests).</summary>
        public static void Reset()
        {
            foreach (var go in AllGameObjects()) { go.m_Destroyed = true; foreach (var c in go.m_Components) { c.m_Destroyed = true; (c as MonoBehaviour)?.m_DestroyCts?.Cancel(); } }
            lock (s_GameObjects) s_GameObjects.Clear();
            lock (s_Assets) s_Assets.Clear();
            s_Behaviours.Clear(); s_PendingDestroy.Clear(); s_Scheduled.Clear();
            Coroutines.Clear(); Invoker.Clear(); Input.Reset(); Time.Reset(); Physics2D.ResetSimulation(); Exceptions.Clear();
            SyncContext.Clear();
            SceneManagement.SceneManager.ResetScenes();
            Application.ResetQuit();
            OnReset?.Invoke();
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            var prevCtx = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(SyncContext);
            InFrame = true;
            try
            {
                Time.s_Frame++;
                // Time here is simulated: every frame adds exactly FrameStep to unscaled time and
                // FrameStep times timeScale to game time, however long the frame really took.
                // Unity instead measures the real frame duration. With the default 1/60 and a
                // timeScale of 0.5, deltaTime is about 0.00833 s on every frame.
                Time.s_UnscaledDelta = FrameStep; Time.s_Delta = FrameStep * Time.timeScale;
                Time.s_Unscaled += FrameStep; Time.s_Time += Time.s_Delta;
                Input.BeginFrame();
                // Fixed steps of fixedDeltaTime as many as the game time passed holds (none while paused), each
                // FixedUpdate then the 2D physics step; a long frame is cut to maximumDeltaTime, as Unity does.
                if (Time.s_Time - Time.s_Fixed > Time.maximumDeltaTime) Time.s_Fixed = Time.s_Time - Time.maximumDeltaTime;
                while (Time.s_Fixed + Time.fixedDeltaTime <= Time.s_Time + 1e-9)
                {
                    Time.s_Fixed += Time.fixedDeltaTime;
                    Time.inFixedTimeStep = true;
                    ForEachBehaviour(b => b.m_Started, "FixedUpdate");
                    Guard(() => Physics2D.Simulate(Time.fixedDeltaTime));
                    Time.inFixedTimeStep = false;
                }
                // FixedUpdate above only reaches started behaviours, and Start only runs here. So
                // a behaviour started in this frame gets its first FixedUpdate only in the next
                // frame, whereas Unity runs Start ahead of the frame's fixed steps.
                foreach (var b in s_Behaviours.ToArray()) if (!b.m_Started && b.m_Awoken && b.isActiveAndEnabled) Lifecycle.RunStart(b);
                Input.DeliverUiEvents();
                ForEachBehaviour(b => b.m_Started, "Update");
                SyncContext.RunPending();
                Coroutines.Tick(false);
                Invoker.Tick();
                RunScheduled();
                foreach (var h in UpdateHooks.ToArray()) Guard(h);
                SyncContext.RunPending();
                ForEachBehaviour(b => b.m_Started, "LateUpdate");
                foreach (var h in LateHooks.ToArray()) Guard(h);
                SceneManagement.SceneManager.ProcessLoads();
                Coroutines.Tick(true);
                // Queued destructions are carried out only here, after the end-of-frame coroutine
                // pass. Objects destroyed during the frame therefore still count as alive while
                // WaitForEndOfFrame coroutines resume, including their own. Unity finishes
                // destruction before rendering, and so before those coroutines run.
                ProcessDestroy();
            }
            finally
            {
                InFrame = false;
                SynchronizationContext.SetSynchronizationContext(prevCtx);
            }
        }
        public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }
        /// <summary>Runs frames for the given simulated seconds, calling afterFrame after each.</summary>
        public static void RunFor(double seconds, Action afterFrame = null) { double end = Time.s_Unscaled + seconds - 1e-9; while (Time.s_Unscaled < end) { Step(); afterFrame?.Invoke(); } }
        /// <summary>Runs frames until the condition holds (checked before each frame) or maxSeconds of simulated time pass; returns whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, double maxSeconds)
        {
            double end = Time.s_Unscaled + maxSeconds;
            while (!condition()) { if (Time.s_Unscaled >= end) return condition(); Step(); }
            return true;
        }

        static void RunScheduled()
        {
            if (s_Scheduled.Count == 0) return;
            var due = s_Scheduled.Where(s => s.due <= Time.s_Time).ToList();
            foreach (var d in due) { s_Scheduled.Remove(d); Guard(d.act); }
        }

        static void ForEachBehaviour(Func<MonoBehaviour, bool> filter, string method)
        {
            foreach (var b in s_Behaviours.ToArray())
            {
                if (b.m_Destroyed || !b.isActiveAndEnabled || !filter(b)) continue;
                var a = Lifecycle.Cached(b, method);
                if (a != null) Guard(a);
            }
        }

        public static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Report(e); }
        }
        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException tie && tie.InnerException != null) e = tie.InnerException;
            Exceptions.Add(e);
            Debug.LogException(e);
            if (ThrowExceptions) throw e;
        }

        internal static void QueueDestroy(Object o) { if (!s_PendingDestroy.Contains(o)) s_PendingDestroy.Add(o); }
        static void ProcessDestroy()
        {
            while (s_PendingDestroy.Count > 0)
            {
                var list = s_PendingDestroy.ToArray(); s_PendingDestroy.Clear();
                foreach (var o in list) if (Object.Alive(o)) DestroyNow(o);
            }
        }
        internal static void DestroyNow(Object o)
        {
            switch (o)
            {
                case GameObject go:
                    {
                        foreach (var ch in go.m_Transform.m_Children.ToArray()) DestroyNow(ch.m_GameObject);
                        foreach (var c in go.m_Components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
                        go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
                        go.m_Transform.m_Destroyed = true;
                        go.m_Destroyed = true;
                        lock (s_GameObjects) s_GameObjects.Remove(go);
                        break;
                    }
                case Transform t: Debug.LogError("Can't destroy Transform component of '" + t.name + "'."); break;
                case Component c: DestroyComponent(c); c.m_GameObject?.m_Components.Remove(c); break;
                case ScriptableObject so: Lifecycle.CallByName(so, "OnDisable", null); Lifecycle.CallByName(so, "OnDestroy", null); so.m_Destroyed = true; break;
                default: o.m_Destroyed = true; break;
            }
        }
        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.m_EnabledCalled) { mb.m_EnabledCalled = false; Lifecycle.Call(mb, "OnDisable"); }
                Coroutines.StopAll(mb); Invoker.Cancel(mb, null);
                if (mb.m_Awoken) Lifecycle.Call(mb, "OnDestroy");
                mb.m_DestroyCts?.Cancel();
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
        }
    }

    /// <summary>Posts async continuations (await in project code) back onto the frame loop, as Unity's context does.</summary>
    internal sealed class FrameContext : SynchronizationContext
    {
        readonly Queue<(SendOrPostCallback, object)> q = new Queue<(SendOrPostCallback, object)>();
        public override void Post(SendOrPostCallback d, object state) { lock (q) q.Enqueue((d, state)); }
        /// <summary>
        /// Send always runs the callback at once on the calling thread, even when that is not the
        /// loop's thread. Unity's context does this only on the main thread; from any other thread
        /// it queues the callback and blocks until it has run.
        /// </summary>
        public override void Send(SendOrPostCallback d, object state) => d(state);
        public override SynchronizationContext CreateCopy() => this;
        internal void Clear() { lock (q) q.Clear(); }
        internal void RunPending()
        {
            int n; lock (q) n = q.Count;
            for (int i = 0; i < n; i++)
            {
                (SendOrPostCallback d, object s) item; lock (q) { if (q.Count == 0) return; item = q.Dequeue(); }
                Engine.Guard(() => item.d(item.s));
            }
        }
    }

    /// <summary>Calls Awake/OnEnable/Start/OnDisable/OnDestroy by reflection, on private methods too, as Unity does.</summary>
    internal static class Lifecycle
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<MonoBehaviour, Dictionary<string, Action>> s_Delegates = new System.Runtime.CompilerServices.ConditionalWeakTable<MonoBehaviour, Dictionary<string, Action>>();

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name + "/" + argc);
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue(key, out var m)) return m;
                for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
                    if (m != null) break;
                }
                s_Methods[key] = m;
                return m;
            }
        }
        internal static Action Cached(MonoBehaviour b, string name)
        {
            var d = s_Delegates.GetValue(b, _ => new Dictionary<string, Action>());
            if (!d.TryGetValue(name, out var a))
            {
                var m = FindMethod(b.GetType(), name, 0);
                a = m == null ? null : m.ReturnType == typeof(void) ? (Action)Delegate.CreateDelegate(typeof(Action), b, m) : () => m.Invoke(b, null);
                d[name] = a;
            }
            return a;
        }
        internal static void Call(MonoBehaviour b, string name)
        {
            var m = FindMethod(b.GetType(), name, 0);
            if (m == null) return;
            try
            {
                var r = m.Invoke(b, null);
                if (r is System.Collections.IEnumerator e && b.isActiveAndEnabled) b.StartCoroutine(e);
            }
            catch (Exception e) { Engine.Report(e); }
        }
        internal static void CallByName(Object target, string name, object arg)
        {
            var m = FindMethod(target.GetType(), name, arg == null ? 0 : 1) ?? (arg != null ? null : null);
            if (m == null && arg != null) m = FindMethod(target.GetType(), name, 0);
            if (m == null) return;
            try
            {
                var r = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (r is System.Collections.IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (Exception e) { Engine.Report(e); }
        }

        /// <summary>A newly added component: Awake then OnEnable if its GameObject is active.</summary>
        internal static void Created(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Engine.s_Behaviours.Add(mb);
                if (mb.m_GameObject.activeInHierarchy) Activate(mb);
            }
        }
        static void Activate(MonoBehaviour mb)
        {
            if (!mb.m_Awoken) { mb.m_Awoken = true; Call(mb, "Awake"); }
            if (mb.m_Enabled && !mb.m_EnabledCalled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) { mb.m_EnabledCalled = true; Call(mb, "OnEnable"); }
        }
        static void Deactivate(MonoBehaviour mb, bool stopCoroutines)
        {
            if (mb.m_EnabledCalled) { mb.m_EnabledCalled = false; Call(mb, "OnDisable"); }
            if (stopCoroutines) Coroutines.StopAll(mb);
        }
        internal static void RunStart(MonoBehaviour b)
        {
            b.m_Started = true;
            Call(b, "Start");
        }

        internal static List<(GameObject go, bool active)> Snapshot(GameObject root)
            => root.SelfAndDescendants(true).Select(g => (g, g.activeInHierarchy)).ToList();
        internal static void ApplyActivation(List<(GameObject go, bool active)> before)
        {
            foreach (var (go, was) in before)
            {
                bool now = go.activeInHierarchy;
                if (was == now) continue;
                foreach (var c in go.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                    if (now) Activate(mb); else Deactivate(mb, true);
                }
            }
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.m_Destroyed || mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.m_Enabled) Activate(mb); else Deactivate(mb, false);
        }
        internal static void OnParentChanged(Transform t)
        {
            foreach (var c in t.m_GameObject.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled) { var m = FindMethod(mb.GetType(), "OnTransformParentChanged", 0); if (m != null) Call(mb, "OnTransformParentChanged"); }
        }
    }

    /// <summary>Invoke/InvokeRepeating timers on simulated (scaled) time.</summary>
    internal static class Invoker
    {
        class Entry { public MonoBehaviour owner; public string name; public double due; public float repeat; public int frame; }
        static readonly List<Entry> s_Entries = new List<Entry>();
        internal static void Clear() => s_Entries.Clear();
        internal static void Add(MonoBehaviour mb, string name, float time, float repeat) => s_Entries.Add(new Entry { owner = mb, name = name, due = Time.s_Time + Math.Max(0, time), repeat = repeat, frame = Time.s_Frame });
        internal static void Cancel(MonoBehaviour mb, string name) => s_Entries.RemoveAll(e => e.owner == (object)mb && (name == null || e.name == name));
        internal static bool IsInvoking(MonoBehaviour mb, string name) => s_Entries.Any(e => e.owner == (object)mb && (name == null || e.name == name));
        internal static void Tick()
        {
            foreach (var e in s_Entries.ToArray())
            {
                if (!s_Entries.Contains(e) || e.due > Time.s_Time + 1e-9 || e.frame >= Time.s_Frame) continue;
                if (e.owner.m_Destroyed) { s_Entries.Remove(e); continue; }
                if (e.repeat > 0) e.due += e.repeat; else s_Entries.Remove(e);
                Lifecycle.CallByName(e.owner, e.name, null);
            }
        }
    }
}
