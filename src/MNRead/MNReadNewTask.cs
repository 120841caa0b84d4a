/*
 * Runs MNRead trials one after another. NextTrial asks the item configurator for the sentence at
 * the algorithm's sequence index and reconfigures the same trial object and its views, returning
 * null once no trial remains. EvaluateTrial turns the sequence output into a result holding the
 * index, a timeout flag and the reading time. The logging overrides pass results to the MNRead
 * trial logger, summary logger and accumulator. FinalizeLoggers closes the trial log and hands the
 * accumulator's output to the summary logger.
 */
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;
using Debug = RALNOFEN.Debugging.Debug;
using CoreTP;
using RALNOFEN.Parameters;
using RALNOFEN.Audio;
using RALNOFEN.Localization;
using Algorithm.ItemSelector;

namespace MNRead
{
    public class MNReadNewTask : CoreTask
    {
        protected MNReadItemConfigurator _itemConfigurator { get { return ItemConfigurator as MNReadItemConfigurator; } }
        protected MNReadNewTaskConfig _taskConfig { get { return Config as MNReadNewTaskConfig; } }

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            ResponseOutput(trialOutput);
            ResponderOutput(trialOutput);

            // The cast requires the builder's InfiniteSequenceAlgorithm, and the trial index is
            // the current sequence position.
            var algorithmValue = ((InfiniteSequenceAlgorithm)Algorithm).GetValue() as InfiniteSequenceAlgorithmValue;
            var trialIndex = algorithmValue.SequenceIndex;
            // Null when the sequence output is not a SimpleResponseTrialSequenceOutput<int>; the
            // result then has timedOut false and responseTime -1. Otherwise, for example,
            // StartTime 1000 and ResponseTime 3400 give 2400.
            var response = (SequenceOutput(trialOutput) as CoreSequence.SimpleResponseTrialSequenceOutput<int>)?.Response;

            // The result carries the sequence index as trialNum, and the reading time (ms from
            // the sentence's showing to the tap) unless the sentence was left until the timeout.
            return new MNReadTaskTrialResult()
            {
                trialNum = trialIndex,
                timedOut = response != null && response.TimedOut,
                responseTime = response == null || response.TimedOut ? -1 : response.ResponseTime - response.StartTime
            };
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {

            var taskTrialResult = trialResult as MNReadTaskTrialResult;

            // timingConfig is null when the task's timing config is not an MNReadTimingConfig.
            var trialFeedbackProperties = new MNReadFeedbackProperties()
            {
                timingConfig = _taskConfig.TimingConfig as MNReadTimingConfig,
                isCorrect = taskTrialResult.isCorrect,
                isTimeout = taskTrialResult.timedOut
            };

            return trialFeedbackProperties;
        }

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            var currentAlgorithmValue = algorithmValue as InfiniteSequenceAlgorithmValue;

            // HasTrial and Stim are read only after this update with the current index, output and
            // result.
            _itemConfigurator.UpdateConfiguration(new GeneralTaskItemConfiguratorParams()
            {
                trialIndex = currentAlgorithmValue.SequenceIndex,
                trialOutput = TrialOutput,
                trialResult = TrialResult
            });

            // With no further item, null is returned instead of a trial.
            if (!_itemConfigurator.HasTrial)
            {
                return null;
            }

            // The same trial object is reused; only its configs are replaced.
            currentTrial.Configure(new MNReadTaskTrialConfig()
            {
                itemConfig = _itemConfigurator.Stim,
                timingConfig = _taskConfig.TimingConfig as GeneralTaskTimingConfig
            });
            // Views are optional; the null-conditional calls skip a trial without a response or
            // stimulus view.
            currentTrial.ResponseView()?.SetConfig(NextResponseViewConfig());
            currentTrial.StimulusView()?.SetConfig(NextStimulusViewConfig());

            return currentTrial;
        }

        /// <summary>
        /// Both view configs take the configurator's current Stim, so they match the item given to
        /// the trial in NextTrial.
        /// </summary>
        private MNReadStimulusViewConfig NextStimulusViewConfig()
        {
            var itemConfigurator = _itemConfigurator;
            return new MNReadStimulusViewConfig()
            {
                stimulusSet = _taskConfig.stimulusSet,
                timingConfig = _taskConfig.TimingConfig as MNReadTimingConfig,
                itemConfig = itemConfigurator.Stim
            };
        }

        private MNReadResponseViewConfig NextResponseViewConfig()
        {
            return new MNReadResponseViewConfig()
            {
                timingConfig = _taskConfig.TimingConfig as MNReadTimingConfig,
                itemConfig = _itemConfigurator.Stim
            };
        }

        protected override void SetupLoggers()
        {
            ((MNReadTrialLogger)TrialLogger).StartTime = OldEFMatPresentationTime;
            ((MNReadSummaryLogger)TaskSummaryLogger).StartTime = OldEFMatPresentationTime;

            var partLoggingMeta = (PartLoggingMeta)_taskConfig?.LoggingMeta;

            // Without a PartLoggingMeta the start times set above remain, but no serialized stage
            // info or script context reaches the loggers.
            if (partLoggingMeta == null)
            {
                return;
            }

            ((MNReadTrialLogger)TrialLogger).serializedStageInfo = partLoggingMeta.serializedBatteryStageInfo;
            ((MNReadSummaryLogger)TaskSummaryLogger).serializedScriptContext = partLoggingMeta.serializedScriptingContext;
        }

        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            ((MNReadTrialLogger)TrialLogger).AddResults(TrialResult, trialOutput);
        }

        /// <summary>
        /// The accumulator is given the config again before each result is added.
        /// </summary>
        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            ((MNReadAccumulator)TaskAccumulator).SetTaskConfig(_taskConfig);
            ((MNReadAccumulator)TaskAccumulator).AddResults(taskTrialResult, trialOutput);
        }

        /// <summary>
        /// The trial log is closed first; the summary then receives the config before the
        /// accumulator's final output.
        /// </summary>
        protected override void FinalizeLoggers()
        {
            ((MNReadTrialLogger)TrialLogger).EndTrialLogger();
            ((MNReadSummaryLogger)TaskSummaryLogger).SetTaskConfig(_taskConfig);
            ((MNReadSummaryLogger)TaskSummaryLogger).Finalize(((MNReadAccumulator)TaskAccumulator).Output());
        }
    }
}
