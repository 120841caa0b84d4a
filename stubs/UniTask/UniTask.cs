// Stand-in for UniTask (namespace Cysharp.Threading.Tasks): awaitable tasks whose waits (Delay, WaitForSeconds, Yield, NextFrame, WaitUntil) resume on the frame loop in simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public enum PlayerLoopTiming { Initialization, LastInitialization, EarlyUpdate, LastEarlyUpdate, FixedUpdate, LastFixedUpdate, PreUpdate, LastPreUpdate, Update, LastUpdate, PreLateUpdate, LastPreLateUpdate, PostLateUpdate, LastPostLateUpdate, TimeUpdate, LastTimeUpdate }
    public enum DelayType { DeltaTime, UnscaledDeltaTime, Realtime }
    public enum UniTaskStatus { Pending, Succeeded, Faulted, Canceled }

    /// <summary>The shared state of a pending task: result or error, and the continuations waiting for it.</summary>
    internal class Promise
    {
        internal UniTaskStatus Status;
        internal ExceptionDispatchInfo Error;
        internal object Result;
        List<Action> m_Continuations;
        internal IAsyncStateMachine StateMachine;
        internal bool Observed;

        internal bool TrySetResult(object r) { if (Status != UniTaskStatus.Pending) return false; Result = r; Status = UniTaskStatus.Succeeded; Fire(); return true; }
        internal bool TrySetException(Exception e)
        {
            if (Status != UniTaskStatus.Pending) return false;
            Error = ExceptionDispatchInfo.Capture(e);
            Status = e is OperationCanceledException ? UniTaskStatus.Canceled : UniTaskStatus.Faulted;
            Fire(); return true;
        }
        internal bool TrySetCanceled(CancellationToken ct = default) => TrySetException(new OperationCanceledException(ct));
        void Fire()
        {
            var c = m_Continuations; m_Continuations = null;
            if (c != null) foreach (var a in c) a();
        }
        internal void OnCompleted(Action a)
        {
            Observed = true;
            if (Status != UniTaskStatus.Pending) { a(); return; }
            (m_Continuations ??= new List<Action>()).Add(a);
        }
        internal object GetResult()
        {
            Observed = true;
            if (Status == UniTaskStatus.Pending) throw new InvalidOperationException("UniTask is not completed yet.");
            Error?.Throw();
            return Result;
        }
    }

    /// <summary>Frame-loop waits: each is checked once a frame after Update.</summary>
    public static partial class PlayerLoopHelper
    {
        class Item { public Func<bool> done; public Promise p; public CancellationToken ct; }
        static readonly List<Item> s_Items = new List<Item>();
        static bool s_Hooked;
        static void Hook()
        {
            if (s_Hooked) return; s_Hooked = true;
            Engine.UpdateHooks.Add(Tick);
            Engine.OnReset += () => { lock (s_Items) s_Items.Clear(); };
        }
        internal static UniTask Add(Func<bool> done, CancellationToken ct)
        {
            Hook();
            var p = new Promise();
            if (ct.IsCancellationRequested) { p.TrySetCanceled(ct); return new UniTask(p); }
            lock (s_Items) s_Items.Add(new Item { done = done, p = p, ct = ct });
            return new UniTask(p);
        }
        static void Tick()
        {
            Item[] items; lock (s_Items) items = s_Items.ToArray();
            foreach (var it in items)
            {
                bool finished;
                try
                {
                    if (it.ct.IsCancellationRequested) { Remove(it); it.p.TrySetCanceled(it.ct); continue; }
                    finished = it.done();
                }
                catch (Exception e) { Remove(it); it.p.TrySetException(e); continue; }
                if (finished) { Remove(it); it.p.TrySetResult(null); }
            }
        }
        static void Remove(Item it) { lock (s_Items) s_Items.Remove(it); }
        /// <summary>
        /// timing is ignored: the action joins the per-frame hooks alongside the waits, where
        /// UniTask inserts it at the chosen player-loop timing.
        /// </summary>
        public static void AddAction(PlayerLoopTiming timing, Action action) { Hook(); Engine.UpdateHooks.Add(action); }
        /// <summary>
        /// Always true here, where UniTask compares the current thread with the main thread.
        /// </summary>
        public static bool IsMainThread => true;
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly partial struct UniTask
    {
        internal readonly Promise m_Promise;
        internal UniTask(Promise p) { m_Promise = p; }
        public UniTaskStatus Status => m_Promise?.Status ?? UniTaskStatus.Succeeded;
        public Awaiter GetAwaiter() => new Awaiter(this);

        public readonly partial struct Awaiter : ICriticalNotifyCompletion
        {
            readonly Promise p;
            public Awaiter(UniTask t) { p = t.m_Promise; }
            public bool IsCompleted => p == null || p.Status != UniTaskStatus.Pending;
            public void GetResult() { p?.GetResult(); }
            public void OnCompleted(Action continuation) { if (p == null) continuation(); else p.OnCompleted(continuation); }
            public void UnsafeOnCompleted(Action continuation) => OnCompleted(continuation);
        }

        public static readonly UniTask CompletedTask = new UniTask(null);
        public static UniTask<T> FromResult<T>(T value) => new UniTask<T>(value);
        public static UniTask FromException(Exception ex) { var p = new Promise(); p.TrySetException(ex); return new UniTask(p); }
        public static UniTask<T> FromException<T>(Exception ex) { var p = new Promise(); p.TrySetException(ex); return new UniTask<T>(p); }
        public static UniTask FromCanceled(CancellationToken ct = default) { var p = new Promise(); p.TrySetCanceled(ct); return new UniTask(p); }
        public static UniTask<T> FromCanceled<T>(CancellationToken ct = default) { var p = new Promise(); p.TrySetCanceled(ct); return new UniTask<T>(p); }
        public static UniTask Never(CancellationToken ct) => PlayerLoopHelper.Add(() => false, ct);

        static Func<bool> TimeWait(double seconds, DelayType type)
        {
            // DelayType.Realtime reads Time.unscaledTimeAsDouble, as UnscaledDeltaTime does, where
            // UniTask measures real time with a stopwatch.
            Func<double> now = type == DelayType.DeltaTime ? (Func<double>)(() => Time.timeAsDouble) : () => Time.unscaledTimeAsDouble;
            double due = now() + seconds;
            return () => now() + 1e-9 >= due;
        }
        /// <summary>
        /// All four overloads wait for Time.frameCount to rise, checked once a frame after Update,
        /// whatever timing is given. In UniTask, Yield resumes at the next run of the chosen
        /// player-loop timing, which may come in the same frame. cancelImmediately is ignored, so a
        /// cancel is seen only at the next check.
        /// </summary>
        public static UniTask Yield() => NextFrame();
        public static UniTask Yield(PlayerLoopTiming timing) => NextFrame();
        public static UniTask Yield(CancellationToken cancellationToken, bool cancelImmediately = false) => NextFrame(cancellationToken);
        public static UniTask Yield(PlayerLoopTiming timing, CancellationToken cancellationToken, bool cancelImmediately = false) => NextFrame(cancellationToken);
        public static UniTask NextFrame() => NextFrame(CancellationToken.None, false);
        public static UniTask NextFrame(PlayerLoopTiming timing, CancellationToken cancellationToken = default, bool cancelImmediately = false) => NextFrame(cancellationToken);
        public static UniTask NextFrame(CancellationToken cancellationToken, bool cancelImmediately = false) { int f = Time.frameCount; return PlayerLoopHelper.Add(() => Time.frameCount > f, cancellationToken); }
        /// <summary>
        /// Both overloads resume on the next frame, where UniTask resumes at the end of the current
        /// frame.
        /// </summary>
        public static UniTask WaitForEndOfFrame(CancellationToken cancellationToken = default) => NextFrame(cancellationToken);
        public static UniTask WaitForEndOfFrame(MonoBehaviour coroutineRunner, CancellationToken cancellationToken = default) => NextFrame(cancellationToken);
        /// <summary>
        /// Resumes on the next frame, not at the next FixedUpdate as in UniTask.
        /// </summary>
        public static UniTask WaitForFixedUpdate(CancellationToken cancellationToken = default, bool cancelImmediately = false) => NextFrame(cancellationToken);
        /// <summary>
        /// delayTiming and cancelImmediately are ignored: frames are counted by Time.frameCount,
        /// checked once a frame after Update.
        /// </summary>
        public static UniTask DelayFrame(int delayFrameCount, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default, bool cancelImmediately = false)
        { int f = Time.frameCount + Math.Max(0, delayFrameCount); return PlayerLoopHelper.Add(() => Time.frameCount >= f, cancellationToken); }
        public static UniTask Delay(int millisecondsDelay, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default, bool cancelImmediately = false)
            => Delay(TimeSpan.FromMilliseconds(millisecondsDelay), ignoreTimeScale ? DelayType.UnscaledDeltaTime : DelayType.DeltaTime, delayTiming, cancellationToken, cancelImmediately);
        public static UniTask Delay(TimeSpan delayTimeSpan, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default, bool cancelImmediately = false)
            => Delay(delayTimeSpan, ignoreTimeScale ? DelayType.UnscaledDeltaTime : DelayType.DeltaTime, delayTiming, cancellationToken, cancelImmediately);
        public static UniTask Delay(int millisecondsDelay, DelayType delayType, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default, bool cancelImmediately = false)
            => Delay(TimeSpan.FromMilliseconds(millisecondsDelay), delayType, delayTiming, cancellationToken, cancelImmediately);
        /// <summary>
        /// delayTiming and cancelImmediately are ignored. The wait is checked once a frame after
        /// Update, so it ends on the first such check at or after the due time, and a cancel is
        /// seen only then.
        /// </summary>
        public static UniTask Delay(TimeSpan delayTimeSpan, DelayType delayType, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default, bool cancelImmediately = false)
        {
            if (delayTimeSpan < TimeSpan.Zero) throw new ArgumentOutOfRangeException(nameof(delayTimeSpan), "Delay does not allow minus delayTimeSpan.");
            return PlayerLoopHelper.Add(TimeWait(delayTimeSpan.TotalSeconds, delayType), cancellationToken);
        }
        public static UniTask WaitForSeconds(float duration, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default, bool cancelImmediately = false)
            => Delay(TimeSpan.FromSeconds(Math.Max(0, duration)), ignoreTimeScale, delayTiming, cancellationToken, cancelImmediately);
        public static UniTask WaitForSeconds(int duration, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default, bool cancelImmediately = false)
            => WaitForSeconds((float)duration, ignoreTimeScale, delayTiming, cancellationToken, cancelImmediately);
        /// <summary>
        /// timing and cancelImmediately are ignored for WaitUntil and WaitWhile; the predicate is
        /// polled once a frame after Update.
        /// </summary>
        public static UniTask WaitUntil(Func<bool> predicate, PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default, bool cancelImmediately = false) => PlayerLoopHelper.Add(predicate, cancellationToken);
        public static UniTask WaitWhile(Func<bool> predicate, PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default, bool cancelImmediately = false) => PlayerLoopHelper.Add(() => !predicate(), cancellationToken);
        public static UniTask WaitUntilCanceled(CancellationToken cancellationToken, PlayerLoopTiming timing = PlayerLoopTiming.Update) { var p = new Promise(); cancellationToken.Register(() => p.TrySetResult(null)); return new UniTask(p); }
        /// <summary>
        /// Completes without the new value, where UniTask's version returns a UniTask&lt;U&gt;
        /// carrying it. monitorTiming is ignored.
        /// </summary>
        public static UniTask WaitUntilValueChanged<T, U>(T target, Func<T, U> monitorFunction, PlayerLoopTiming monitorTiming = PlayerLoopTiming.Update, IEqualityComparer<U> equalityComparer = null, CancellationToken cancellationToken = default) where T : class
        { var first = monitorFunction(target); var cmp = equalityComparer ?? EqualityComparer<U>.Default; return PlayerLoopHelper.Add(() => !cmp.Equals(first, monitorFunction(target)), cancellationToken); }
        /// <summary>
        /// Both complete at once and leave the caller on its thread, where UniTask's
        /// SwitchToThreadPool moves the rest of the method onto a thread-pool thread.
        /// </summary>
        public static UniTask SwitchToMainThread(CancellationToken cancellationToken = default) => CompletedTask;
        public static UniTask SwitchToThreadPool() => CompletedTask;

        public static UniTask WhenAll(params UniTask[] tasks) => WhenAll((IEnumerable<UniTask>)tasks);
        public static UniTask WhenAll(IEnumerable<UniTask> tasks)
        {
            var list = tasks.ToList(); var p = new Promise(); int left = list.Count;
            if (left == 0) return CompletedTask;
            ExceptionDispatchInfo first = null;
            foreach (var t in list)
            {
                var aw = t.GetAwaiter();
                aw.OnCompleted(() =>
                {
                    try { aw.GetResult(); } catch (Exception e) { first ??= ExceptionDispatchInfo.Capture(e); }
                    if (--left == 0) { if (first != null) p.TrySetException(first.SourceException); else p.TrySetResult(null); }
                });
            }
            return new UniTask(p);
        }
        public static UniTask<T[]> WhenAll<T>(params UniTask<T>[] tasks) => WhenAll((IEnumerable<UniTask<T>>)tasks);
        public static UniTask<T[]> WhenAll<T>(IEnumerable<UniTask<T>> tasks)
        {
            var list = tasks.ToList(); var results = new T[list.Count];
            var all = WhenAll(list.Select((t, i) => t.ContinueWith(r => { results[i] = r; })));
            return all.ContinueWith(() => results);
        }
        public static UniTask<(T1, T2)> WhenAll<T1, T2>(UniTask<T1> t1, UniTask<T2> t2)
        {
            T1 r1 = default; T2 r2 = default;
            return WhenAll(t1.ContinueWith(r => { r1 = r; }), t2.ContinueWith(r => { r2 = r; })).ContinueWith(() => (r1, r2));
        }
        public static UniTask<int> WhenAny(params UniTask[] tasks) => WhenAny((IEnumerable<UniTask>)tasks);
        public static UniTask<int> WhenAny(IEnumerable<UniTask> tasks)
        {
            var list = tasks.ToList(); var p = new Promise();
            for (int i = 0; i < list.Count; i++)
            {
                int idx = i; var aw = list[i].GetAwaiter();
                aw.OnCompleted(() => { try { aw.GetResult(); p.TrySetResult(idx); } catch (Exception e) { p.TrySetException(e); } });
            }
            return new UniTask<int>(p);
        }
        public static UniTask<(int winArgumentIndex, T result)> WhenAny<T>(params UniTask<T>[] tasks) => WhenAny((IEnumerable<UniTask<T>>)tasks);
        public static UniTask<(int winArgumentIndex, T result)> WhenAny<T>(IEnumerable<UniTask<T>> tasks)
        {
            var list = tasks.ToList(); var p = new Promise();
            for (int i = 0; i < list.Count; i++)
            {
                int idx = i; var aw = list[i].GetAwaiter();
                aw.OnCompleted(() => { try { var r = aw.GetResult(); p.TrySetResult((idx, r)); } catch (Exception e) { p.TrySetException(e); } });
            }
            return new UniTask<(int, T)>(p);
        }

        public static UniTask Create(Func<UniTask> factory) => factory();
        public static UniTask<T> Create<T>(Func<UniTask<T>> factory) => factory();
        /// <summary>
        /// The factory is called at once, where UniTask's Defer calls it only when the task is
        /// awaited.
        /// </summary>
        public static UniTask Defer(Func<UniTask> factory) => factory();
        /// <summary>
        /// All three overloads run the work at once on the calling thread and ignore the token,
        /// where UniTask runs it on the thread pool. An exception thrown by action or func here
        /// reaches the caller directly instead of being stored in the returned task.
        /// </summary>
        public static UniTask RunOnThreadPool(Action action, bool configureAwait = true, CancellationToken cancellationToken = default) { action(); return CompletedTask; }
        public static UniTask RunOnThreadPool(Func<UniTask> action, bool configureAwait = true, CancellationToken cancellationToken = default) => action();
        public static UniTask<T> RunOnThreadPool<T>(Func<T> func, bool configureAwait = true, CancellationToken cancellationToken = default) => FromResult(func());
        public static Action Action(Func<UniTaskVoid> asyncAction) => () => asyncAction().Forget();
        public static UnityEngine.Events.UnityAction UnityAction(Func<UniTaskVoid> asyncAction) => () => asyncAction().Forget();
        public static void Void(Func<UniTaskVoid> asyncAction) => asyncAction().Forget();
        public static void Void(Func<UniTask> asyncAction) => asyncAction().Forget();

        public UniTask ContinueWith(Action continuation)
        {
            var p = new Promise(); var aw = GetAwaiter();
            aw.OnCompleted(() => { try { aw.GetResult(); continuation(); p.TrySetResult(null); } catch (Exception e) { p.TrySetException(e); } });
            return new UniTask(p);
        }
        public UniTask<T> ContinueWith<T>(Func<T> continuation)
        {
            var p = new Promise(); var aw = GetAwaiter();
            aw.OnCompleted(() => { try { aw.GetResult(); p.TrySetResult(continuation()); } catch (Exception e) { p.TrySetException(e); } });
            return new UniTask<T>(p);
        }
        public UniTask ContinueWith(Func<UniTask> continuation)
        {
            var p = new Promise(); var aw = GetAwaiter();
            aw.OnCompleted(() =>
            {
                try { aw.GetResult(); var next = continuation().GetAwaiter(); next.OnCompleted(() => { try { next.GetResult(); p.TrySetResult(null); } catch (Exception e) { p.TrySetException(e); } }); }
                catch (Exception e) { p.TrySetException(e); }
            });
            return new UniTask(p);
        }
        /// <summary>Runs without awaiting; a fault is logged (cancellation is not), as UniTask does.</summary>
        public void Forget()
        {
            var aw = GetAwaiter();
            aw.OnCompleted(() => { try { aw.GetResult(); } catch (OperationCanceledException) { } catch (Exception e) { UniTaskScheduler.Publish(e); } });
        }
        public UniTask<bool> SuppressCancellationThrow()
        {
            var p = new Promise(); var aw = GetAwaiter();
            aw.OnCompleted(() => { try { aw.GetResult(); p.TrySetResult(false); } catch (OperationCanceledException) { p.TrySetResult(true); } catch (Exception e) { p.TrySetException(e); } });
            return new UniTask<bool>(p);
        }
        public UniTask AttachExternalCancellation(CancellationToken ct)
        {
            if (!ct.CanBeCanceled) return this;
            var p = new Promise(); var aw = GetAwaiter();
            var reg = ct.Register(() => p.TrySetCanceled(ct));
            aw.OnCompleted(() => { reg.Dispose(); try { aw.GetResult(); p.TrySetResult(null); } catch (Exception e) { p.TrySetException(e); } });
            return new UniTask(p);
        }
        public UniTask Timeout(TimeSpan timeout, DelayType delayType = DelayType.DeltaTime, PlayerLoopTiming timeoutCheckTiming = PlayerLoopTiming.Update, CancellationTokenSource taskCancellationTokenSource = null)
        {
            var p = new Promise(); var aw = GetAwaiter();
            Delay(timeout, delayType).ContinueWith(() => { if (p.TrySetException(new TimeoutException("Exceed Timeout:" + timeout))) taskCancellationTokenSource?.Cancel(); }).Forget();
            aw.OnCompleted(() => { try { aw.GetResult(); p.TrySetResult(null); } catch (Exception e) { p.TrySetException(e); } });
            return new UniTask(p);
        }
        public async Task AsTask() => await this;
        public IEnumerator ToCoroutine() { var p = m_Promise; while (p != null && p.Status == UniTaskStatus.Pending) yield return null; p?.GetResult(); }
        public static implicit operator UniTask(UniTaskVoid v) => CompletedTask;
        public override string ToString() => "(" + Status + ")";
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder<>))]
    public readonly partial struct UniTask<T>
    {
        internal readonly Promise m_Promise;
        readonly T m_Result;
        internal UniTask(Promise p) { m_Promise = p; m_Result = default; }
        public UniTask(T result) { m_Promise = null; m_Result = result; }
        public UniTaskStatus Status => m_Promise?.Status ?? UniTaskStatus.Succeeded;
        public Awaiter GetAwaiter() => new Awaiter(this);
        public readonly partial struct Awaiter : ICriticalNotifyCompletion
        {
            readonly Promise p; readonly T r;
            public Awaiter(UniTask<T> t) { p = t.m_Promise; r = t.m_Result; }
            public bool IsCompleted => p == null || p.Status != UniTaskStatus.Pending;
            public T GetResult() => p == null ? r : (T)p.GetResult();
            public void OnCompleted(Action continuation) { if (p == null) continuation(); else p.OnCompleted(continuation); }
            public void UnsafeOnCompleted(Action continuation) => OnCompleted(continuation);
        }
        public static implicit operator UniTask(UniTask<T> t) => t.m_Promise == null ? UniTask.CompletedTask : new UniTask(t.m_Promise);
        public UniTask AsUniTask() => this;
        public UniTask ContinueWith(Action<T> continuation)
        {
            var p = new Promise(); var aw = GetAwaiter();
            aw.OnCompleted(() => { try { continuation(aw.GetResult()); p.TrySetResult(null); } catch (Exception e) { p.TrySetException(e); } });
            return new UniTask(p);
        }
        public UniTask<R> ContinueWith<R>(Func<T, R> continuation)
        {
            var p = new Promise(); var aw = GetAwaiter();
            aw.OnCompleted(() => { try { p.TrySetResult(continuation(aw.GetResult())); } catch (Exception e) { p.TrySetException(e); } });
            return new UniTask<R>(p);
        }
        public void Forget() => ((UniTask)this).Forget();
        public UniTask<(bool IsCanceled, T Result)> SuppressCancellationThrow()
        {
            var p = new Promise(); var aw = GetAwaiter();
            aw.OnCompleted(() => { try { p.TrySetResult((false, aw.GetResult())); } catch (OperationCanceledException) { p.TrySetResult((true, default(T))); } catch (Exception e) { p.TrySetException(e); } });
            return new UniTask<(bool, T)>(p);
        }
        public UniTask<T> AttachExternalCancellation(CancellationToken ct)
        {
            if (!ct.CanBeCanceled) return this;
            var p = new Promise(); var aw = GetAwaiter();
            var reg = ct.Register(() => p.TrySetCanceled(ct));
            aw.OnCompleted(() => { reg.Dispose(); try { p.TrySetResult(aw.GetResult()); } catch (Exception e) { p.TrySetException(e); } });
            return new UniTask<T>(p);
        }
        public async Task<T> AsTask() => await this;
        public override string ToString() => Status == UniTaskStatus.Succeeded ? "(" + GetAwaiter().GetResult() + ")" : "(" + Status + ")";
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskVoidMethodBuilder))]
    public readonly partial struct UniTaskVoid
    {
        public void Forget() { }
    }

    public static partial class UniTaskScheduler
    {
        public static bool PropagateOperationCanceledException = false;
        public static event Action<Exception> UnobservedTaskException;
        internal static void Publish(Exception e)
        {
            if (e is OperationCanceledException && !PropagateOperationCanceledException) return;
            if (UnobservedTaskException != null) UnobservedTaskException(e); else Engine.Report(e);
        }
    }

    public partial struct AsyncUniTaskMethodBuilder
    {
        Promise m_Promise;
        Promise P => m_Promise ??= new Promise();
        public static AsyncUniTaskMethodBuilder Create() => default;
        public UniTask Task => m_Promise == null ? UniTask.CompletedTask : new UniTask(m_Promise);
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();
        public void SetStateMachine(IAsyncStateMachine stateMachine) { }
        public void SetResult() { if (m_Promise != null) m_Promise.TrySetResult(null); }
        public void SetException(Exception exception) => P.TrySetException(exception);
        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine) where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        { var p = P; if (p.StateMachine == null) p.StateMachine = stateMachine; awaiter.OnCompleted(p.StateMachine.MoveNext); }
        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine) where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        { var p = P; if (p.StateMachine == null) p.StateMachine = stateMachine; awaiter.UnsafeOnCompleted(p.StateMachine.MoveNext); }
    }

    public partial struct AsyncUniTaskMethodBuilder<T>
    {
        Promise m_Promise; T m_Result; bool m_HasResult;
        Promise P => m_Promise ??= new Promise();
        public static AsyncUniTaskMethodBuilder<T> Create() => default;
        public UniTask<T> Task => m_Promise == null ? new UniTask<T>(m_Result) : new UniTask<T>(m_Promise);
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();
        public void SetStateMachine(IAsyncStateMachine stateMachine) { }
        public void SetResult(T result) { if (m_Promise != null) m_Promise.TrySetResult(result); else { m_Result = result; m_HasResult = true; } }
        public void SetException(Exception exception) => P.TrySetException(exception);
        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine) where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        { var p = P; if (p.StateMachine == null) p.StateMachine = stateMachine; awaiter.OnCompleted(p.StateMachine.MoveNext); }
        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine) where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        { var p = P; if (p.StateMachine == null) p.StateMachine = stateMachine; awaiter.UnsafeOnCompleted(p.StateMachine.MoveNext); }
    }

    public partial struct AsyncUniTaskVoidMethodBuilder
    {
        IAsyncStateMachine m_Box;
        public static AsyncUniTaskVoidMethodBuilder Create() => default;
        public UniTaskVoid Task => default;
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();
        public void SetStateMachine(IAsyncStateMachine stateMachine) { }
        public void SetResult() { }
        public void SetException(Exception exception) => UniTaskScheduler.Publish(exception);
        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine) where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        { if (m_Box == null) { m_Box = stateMachine; m_Box.SetStateMachine(m_Box); } awaiter.OnCompleted(m_Box.MoveNext); }
        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine) where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
            => AwaitOnCompleted(ref awaiter, ref stateMachine);
    }

    public partial class UniTaskCompletionSource
    {
        readonly Promise m_Promise = new Promise();
        public UniTask Task => new UniTask(m_Promise);
        public bool TrySetResult() => m_Promise.TrySetResult(null);
        public bool TrySetException(Exception exception) => m_Promise.TrySetException(exception);
        public bool TrySetCanceled(CancellationToken cancellationToken = default) => m_Promise.TrySetCanceled(cancellationToken);
        public UniTaskStatus UnsafeGetStatus() => m_Promise.Status;
    }
    public partial class UniTaskCompletionSource<T>
    {
        readonly Promise m_Promise = new Promise();
        public UniTask<T> Task => new UniTask<T>(m_Promise);
        public bool TrySetResult(T result) => m_Promise.TrySetResult(result);
        public bool TrySetException(Exception exception) => m_Promise.TrySetException(exception);
        public bool TrySetCanceled(CancellationToken cancellationToken = default) => m_Promise.TrySetCanceled(cancellationToken);
        public UniTaskStatus UnsafeGetStatus() => m_Promise.Status;
    }
    public partial class AutoResetUniTaskCompletionSource : UniTaskCompletionSource { public static AutoResetUniTaskCompletionSource Create() => new AutoResetUniTaskCompletionSource(); }
    public partial class AutoResetUniTaskCompletionSource<T> : UniTaskCompletionSource<T> { public static AutoResetUniTaskCompletionSource<T> Create() => new AutoResetUniTaskCompletionSource<T>(); }

    public static partial class UniTaskExtensions
    {
        public static UniTask AsUniTask(this Task task) => task.ToUniTask();
        public static UniTask<T> AsUniTask<T>(this Task<T> task) => task.ToUniTask();
        /// <summary>A Task's end is seen on the next frame after it ends.</summary>
        public static UniTask ToUniTask(this Task task)
        {
            var p = new Promise();
            PlayerLoopHelper.Add(() => task.IsCompleted, default).ContinueWith(() =>
            {
                if (task.IsFaulted) p.TrySetException(task.Exception.InnerException ?? task.Exception);
                else if (task.IsCanceled) p.TrySetCanceled(); else p.TrySetResult(null);
            }).Forget();
            return new UniTask(p);
        }
        public static UniTask<T> ToUniTask<T>(this Task<T> task)
        {
            var p = new Promise();
            PlayerLoopHelper.Add(() => task.IsCompleted, default).ContinueWith(() =>
            {
                if (task.IsFaulted) p.TrySetException(task.Exception.InnerException ?? task.Exception);
                else if (task.IsCanceled) p.TrySetCanceled(); else p.TrySetResult(task.Result);
            }).Forget();
            return new UniTask<T>(p);
        }
        public static void Forget(this Task task) => task.ContinueWith(t => { if (t.IsFaulted) UniTaskScheduler.Publish(t.Exception.InnerException ?? t.Exception); });
        public static IEnumerator ToCoroutine(this UniTask task) => task.ToCoroutine();
        public static UniTask WithCancellation(this UniTask task, CancellationToken ct) => task.AttachExternalCancellation(ct);
        public static UniTask<T> WithCancellation<T>(this UniTask<T> task, CancellationToken ct) => task.AttachExternalCancellation(ct);
    }

    public static partial class UnityAsyncExtensions
    {
        /// <summary>
        /// progress is never reported and cancelImmediately is ignored, where UniTask reports the
        /// operation's progress.
        /// </summary>
        public static UniTask ToUniTask(this AsyncOperation op, IProgress<float> progress = null, PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default, bool cancelImmediately = false)
            => op.isDone ? UniTask.CompletedTask : PlayerLoopHelper.Add(() => op.isDone, cancellationToken);
        public static UniTask WithCancellation(this AsyncOperation op, CancellationToken cancellationToken) => op.ToUniTask(cancellationToken: cancellationToken);
        /// <summary>
        /// progress is never reported here either, unlike UniTask.
        /// </summary>
        public static UniTask<UnityEngine.Object> ToUniTask(this ResourceRequest op, IProgress<float> progress = null, PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
            => op.isDone ? UniTask.FromResult(op.asset) : ((UniTask)PlayerLoopHelper.Add(() => op.isDone, cancellationToken)).ContinueWith(() => op.asset);
        public static UniTask<UnityEngine.Object>.Awaiter GetAwaiter(this ResourceRequest op) => op.ToUniTask().GetAwaiter();
        /// <summary>Waits for a coroutine (run by the given or a hidden runner) to end.</summary>
        public static UniTask ToUniTask(this IEnumerator enumerator, MonoBehaviour coroutineRunner)
        {
            bool done = false;
            coroutineRunner.StartCoroutine(Wrap(enumerator, () => done = true));
            return done ? UniTask.CompletedTask : PlayerLoopHelper.Add(() => done, default);
        }
        static IEnumerator Wrap(IEnumerator e, Action end) { yield return e; end(); }
        public static UniTask.Awaiter GetAwaiter(this IEnumerator enumerator) => enumerator.ToUniTask(CoroutineRunner.Get()).GetAwaiter();
        /// <summary>
        /// timing and cancellationToken are ignored, so this wait can't be canceled. The coroutine
        /// runs on a hidden runner object kept across scene loads.
        /// </summary>
        public static UniTask ToUniTask(this IEnumerator enumerator, PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default) => enumerator.ToUniTask(CoroutineRunner.Get());
        public static UniTask.Awaiter GetAwaiter(this CustomYieldInstruction y) => PlayerLoopHelper.Add(() => !y.keepWaiting, default).GetAwaiter();

        public static CancellationToken GetCancellationTokenOnDestroy(this MonoBehaviour monoBehaviour) => monoBehaviour.destroyCancellationToken;
        public static CancellationToken GetCancellationTokenOnDestroy(this Component component)
        {
            var t = component.GetComponent<AsyncDestroyTrigger>() ?? component.gameObject.AddComponent<AsyncDestroyTrigger>();
            return t.destroyCancellationToken;
        }
        public static CancellationToken GetCancellationTokenOnDestroy(this GameObject gameObject) => gameObject.transform.GetCancellationTokenOnDestroy();
    }

    public sealed partial class AsyncDestroyTrigger : MonoBehaviour { }

    internal sealed partial class CoroutineRunner : MonoBehaviour
    {
        static CoroutineRunner s_Runner;
        internal static CoroutineRunner Get()
        {
            if (s_Runner == null) { var go = new GameObject("UniTaskCoroutineRunner"); UnityEngine.Object.DontDestroyOnLoad(go); s_Runner = go.AddComponent<CoroutineRunner>(); }
            return s_Runner;
        }
    }
}

namespace Cysharp.Threading.Tasks.Linq { }
namespace Cysharp.Threading.Tasks.Triggers { }
