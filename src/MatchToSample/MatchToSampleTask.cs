/*
 * Runs the match-to-sample trial loop: advances the item configurator, hands fresh configs to the
 * trial and its stimulus and response views, scores each response, and feeds results to the trial
 * logger, accumulator and summary logger. NextTrial updates the configurator before anything reads
 * its Stim or Trial, so the configs and the later scoring all describe the same item. A timed-out
 * response is recorded and scored as the empty string.
 */
using Algorithm.ItemSelector;
using CoreSequence;
using EFMat;
using UnityEngine;
using JALVOTIA.Core;
using TaskPattern;

namespace MatchToSample {
    public class MatchToSampleTask : CoreTask {
        private MatchToSampleItemConfigurator _itemConfigurator => ItemConfigurator as MatchToSampleItemConfigurator;

        private MatchToSampleTaskConfig _taskConfig => Config as MatchToSampleTaskConfig;

        /// <summary>
        /// The output must be a string response sequence output or the cast throws; times come from
        /// the response, and presentationTime from EFMatNonITIPresentationTime.
        /// </summary>
        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput) {
            SimpleResponseTrialSequenceOutput<string> output = (SimpleResponseTrialSequenceOutput<string>) SequenceOutput(trialOutput);
            return new MatchToSampleTaskTrialResult {
                presentationTime = EFMatNonITIPresentationTime,
                responseStartTime = output.Response.StartTime,
                responseStartTimeHW = output.Response.StartTimeHardware,
                responseTime = output.Response.ResponseTime,
                responseTimeHW = output.Response.ResponseTimeHardware,
                response = output.Response.TimedOut ? "" : output.Response.Value,
                isCorrect = IsCorrect(output.Response.Value, output.Response.TimedOut),
                timedOut = output.Response.TimedOut,
                correctResponse = _itemConfigurator.Trial.correctResponse
            };
        }


        /// <summary>
        /// Scoring goes to the dataset's evaluator with the current trial; a timeout is scored as
        /// "" whatever value the response carries.
        /// </summary>
        private bool IsCorrect(string selectedValue, bool timedOut) {
            if (timedOut) {
                selectedValue = "";
            }

            return _taskConfig.dataset.Evaluator.Evaluate(_itemConfigurator.Trial, selectedValue);
        }

