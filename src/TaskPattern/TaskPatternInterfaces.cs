/*
 * Contracts for running a task as nested steps: a task holds its presenter, algorithm, trial,
 * loggers, accumulator and intro and outro activities, and a trial presents a stimulus and then
 * runs a response, whose responder waits on a view. Each step starts through Begin or Present and
 * reports completion through a callback that passes the object itself and often its output. Many
 * of the interfaces have no members and only type config and output objects. Implementations cast
 * these objects to their concrete classes, as GeneralTaskResponder does with
 * GeneralTaskResponderConfig.
 */
using System;
using System.Collections.Generic;

namespace TaskPattern
{
    //
    // task
    //

    /// <summary>
    /// One block of trials (practice, remedial or assessment) with its parts. Begin runs it and
    /// reports through the callback when it is done.
    /// </summary>
    public interface ITask
    {
        ITaskConfig Config { get; }
        ITaskViewPresenter TaskViewPresenter { get; set; }
        ITaskItemConfigurator ItemConfigurator { get; set; }
        ITaskAlgorithm Algorithm { get; set; }
        ITaskTrial Trial { get; set; }
        ITaskTrialLogger TrialLogger { get; set; }
        ITaskSummaryLogger TaskSummaryLogger { get; set; }
        ITaskAccumulator TaskAccumulator { get; set; }
        ITaskActivity IntroActivity { get; set; }
        ITaskActivity OutroActivity { get; set; }

        /// <summary>
        /// Returns the task, so configuration can be chained the way GeneralTaskTrial.Configure
        /// returns this.
        /// </summary>
        ITask Configure(ITaskConfig config);
        /// <summary>
        /// The callback carries only the task; read its result afterwards through TaskOutput.
        /// </summary>
        void Begin(Action<ITask> taskDone);
        ITaskOutput TaskOutput();
    }

    public interface ITaskConfig { }
    public interface ITaskOutput { }

    /// <summary>Marks a practice block.</summary>
    public interface IPracticeTask { }
    /// <summary>Marks a practice block that may end early.</summary>
    public interface IAbortablePracticeTask { }
    /// <summary>Marks a remedial block; runners skip it unless the practice before it failed.</summary>
    public interface IRemedialTask { }

    //
    // trial
    //

    public interface ITaskTrial
    {
        ITaskTrialConfig Config { get; }
        ITaskStimulus Stimulus { get; set; }
        ITaskResponse Response { get; set; }
        /// <summary>
        /// When set, GeneralTaskTrial runs this controller after the stimulus instead of Response,
        /// and the trial output carries the sequence output.
        /// </summary>
        CoreSequence.ITrialSequenceController SequenceController { get; set; }

        ITaskTrial Configure(ITaskTrialConfig config);
        /// <summary>
        /// GeneralTaskTrial clears its stored callback before invoking it, so a second finish
        /// reports nothing.
        /// </summary>
        void Begin(Action<ITaskTrial, ITaskTrialOutput> trialDone);
    }

    public interface ITaskTrialConfig { }
    public interface ITaskTrialOutput { }
    public interface ITaskTrialResult { }
    public interface ITaskTrialFeedbackProperties { }

