/*
 * Runs CoreEVT trials on top of the shared item configurator, whose current Trial and Stim several
 * methods read. NextTrial advances the configurator using the algorithm's sequence index and the
 * last trial's output and result, then reconfigures the reused trial and its response view from
 * that item and the task config. EvaluateTrial turns the sequence output into a
 * CoreEVTTaskTrialResult, scored by the dataset's evaluator against the configurator's current
 * Trial. That result drives the feedback properties, the trial logger and the accumulator, and
 * FinalizeLoggers ends the trial log and passes the accumulator's output to the summary logger.
 */
using CoreSequence;
using JALVOTIA.Core;
using TaskPattern;

namespace CoreEVT
{
    public class CoreEVTTask : CoreTask
    {
        private CoreEVTItemConfigurator _itemConfigurator => ItemConfigurator as CoreEVTItemConfigurator;
        private CoreEVTTaskConfig _taskConfig => Config as CoreEVTTaskConfig;
        private CoreEVTTimingConfig _timingConfig => _taskConfig.TimingConfig as CoreEVTTimingConfig;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            // A hard cast: any other output type throws InvalidCastException instead of producing
            // a result.
            SimpleResponseTrialSequenceOutput<string> output = (SimpleResponseTrialSequenceOutput<string>)SequenceOutput(trialOutput);
            // On timeout the logged response is empty, matching the empty answer IsCorrect scores,
            // while correctResponse comes from the configurator's current item.
            return new CoreEVTTaskTrialResult
            {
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

        /// <summary>A timeout is scored as the empty answer.</summary>
        private bool IsCorrect(string selectedValue, bool timedOut)
        {
            // A trial whose correct response is empty is one where letting the time run out is
            // right; with a timeout the evaluator receives "" and can match it.
            if (timedOut)
            {
                selectedValue = "";
            }

            return _taskConfig.dataset.Evaluator.Evaluate(_itemConfigurator.Trial, selectedValue);
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput,
            ITaskTrialResult trialResult)
        {
            // If the result is not a CoreEVTTaskTrialResult, r is null and reading r.isCorrect
            // throws.
            CoreEVTTaskTrialResult r = trialResult as CoreEVTTaskTrialResult;
            return new CoreEVTFeedbackProperties
            {
                isCorrect = r.isCorrect,
                isTimeout = r.timedOut,
                timingConfig = _timingConfig
            };
        }

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            // The hard cast needs the InfiniteSequenceAlgorithm set by the builder; TrialOutput
            // and TrialResult are those of the trial just finished.
            _itemConfigurator.UpdateConfiguration(new GeneralTaskItemConfiguratorParams
            {
                trialIndex = ((InfiniteSequenceAlgorithmValue)algorithmValue).SequenceIndex,
                trialOutput = TrialOutput,
                trialResult = TrialResult
            });
            // Returning null tells the caller there are no more trials, which ends the block when
            // the configurator runs out of items.
            if (!_itemConfigurator.HasTrial)
            {
                return null;
            }

            // The same trial object is reused; its config and the response view config are
            // replaced each time.
            currentTrial.Configure(NextTrialConfig());
            // A trial without a response view is still configured; the null-conditional just skips
            // the view config.
            currentTrial.ResponseView()?.SetConfig(NextResponseViewConfig());
            return currentTrial;
        }

        /// <summary>
        /// CorrectTimeOut is derived: an empty correct response, for example "", makes it true, and
        /// any non-empty one such as "A" makes it false.
        /// </summary>
        protected virtual CoreEVTTaskTrialConfig NextTrialConfig()
        {
            return new CoreEVTTaskTrialConfig
            {
                itemConfig = _itemConfigurator.Stim,
                timingConfig = _timingConfig,
                CorrectResponse = _itemConfigurator.Trial.correctResponse,
                CorrectTimeOut = _itemConfigurator.Trial.correctResponse == "",
                disableResponseDuringStim = _taskConfig.disableResponseDuringStim,
                unlimitedResponseTime = _taskConfig.unlimitedResponseTime,
            };
        }

        /// <summary>
        /// The opacities are stored as doubles in the task config and narrowed to float here for
        /// the view.
        /// </summary>
        protected virtual CoreEVTResponseViewConfig NextResponseViewConfig()
        {
            return new CoreEVTResponseViewConfig
            {
                itemConfig = _itemConfigurator.Stim,
                timingConfig = _timingConfig,
                keyboardInputConfig = _taskConfig.KeyboardConfig,
                enabledButtonAlpha = (float)_taskConfig.enabledResponseButtonOpacity,
                disabledButtonAlpha = (float)_taskConfig.disabledResponseButtonOpacity,
                feedbackSettings = _taskConfig.feedbackSettings,
                useFeedbackContinueButton = _taskConfig.useFeedbackContinueButton,
                useSubmitButton = _taskConfig.useSubmitButton,
                submitButtonText = _taskConfig.submitButtonText,
                enableSkip = _taskConfig.enableSkip,
                skipKey = _taskConfig.skipButtonKey,
                enableReplay = _taskConfig.enableReplay,
                responseOptions = _taskConfig.ResponseOptions
            };
        }

        protected override void SetupLoggers()
        {
            // Both loggers share one start time and the log name "CoreEVT".
            TrialLogger.startTime = OldEFMatPresentationTime;
            TrialLogger.logName = "CoreEVT";
            TaskSummaryLogger.startTime = OldEFMatPresentationTime;
            TaskSummaryLogger.logName = "CoreEVT";
            // Without PartLoggingMeta the stage info and script context stay unset.
            PartLoggingMeta partInfo = ((ICoreTaskLoggingMetaSource)_taskConfig)?.LoggingMeta as PartLoggingMeta;
            if (partInfo != null)
            {
                TrialLogger.serializedStageInfo = partInfo.serializedBatteryStageInfo;
                TrialLogger.includeFeedbackTimeInReactionTime = partInfo.includeFeedbackTimeInReactionTime;
                TaskSummaryLogger.serializedScriptContext = partInfo.serializedScriptingContext;
            }
        }

        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            // The configurator and config are handed over before AddResults so the logger reads
            // the item of the trial being logged.
            CoreEVTTrialLogger logger = (CoreEVTTrialLogger)TrialLogger;
            logger.SetConfigurator(_itemConfigurator, _taskConfig);
            TrialLogger.AddResults(TrialResult, trialOutput);
        }

        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            CoreEVTAccumulator accumulator = (CoreEVTAccumulator)TaskAccumulator;
            // As with the logger, config and configurator are set first so AddResults sees the
            // current item.
            accumulator.SetTaskConfig(_taskConfig);
            accumulator.SetConfigurator(_itemConfigurator);
            TaskAccumulator.AddResults(taskTrialResult, trialOutput);
        }

        protected override void FinalizeLoggers()
        {
            // The trial log is ended before the summary is finalized with the accumulator's
            // totals.
            TrialLogger.EndTrialLogger();
            TaskSummaryLogger.Finalize(TaskAccumulator.Output());
        }
    }
}
