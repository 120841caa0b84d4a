using System;
using TaskPattern;

/// <summary>
/// The stimulus view of a gamified task, whose game scene shows the trial. It hands each trial's
/// stimulus view config to the game (SetupTrialStimulus), which plays the stimulus when its time
/// in the game comes, and hands the trial's feedback to the game (ShowTrialFeedback).
/// </summary>
public class TaskStimulusViewAdapter : GeneralTaskView, ITaskTrialFeedback
{
    protected override bool DoPresent()
    {
        TaskEventManager.Instance.TriggerEvent<ITaskViewConfig>(TaskEvent.SetupTrialStimulus, Config);
        return false;
    }

    public virtual void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
    {
        TaskEventManager.Instance.TriggerEvent<ITaskTrialFeedbackProperties>(TaskEvent.ShowTrialFeedback, properties);
        done?.Invoke(this);
    }
}