        /// <summary>
        /// Expects the MatchToSampleTaskTrialResult made in EvaluateTrial, and copies its
        /// correctness and timeout into the properties the views' PresentTrialFeedback reads.
        /// </summary>
        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput,
            ITaskTrialResult trialResult) {
            MatchToSampleTaskTrialResult r = trialResult as MatchToSampleTaskTrialResult;
            return new MatchToSampleFeedbackProperties {
                isCorrect = r.isCorrect,
                isTimeout = r.timedOut,
                timingConfig = _taskConfig.TimingConfig as MatchToSampleTimingConfig
            };
        }

        /// <summary>
        /// Updates the configurator with the sequence index and the last trial's output and result
        /// before deciding whether to go on. Returns null instead of a trial when the index equals
        /// a positive terminateAfterNTrials with the difficulty algorithm off, or when the
        /// configurator has no trial. Example: with terminateAfterNTrials 10, the call with index
        /// 10 returns null even if items remain.
        /// </summary>
        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue) {
            _itemConfigurator.UpdateConfiguration(new GeneralTaskItemConfiguratorParams
                {trialIndex = ((InfiniteSequenceAlgorithmValue) algorithmValue).SequenceIndex, trialOutput = TrialOutput, trialResult = TrialResult});

            if (((InfiniteSequenceAlgorithmValue) algorithmValue).SequenceIndex == _taskConfig.terminateAfterNTrials && _taskConfig.terminateAfterNTrials > 0 && !_taskConfig.useDifficultyAlgorithm) {
                
                return null;
            }

            if (!_itemConfigurator.HasTrial) {
                return null;
            }

            // The same trial object is reconfigured and reused; its views are optional, hence the
            // null-conditional calls.
            currentTrial.Configure(NextTrialConfig());
            currentTrial.ResponseView()?.SetConfig(NextResponseViewConfig());
            currentTrial.StimulusView()?.SetConfig(NextStimulusViewConfig());

            return currentTrial;
        }

        /// <summary>
        /// CorrectTimeOut is true exactly when the correct response is the empty string.
        /// </summary>
        protected virtual MatchToSampleTaskTrialConfig NextTrialConfig() {
            return new MatchToSampleTaskTrialConfig {
                itemConfig = _itemConfigurator.Stim,
                timingConfig = _taskConfig.TimingConfig as MatchToSampleTimingConfig,
                CorrectResponse = _itemConfigurator.Trial.correctResponse,
                CorrectTimeOut = _itemConfigurator.Trial.correctResponse == "",
                disableResponseDuringStim = _taskConfig.disableResponseDuringStim,
            };
        }

        protected virtual MatchToSampleStimulusViewConfig NextStimulusViewConfig() {
            return new MatchToSampleStimulusViewConfig {
                itemConfig = _itemConfigurator.Stim,
                timingConfig = _taskConfig.TimingConfig as MatchToSampleTimingConfig,
                stimulusOptions = _taskConfig.StimulusOptions
            };
        }

        /// <summary>
        /// Copies display settings from the task config, narrowing the button opacities from double
        /// to float.
        /// </summary>
        protected virtual MatchToSampleResponseViewConfig NextResponseViewConfig() {
            return new MatchToSampleResponseViewConfig {
                itemConfig = _itemConfigurator.Stim,
                timingConfig = _taskConfig.TimingConfig as MatchToSampleTimingConfig,
                keyboardInputConfig = _taskConfig.KeyboardConfig,
                enabledButtonAlpha = (float) _taskConfig.enabledResponseButtonOpacity,
                disabledButtonAlpha = (float) _taskConfig.disabledResponseButtonOpacity,
                feedbackSettings = _taskConfig.feedbackSettings,
                useFeedbackContinueButton = _taskConfig.useFeedbackContinueButton,
                useSubmitButton = _taskConfig.useSubmitButton,
                submitButtonText = _taskConfig.submitButtonText,
                enableSkip = _taskConfig.enableSkip,
                skipKey = _taskConfig.skipButtonKey,
                responseOptions = _taskConfig.ResponseOptions
            };
        }

        /// <summary>
        /// Both loggers share one start time and log name. Stage, reaction-time and scripting info
        /// are copied only when LoggingMeta is a PartLoggingMeta; otherwise those fields are left
        /// as they are.
        /// </summary>
        protected override void SetupLoggers() {
            TrialLogger.startTime = OldEFMatPresentationTime;
            TrialLogger.logName = "MatchToSample";
            TaskSummaryLogger.startTime = OldEFMatPresentationTime;
            TaskSummaryLogger.logName = "MatchToSample";

            PartLoggingMeta partInfo = ((ICoreTaskLoggingMetaSource) _taskConfig)?.LoggingMeta as PartLoggingMeta;
            if (partInfo != null) {
                TrialLogger.serializedStageInfo = partInfo.serializedBatteryStageInfo;
                TrialLogger.includeFeedbackTimeInReactionTime = partInfo.includeFeedbackTimeInReactionTime;
                TaskSummaryLogger.serializedScriptContext = partInfo.serializedScriptingContext;
            }
        }

        /// <summary>
        /// The configurator and config must be on the logger before AddResults, which logs the
        /// current TrialResult.
        /// </summary>
        protected override void LogTrialOutput(ITaskTrialOutput trialOutput) {
            MatchToSampleTrialLogger logger = (MatchToSampleTrialLogger) TrialLogger;
            logger.SetConfigurator(_itemConfigurator, _taskConfig);
            TrialLogger.AddResults(TrialResult, trialOutput);
        }

        /// <summary>
        /// The accumulator gets the config and configurator before each result is added.
        /// </summary>
        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult,
            ITaskTrialOutput trialOutput) {
            MatchToSampleAccumulator accumulator = (MatchToSampleAccumulator) TaskAccumulator;
            accumulator.SetTaskConfig(_taskConfig);
            accumulator.SetConfigurator(_itemConfigurator);
            TaskAccumulator.AddResults(taskTrialResult, trialOutput);
        }

        /// <summary>
        /// Closes the trial log first, then finalizes the summary with the accumulator's output.
        /// </summary>
        protected override void FinalizeLoggers() {
            TrialLogger.EndTrialLogger();
            TaskSummaryLogger.Finalize(TaskAccumulator.Output());
        }
    }
}
