using Cysharp.Threading.Tasks;
using CoreSequence;
using EFMat;
using TaskPattern;
using UnityEngine;

namespace EFMatFluency
{
    public class EFMatFluencyTrialConfig : GeneralTaskTrialConfig
    {
        /// <summary>Seconds the answer may take.</summary>
        public float responseTime;
    }

    public class EFMatFluencyTaskTrialResult : GeneralTaskTrialResult
    {
        public int trialIndex;
        public EFMatFluencyDatasetItem item;
        /// <summary>What was typed; null when the trial timed out.</summary>
        public string response;
        public double presentationTime;
        public double responseTime;
        /// <summary>The trial was cut by the end of the assessment's time; it is not scored.</summary>
        public bool timeIsUp;
    }

    public class EFMatFluencyFeedbackProperties : ITaskTrialFeedbackProperties
    {
        public bool isCorrect;
        public bool timedOut;
        /// <summary>Seconds the feedback shows.</summary>
        public float duration;
    }

    /// <summary>
    /// One block of arithmetic problems. Each trial shows "num1 op num2" and takes a typed number;
    /// the answer is right when it equals the problem's answer. A timed block (the assessment)
    /// ends once its task view's countdown is over; the trial the countdown cuts is not scored.
    /// </summary>
    public class EFMatFluencyTask : GeneralTask
    {
        protected EFMatFluencyItemConfigurator _itemConfigurator => ItemConfigurator as EFMatFluencyItemConfigurator;
        protected EFMatFluencyTaskConfig _taskConfig => Config as EFMatFluencyTaskConfig;
        protected EFMatFluencyTimingConfig _timingConfig => _taskConfig.TimingConfig as EFMatFluencyTimingConfig;
        protected EFMatFluencyTaskView _taskView => TaskViewPresenter?.TaskView as EFMatFluencyTaskView;

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            _itemConfigurator.trialIndex = (algorithmValue as SimpleSequenceAlgorithmValue).SequenceIndex;
            if (!_itemConfigurator.UpdateConfiguration())
            {
                return null;
            }
            currentTrial.Stimulus.Presenter.TaskView.SetConfig(new EFMatFluencyStimulusViewConfig
            {
                item = _itemConfigurator.Trial()
            });
            return currentTrial;
        }

        /// <summary>
        /// Starts the countdown with the first trial, then waits the inter-trial interval. The
        /// response window is set after the wait, so it never runs past the countdown.
        /// </summary>
        protected override void DoPretrial(ITaskTrial trial)
        {
            _taskView?.TrialWillRun(trial);
            FinishPretrialAfterSeconds(_timingConfig.itiTime, trial).Forget();
        }

        private async UniTask FinishPretrialAfterSeconds(float seconds, ITaskTrial trial)
        {
            await UniTask.WaitForSeconds(seconds);
            float remaining = _taskView == null ? float.MaxValue : _taskView.RemainingSeconds;
            trial.Configure(new EFMatFluencyTrialConfig
            {
                // A response step of 0 ms would never time out, so a spent countdown leaves 1 ms.
                responseTime = Mathf.Max(Mathf.Min(_timingConfig.responseTime, remaining), 0.001f)
            });
            PretrialDone(trial);
        }

