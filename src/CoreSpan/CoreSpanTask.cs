/*
 * Runs the span task's trials inside the general task pattern. NextTrial asks the item
 * configurator for the item at the algorithm's sequence index and hands its items and timing to
 * the trial, the stimulus view and the response view. The trial sequence controller shows the
 * stimulus, then waits for the typed answer. EvaluateTrial scores that answer against the
 * configurator's current item, and the logger and accumulator overrides pass the results on. The
 * practice subclass counts wrong trials so it can report a failed practice, and the remedial
 * subclass never reports one.
 */
using System.Collections.Generic;
using CoreSequence;
using EFMat;
using TaskPattern;
using UnityEngine;

namespace CoreSpan
{
    /// <summary>
    /// Runs the letter-number span trials: the items are shown one at a time, then the numbers and
    /// the letters are typed; the answer is scored against the sorted sequence.
    /// </summary>
    public class CoreSpanTask : GeneralTask
    {
        protected CoreSpanItemConfigurator _spanItemConfigurator => ItemConfigurator as CoreSpanItemConfigurator;
        protected CoreSpanTaskConfig _spanTaskConfig => Config as CoreSpanTaskConfig;
        /// <summary>
        /// Reads through _spanTaskConfig, so Config must be a CoreSpanTaskConfig; if TimingConfig
        /// is of another type, the `as` cast gives null.
        /// </summary>
        private CoreSpanTimingConfig _timingConfig => _spanTaskConfig.TimingConfig as CoreSpanTimingConfig;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            // A direct cast, so an output of any other type throws instead of being scored.
            var output = (CoreSpanTrialSequenceOutput)SequenceOutput(trialOutput);
            // The item scored is whatever the configurator holds now, set by the last NextTrial,
            // so evaluation must come after that call and before the next one.
            CoreSpanDatasetItem item = _spanItemConfigurator.Trial;
            CoreSpanTrialEvaluator evaluator = _spanTaskConfig.dataset.Evaluator;
            // On timeout the three correctness flags are false without calling the evaluator, and
            // the submit time is -1. For example, a timed-out trial whose partial answer "3F" was
            // typed still records that response but scores isCorrect false.
            return new CoreSpanTaskTrialResult
            {
                sequence = item.sequence,
                span = item.Span,
                response = output.response,
                correctResponse = item.CorrectResponse,
                timedOut = output.timedOut,
                isCorrect = !output.timedOut && evaluator.Evaluate(item, output.response),
                numbersCorrect = !output.timedOut && evaluator.NumbersCorrect(item, output.response),
                lettersCorrect = !output.timedOut && evaluator.LettersCorrect(item, output.response),
                presentationTime = EFMatNonITIPresentationTime,
                responseStartTime = output.responseStartTime,
                responseSubmitTime = output.timedOut ? -1 : output.responseSubmitTime
            };
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            // Needs the result built by EvaluateTrial; a result of another type throws here.
            var result = (CoreSpanTaskTrialResult)trialResult;
            return new CoreSpanFeedbackProperties
            {
                isCorrect = result.isCorrect,
                isTimeout = result.timedOut,
                timingConfig = _timingConfig
            };
        }

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            // The algorithm value must be an InfiniteSequenceAlgorithmValue, whose SequenceIndex
            // picks the item. The previous trial's output and result are passed along with it.
            _spanItemConfigurator.UpdateConfiguration(new GeneralTaskItemConfiguratorParams
            {
                trialIndex = ((InfiniteSequenceAlgorithmValue)algorithmValue).SequenceIndex,
                trialOutput = TrialOutput,
                trialResult = TrialResult
            });
            // A null Trial means the configurator has no item for this index, so no trial or view
            // is configured and null is returned.
            if (_spanItemConfigurator.Trial == null)
            {
                return null;
            }

