using DirectionTask;
using DirectionTask.Input;

/// <summary>
/// The settings a runner game reads from its direction stage: how the player answers, the
/// directions asked, the tutorial, the time-out and the time between trials.
/// </summary>
public interface IRunnerStageInfo
{
    InputMode InputMode { get; }
    IStimulusDirection StimulusDirection { get; }
    bool EnableTutorial { get; }
    bool UseTimeOut { get; }
    ITimeOutTimeMS TimeOutTime { get; }
    IInterTrialsTimeMS TrialIntervalMs { get; }
}
