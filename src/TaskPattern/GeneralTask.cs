using System;
using System.Collections.Generic;
using CoreSequence;
using UnityEngine;

namespace TaskPattern
{
    /// <summary>
    /// Runs one block of trials. Begin presents the task view, runs the intro activity, then loops:
    /// NextTrial (null ends the loop), DoPretrial, the trial itself, EvaluateTrial, logging and
    /// accumulation, the feedback properties, the algorithm's result, feedback on every ITaskTrialFeedback view of the trial,
    /// DoPostTrial, and a stop check on IsTickerDone and the algorithm. At the end the loggers are
    /// finalized, the outro runs and the done callback gets this task.
    /// An abort request reported by the trial's sequence (or, without one, its response view) ends
    /// the task after that trial, without feedback.
    /// </summary>
    public class GeneralTask : ITask
    {
        public ITaskConfig Config { get; protected set; }

        public ITaskViewPresenter TaskViewPresenter { get; set; }
        public ITaskItemConfigurator ItemConfigurator { get; set; }
        public ITaskAlgorithm Algorithm { get; set; }
        public ITaskTrial Trial { get; set; }

        /// <summary>
        /// Typed dynamic so that tasks can reach their own logger's members (logName, startTime,
        /// EndTrialLogger ...) without a cast, as task code does. The value is an ITaskTrialLogger.
        /// </summary>
        public dynamic TrialLogger { get; set; }
        /// <summary>Dynamic for the same reason as TrialLogger; holds an ITaskSummaryLogger.</summary>
        public dynamic TaskSummaryLogger { get; set; }
        /// <summary>Dynamic for the same reason as TrialLogger; holds an ITaskAccumulator.</summary>
        public dynamic TaskAccumulator { get; set; }

        ITaskTrialLogger ITask.TrialLogger
        {
            get { return TrialLogger as ITaskTrialLogger; }
            set { TrialLogger = value; }
        }

        ITaskSummaryLogger ITask.TaskSummaryLogger
        {
            get { return TaskSummaryLogger as ITaskSummaryLogger; }
            set { TaskSummaryLogger = value; }
        }

        ITaskAccumulator ITask.TaskAccumulator
        {
            get { return TaskAccumulator as ITaskAccumulator; }
            set { TaskAccumulator = value; }
        }

        public ITaskActivity IntroActivity { get; set; }
        public ITaskActivity OutroActivity { get; set; }

        /// <summary>The last finished trial's output and result; null before the first trial.</summary>
        public ITaskTrialOutput TrialOutput { get; protected set; }
        public ITaskTrialResult TrialResult { get; protected set; }

        /// <summary>The abort request that ended the task, if any.</summary>
        public AbortRequest AbortRequest { get; protected set; }

        /// <summary>
        /// Epoch time (ms) at which the task began. Tasks hand it to their loggers as the start
        /// time.
        /// </summary>
        public double OldEFMatPresentationTime { get; protected set; } = -1;

        /// <summary>
        /// Epoch time (ms) at which the current trial was presented, after its pretrial (inter-trial)
        /// wait.
        /// </summary>
        public double EFMatNonITIPresentationTime { get; protected set; } = -1;

        protected Action<ITask> _taskDone;
        protected ITaskTrial _currentTrial;
        protected bool _ended;

        private HashSet<ITaskTrialFeedback> _pendingFeedback = new HashSet<ITaskTrialFeedback>();

        public virtual ITask Configure(ITaskConfig config)
        {
            Config = config;
            return this;
        }

        //
        // begin
        //

        public void Begin(Action<ITask> taskDone)
        {
            _taskDone = taskDone;
            _ended = false;
            _currentTrial = null;
            TrialOutput = null;
            TrialResult = null;
            AbortRequest = new AbortRequest();
            OldEFMatPresentationTime = RALNOFEN.Utility.Epoch.Time;

            SetupLoggers();

            if (TaskViewPresenter != null && TaskViewPresenter.TaskView != null)
            {
                TaskViewPresenter.Present(presenter => BeginIntro());
                return;
            }

            BeginIntro();
        }

        protected virtual void SetupLoggers()
        {
        }

        protected virtual void BeginIntro()
        {
            if (IntroActivity == null)
            {
                IntroDone();
                return;
            }

            IntroActivity.Begin(IntroDone);
        }

        protected void IntroDone(ITaskActivity activity = null)
        {
            RunNextTrial();
        }

