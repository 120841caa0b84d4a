// Stand-in for UnityEngine.Events: UnityEvent / UnityEvent<T...> with runtime listeners, UnityAction delegates.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    public enum PersistentListenerMode { EventDefined, Void, Object, Int, Float, String, Bool }
    public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }

    [Serializable]
    public abstract partial class UnityEventBase
    {
        internal readonly List<Delegate> m_Listeners = new List<Delegate>();
        protected void Add(Delegate d) { if (d != null) m_Listeners.Add(d); }
        protected void Remove(Delegate d) { int i = m_Listeners.LastIndexOf(d); if (i >= 0) m_Listeners.RemoveAt(i); }
        public void RemoveAllListeners() => m_Listeners.Clear();
        /// <summary>
        /// No persistent listeners exist in this stub: the count is always 0, and the method name
        /// and target getters below give an empty string and null for any index, whereas Unity
        /// reports the listeners saved with the event in the inspector.
        /// </summary>
        public int GetPersistentEventCount() => 0;
        public string GetPersistentMethodName(int index) => "";
        public Object GetPersistentTarget(int index) => null;
        /// <summary>
        /// Does nothing here, while in Unity it sets when the persistent listener at that index is
        /// called.
        /// </summary>
        public void SetPersistentListenerState(int index, UnityEventCallState state) { }
        /// <summary>Calls each listener; one that throws is logged and the rest still run, as in Unity.</summary>
        protected void InvokeAll(Action<Delegate> call)
        {
            foreach (var d in m_Listeners.ToArray())
            {
                try { call(d); }
                catch (Exception e) { Engine.Report(e); }
            }
        }
    }

    [Serializable] public partial class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() => InvokeAll(d => ((UnityAction)d)());
    }
    [Serializable] public partial class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 a0) => InvokeAll(d => ((UnityAction<T0>)d)(a0));
    }
    [Serializable] public partial class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
        public void Invoke(T0 a0, T1 a1) => InvokeAll(d => ((UnityAction<T0, T1>)d)(a0, a1));
    }
    [Serializable] public partial class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => Remove(call);
        public void Invoke(T0 a0, T1 a1, T2 a2) => InvokeAll(d => ((UnityAction<T0, T1, T2>)d)(a0, a1, a2));
    }
    [Serializable] public partial class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2, T3> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2, T3> call) => Remove(call);
        public void Invoke(T0 a0, T1 a1, T2 a2, T3 a3) => InvokeAll(d => ((UnityAction<T0, T1, T2, T3>)d)(a0, a1, a2, a3));
    }
}
