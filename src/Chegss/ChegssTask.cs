/*
 * Runs the task's trials on top of CoreTask. NextTrial moves the item configurator forward,
 * decides whether the task ends, passes the previous trial's correctness to the adaptive
 * algorithm, and builds the configs for the trial and its two views. EvaluateTrial turns the
 * sequence's string response into a ChegssTaskTrialResult, which the feedback, logging and
 * accumulator methods then read through casts. DifficultyVolumeHelper sets the noise volume from
 * the current difficulty.
 */
using EFMat;
using Stimuli;
using TaskPattern;
using UnityEngine;
using Translation = JALVOTIA.Core.GlobalPeripheralTranslationService;

namespace Chegss {
    public class ChegssTask: JALVOTIA.Core.CoreTask {
        private ChegssItemConfigurator _itemConfigurator => ItemConfigurator as ChegssItemConfigurator;
        private ChegssTaskConfig _taskConfig => Config as ChegssTaskConfig;

        protected override TaskPattern.ITaskTrialResult EvaluateTrial(TaskPattern.ITaskTrial trial, TaskPattern.ITaskTrialOutput trialOutput) {
            // The cast matches the SimpleResponseTrialSequenceOutput<string> that each Chegss
            // sequence controller's ConstructOutput builds.
            var practiceOutput = (CoreSequence.SimpleResponseTrialSequenceOutput<string>) SequenceOutput(trialOutput);

            // A timed-out trial records an empty response; correctResponse comes from the item the
            // configurator currently holds.
            var result = new ChegssTaskTrialResult() {
                presentationTime = EFMatNonITIPresentationTime,
                responseStartTime = practiceOutput.Response.StartTime, // Response phase
                responseStartTimeHW = practiceOutput.Response.StartTimeHardware,
                responseTime = practiceOutput.Response.ResponseTime,
                responseTimeHW = practiceOutput.Response.ResponseTimeHardware,
                response = practiceOutput.Response.TimedOut ? "" : practiceOutput.Response.Value,
                isCorrect = IsCorrect(practiceOutput.Response.Value, practiceOutput.Response.TimedOut),
                timedOut = practiceOutput.Response.TimedOut,
                correctResponse = _itemConfigurator.Trial.correctResponse
            };
            return result;
        }

        private bool IsCorrect(string selectedValue, bool timedOut) {
            if(timedOut) {
                // A timeout is judged as an empty answer, which lines up with NextTrialConfig
                // setting CorrectTimeOut when the correct response is empty.
                selectedValue = "";
            }

            var trial = _itemConfigurator.Trial;
            var dataset = _taskConfig.dataset;

            var evaluator = dataset.Evaluator;
            var itemAnswerCorrect = evaluator.Evaluate(trial, selectedValue);
            return itemAnswerCorrect;
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult) {
            // Reads the result EvaluateTrial built; the "as" cast gives null for any other result
            // type.
            var chegssTaskTrialResult = trialResult as ChegssTaskTrialResult;
            return new ChegssFeedbackProperties() {
                isCorrect = chegssTaskTrialResult.isCorrect,
                isTimeout = chegssTaskTrialResult.timedOut,
                timingConfig = _taskConfig.TimingConfig as ChegssTimingConfig
            };
        }
        
        protected override TaskPattern.ITaskTrial NextTrial(TaskPattern.ITaskTrial currentTrial, TaskPattern.ITaskAlgorithmValue algorithmValue) {
            var infiniteSequenceValueOutput = (TaskPattern.InfiniteSequenceAlgorithmValue) algorithmValue;
            
            // Called before the end checks and given the output and result of the trial that just
            // finished; TrialResult is checked for null below before it is used.
            _itemConfigurator.UpdateConfiguration(new TaskPattern.GeneralTaskItemConfiguratorParams() {
                trialIndex = infiniteSequenceValueOutput.SequenceIndex,
                trialOutput = TrialOutput,
                trialResult = TrialResult
            });
            
            // A fixed trial count applies only when it is positive and the adaptive algorithm is
            // off: with terminateAfterNTrials set to 20, null is returned once the sequence index
            // reaches 20, and 0 means no limit.
            if(infiniteSequenceValueOutput.SequenceIndex == _taskConfig.terminateAfterNTrials && _taskConfig.terminateAfterNTrials > 0 && !_taskConfig.useDifficultyAlgorithm) {
                return null;
            }

            // Also returns null when the configurator has no item left.
            if(!_itemConfigurator.HasTrial) {
                return null;
            }
            
            // The previous correctness is submitted before the view configs are built, so
            // DifficultyVolumeHelper reads the algorithm's Difficulty after this submission.
            if(_taskConfig.useDifficultyAlgorithm && TrialResult != null) {
                _taskConfig.difficultyAlgorithm.SubmitTrialResult(
                    ((ChegssTaskTrialResult) TrialResult).isCorrect
                );
            }

            // Configure the next trial
            currentTrial.Configure(NextTrialConfig());

            // Configure the next response view
            currentTrial.ResponseView()?.SetConfig(NextResponseViewConfig());
            
            // Configure the next stimulus view
            currentTrial.StimulusView()?.SetConfig(NextStimulusViewConfig());

            return currentTrial;
        }