        //
        // trial loop
        //

        protected void RunNextTrial()
        {
            if (_ended) { return; }

            var algorithmValue = Algorithm?.GetValue();
            var trial = NextTrial(Trial, algorithmValue);
            if (trial == null)
            {
                EndTask();
                return;
            }

            _currentTrial = trial;
            DoPretrial(trial);
        }

        /// <summary>
        /// Prepares and returns the trial to run next, or null when there is none left. The base
        /// runs the same trial object again.
        /// </summary>
        protected virtual ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            return currentTrial;
        }

        /// <summary>
        /// Runs before each trial, e.g. an inter-trial wait. Overrides must end with PretrialDone.
        /// </summary>
        protected virtual void DoPretrial(ITaskTrial trial)
        {
            PretrialDone(trial);
        }

        protected void PretrialDone(ITaskTrial trial)
        {
            if (_ended) { return; }

            _currentTrial = trial;
            EFMatNonITIPresentationTime = RALNOFEN.Utility.Epoch.Time;
            trial.Begin(TrialDone);
        }

        protected virtual void TrialDone(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            if (_ended) { return; }

            TrialOutput = trialOutput;
            TrialResult = EvaluateTrial(trial, trialOutput);

            LogTrialOutput(trialOutput);
            AddResultsToAccumulator(TrialResult, trialOutput);
            AddTrialOutputToAccumulator(trialOutput);

            var abortRequest = TrialAbortRequest(trial);
            var feedbackProperties = abortRequest.requestType == AbortRequestType.None ? CreateTrialFeedbackProperties(trialOutput, TrialResult) : null;
            Algorithm?.SetResult(CreateAlgorithmResult(trialOutput, TrialResult));

            if (abortRequest.requestType != AbortRequestType.None)
            {
                AbortRequest = abortRequest;
                TrialLogger?.AddAbortRequest(abortRequest);
                DismissTrialViews(trial);
                EndTask();
                return;
            }

            PresentTrialFeedback(trial, feedbackProperties);
        }

