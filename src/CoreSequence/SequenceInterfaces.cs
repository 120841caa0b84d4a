using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using TaskPattern;

namespace CoreSequence
{
    /// <summary>
    /// One step of a sequence. The runner prepares it, marks it started, awaits RunAsync and then
    /// marks it finished, or faulted when it threw.
    /// </summary>
    /// <summary>A step that stands where a view element provider hides its elements.</summary>
    public interface IHideElementProviderStep : ISequenceStep { }

    public interface ISequenceStep
    {
        double StepStartTime { get; }
        double StepFinishTime { get; }
        bool IsStepStarted { get; }
        bool IsStepFinished { get; }
        bool IsStepFaulted { get; }

        void PrepareToStart(SequenceStepTools tools);
        void SetStarted();
        UniTask RunAsync(CancellationToken ct);
        void SetAsFinished();
        void SetAsFaulted();
        void Reset();
    }

    /// <summary>
    /// What the running sequence hands to each step: where to send its events and how to run
    /// sub-steps with the same error handling.
    /// </summary>
    public class SequenceStepTools
    {
        public SequenceEventDispatcher EventDispatcher;
        public Func<ISequenceStep, CancellationToken, UniTask> RunSubStepWrapErrors;
    }

    public interface ISequenceEvent
    {
        string Id { get; }
    }

    /// <summary>
    /// Given to a view that must answer a response step.
    /// </summary>
    public interface ISequenceResponseHandle<T>
    {
        bool HasResponded { get; }
        double StartTime { get; }

        void Respond(T val);
        void RespondWithStartTime(T val, double startTime, double startTimeHardware = -1);
        void RespondWithResponseTime(T val, double responseTime, double responseTimeHardware = -1);
        void RespondWithResponseAndStartTime(T val, double responseTime, double responseTimeHardware, double startTime, double startTimeHardware);
        void RespondAsTimedOut();
        void RespondAsTimedOutWithStartTime(double startTime, double startTimeHardware = -1);
        void SetAbortRequest(AbortRequest abortRequest);
    }

    /// <summary>
    /// Given to a view when a yield step waits; each Continue counts once.
    /// </summary>
    public interface ISequenceContinueHandle
    {
        void Continue();
    }

    public interface ITrialSequence
    {
        string Id { get; }
        bool WasCancelled { get; }
        bool EndStepEncountered { get; }

        UniTask RunSequenceAsync(CancellationToken ct = default);
        void ResetSequence();
        void CancelSequence();
    }

    /// <summary>
    /// Builds and runs one trial's sequences, then hands their output to done.
    /// </summary>
    public interface ITrialSequenceController
    {
        void Build(ITrialSequenceControllerConfig config);
        void Run(Action<ITrialSequenceOutput> done);
    }

    public interface ITrialSequenceControllerConfig
    {
        ITaskTrialConfig TrialConfig { get; }
        ISequenceEventHandler StimulusView { get; }
        ISequenceEventHandler ResponseView { get; }
    }

    public interface ITrialSequenceOutput { }

    public enum TutorialSequenceEventQueueEventType
    {
        WaitUntilTrialStart,
        RunSequence
    }

    /// <summary>
    /// One request in the tutorial queue: wait for the trial to start, or run the sequence named
    /// by key. doneCallback runs when it has been handled.
    /// </summary>
    public class TutorialSequenceEventQueueEvent
    {
        public TutorialSequenceEventQueueEventType type;
        public string key;
        public Action doneCallback;
    }
}
