/*
 * Runs the task's trial loop on top of GeneralTask. For each trial it scores the responder output
 * against the configurator's current trial using the dataset evaluator, and it records the
 * stimulus view's measured presentation time. It then builds feedback properties from that result.
 * NextTrial advances the item configurator with the previous output and result, and it ends the
 * sequence when the difficulty algorithm is done or no trial remains. It also reuses the trial
 * object with fresh view configs. Logger and accumulator hooks cast to the task's own logger and
 * accumulator types.
 */
using UnityEngine;
using TaskPattern;
using Algorithm.AdaptiveDifficultyAlgorithm;
using TaskStimulus.Elements.TwoArmSoccer;


namespace Ufov
{
    public class UfovTask : GeneralTask
    {
        protected UfovItemConfigurator _itemConfigurator => ItemConfigurator as UfovItemConfigurator;
        protected UfovTaskConfig _taskConfig => Config as UfovTaskConfig;

        /// <summary>
        /// Tells the task view that a trial is about to run, then lets the base flow continue.
        /// </summary>
        protected override void DoPretrial(ITaskTrial trial)
        {
            ((EFMat.ITrialLifecycleDelegate)TaskViewPresenter?.TaskView)?.TrialWillRun(trial);
            PretrialDone(trial);
        }

        /// <summary>
        /// Focus, target and overall correctness are each judged against the configurator's current
        /// trial. focusIndex 0 is logged as "Long" and any other index as "Short".
        /// </summary>
        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            ResponseOutput(trialOutput);
            UfovResponderOutput output = ResponderOutput(trialOutput) as UfovResponderOutput;

            int selectedTarget = output.selectedTarget;
            int selectedFocus = output.selectedFocus;

            var stimView = trial.StimulusView() as UfovStimulusView;

            // On timeout, responseTime is -1 and isCorrect is false whatever was selected;
            // stimDuration comes from the stimulus view's measured time.
            return new UfovTaskTrialResult
            {
                trialNum = TrialNumber,
                selectedFocus = selectedFocus,
                targetStimLocation = output.selectedTargetLocation,
                centralStimType = _itemConfigurator.Trial.focusIndex == 0 ? "Long" : "Short",
                isFocusCorrect = _taskConfig.dataset.Evaluator.EvaluateFocus(selectedFocus, _itemConfigurator.Trial),
                selectedTarget = selectedTarget,
                isTargetCorrect = _taskConfig.dataset.Evaluator.EvaluateTarget(selectedTarget, _itemConfigurator.Trial),
                presentationTime = EFMatNonITIPresentationTime,
                responseTime = output.timedOut ? -1d : output.responseTime,
                isCorrect = output.timedOut ? false : IsCorrect(selectedFocus, selectedTarget),
                timedOut = output.timedOut,
                presentationDuration = _itemConfigurator.Trial.presentationDurationMs,
                stimDuration = stimView.ReturnPresentationTime(),
            };
        }

        private bool IsCorrect(int selectedFocus, int selectedTarget)
        {
            return _taskConfig.dataset.Evaluator.Evaluate(selectedFocus, selectedTarget, _itemConfigurator.Trial);
        }

        /// <summary>
        /// The sequence index from the infinite-sequence algorithm; it also serves as the trial
        /// index passed to the configurator.
        /// </summary>
        private int TrialNumber => ((Algorithm as InfiniteSequenceAlgorithm).GetValue() as InfiniteSequenceAlgorithmValue).SequenceIndex;

        /// <summary>
        /// Falls back to int.MaxValue without a config or dataset, so Progress stays near zero.
        /// </summary>
        private int TrialCount => _taskConfig != null && _taskConfig.dataset != null ? _taskConfig.dataset.Count : int.MaxValue;

        public int GetTrialIndex() {
            return TrialNumber;
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            var ufovTrialResult = trialResult as UfovTaskTrialResult;
            return new UfovFeedbackProperties()
            {
                timingConfig = _taskConfig.TimingConfig as UfovTimingConfig,
                isCorrect = ufovTrialResult.isCorrect,
                isTimeout = ufovTrialResult.timedOut,
                progress = Progress,
                selectedFocus = ufovTrialResult.selectedFocus,
                isFocusCorrect = ufovTrialResult.isFocusCorrect,
                selectTarget = ufovTrialResult.selectedTarget,
                isTargetCorrect = ufovTrialResult.isTargetCorrect
            };
        }

        /// <summary>
        /// Example: trial index 4 with 20 trials gives (4 + 1) / 20 = 0.25.
        /// </summary>
        private float Progress => ((float)TrialNumber + 1f) / TrialCount;

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            var value = algorithmValue as InfiniteSequenceAlgorithmValue;


            // Updating must happen before the checks below, since they read the updated Trial.
            _itemConfigurator.UpdateConfiguration(new GeneralTaskItemConfiguratorParams()
            {
                trialIndex = value.SequenceIndex,
                trialOutput = TrialOutput,
                trialResult = TrialResult
            });

            // Returning null ends the trial sequence.
            if (_taskConfig.difficultyAlgorithm.IsDone || _itemConfigurator.Trial == null)
            {
                return null;
            }

            // The same trial object is reused, with its views given configs built from the updated
            // configurator.
            currentTrial.ResponseView()?.SetConfig(NextResponseViewConfig());
            currentTrial.StimulusView()?.SetConfig(NextStimulusViewConfig());

            return currentTrial;
        }

        protected virtual UfovStimulusViewConfig NextStimulusViewConfig()
        {
            UfovItemConfigurator itemConfigurator = _itemConfigurator;
            return new UfovStimulusViewConfig
            {
                itemConfig = itemConfigurator.Stim,
                timingConfig = _taskConfig.TimingConfig as UfovTimingConfig
            };
        }

        protected virtual UfovResponseViewConfig NextResponseViewConfig()
        {
            var itemConfigurator = _itemConfigurator;
            return new UfovResponseViewConfig
            {
                timingConfig = _taskConfig.TimingConfig as UfovTimingConfig,
                itemConfig = _itemConfigurator.Resp
            };
        }

        /// <summary>
        /// The summary start time is set even when no logging meta exists; stage and script context
        /// are copied only when it does.
        /// </summary>
        protected override void SetupLoggers()
        {
            var loggingMeta = (_taskConfig as EFMat.IEFMatHasLoggingMeta)?.LoggingMeta;
            (TaskSummaryLogger as UfovSummaryLogger).StartTime = OldEFMatPresentationTime;
            if (loggingMeta == null)
            {
                return;
            }
            (TrialLogger as UfovTrialLogger).serializedStageInfo = loggingMeta.serializedBatteryStageInfo;
            (TaskSummaryLogger as UfovSummaryLogger).serializedScriptContext = loggingMeta.serializedScriptingContext;
        }

        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            (TrialLogger as UfovTrialLogger).AddResults(TrialResult, trialOutput);
        }

        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            (TaskAccumulator as UfovAccumulator).AddResults(taskTrialResult, trialOutput);
        }

        /// <summary>
        /// The trial logger is closed before the summary is finalized with the accumulator's
        /// output.
        /// </summary>
        protected override void FinalizeLoggers()
        {
            (TrialLogger as UfovTrialLogger).EndTrialLogger();
            (TaskSummaryLogger as UfovSummaryLogger).Finalize((TaskAccumulator as UfovAccumulator).Output());
        }
    }
}