        /// <summary>
        /// The base result only carries the responder's timeout flag.
        /// </summary>
        protected virtual ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            var responderOutput = ResponderOutput(trialOutput) as GeneralTaskResponderOutput;
            return new GeneralTaskTrialResult
            {
                timedOut = responderOutput != null && responderOutput.timedOut
            };
        }

        protected virtual void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            if (TrialLogger == null) { return; }

            TrialLogger.AddRecord(new GeneralTaskTrialLoggerRecord { trialOutput = trialOutput });
            ITaskTrialResult trialResult = TrialResult;
            TrialLogger.AddResults(trialResult, trialOutput);
        }

        protected virtual void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            TaskAccumulator?.AddResults(taskTrialResult, trialOutput);
        }

        protected virtual void AddTrialOutputToAccumulator(ITaskTrialOutput trialOutput)
        {
            TaskAccumulator?.AddTrialOutput(trialOutput);
        }

        /// <summary>
        /// The base passes correctness and timeout on when the result is a GeneralTaskTrialResult.
        /// </summary>
        protected virtual ITaskAlgorithmResult CreateAlgorithmResult(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            var result = trialResult as GeneralTaskTrialResult;
            if (result == null) { return null; }

            return new TaskAlgorithmResult(result.isCorrect, result.timedOut);
        }

        protected virtual ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            return null;
        }

        //
        // feedback
        //

        /// <summary>
        /// Every distinct view of the task and the trial that is an ITaskTrialFeedback shows the
        /// feedback; the post trial starts once all of them have called back.
        /// </summary>
        protected void PresentTrialFeedback(ITaskTrial trial, ITaskTrialFeedbackProperties properties)
        {
            var views = new List<ITaskTrialFeedback>();
            AddFeedbackView(views, TaskViewPresenter?.TaskView);
            AddFeedbackView(views, trial.StimulusView());
            AddFeedbackView(views, trial.ResponseView());

            _pendingFeedback.Clear();
            foreach (var view in views)
            {
                _pendingFeedback.Add(view);
            }

            if (views.Count == 0)
            {
                FeedbackDone(trial);
                return;
            }

            foreach (var view in views)
            {
                view.PresentTrialFeedback(properties, sender =>
                {
                    if (!_pendingFeedback.Remove(view)) { return; }
                    if (_pendingFeedback.Count == 0) { FeedbackDone(trial); }
                });
            }
        }

        private static void AddFeedbackView(List<ITaskTrialFeedback> views, ITaskView view)
        {
            if (view is ITaskTrialFeedback feedback && !views.Contains(feedback))
            {
                views.Add(feedback);
            }
        }

        private void FeedbackDone(ITaskTrial trial)
        {
            if (_ended) { return; }

            DismissTrialViews(trial);
            DoPostTrial();
        }

        protected virtual void DismissTrialViews(ITaskTrial trial)
        {
            trial?.Stimulus?.Dismiss();
            trial?.ResponseView()?.Dismiss();
        }

        //
        // post trial
        //

        /// <summary>
        /// Runs after the feedback. Overrides must end with PostTrialDone.
        /// </summary>
        protected virtual void DoPostTrial()
        {
            PostTrialDone();
        }

        protected void PostTrialDone()
        {
            if (_ended) { return; }

            if (IsTickerDone() || (Algorithm != null && Algorithm.IsDone()))
            {
                EndTask();
                return;
            }

            RunNextTrial();
        }

        /// <summary>
        /// A task-specific stop rule, checked after each trial. The base never stops.
        /// </summary>
        protected virtual bool IsTickerDone()
        {
            return false;
        }

        //
        // end
        //

        protected void EndTask()
        {
            if (_ended) { return; }
            _ended = true;

            FinalizeLoggers();
            BeginOutro();
        }

        protected virtual void FinalizeLoggers()
        {
            TrialLogger?.Finalize();

            if (TaskSummaryLogger == null) { return; }

            ITaskAccumulatorOutput accumulatorOutput = TaskAccumulator?.Output();
            TaskSummaryLogger.Finalize(accumulatorOutput);
        }

        protected virtual void BeginOutro()
        {
            if (OutroActivity == null)
            {
                OutroDone();
                return;
            }

            OutroActivity.Begin(OutroDone);
        }

        protected void OutroDone(ITaskActivity activity = null)
        {
            if (TaskViewPresenter != null && TaskViewPresenter.TaskView != null)
            {
                TaskViewPresenter.Dismiss(presenter => TaskDone());
                return;
            }

            TaskDone();
        }

        private void TaskDone()
        {
            var done = _taskDone;
            _taskDone = null;
            done?.Invoke(this);
        }

        public virtual ITaskOutput TaskOutput()
        {
            return new GeneralTaskOutput();
        }

        //
        // helpers for subclasses
        //

        protected AbortRequest TrialAbortRequest(ITaskTrial trial)
        {
            var source = trial.SequenceController as ITaskAbortRequestSource ?? trial.ResponseView() as ITaskAbortRequestSource;
            return source == null ? new AbortRequest() : source.AbortRequest;
        }

        protected GeneralTaskResponseOutput ResponseOutput(ITaskTrialOutput trialOutput)
        {
            return (trialOutput as GeneralTaskTrialOutput)?.responseOutput as GeneralTaskResponseOutput;
        }

        protected ITaskResponderOutput ResponderOutput(ITaskTrialOutput trialOutput)
        {
            return ResponseOutput(trialOutput)?.responderOutput;
        }

        protected ITrialSequenceOutput SequenceOutput(ITaskTrialOutput trialOutput)
        {
            return (trialOutput as GeneralTaskTrialOutput)?.sequenceOutput;
        }
    }

    /// <summary>
    /// What a finished task reports to its runner. wrongAnswers counts the incorrect trials when
    /// the task keeps that count.
    /// </summary>
    public class GeneralTaskOutput : ITaskOutput
    {
        public int wrongAnswers;
    }

    /// <summary>
    /// An algorithm result that says whether the trial was correct and whether it timed out.
    /// </summary>
    public class TaskAlgorithmResult : ITaskAlgorithmResult
    {
        public bool IsCorrect { get; }
        public bool TimedOut { get; }

        public TaskAlgorithmResult(bool isCorrect, bool timedOut)
        {
            IsCorrect = isCorrect;
            TimedOut = timedOut;
        }
    }

    /// <summary>
    /// Reaches a trial's stimulus and response views.
    /// </summary>
    public static class TaskTrialViews
    {
        public static ITaskView StimulusView(this ITaskTrial trial)
        {
            return trial?.Stimulus?.Presenter?.TaskView;
        }

        public static ITaskView ResponseView(this ITaskTrial trial)
        {
            return trial?.Response?.Responder?.TaskView;
        }
    }
}