            currentTrial.Configure(new CoreSpanTaskTrialConfig { timingConfig = _timingConfig });
            // The null-conditional calls skip a trial that has no stimulus or response view. The
            // stimulus view gets only the item list, while the response view below gets the whole
            // item set and the backspace limit.
            currentTrial.StimulusView()?.SetConfig(new CoreSpanStimulusViewConfig
            {
                itemConfigs = _spanItemConfigurator.Stim.itemConfigs,
                timingConfig = _timingConfig,
                stimulusSet = _spanTaskConfig.dataSource.StimulusSet
            });
            currentTrial.ResponseView()?.SetConfig(new CoreSpanResponseViewConfig
            {
                timingConfig = _timingConfig,
                itemConfig = _spanItemConfigurator.Stim,
                responseBackSpaceLimit = _spanTaskConfig.backSpaceLimit
            });
            return currentTrial;
        }

        protected override void SetupLoggers()
        {
            EFMatLoggingMeta loggingMeta = _spanTaskConfig.LoggingMeta;
            ((CoreSpanSummaryLogger)TaskSummaryLogger).StartTime = OldEFMatPresentationTime;
            // Without logging meta, the stage info and script context are simply not attached to
            // the loggers.
            if (loggingMeta == null) { return; }
            ((CoreSpanTrialLogger)TrialLogger).serializedStageInfo = loggingMeta.serializedBatteryStageInfo;
            ((CoreSpanSummaryLogger)TaskSummaryLogger).serializedScriptContext = loggingMeta.serializedScriptingContext;
        }

        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            // Logs the TrialResult property, not a value passed in, so it relies on that property
            // holding this trial's result.
            TrialLogger.AddResults(TrialResult, trialOutput);
        }

        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            TaskAccumulator.AddResults(taskTrialResult, trialOutput);
        }

        protected override void FinalizeLoggers()
        {
            ((CoreSpanTrialLogger)TrialLogger).EndTrialLogger();
            TaskSummaryLogger.Finalize(TaskAccumulator.Output());
        }
    }

    /// <summary>Practice fails, so that remedial follows, at the stage's count of wrong trials.</summary>
    public class CoreSpanPracticeTask : CoreSpanTask, IPracticeTask, IAbortablePracticeTask
    {
        /// <summary>
        /// Counts wrong trials over the whole block; nothing here resets it.
        /// </summary>
        protected int practiceErrors;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            var result = (CoreSpanTaskTrialResult)base.EvaluateTrial(trial, trialOutput);
            // Timeouts count too, since a timed-out result always has isCorrect false.
            if (!result.isCorrect) practiceErrors++;
            return result;
        }

        /// <summary>
        /// With usingRemedial set and practiceErrorsForRemedial = 2, one wrong trial does not fail
        /// practice and two or more do. A threshold of 0 or less marks every practice failed, and
        /// with usingRemedial off it never fails.
        /// </summary>
        protected virtual bool FailedPractice() =>
            _spanTaskConfig.usingRemedial && practiceErrors >= _spanTaskConfig.practiceErrorsForRemedial;

        public override ITaskOutput TaskOutput() => new EFMatTaskOutput { failedPractice = FailedPractice() };
    }

    public class CoreSpanRemedialTask : CoreSpanPracticeTask, IRemedialTask
    {
        /// <summary>
        /// Errors are still counted by the inherited EvaluateTrial, but the remedial block never
        /// reports a failure.
        /// </summary>
        protected override bool FailedPractice() => false;
    }

    public class CoreSpanTaskTrial : GeneralTaskTrial
    {
    }

    public class CoreSpanTaskTrialConfig : GeneralTaskTrialConfig
    {
        public CoreSpanTimingConfig timingConfig;
    }

    /// <summary>Times are epoch milliseconds; a timed-out trial has a submit time of -1.</summary>
    public class CoreSpanTaskTrialResult : GeneralTaskTrialResult
    {
        public string sequence;
        public int span;
        public string response;
        public string correctResponse;
        public bool numbersCorrect;
        public bool lettersCorrect;
        public double presentationTime;
        public double responseStartTime;
        public double responseSubmitTime;
    }

    /// <summary>What the span response view collected in one trial.</summary>
    public class CoreSpanTrialSequenceOutput : GeneralTrialSequenceOutput
    {
        public string response;
        public string sequence;
        public bool timedOut;
        public double responseStartTime;
        public double responseSubmitTime;
    }

    /// <summary>
    /// One span trial: the stimulus view shows the items in turn (the "Stim" yield continues when
    /// the last is done), then the keyboard opens for the answer, up to the response timeout.
    /// </summary>
    public class CoreSpanTrialSequenceController : GeneralTrialSequenceController
    {
        /// <summary>
        /// Kept as a field so ConstructOutput can read its timeout result, which means
        /// BuildSequences must run first.
        /// </summary>
        private GetResponseStep<int> responseStep;
        private CoreSpanTaskTrialConfig _config => (CoreSpanTaskTrialConfig)trialConfig;

        protected override List<ITrialSequence> BuildSequences()
        {
            float timeout = _config.timingConfig.responseTimeoutTime;
            // Seconds become milliseconds, so the default 600 gives 600000. A value of 0 or less
            // is passed as -1.
            responseStep = new GetResponseStep<int>("Response", timeout > 0 ? Mathf.RoundToInt(timeout * 1000) : -1);
            var presentStep = new YieldStep("Stim");

            var stimSeq = new SimpleSequence("stim")
                .AddEventHandler(stimulusView)
                .AddYield(presentStep);
            // The response sequence waits for the stimulus sequence's "Stim" yield, then shows
            // "Resp", waits on the response step and hides "Resp".
            var responseSeq = new SimpleSequence("resp")
                .AddEventHandler(responseView)
                .AddWaitFor(presentStep)
                .AddShow("Resp")
                .AddStep(responseStep)
                .AddHide("Resp");
            return new List<ITrialSequence> { stimSeq, responseSeq };
        }

        protected override ITrialSequenceOutput ConstructOutput()
        {
            // The response view must implement ICoreSpanResponseSource, or this cast throws.
            var source = (ICoreSpanResponseSource)responseView;
            return new CoreSpanTrialSequenceOutput
            {
                timedOut = responseStep.GetResult().TimedOut,
                sequence = source.GetSequence(),
                response = source.GetResponse(),
                responseStartTime = source.ResponseStartTime,
                responseSubmitTime = source.ResponseSubmitTime
            };
        }
    }
}
