using System;
using TaskPattern;

/// <summary>
/// The response view of a gamified task, whose game scene shows the trial and takes the input.
/// It hands each trial's response view config to the game (SetupTrialResponse) and gives the game
/// the callbacks for a response (AddListener, the chosen index) and for an abort
/// (AddListenerAbort). Subclasses listen for richer responses on the custom events.
/// </summary>
public class TaskResponseViewAdapter : GeneralTaskResponseView
{
    protected override bool DoPresent()
    {
        _selectedButtonNum = -1;
        TaskEventManager.Instance.TriggerEvent<ITaskViewConfig>(TaskEvent.SetupTrialResponse, Config);
        return false;
    }

    protected override bool DoDismiss()
    {
        return false;
    }

    protected override void AddListeners()
    {
        TaskEventManager.Instance.TriggerEvent<Action<int>>(TaskEvent.AddListener, TappedButton);
        TaskEventManager.Instance.TriggerEvent<Action<AbortRequest>>(TaskEvent.AddListenerAbort, RequestAbort);
    }

    protected override void RemoveListeners()
    {
    }
}