        protected virtual ChegssTaskTrialConfig NextTrialConfig() {
            // CorrectTimeOut marks items whose correct response is the empty string, the value a
            // timed-out response is scored as.
            return new ChegssTaskTrialConfig() {
                itemConfig = _itemConfigurator.Stim,
                timingConfig = _taskConfig.TimingConfig as ChegssTimingConfig,
                CorrectResponse = _itemConfigurator.Trial.correctResponse,
                CorrectTimeOut = _itemConfigurator.Trial.correctResponse == ""
            };
        }

        protected virtual ChegssStimulusViewConfig NextStimulusViewConfig() {
            return new ChegssStimulusViewConfig() {
                itemConfig = _itemConfigurator.Stim,
                timingConfig = _taskConfig.TimingConfig as ChegssTimingConfig,
                stimulusOptions = _taskConfig.StimulusOptions,
                noiseVolume = DifficultyVolumeHelper()
            };
        }

        protected virtual ChegssResponseViewConfig NextResponseViewConfig() {
            // The opacities are stored as double in the config and narrowed to float here.
            return new ChegssResponseViewConfig() {
                itemConfig = _itemConfigurator.Stim,
                timingConfig = _taskConfig.TimingConfig as ChegssTimingConfig,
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
        /// Start time and log name are set on both loggers before the metadata check, so they are
        /// in place even when no metadata exists.
        /// </summary>
        protected override void SetupLoggers() {
            // Setup each work
            ((EFMatTrialLogger) TrialLogger).startTime = OldEFMatPresentationTime;
            ((EFMatTrialLogger) TrialLogger).logName = "Chegss";

            ((EFMatSummaryLogger) TaskSummaryLogger).startTime = OldEFMatPresentationTime;
            ((EFMatSummaryLogger) TaskSummaryLogger).logName = "Chegss";

            // Set up logging metapdata
            var loggingMeta = (JALVOTIA.Core.PartLoggingMeta) ((JALVOTIA.Core.ICoreTaskLoggingMetaSource) _taskConfig)?.LoggingMeta;
            // Without metadata, the stage info, the feedback-time option and the script context
            // stay unset. The cast above accepts only a PartLoggingMeta or null; any other type
            // throws.
            if(loggingMeta == null) {
                return;
            }

            ((EFMatTrialLogger) TrialLogger).serializedStageInfo = loggingMeta.serializedBatteryStageInfo;
            ((EFMatTrialLogger) TrialLogger).includeFeedbackTimeInReactionTime = loggingMeta.includeFeedbackTimeInReactionTime;

            ((EFMatSummaryLogger) TaskSummaryLogger).serializedScriptContext = loggingMeta.serializedScriptingContext;
        }

        /// <summary>
        /// The trial logger gets the current configurator and config before AddResults, so it
        /// records this trial's item.
        /// </summary>
        protected override void LogTrialOutput(ITaskTrialOutput trialOutput) {
            ((ChegssTrialLogger) TrialLogger).SetConfigurator(_itemConfigurator, _taskConfig);
            ((EFMatTrialLogger) TrialLogger).AddResults(TrialResult, trialOutput);
        }

        /// <summary>
        /// Same order as for logging: the accumulator gets the config and configurator before the
        /// results are added.
        /// </summary>
        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
            ((ChegssAccumulator) TaskAccumulator).SetTaskConfig(_taskConfig);
            ((ChegssAccumulator) TaskAccumulator).SetConfigurator(_itemConfigurator);
            ((EFMatAccumulator) TaskAccumulator).AddResults(taskTrialResult, trialOutput);
        }

        /// <summary>
        /// Closes the trial log first, then passes the accumulator's output to the summary logger.
        /// </summary>
        protected override void FinalizeLoggers() {
            ((EFMatTrialLogger) TrialLogger).EndTrialLogger();
            ((EFMatSummaryLogger) TaskSummaryLogger).Finalize(((EFMatAccumulator) TaskAccumulator).Output());
        }
        
        /// <summary>
        /// Maps difficulty on a line where difficulty 1 gives MinimumVolume and MaximumDifficulty
        /// gives 1. With MinimumVolume 0.2 and MaximumDifficulty 5, the slope is 0.2, the intercept
        /// is 0, and difficulty 3 gives 0.6. When the algorithm is off or of another type, the
        /// fixed noiseVolume is used.
        /// </summary>
        protected float DifficultyVolumeHelper() {
            if(_taskConfig.useDifficultyAlgorithm && _taskConfig.difficultyAlgorithm is ChegssStandardAlgorithm algorithm) {
                var vSlope = (1 - algorithm.MinimumVolume) / (algorithm.MaximumDifficulty - 1);
                var vInt = algorithm.MinimumVolume - vSlope;
                return (float) (vSlope * algorithm.Difficulty + vInt);
            } else {
                return _taskConfig.noiseVolume;
            }
        }
    }
}
