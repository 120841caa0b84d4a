// Stand-in for Unity coroutines and yield instructions (Coroutine, YieldInstruction, WaitForSeconds(Realtime), WaitForEndOfFrame, WaitUntil/While, CustomYieldInstruction, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class YieldInstruction { }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed partial class WaitForEndOfFrame : YieldInstruction { }
    public sealed partial class WaitForFixedUpdate : YieldInstruction { }

    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public sealed partial class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double m_End = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                // The end time comes from the simulated unscaled clock, which each Engine.Step
                // advances by FrameStep, not from the real-time clock that Unity's version reads.
                // So a 1-second wait with the default 1/60 step ends after about 60 frames,
                // whatever the wall time.
                if (m_End < 0) m_End = Time.s_Unscaled + waitTime;
                if (Time.s_Unscaled + 1e-9 < m_End) return true;
                m_End = -1; return false;
            }
        }
        public override void Reset() { m_End = -1; }
    }
    public sealed partial class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }
    public sealed partial class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => m_Predicate();
    }

    public partial class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        internal float m_Progress;
        public bool isDone => m_Done;
        public float progress => m_Done ? 1f : m_Progress;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        event Action<AsyncOperation> m_Completed;
        public event Action<AsyncOperation> completed
        {
            add { if (m_Done) value(this); else m_Completed += value; }
            remove { m_Completed -= value; }
        }
        internal void Complete() { if (m_Done) return; m_Done = true; m_Progress = 1f; var c = m_Completed; m_Completed = null; c?.Invoke(this); }
    }

    /// <summary>await on an AsyncOperation (as Unity 2023 allows): resumes when it is done.</summary>
    public static partial class AsyncOperationAwaitableExtensions
    {
        public static AsyncOperationAwaiter GetAwaiter(this AsyncOperation op) => new AsyncOperationAwaiter(op);
    }
    public readonly partial struct AsyncOperationAwaiter : System.Runtime.CompilerServices.INotifyCompletion
    {
        readonly AsyncOperation m_Op;
        public AsyncOperationAwaiter(AsyncOperation op) { m_Op = op; }
        public bool IsCompleted => m_Op.isDone;
        public void GetResult() { }
        public void OnCompleted(Action continuation) { m_Op.completed += _ => continuation(); }
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal double m_WaitUntil;
        internal int m_YieldFrame;
        internal bool m_Done;
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
    }

    /// <summary>Runs coroutines on the frame loop.</summary>
    internal static class Coroutines
    {
        static readonly List<Coroutine> s_All = new List<Coroutine>();
        internal static void Clear() => s_All.Clear();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.m_Destroyed || owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_All.Add(co);
            Advance(co);
            return co;
        }
        internal static void Stop(MonoBehaviour owner, Coroutine c) { if (c != null && c.m_Owner == (object)owner) Finish(c, false); }
        internal static void Stop(MonoBehaviour owner, IEnumerator e) { foreach (var c in s_All.Where(c => c.m_Owner == (object)owner && c.m_Root == e).ToArray()) Finish(c, false); }
        internal static void Stop(MonoBehaviour owner, string name) { foreach (var c in s_All.Where(c => c.m_Owner == (object)owner && c.m_MethodName == name).ToArray()) Finish(c, false); }
        internal static void StopAll(MonoBehaviour owner) { foreach (var c in s_All.Where(c => c.m_Owner == (object)owner).ToArray()) Finish(c, false); }

        static void Finish(Coroutine c, bool resumeWaiters)
        {
            if (c.m_Done) return;
            c.m_Done = true;
            s_All.Remove(c);
            if (!resumeWaiters) return;
            foreach (var w in c.m_Waiters.ToArray()) if (!w.m_Done && w.m_Wait == c) { w.m_Wait = null; w.m_YieldFrame = -1; Advance(w); }
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                var top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.Report(e); Finish(co, true); return; }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { Finish(co, true); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                if (y is Coroutine other)
                {
                    if (other.m_Done) continue;
                    co.m_Wait = other; other.m_Waiters.Add(co); return;
                }
                if (y is AsyncOperation op && op.isDone) continue;
                co.m_Wait = y;
                co.m_YieldFrame = Time.s_Frame;
                if (y is WaitForSeconds ws) co.m_WaitUntil = Time.s_Time + ws.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.m_Wait)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case Coroutine c: return c.m_Done;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                case WaitForSeconds _: return !endOfFrame && Time.s_Time + 1e-9 >= co.m_WaitUntil;
                // Anything else, yield null included, resumes in the update pass of a later frame.
                // A WaitForFixedUpdate falls into this case too, so it resumes after the next
                // frame's Update rather than right after a fixed step as in Unity.
                default: return !endOfFrame && Time.s_Frame > co.m_YieldFrame;
            }
        }

        /// <summary>Resumes the coroutines whose wait is over: the frame's update pass, or its end-of-frame pass.</summary>
        internal static void Tick(bool endOfFrame)
        {
            foreach (var co in s_All.ToArray())
            {
                if (co.m_Done) continue;
                var o = co.m_Owner;
                if (o.m_Destroyed || o.m_GameObject == null || !o.m_GameObject.activeInHierarchy) { Finish(co, false); continue; }
                if (!Ready(co, endOfFrame)) continue;
                co.m_Wait = null;
                Advance(co);
            }
        }
    }
}
