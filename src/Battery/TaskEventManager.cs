/*
 * Routes task events between subscribers through one shared instance. Handlers are kept per event
 * in the order they subscribed, and a trigger calls them in that order, but only those whose
 * parameter count and types accept the arguments sent; the rest are skipped without error.
 * Subscribing the same delegate twice means it is called twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The events that a task controller and the game scene of a gamified task send each other.
/// </summary>
public enum TaskEvent
{
    SetupScene,
    SetupTask,
    SetupQuitCallback,
    AddListener,
    AddListenerAbort,
    AddListenerCustom,
    AddListenerCustom2,
    UpdateInfoCustom,
    SetupTrialStimulus,
    SetupTrialResponse,
    PlayTrialStimulus,
    ShowTrialFeedback,
    NextTask,
    Pause,
    EndGame,
    DoTutorialAction
}

/// <summary>
/// One shared event hub. A trigger reaches every subscriber of that event whose parameter types
/// take the arguments sent.
/// </summary>
public class TaskEventManager
{
    private static TaskEventManager instance;
    public static TaskEventManager Instance => instance ??= new TaskEventManager();

    private readonly Dictionary<TaskEvent, List<Delegate>> handlers = new Dictionary<TaskEvent, List<Delegate>>();

    public void Subscribe(TaskEvent taskEvent, Action handler) => Add(taskEvent, handler);
    public void Subscribe<T>(TaskEvent taskEvent, Action<T> handler) => Add(taskEvent, handler);
    public void Subscribe<T1, T2>(TaskEvent taskEvent, Action<T1, T2> handler) => Add(taskEvent, handler);

    public void Unsubscribe(TaskEvent taskEvent, Action handler) => Remove(taskEvent, handler);
    public void Unsubscribe<T>(TaskEvent taskEvent, Action<T> handler) => Remove(taskEvent, handler);
    public void Unsubscribe<T1, T2>(TaskEvent taskEvent, Action<T1, T2> handler) => Remove(taskEvent, handler);

    public void TriggerEvent(TaskEvent taskEvent) => Invoke(taskEvent);
    public void TriggerEvent<T>(TaskEvent taskEvent, T arg) => Invoke(taskEvent, arg);
    public void TriggerEvent<T1, T2>(TaskEvent taskEvent, T1 arg1, T2 arg2) => Invoke(taskEvent, arg1, arg2);

    public void ClearEvents() => handlers.Clear();

    private void Add(TaskEvent taskEvent, Delegate handler)
    {
        // A null handler is dropped here, so Invoke never meets one.
        if (handler == null) return;
        if (!handlers.TryGetValue(taskEvent, out var list))
        {
            handlers[taskEvent] = list = new List<Delegate>();
        }
        list.Add(handler);
    }

    private void Remove(TaskEvent taskEvent, Delegate handler)
    {
        if (handlers.TryGetValue(taskEvent, out var list))
        {
            // Matching uses delegate equality (same method and target), and only the first copy is
            // removed; a handler that was never added is ignored.
            list.Remove(handler);
        }
    }

    private void Invoke(TaskEvent taskEvent, params object[] args)
    {
        if (!handlers.TryGetValue(taskEvent, out var list)) return;

        // A copy, so handlers may subscribe or unsubscribe while the event runs.
        foreach (Delegate handler in list.ToArray())
        {
            var parameters = handler.Method.GetParameters();
            // The parameter count must match the arguments sent, so a one-argument trigger skips
            // both no-argument and two-argument handlers.
            if (parameters.Length != args.Length) continue;
            // A null argument fits only a reference or Nullable parameter. For example, null
            // reaches Action<string> or Action<int?> but not Action<int>, while 3 reaches
            // Action<int> and Action<object>.
            bool fits = parameters.Select((p, i) => args[i] == null
                    ? !p.ParameterType.IsValueType || Nullable.GetUnderlyingType(p.ParameterType) != null
                    : p.ParameterType.IsInstanceOfType(args[i]))
                .All(x => x);
            if (!fits) continue;
            try
            {
                handler.DynamicInvoke(args);
            }
            catch (System.Reflection.TargetInvocationException e) when (e.InnerException != null)
            {
                // Rethrows the handler's own exception with its stack trace; any handlers after it
                // are not called.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