        protected override bool IsTickerDone()
        {
            return _taskView != null && _taskView.TimeIsUp;
        }

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            var response = ((SimpleResponseTrialSequenceOutput<string>)SequenceOutput(trialOutput)).Response;
            var item = _itemConfigurator.Trial();
            int answer = 0;
            bool answered = !response.TimedOut && int.TryParse(response.Value?.Trim(), out answer);
            return new EFMatFluencyTaskTrialResult
            {
                trialIndex = _itemConfigurator.trialIndex,
                item = item,
                response = response.TimedOut ? null : response.Value,
                isCorrect = answered && answer == item.answer,
                timedOut = response.TimedOut,
                timeIsUp = response.TimedOut && IsTickerDone(),
                presentationTime = EFMatNonITIPresentationTime,
                responseTime = response.TimedOut ? -1 : response.ResponseTime,
            };
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            var result = trialResult as EFMatFluencyTaskTrialResult;
            return new EFMatFluencyFeedbackProperties
            {
                isCorrect = result.isCorrect,
                timedOut = result.timedOut,
                duration = _timingConfig.feedbackTime
            };
        }

        protected override void SetupLoggers()
        {
            var trialLogger = (EFMatTrialLogger)TrialLogger;
            var summaryLogger = (EFMatSummaryLogger)TaskSummaryLogger;
            trialLogger.startTime = summaryLogger.startTime = OldEFMatPresentationTime;
            trialLogger.logName = summaryLogger.logName = "Fluency";

            var loggingMeta = _taskConfig.LoggingMeta;
            if (loggingMeta != null)
            {
                trialLogger.serializedStageInfo = loggingMeta.serializedBatteryStageInfo;
                trialLogger.serializedScriptContext = loggingMeta.serializedScriptingContext;
                trialLogger.includeFeedbackTimeInReactionTime = loggingMeta.includeFeedbackTimeInReactionTime;
                summaryLogger.serializedScriptContext = loggingMeta.serializedScriptingContext;
            }
        }

        /// <summary>A trial cut by the countdown is neither logged nor counted.</summary>
        protected bool Scored(ITaskTrialResult trialResult)
        {
            return !(trialResult as EFMatFluencyTaskTrialResult).timeIsUp;
        }

        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            if (Scored(TrialResult)) ((EFMatTrialLogger)TrialLogger).AddResults(TrialResult, trialOutput);
        }

        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            if (Scored(taskTrialResult)) ((EFMatAccumulator)TaskAccumulator).AddResults(taskTrialResult, trialOutput);
        }

        protected override void FinalizeLoggers()
        {
            ((EFMatTrialLogger)TrialLogger).EndTrialLogger();
            ((EFMatSummaryLogger)TaskSummaryLogger).Finalize(((EFMatAccumulator)TaskAccumulator).Output());
        }
    }

    /// <summary>
    /// Practice: feedback after each answer; the misses, timeouts included, decide whether the
    /// remedial block runs.
    /// </summary>
    public class EFMatFluencyPracticeTask : EFMatFluencyTask, IPracticeTask
    {
        protected int practiceErrors = 0;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            var result = base.EvaluateTrial(trial, trialOutput) as EFMatFluencyTaskTrialResult;
            if (!result.isCorrect)
            {
                practiceErrors++;
            }
            return result;
        }

        protected virtual bool FailedPractice()
        {
            return practiceErrors >= _taskConfig.practiceErrorsForRemedial;
        }

        public override ITaskOutput TaskOutput()
        {
            return new EFMatTaskOutput { completedOk = true, failedPractice = FailedPractice() };
        }
    }

    /// <summary>The practice again, run only after a failed practice; it never fails itself.</summary>
    public class EFMatFluencyRemedialTask : EFMatFluencyPracticeTask, IRemedialTask
    {
        protected override bool FailedPractice()
        {
            return false;
        }
    }

    /// <summary>The tutorial stage: its intro demonstrates the task; it has no trials and no logs.</summary>
    public class EFMatFluencyTutorialTask : EFMatTutorialTask
    {
        protected override void FinalizeLoggers()
        {
        }
    }

    public class EFMatFluencyTaskTrial : GeneralTaskTrial
    {
    }

    /// <summary>
    /// One trial: the problem shows, then the answer field; the answer (or the end of the
    /// response window) hides both.
    /// </summary>
    public class EFMatFluencyTrialSequenceController : GeneralTrialSequenceController
    {
        private GetResponseStep<string> getResponseStep;
        private EFMatFluencyTrialConfig _config => (EFMatFluencyTrialConfig)trialConfig;

        protected override System.Collections.Generic.List<ITrialSequence> BuildSequences()
        {
            var stimShown = new EmptyStep();
            getResponseStep = new GetResponseStep<string>("Response", Mathf.RoundToInt(_config.responseTime * 1000), false);

            var stimSequence = new SimpleSequence("stim")
                .AddEventHandler(this.stimulusView)
                .AddShow("stim")
                .AddStep(stimShown)
                .AddWaitFor(getResponseStep)
                .AddHide("stim");
            var responseSequence = new SimpleSequence("resp")
                .AddEventHandler(this.responseView)
                .AddWaitFor(stimShown)
                .AddShow("resp")
                .AddStep(getResponseStep)
                .AddHide("resp");
            return new System.Collections.Generic.List<ITrialSequence> { stimSequence, responseSequence };
        }

        protected override ITrialSequenceOutput ConstructOutput()
        {
            return new SimpleResponseTrialSequenceOutput<string> { Response = getResponseStep.GetResult() };
        }
    }

    /// <summary>
    /// The trial of the new tutorial: its tutorial queue runs the named sequences (show or hide
    /// the problem and the answer field, end the tutorial).
    /// </summary>
    public class EFMatFluencyTutorialTrialSequenceController : GeneralTutorialSequenceController
    {
        private GetResponseStep<string> getResponseStep;

        public EFMatFluencyTutorialTrialSequenceController(System.Guid contextId) : base(contextId) { }

        protected override System.Collections.Generic.List<ITrialSequence> BuildSequences()
        {
            getResponseStep = new GetResponseStep<string>("Response", -1, false, null, true);
            return new System.Collections.Generic.List<ITrialSequence>
            {
                new SimpleSequence("showStim").AddEventHandler(this.stimulusView).AddShow("stim"),
                new SimpleSequence("hideStim").AddEventHandler(this.stimulusView).AddHide("stim"),
                new SimpleSequence("showResponse").AddEventHandler(this.responseView).AddShow("resp").AddStep(getResponseStep),
                new SimpleSequence("hideResponse").AddEventHandler(this.responseView).AddHide("resp"),
                new SimpleSequence("endTask").AddAbort("Tutorial ended."),
            };
        }

        protected override ITrialSequenceOutput ConstructOutput()
        {
            return new SimpleResponseTrialSequenceOutput<string> { Response = getResponseStep.GetResult() };
        }
    }
}