    /// <summary>
    /// A view that shows feedback after a trial and calls done when it is over.
    /// </summary>
    public interface ITaskTrialFeedback
    {
        void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done);
    }

    public interface ITrialEvaluator { }

    //
    // stimulus
    //

    public interface ITaskStimulus
    {
        ITaskViewPresenter Presenter { get; set; }
        ITaskStimulus Configure(ITaskStimulusConfig config);
        /// <summary>
        /// GeneralTaskStimulus calls the callback at once when it has no presenter or the presenter
        /// has no view.
        /// </summary>
        void Present(Action<ITaskStimulus> presentDone = null);
        void Dismiss(Action<ITaskStimulus> dismissDone = null);
    }

    public interface ITaskStimulusConfig { }
    public interface ITaskStimulusBuilder { }

    //
    // response
    //

    public interface ITaskResponse
    {
        /// <summary>
        /// GeneralTaskResponse fills this from DefaultResponder when it is null at Begin.
        /// </summary>
        ITaskResponder Responder { get; set; }
        void Configure(ITaskResponseConfig config);
        /// <summary>
        /// The callback may come later than the responder's first answer, because a response that
        /// is not ready restarts its responder.
        /// </summary>
        void Begin(Action<ITaskResponseOutput> responseReady);
        /// <summary>
        /// Ending passes on to the responder, which cancels its timeout and stops listening to its
        /// view.
        /// </summary>
        void End();
    }

    public interface ITaskResponseConfig { }
    public interface ITaskResponseOutput { }

    public interface ITaskResponseBuilder
    {
        ITaskResponse BuildResponse();
        ITaskResponseBuilder SetResponse(ITaskResponse response);
        ITaskResponseBuilder SetResponder(ITaskResponder responder);
        ITaskResponseBuilder SetResponseView(ITaskView responseView);
        ITaskResponseBuilder SetResponseViewElements(ITaskViewElements responseViewElements);
    }

    public interface ITaskResponder
    {
        /// <summary>
        /// A GeneralTaskResponder takes over this view's ViewEventHandler and presents the view
        /// before starting its timeout.
        /// </summary>
        ITaskView TaskView { get; set; }
        void Configure(ITaskResponderConfig config);
        /// <summary>
        /// The same responder can be begun again after it reports; each Begin resets its timeout
        /// flag, elapsed time and start time.
        /// </summary>
        void Begin(Action<ITaskResponder, ITaskResponderOutput> responderDone);
        void End();
    }

    public interface ITaskResponderConfig { }
    public interface ITaskResponderOutput { }

    /// <summary>Marks an object that carries keyboard input settings for a response view.</summary>
    public interface ITaskResponseViewKeyboardInputConfig { }

    //
    // views
    //

    public interface ITaskView
    {
        ITaskViewElements Elements { get; }
        ITaskViewConfig Config { get; }
        /// <summary>
        /// A single delegate rather than an event: assigning it replaces any earlier handler, so
        /// only one listener hears the view at a time.
        /// </summary>
        Action<ITaskView> ViewEventHandler { get; set; }

        void Configure(ITaskViewConfig config);
        void SetConfig(ITaskViewConfig config);
        void SetElements(ITaskViewElements elements);
        void Present(Action<ITaskView> presentDone = null);
        void Dismiss(Action<ITaskView> dismissDone = null);
    }

    public interface ITaskViewElements { }
    public interface ITaskViewConfig { }

    public interface ITaskViewPresenter
    {
        ITaskViewPresenterConfig Config { get; }
        ITaskView TaskView { get; set; }
        void Configure(ITaskViewPresenterConfig config);
        /// <summary>
        /// GeneralTaskStimulus ignores the returned flag and relies only on the callback.
        /// </summary>
        bool Present(Action<ITaskViewPresenter> presentDone = null);
        bool Dismiss(Action<ITaskViewPresenter> dismissDone = null);
    }

    public interface ITaskViewPresenterConfig { }

    //
    // intro / outro activities
    //

    public interface ITaskActivity
    {
        ITaskView View { get; set; }
        void Configure(ITaskActivityConfig config);
        void Begin(Action<ITaskActivity> activityDone);
    }

    public interface ITaskActivityConfig { }

    //
    // building and controlling
    //

    public interface ITaskBuilder { }
    public interface ITaskBuilderConfig { }

    public interface ITaskController
    {
        ITaskController Configure(ITaskControllerConfig controllerConfig);
        void Begin(Action<ITaskController> controllerDone, Action<ITaskController> beginDone = null);
        void Cancel();
        void End();
    }

    public interface ITaskControllerConfig { }

    //
    // items and data
    //

    public interface ITaskItemConfigurator
    {
        ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config);
    }

    public interface ITaskItemConfiguratorConfig { }
    public interface ITaskItemConfiguratorParams { }

    public interface ITaskDataSource { }
    public interface ITaskDataSourceConfig { }
    public interface ITaskDataset { }

    //
    // logging and accumulation
    //

    public interface ITaskAccumulator
    {
        void AddTrialOutput(ITaskTrialOutput trialOutput);
        void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput);
        ITaskAccumulatorOutput Output();
    }

    public interface ITaskAccumulatorOutput { }

    public interface ITaskTrialLogger
    {
        void AddRecord(ITaskTrialLoggerRecord record);
        void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput);
        void AddAbortRequest(AbortRequest request);
        List<ITaskTrialLoggerRecord> TrialRecords();
        void Finalize();
    }

    public interface ITaskTrialLoggerRecord { }

    public interface ITaskSummaryLogger
    {
        void Finalize(ITaskSummaryLoggerRecord summaryLoggerRecord);
        void Finalize(ITaskAccumulatorOutput accumulatorOutput);
    }

    public interface ITaskSummaryLoggerRecord { }

    //
    // algorithm
    //

    /// <summary>
    /// Chooses the next trial value and says when the block is done. SetResult moves it on.
    /// </summary>
    public interface ITaskAlgorithm
    {
        ITaskAlgorithm Configure(ITaskAlgorithmConfig config);
        bool IsDone();
        void SetResult(ITaskAlgorithmResult result = null, bool increase = true);
        ITaskAlgorithmValue GetValue();
        ITaskAlgorithmValue GetPropertiesAsValue();
    }

    public interface ITaskAlgorithmConfig { }
    public interface ITaskAlgorithmValue { }
    public interface ITaskAlgorithmResult { }

    //
    // timing
    //

    public interface ITaskTimingConfig { }

    public interface ITaskTimingConfigSource
    {
        /// <summary>
        /// GeneralTaskTimingConfig is one implementation; its trialTimeoutTime, in seconds, sets
        /// the responder timeout, and 0 or less turns it off.
        /// </summary>
        ITaskTimingConfig TimingConfig { get; set; }
    }

    //
    // abort requests
    //

    public enum AbortRequestType
    {
        /// <summary>
        /// Zero is the value an unset field of this type holds, so a default AbortRequest reads as
        /// None.
        /// </summary>
        None = 0,
        /// <summary>Ends the running sequence and the task at once.</summary>
        Immediately
    }

    /// <summary>
    /// A request from a trial's sequence to stop the task. The default value asks for nothing.
    /// </summary>
    public struct AbortRequest
    {
        public AbortRequestType requestType;
        /// <summary>
        /// Null in a default AbortRequest.
        /// </summary>
        public string reason;
    }

    public interface ITaskAbortRequestSource
    {
        /// <summary>
        /// A struct is returned by value, so callers receive a copy, and changing it leaves the
        /// source's request unchanged.
        /// </summary>
        AbortRequest AbortRequest { get; }
    }
}
