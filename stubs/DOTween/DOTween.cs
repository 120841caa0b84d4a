// Stand-in for DOTween (namespace DG.Tweening): tweens advance on the frame loop in simulated time, set their values, then fire OnComplete.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Each tween adds itself to one static list when it is constructed, and a frame hook ticks
    /// every tween that has no parent sequence, using scaled or unscaled delta time. Tick first
    /// waits out the delay, then Goto turns elapsed seconds into a loop index and a fraction, eases
    /// the fraction and hands it to Apply. A TweenerCore captures its start value on the first Goto
    /// and writes lerped values through its setter. A Sequence maps its own position onto the timed
    /// child tweens and callbacks it holds. A completed tween with auto-kill is killed and leaves
    /// the list in the same update.
    /// </summary>
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    namespace Core { public delegate T DOGetter<out T>(); public delegate void DOSetter<in T>(T pNewValue); }

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom
    }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum UpdateType { Normal, Late, Fixed, Manual }
    public enum PathType { Linear, CatmullRom, CubicBezier }
    public enum ScrambleMode { None, All, Uppercase, Lowercase, Numerals, Custom }
    public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public static partial class EaseCurve
    {
        const float PI = (float)Math.PI;
        static float Bounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
        }
        /// <summary>Eased fraction of t in [0,1].</summary>
        public static float Evaluate(Ease e, float t, AnimationCurve custom = null, float overshoot = 1.70158f)
        {
            float s = overshoot;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(PI * t) - 1);
                case Ease.InQuad: return t * t;
                case Ease.Unset: case Ease.OutQuad: return -t * (t - 2);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: { var u = t - 1; return u * u * u + 1; }
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : (t - 1) * (2 * t - 2) * (2 * t - 2) + 1;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: { var u = t - 1; return 1 - u * u * u * u; }
                case Ease.InOutQuart: { if (t < 0.5f) return 8 * t * t * t * t; var u = t - 1; return 1 - 8 * u * u * u * u; }
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: { var u = t - 1; return 1 + u * u * u * u * u; }
                case Ease.InOutQuint: { if (t < 0.5f) return 16 * t * t * t * t * t; var u = t - 1; return 1 + 16 * u * u * u * u * u; }
                case Ease.InExpo: return t == 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo: if (t == 0 || t == 1) return t; return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1 - 0.5f * (float)Math.Pow(2, -20 * t + 10);
                case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc: { var u = t - 1; return (float)Math.Sqrt(1 - u * u); }
                case Ease.InOutCirc: return t < 0.5f ? 0.5f * (1 - (float)Math.Sqrt(1 - 4 * t * t)) : 0.5f * ((float)Math.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1);
                // The elastic eases here use a fixed period and amplitude and ignore
                // easeOvershootOrAmplitude and easePeriod, which DOTween applies to elastic eases.
                case Ease.InElastic: if (t == 0 || t == 1) return t; return -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * 2 * Math.PI / 0.3));
                case Ease.OutElastic: if (t == 0 || t == 1) return t; return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * 2 * Math.PI / 0.3) + 1);
                case Ease.InOutElastic: if (t == 0 || t == 1) return t; return t < 0.5f ? 0.5f * Evaluate(Ease.InElastic, 2 * t) : 0.5f + 0.5f * Evaluate(Ease.OutElastic, 2 * t - 1);
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: { var u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
                case Ease.InOutBack: return t < 0.5f ? 0.5f * Evaluate(Ease.InBack, 2 * t, null, s * 1.525f) : 0.5f + 0.5f * Evaluate(Ease.OutBack, 2 * t - 1, null, s * 1.525f);
                case Ease.InBounce: return 1 - Bounce(1 - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutBounce: return t < 0.5f ? 0.5f * (1 - Bounce(1 - 2 * t)) : 0.5f * Bounce(2 * t - 1) + 0.5f;
                case Ease.INTERNAL_Zero: return 1;
                case Ease.INTERNAL_Custom: return custom != null ? custom.Evaluate(t) : t;
                // Flash, InFlash, OutFlash and InOutFlash fall into this linear branch in this
                // stub, while DOTween gives them a flashing curve.
                default: return t;
            }
        }
    }

    public abstract partial class Tween : CustomYieldInstruction
    {
        public float timeScale = 1f;
        public bool isBackwards;
        public object id;
        public string stringId;
        public int intId = -1;
        public object target;
        public TweenCallback onPlay, onPause, onRewind, onUpdate, onStepComplete, onComplete, onKill;
        public TweenCallback<int> onWaypointChange;
        public bool isRelative;
        public float easeOvershootOrAmplitude = 1.70158f, easePeriod;
        internal float m_Duration, m_Delay, m_Elapsed, m_DelayElapsed;
        internal int m_Loops = 1, m_CompletedLoops;
        internal LoopType m_LoopType;
        internal Ease m_Ease = DOTween.defaultEaseType;
        internal AnimationCurve m_Curve;
        internal bool m_Playing = true, m_Active = true, m_Started, m_Complete, m_AutoKill = DOTween.defaultAutoKill, m_IgnoreTimeScale;
        internal Sequence m_Parent;
        internal TweenCallback m_OnStart;

        internal Tween() { DOTween.Register(this); }
        public override bool keepWaiting => m_Active && !m_Complete;
        public float Duration(bool includeLoops = true) => includeLoops && m_Loops > 0 ? m_Duration * m_Loops : m_Duration;
        internal float TotalDuration => m_Loops < 0 ? float.PositiveInfinity : m_Duration * m_Loops;
        protected virtual void OnStart() { }
        protected abstract void Apply(float t, int loop);

        /// <summary>Moves the tween to position p (seconds from its start, loops included) and applies it.</summary>
        internal void Goto(float p, bool fire)
        {
            if (!m_Started) { m_Started = true; OnStart(); if (fire) m_OnStart?.Invoke(); }
            float total = TotalDuration;
            bool done = p >= total;
            if (done) p = total;
            m_Elapsed = p;
            int loop = m_Duration <= 0 ? Math.Max(0, m_Loops - 1) : (int)Math.Min(Math.Floor(p / m_Duration), m_Loops < 0 ? int.MaxValue : m_Loops - 1);
            float local = m_Duration <= 0 ? 1f : (p - loop * m_Duration) / m_Duration;
            if (done) local = 1f;
            int before = m_CompletedLoops; m_CompletedLoops = done ? m_Loops : loop;
            bool yoyoBack = m_LoopType == LoopType.Yoyo && loop % 2 == 1;
            float f = yoyoBack ? 1f - local : local;
            Apply(EaseCurve.Evaluate(m_Ease, Mathf.Clamp01(f), m_Curve, easeOvershootOrAmplitude), m_LoopType == LoopType.Incremental ? loop : 0);
            if (fire)
            {
                onUpdate?.Invoke();
                if (m_CompletedLoops > before) onStepComplete?.Invoke();
                if (done && !m_Complete) { m_Complete = true; m_Playing = false; onComplete?.Invoke(); }
            }
            else if (done) m_Complete = true;
        }

        /// <summary>One frame of this tween (when not in a sequence).</summary>
        internal void Tick(float dt)
        {
            if (!m_Active || !m_Playing || m_Complete || m_Parent != null) return;
            dt *= timeScale * DOTween.timeScale;
            if (m_DelayElapsed < m_Delay) { m_DelayElapsed += dt; if (m_DelayElapsed < m_Delay) return; dt = m_DelayElapsed - m_Delay; }
            Goto(m_Elapsed + dt, true);
            if (m_Complete && m_AutoKill) Kill(false);
        }

        public void Kill(bool complete = false)
        {
            if (!m_Active) return;
            if (complete && !m_Complete) Goto(TotalDuration, true);
            m_Active = false;
            onKill?.Invoke();
        }
        internal void Restart(bool includeDelay = true) { m_Elapsed = 0; m_DelayElapsed = includeDelay ? 0 : m_Delay; m_Complete = false; m_CompletedLoops = 0; m_Playing = true; Goto(0, false); }
        public bool active => m_Active;
        public bool playedOnce => m_Started;
        public float fullPosition { get => m_Elapsed; set => Goto(value, false); }
    }

    public partial class Tweener : Tween { internal Tweener() { } protected override void Apply(float t, int loop) { } }

    /// <summary>A tween of a value from its value at start (or a From value) to an end value.</summary>
    public partial class TweenerCore<T1, T2, TPlugOptions> : Tweener
    {
        public Core.DOGetter<T1> getter;
        public Core.DOSetter<T1> setter;
        public T2 endValue, startValue, changeValue;
        internal Func<T1, T1, float, T1> m_Lerp;
        internal Func<T1, T1, T1> m_Add;
        internal bool m_HasFrom;
        internal TweenerCore() { }
        protected override void OnStart()
        {
            if (!m_HasFrom) startValue = (T2)(object)getter();
            if (isRelative && m_Add != null && !m_HasFrom) endValue = (T2)(object)m_Add((T1)(object)startValue, (T1)(object)endValue);
        }
        protected override void Apply(float t, int loop)
        {
            var a = (T1)(object)startValue; var b = (T1)(object)endValue;
            if (loop > 0 && m_Add != null) for (int i = 0; i < loop; i++) { var d = m_Lerp(a, b, 1f); a = m_Add(a, Sub(b, a)); b = m_Add(b, Sub(d, (T1)(object)startValue)); }
            setter(m_Lerp(a, b, t));
        }
        T1 Sub(T1 x, T1 y) => m_Lerp(y, x, 1f);
        internal void SetFrom(T2 from) { m_HasFrom = true; startValue = from; endValue = (T2)(object)getter(); setter((T1)(object)from); }
    }
    public partial struct NoOptions { }

    public sealed partial class Sequence : Tween
    {
        internal readonly List<(float at, Tween tw, TweenCallback cb)> m_Items = new List<(float, Tween, TweenCallback)>();
        float m_LastAppend;
        readonly HashSet<int> m_FiredCallbacks = new HashSet<int>();
        internal Sequence() { m_Ease = Ease.Linear; }
        internal void Recalc() => m_Duration = m_Items.Count == 0 ? 0 : m_Items.Max(i => i.at + (i.tw != null ? (i.tw.m_Loops < 0 ? i.tw.m_Duration : i.tw.TotalDuration) + i.tw.m_Delay : 0));
        internal Sequence Add(float at, Tween t)
        {
            if (t != null) { t.m_Parent = this; t.m_Playing = false; }
            m_Items.Add((at, t, null)); Recalc(); return this;
        }
        internal Sequence AddCallback(float at, TweenCallback cb) { m_Items.Add((at, null, cb)); Recalc(); return this; }
        internal float End => m_Duration;
        internal float LastAppendTime { get => m_LastAppend; set => m_LastAppend = value; }
        protected override void Apply(float t, int loop)
        {
            float p = t * m_Duration;
            for (int i = 0; i < m_Items.Count; i++)
            {
                var (at, tw, cb) = m_Items[i];
                if (cb != null) { if (p >= at && m_FiredCallbacks.Add(i + loop * 100000)) cb(); continue; }
                if (tw == null || !tw.m_Active) continue;
                float local = p - at - tw.m_Delay;
                if (local < 0) continue;
                if (tw.m_Complete && local >= tw.TotalDuration) continue;
                tw.Goto(local, true);
            }
            if (t >= 1f && loop + 1 < m_Loops) m_FiredCallbacks.Clear();
        }
    }

    public partial class DOTweenSettings : ScriptableObject { }

    public static partial class DOTween
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();
        static bool s_Hooked;
        public static Ease defaultEaseType = Ease.OutQuad;
        public static bool defaultAutoKill = true;
        public static LoopType defaultLoopType = LoopType.Restart;
        public static float timeScale = 1f;
        public static bool useSafeMode = true;
        public static bool showUnityEditorReport;
        public static LogBehaviour logBehaviour;
        /// <summary>
        /// Init and SetTweensCapacity do nothing here, and their arguments are ignored; in DOTween,
        /// Init sets up the engine with the given options and SetTweensCapacity pre-sizes its tween
        /// pools.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) { }
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }
        internal static void Register(Tween t)
        {
            if (!s_Hooked) { s_Hooked = true; Engine.UpdateHooks.Add(Update); Engine.OnReset += () => s_Tweens.Clear(); }
            s_Tweens.Add(t);
        }
        static void Update()
        {
            foreach (var t in s_Tweens.ToArray())
                if (t.m_Parent == null) t.Tick(t.m_IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
            s_Tweens.RemoveAll(t => !t.m_Active || (t.m_Parent != null && !t.m_Parent.m_Active));
        }
        static bool Matches(Tween t, object targetOrId) => Equals(t.target, targetOrId) || Equals(t.id, targetOrId) || (targetOrId is string s && t.stringId == s) || (targetOrId is int i && t.intId == i);
        public static int Kill(object targetOrId, bool complete = false) { int n = 0; foreach (var t in s_Tweens.ToArray()) if (t.m_Active && Matches(t, targetOrId)) { t.Kill(complete); n++; } return n; }
        public static int KillAll(bool complete = false) { int n = 0; foreach (var t in s_Tweens.ToArray()) if (t.m_Active && t.m_Parent == null) { t.Kill(complete); n++; } return n; }
        /// <summary>
        /// withCallbacks is ignored, callbacks fire through Goto, and an auto-kill tween stays
        /// active after completing; in DOTween the flag decides whether a sequence's internal
        /// callbacks fire, and completing an auto-kill tween kills it.
        /// </summary>
        public static int Complete(object targetOrId, bool withCallbacks = false) { int n = 0; foreach (var t in s_Tweens.ToArray()) if (t.m_Active && Matches(t, targetOrId)) { t.Goto(t.TotalDuration, true); n++; } return n; }
        public static int CompleteAll(bool withCallbacks = false) { foreach (var t in s_Tweens.ToArray()) if (t.m_Active && t.m_Parent == null) t.Goto(t.TotalDuration, true); return s_Tweens.Count; }
        public static int Pause(object targetOrId) { int n = 0; foreach (var t in s_Tweens) if (Matches(t, targetOrId)) { t.m_Playing = false; n++; } return n; }
        public static int Play(object targetOrId) { int n = 0; foreach (var t in s_Tweens) if (Matches(t, targetOrId)) { t.m_Playing = true; n++; } return n; }
        public static int PauseAll() { foreach (var t in s_Tweens) t.m_Playing = false; return s_Tweens.Count; }
        public static int PlayAll() { foreach (var t in s_Tweens) t.m_Playing = true; return s_Tweens.Count; }
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false) => s_Tweens.Any(t => t.m_Active && !t.m_Complete && Matches(t, targetOrId) && (!alsoCheckIfIsPlaying || t.m_Playing));
        public static int TotalPlayingTweens() => s_Tweens.Count(t => t.m_Active && t.m_Playing);
        public static List<Tween> TweensByTarget(object target, bool playingOnly = false) => s_Tweens.Where(t => t.m_Active && Equals(t.target, target) && (!playingOnly || t.m_Playing)).ToList();
        /// <summary>
        /// destroy is ignored and tweens are only dropped from the list, still marked active;
        /// DOTween's Clear kills every tween and resets its pools and capacities.
        /// </summary>
        public static void Clear(bool destroy = false) => s_Tweens.Clear();
        public static Sequence Sequence() => new Sequence();
        public static Sequence Sequence(object target) => new Sequence { target = target };

        internal static TweenerCore<T, T, NoOptions> Make<T>(Core.DOGetter<T> getter, Core.DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add = null)
            => new TweenerCore<T, T, NoOptions> { getter = getter, setter = setter, endValue = endValue, m_Duration = duration, m_Lerp = lerp, m_Add = add };
        public static TweenerCore<float, float, NoOptions> To(Core.DOGetter<float> getter, Core.DOSetter<float> setter, float endValue, float duration) => Make(getter, setter, endValue, duration, Mathf.LerpUnclamped, (a, b) => a + b);
        public static TweenerCore<double, double, NoOptions> To(Core.DOGetter<double> getter, Core.DOSetter<double> setter, double endValue, float duration) => Make(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
        public static TweenerCore<int, int, NoOptions> To(Core.DOGetter<int> getter, Core.DOSetter<int> setter, int endValue, float duration) => Make(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * t), (a, b) => a + b);
        public static TweenerCore<Vector2, Vector2, NoOptions> To(Core.DOGetter<Vector2> getter, Core.DOSetter<Vector2> setter, Vector2 endValue, float duration) => Make(getter, setter, endValue, duration, Vector2.LerpUnclamped, (a, b) => a + b);
        public static TweenerCore<Vector3, Vector3, NoOptions> To(Core.DOGetter<Vector3> getter, Core.DOSetter<Vector3> setter, Vector3 endValue, float duration) => Make(getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);
        public static TweenerCore<Color, Color, NoOptions> To(Core.DOGetter<Color> getter, Core.DOSetter<Color> setter, Color endValue, float duration) => Make(getter, setter, endValue, duration, Color.LerpUnclamped, (a, b) => a + b);
        public static TweenerCore<Quaternion, Quaternion, NoOptions> To(Core.DOGetter<Quaternion> getter, Core.DOSetter<Quaternion> setter, Quaternion endValue, float duration) => Make(getter, setter, endValue, duration, (a, b, t) => Quaternion.Slerp(a, b, t));
        public static TweenerCore<float, float, NoOptions> ToAlpha(Core.DOGetter<Color> getter, Core.DOSetter<Color> setter, float endValue, float duration)
            => Make(() => getter().a, a => { var c = getter(); c.a = a; setter(c); }, endValue, duration, Mathf.LerpUnclamped, (a, b) => a + b);
        internal static Vector3 LerpEuler(Vector3 a, Vector3 b, float t) => Vector3.LerpUnclamped(a, b, t);
    }

    public static partial class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = DOTween.Sequence(); s.AppendInterval(delay).OnComplete(callback); s.m_IgnoreTimeScale = ignoreTimeScale; return s;
        }
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float v = from;
            var t = DOTween.To(() => v, x => { v = x; onVirtualUpdate?.Invoke(x); }, to, duration);
            return t;
        }
        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType) => Mathf.LerpUnclamped(from, to, EaseCurve.Evaluate(easeType, lifetimePercentage));
    }

    public static partial class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_Ease = ease; return t; }
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween { t.m_Ease = ease; t.easeOvershootOrAmplitude = overshoot; return t; }
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween { t.m_Ease = ease; t.easeOvershootOrAmplitude = amplitude; t.easePeriod = period; return t; }
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { t.m_Ease = Ease.INTERNAL_Custom; t.m_Curve = curve; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.m_Delay = delay; t.m_Parent?.Recalc(); return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.m_Loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.m_Loops = loops == 0 ? 1 : loops; t.m_LoopType = loopType; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.m_AutoKill = autoKillOnCompletion; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetId<T>(this T t, string id) where T : Tween { t.stringId = id; t.id = id; return t; }
        public static T SetId<T>(this T t, int id) where T : Tween { t.intId = id; t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.isRelative = isRelative; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.m_IgnoreTimeScale = isIndependentUpdate; return t; }
        /// <summary>
        /// The update type is ignored, so the tween still runs on the normal frame update, whereas
        /// DOTween runs it in the Late, Fixed or Manual loop as chosen.
        /// </summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween => t;
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween { t.m_IgnoreTimeScale = isIndependentUpdate; return t; }
        /// <summary>
        /// SetLink, SetRecyclable and SetSpeedBased return the tween unchanged here; in DOTween a
        /// link kills the tween when its GameObject is destroyed, and a speed-based tween reads its
        /// duration as units per second.
        /// </summary>
        public static T SetLink<T>(this T t, GameObject gameObject) where T : Tween => t;
        public static T SetRecyclable<T>(this T t, bool recyclable = true) where T : Tween => t;
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween => t;
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.m_OnStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.onPlay = action; return t; }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { t.onPause = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { t.onRewind = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
        public static TweenerCore<T1, T1, NoOptions> From<T1>(this TweenerCore<T1, T1, NoOptions> t) { var end = t.endValue; t.SetFrom(end); return t; }
        /// <summary>
        /// isRelative is ignored here, unlike DOTween, which reads the value as an offset from the
        /// current one.
        /// </summary>
        public static TweenerCore<T1, T1, NoOptions> From<T1>(this TweenerCore<T1, T1, NoOptions> t, bool isRelative) => t.From();
        /// <summary>
        /// setImmediately and isRelative are ignored: the from value is written at once and taken
        /// as absolute, while DOTween honours both flags.
        /// </summary>
        public static TweenerCore<T1, T1, NoOptions> From<T1>(this TweenerCore<T1, T1, NoOptions> t, T1 fromValue, bool setImmediately = true, bool isRelative = false) { t.SetFrom(fromValue); return t; }

        public static Sequence Append(this Sequence s, Tween t) { s.LastAppendTime = s.End; return s.Add(s.End, t); }
        public static Sequence Prepend(this Sequence s, Tween t)
        {
            float d = t == null ? 0 : t.TotalDuration + t.m_Delay;
            for (int i = 0; i < s.m_Items.Count; i++) { var x = s.m_Items[i]; s.m_Items[i] = (x.at + d, x.tw, x.cb); }
            return s.Add(0, t);
        }
        public static Sequence Join(this Sequence s, Tween t) => s.Add(s.LastAppendTime, t);
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) => s.Add(atPosition, t);
        public static Sequence AppendInterval(this Sequence s, float interval) { var at = s.End; s.LastAppendTime = at; s.AddCallback(at + interval, () => { }); return s; }
        public static Sequence PrependInterval(this Sequence s, float interval)
        {
            for (int i = 0; i < s.m_Items.Count; i++) { var x = s.m_Items[i]; s.m_Items[i] = (x.at + interval, x.tw, x.cb); }
            return s.AddCallback(interval, () => { });
        }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s.AddCallback(s.End, callback);
        public static Sequence PrependCallback(this Sequence s, TweenCallback callback) => s.AddCallback(0, callback);
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) => s.AddCallback(atPosition, callback);
    }

    public static partial class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { if (t.m_Active && !t.m_Playing) { t.m_Playing = true; t.onPlay?.Invoke(); } return t; }
        public static T Pause<T>(this T t) where T : Tween { if (t.m_Active && t.m_Playing) { t.m_Playing = false; t.onPause?.Invoke(); } return t; }
        public static void TogglePause(this Tween t) { if (t.m_Playing) t.Pause(); else t.Play(); }
        public static void PlayForward(this Tween t) => t.Play();
        public static void Kill(this Tween t, bool complete = false) => t.Kill(complete);
        public static void Complete(this Tween t) => t.Complete(false);
        public static void Complete(this Tween t, bool withCallbacks) { if (t.m_Active && !t.m_Complete) { t.Goto(t.TotalDuration, true); if (t.m_AutoKill) t.Kill(false); } }
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1) { if (changeDelayTo >= 0) t.m_Delay = changeDelayTo; t.Restart(includeDelay); }
        public static void Rewind(this Tween t, bool includeDelay = true) { t.Restart(includeDelay); t.m_Playing = false; t.onRewind?.Invoke(); }
        public static void Goto(this Tween t, float to, bool andPlay = false) { t.Goto(to, false); t.m_Playing = andPlay; }
        public static bool IsActive(this Tween t) => t != null && t.m_Active;
        public static bool IsPlaying(this Tween t) => t.m_Active && t.m_Playing && !t.m_Complete;
        public static bool IsComplete(this Tween t) => t.m_Complete;
        public static bool IsInitialized(this Tween t) => t.m_Started;
        public static float Elapsed(this Tween t, bool includeLoops = true) => includeLoops ? t.m_Elapsed : t.m_Duration <= 0 ? 0 : t.m_Elapsed % t.m_Duration;
        public static float ElapsedPercentage(this Tween t, bool includeLoops = true) => t.m_Duration <= 0 ? 1 : includeLoops ? t.m_Elapsed / t.TotalDuration : (t.m_Elapsed % t.m_Duration) / t.m_Duration;
        public static int CompletedLoops(this Tween t) => t.m_CompletedLoops;
        public static float Delay(this Tween t) => t.m_Delay;
        public static CustomYieldInstruction WaitForCompletion(this Tween t) => t;
        public static CustomYieldInstruction WaitForKill(this Tween t) => new WaitWhile(() => t.m_Active);
        public static async Task AsyncWaitForCompletion(this Tween t) { while (t.m_Active && !t.m_Complete) await Task.Yield(); }
    }

    public static partial class ShortcutExtensions
    {
        static T Tag<T>(T t, object target) where T : Tween { t.target = target; return t; }
        /// <summary>
        /// In these shortcuts the snapping flag is ignored, while DOTween rounds tweened values to
        /// whole numbers when it is set.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, NoOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) => Tag(DOTween.To(() => target.position, x => target.position = x, endValue, duration), target);
        public static TweenerCore<Vector3, Vector3, NoOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) => Tag(DOTween.To(() => target.position, x => target.position = x, new Vector3(endValue, target.position.y, target.position.z), duration), target);
        public static TweenerCore<Vector3, Vector3, NoOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) => Tag(DOTween.To(() => target.position, x => target.position = x, new Vector3(target.position.x, endValue, target.position.z), duration), target);
        public static TweenerCore<Vector3, Vector3, NoOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) => Tag(DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration), target);
        public static TweenerCore<Vector3, Vector3, NoOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) => Tag(DOTween.To(() => target.localPosition, x => target.localPosition = x, new Vector3(endValue, target.localPosition.y, target.localPosition.z), duration), target);
        public static TweenerCore<Vector3, Vector3, NoOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) => Tag(DOTween.To(() => target.localPosition, x => target.localPosition = x, new Vector3(target.localPosition.x, endValue, target.localPosition.z), duration), target);
        public static TweenerCore<Vector3, Vector3, NoOptions> DOScale(this Transform target, Vector3 endValue, float duration) => Tag(DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration), target);
        public static TweenerCore<Vector3, Vector3, NoOptions> DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);
        /// <summary>
        /// mode is ignored and Euler angles are lerped component by component, whereas DOTween's
        /// Fast mode takes the shortest rotation.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, NoOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => Tag(DOTween.To(() => target.eulerAngles, x => target.eulerAngles = x, endValue, duration), target);
        public static TweenerCore<Vector3, Vector3, NoOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Tag(DOTween.To(() => Near(target.localEulerAngles, endValue, mode), x => target.localEulerAngles = x, endValue, duration), target);
        static Vector3 Near(Vector3 from, Vector3 to, RotateMode mode)
        {
            if (mode != RotateMode.Fast) return from;
            for (int i = 0; i < 3; i++) { float d = Mathf.DeltaAngle(from[i], to[i]); from[i] = to[i] - d; }
            return from;
        }
        /// <summary>
        /// elasticity is ignored here, while DOTween uses it to set how far the punch swings back
        /// past the start scale.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            var baseScale = target.localScale;
            return Tag(DOTween.To(() => 0f, p => target.localScale = baseScale + punch * (float)Math.Sin(p * Math.PI * vibrato / 2) * (1 - p), 1f, duration), target);
        }
        /// <summary>
        /// vibrato, randomness, snapping and fadeOut are ignored and the offset comes from a unit
        /// circle, so z stays put and the shake fades out; DOTween honours these arguments and
        /// shakes all three axes.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            var basePos = target.localPosition;
            return Tag(DOTween.To(() => 0f, p => target.localPosition = p >= 1 ? basePos : basePos + (Vector3)UnityEngine.Random.insideUnitCircle * strength * (1 - p), 1f, duration), target);
        }
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOKill(this Material target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOComplete(this Component target, bool withCallbacks = false) => DOTween.Complete(target, withCallbacks);
        public static int DOPause(this Component target) => DOTween.Pause(target);
        public static int DOPlay(this Component target) => DOTween.Play(target);
        public static TweenerCore<Color, Color, NoOptions> DOColor(this Material target, Color endValue, float duration) => Tag(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
        public static TweenerCore<float, float, NoOptions> DOFade(this Material target, float endValue, float duration) => Tag(DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration), target);
        public static TweenerCore<Color, Color, NoOptions> DOColor(this SpriteRenderer target, Color endValue, float duration) => Tag(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
        public static TweenerCore<float, float, NoOptions> DOFade(this SpriteRenderer target, float endValue, float duration) => Tag(DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration), target);
        public static TweenerCore<float, float, NoOptions> DOFade(this AudioSource target, float endValue, float duration) => Tag(DOTween.To(() => target.volume, x => target.volume = x, endValue, duration), target);
        public static TweenerCore<float, float, NoOptions> DOFade(this TMPro.TMP_Text target, float endValue, float duration) => Tag(DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration), target);
        public static TweenerCore<Color, Color, NoOptions> DOColor(this TMPro.TMP_Text target, Color endValue, float duration) => Tag(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
    }

    public static partial class DOTweenModuleUI
    {
        static T Tag<T>(T t, object target) where T : Tween { t.target = target; return t; }
        public static TweenerCore<Vector2, Vector2, NoOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) => Tag(DOTween.To(() => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration), target);
        public static TweenerCore<Vector2, Vector2, NoOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false) => Tag(DOTween.To(() => target.anchoredPosition, x => target.anchoredPosition = x, new Vector2(endValue, target.anchoredPosition.y), duration), target);
        public static TweenerCore<Vector2, Vector2, NoOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false) => Tag(DOTween.To(() => target.anchoredPosition, x => target.anchoredPosition = x, new Vector2(target.anchoredPosition.x, endValue), duration), target);
        public static TweenerCore<Vector2, Vector2, NoOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) => Tag(DOTween.To(() => target.sizeDelta, x => target.sizeDelta = x, endValue, duration), target);
        public static TweenerCore<Vector2, Vector2, NoOptions> DOPivot(this RectTransform target, Vector2 endValue, float duration) => Tag(DOTween.To(() => target.pivot, x => target.pivot = x, endValue, duration), target);
        public static TweenerCore<float, float, NoOptions> DOFade(this CanvasGroup target, float endValue, float duration) => Tag(DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration), target);
        public static TweenerCore<float, float, NoOptions> DOFade(this Graphic target, float endValue, float duration) => Tag(DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration), target);
        public static TweenerCore<float, float, NoOptions> DOFade(this Image target, float endValue, float duration) => Tag(DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration), target);
        public static TweenerCore<float, float, NoOptions> DOFade(this Text target, float endValue, float duration) => Tag(DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration), target);
        public static TweenerCore<Color, Color, NoOptions> DOColor(this Graphic target, Color endValue, float duration) => Tag(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
        public static TweenerCore<Color, Color, NoOptions> DOColor(this Image target, Color endValue, float duration) => Tag(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
        public static TweenerCore<Color, Color, NoOptions> DOColor(this Text target, Color endValue, float duration) => Tag(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
        public static TweenerCore<float, float, NoOptions> DOFillAmount(this Image target, float endValue, float duration) => Tag(DOTween.To(() => target.fillAmount, x => target.fillAmount = x, endValue, duration), target);
        public static TweenerCore<float, float, NoOptions> DOValue(this Slider target, float endValue, float duration, bool snapping = false) => Tag(DOTween.To(() => target.value, x => target.value = x, endValue, duration), target);
        /// <summary>
        /// richTextEnabled, scrambleMode and scrambleChars are ignored, and the text shows a
        /// growing prefix of the end text, while DOTween can scramble the characters not yet
        /// revealed.
        /// </summary>
        public static TweenerCore<string, string, NoOptions> DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
            => Tag(DOTween.Make<string>(() => target.text, x => target.text = x, endValue, duration, (a, b, t) => t >= 1 ? b : b.Substring(0, (int)(b.Length * Mathf.Clamp01(t)))), target);
    }
}
