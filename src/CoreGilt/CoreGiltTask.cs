using CoreSequence;
using JALVOTIA.Core;
using TaskPattern;

namespace CoreGilt {
    /// <summary>
    /// Runs trials from the item configurator, scores the chosen letter with the dataset
    /// evaluator, and feeds the loggers.
    /// </summary>
    public class CoreGiltTask : CoreTask {
        private CoreGiltItemConfigurator _itemConfigurator => ItemConfigurator as CoreGiltItemConfigurator;
        private CoreGiltTaskConfig _taskConfig => Config as CoreGiltTaskConfig;
        private CoreGiltTimingConfig _timingConfig => _taskConfig.TimingConfig as CoreGiltTimingConfig;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput) {
            SimpleResponseTrialSequenceOutput<string> output = (SimpleResponseTrialSequenceOutput<string>)SequenceOutput(trialOutput);
            // On timeout the logged response is "".
            return new CoreGiltTaskTrialResult {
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
        private bool IsCorrect(string selectedValue, bool timedOut) {
            return _taskConfig.dataset.Evaluator.Evaluate(_itemConfigurator.Trial, timedOut ? "" : selectedValue);
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput,
            ITaskTrialResult trialResult) {
            CoreGiltTaskTrialResult r = trialResult as CoreGiltTaskTrialResult;
            return new CoreGiltFeedbackProperties {
                isCorrect = r.isCorrect,
                isTimeout = r.timedOut,
                timingConfig = _timingConfig
            };
        }

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue) {
            _itemConfigurator.UpdateConfiguration(new GeneralTaskItemConfiguratorParams {
                trialIndex = ((InfiniteSequenceAlgorithmValue)algorithmValue).SequenceIndex,
                trialOutput = TrialOutput,
                trialResult = TrialResult
            });
            if (!_itemConfigurator.HasTrial) {
                return null;
            }

            // The same trial object is reused; its config and both view configs are replaced each
            // time.
            currentTrial.Configure(NextTrialConfig());
            currentTrial.ResponseView()?.SetConfig(NextResponseViewConfig());
            currentTrial.StimulusView()?.SetConfig(NextStimulusViewConfig());
            return currentTrial;
        }

        protected virtual CoreGiltTaskTrialConfig NextTrialConfig() {
            return new CoreGiltTaskTrialConfig {
                itemConfig = _itemConfigurator.Stim,
                timingConfig = _timingConfig,
                CorrectResponse = _itemConfigurator.Trial.correctResponse,
                CorrectTimeOut = _itemConfigurator.Trial.correctResponse == ""
            };
        }

        protected virtual CoreGiltStimulusViewConfig NextStimulusViewConfig() {
            return new CoreGiltStimulusViewConfig {
                itemConfig = _itemConfigurator.Stim,
                stimulusOptions = _taskConfig.StimulusOptions
            };
        }

        protected virtual CoreGiltResponseViewConfig NextResponseViewConfig() {
            return new CoreGiltResponseViewConfig {
                itemConfig = _itemConfigurator.Stim,
                timingConfig = _timingConfig,
                taskConfig = _taskConfig,
                keyboardInputConfig = _taskConfig.KeyboardConfig,
                enabledButtonAlpha = (float)_taskConfig.enabledResponseButtonOpacity,
                disabledButtonAlpha = (float)_taskConfig.disabledResponseButtonOpacity,
                feedbackSettings = _taskConfig.feedbackSettings,
                useFeedbackContinueButton = _taskConfig.useFeedbackContinueButton,
                useSubmitButton = _taskConfig.useSubmitButton,
                submitButtonText = _taskConfig.submitButtonText,
                enableSkip = _taskConfig.enableSkip,
                skipKey = _taskConfig.skipButtonKey,
                responseOptions = _taskConfig.ResponseOptions
            };
        }

        protected override void SetupLoggers() {
            TrialLogger.startTime = OldEFMatPresentationTime;
            TrialLogger.logName = "CoreGilt";
            TaskSummaryLogger.startTime = OldEFMatPresentationTime;
            TaskSummaryLogger.logName = "CoreGilt";
            // Without PartLoggingMeta the stage info and script context stay unset.
            PartLoggingMeta partInfo = ((ICoreTaskLoggingMetaSource)_taskConfig)?.LoggingMeta as PartLoggingMeta;
            if (partInfo != null) {
                TrialLogger.serializedStageInfo = partInfo.serializedBatteryStageInfo;
                TrialLogger.includeFeedbackTimeInReactionTime = partInfo.includeFeedbackTimeInReactionTime;
                TaskSummaryLogger.serializedScriptContext = partInfo.serializedScriptingContext;
            }
        }

        protected override void LogTrialOutput(ITaskTrialOutput trialOutput) {
            CoreGiltTrialLogger logger = (CoreGiltTrialLogger)TrialLogger;
            // Set before AddResults so the logger reads the current trial and config.
            logger.SetConfigurator(_itemConfigurator, _taskConfig);
            TrialLogger.AddResults(TrialResult, trialOutput);
        }

        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
            CoreGiltAccumulator accumulator = (CoreGiltAccumulator)TaskAccumulator;
            accumulator.SetTaskConfig(_taskConfig);
            accumulator.SetConfigurator(_itemConfigurator);
            TaskAccumulator.AddResults(taskTrialResult, trialOutput);
        }

        protected override void FinalizeLoggers() {
            TrialLogger.EndTrialLogger();
            // The summary is built from everything the accumulator collected.
            TaskSummaryLogger.Finalize(TaskAccumulator.Output());
        }
    }

    /// <summary>One CoreGilt trial: the letter shows in the stimulus view and is answered in the response view.</summary>
    public class CoreGiltTaskTrial : CoreTaskTrial {
    }

    public class CoreGiltTaskTrialConfig : GeneralTaskTrialConfig, ISingleCorrectResponseProvider<string> {
        public CoreGiltItemConfig itemConfig;
        public CoreGiltTimingConfig timingConfig;
        public string CorrectResponse { get; set; }
        public bool CorrectTimeOut { get; set; }
    }

    /// <summary>Times come straight from the response; isCorrect and timedOut are the base class's.</summary>
    public class CoreGiltTaskTrialResult : GeneralTaskTrialResult {
        public double presentationTime;
        public double responseTime;
        public double responseTimeHW;
        public double responseStartTime;
        public double responseStartTimeHW;
        public string response;
        public string correctResponse;
    }

    /// <summary>isTimeout is kept apart from isCorrect.</summary>
    public class CoreGiltFeedbackProperties : ITaskTrialFeedbackProperties {
        public bool isCorrect;
        public bool isTimeout;
        public CoreGiltTimingConfig timingConfig;
    }
}
