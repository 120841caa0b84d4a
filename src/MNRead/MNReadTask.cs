/*
 * Runs the reading task trial by trial. NextTrial passes the sequence index and the last output
 * and result to the item configurator. It ends the run by returning null when no trial remains;
 * otherwise it gives the same trial's response and stimulus views fresh configs built from the
 * configurator's item and the task timing. EvaluateTrial takes the trial number from the infinite
 * sequence algorithm. Each result goes to the trial logger and the accumulator. The loggers get
 * their start time and logging meta at setup and the accumulator output at the end.
 */
using RALNOFEN.Utility;
using EFMat;
using TaskPattern;

namespace MNRead
{
    public class MNReadTask : GeneralTask
    {
        protected MNReadItemConfigurator _itemConfigurator => ItemConfigurator as MNReadItemConfigurator;
        protected MNReadNewTaskConfig _taskConfig => Config as MNReadNewTaskConfig;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            ResponseOutput(trialOutput);
            ResponderOutput(trialOutput);
            // The trial number comes from the algorithm's current sequence index, not from the
            // trial output.
            InfiniteSequenceAlgorithmValue val = (Algorithm as InfiniteSequenceAlgorithm).GetValue() as InfiniteSequenceAlgorithmValue;
            var trialNum = val.SequenceIndex;

            return new MNReadTaskTrialResult()
            {
                trialNum = trialNum,
            };
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput,
            ITaskTrialResult trialResult)
        {
            // Feedback properties copy the correctness and timeout flags from the trial result,
            // plus the task timing.
            MNReadTaskTrialResult results = trialResult as MNReadTaskTrialResult;
            return new MNReadFeedbackProperties()
            {
                timingConfig = _taskConfig.TimingConfig as MNReadTimingConfig,
                isCorrect = results.isCorrect,
                isTimeout = results.timedOut
            };
        }

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            InfiniteSequenceAlgorithmValue val = algorithmValue as InfiniteSequenceAlgorithmValue;

            // The configurator gets the index and the previous output and result before HasTrial
            // is read.
            _itemConfigurator.UpdateConfiguration(new GeneralTaskItemConfiguratorParams()
            {
                trialIndex = val.SequenceIndex,
                trialOutput = TrialOutput,
                trialResult = TrialResult
            });
                
            // Returning null here ends the run when the configurator reports no further trial.
            if (!_itemConfigurator.HasTrial)
                return null;

            // The same trial object is reused with new view configs; the null-conditional calls
            // skip a view that is absent.
            currentTrial.ResponseView()?.SetConfig(NextResponseViewConfig());
            currentTrial.StimulusView()?.SetConfig(NextStimulusViewConfig());

            return currentTrial;
        }
        
        /// <summary>
        /// Only the stimulus config carries the stimulus set; the response view reaches the
        /// sentences through the stimulus elements.
        /// </summary>
        private MNReadStimulusViewConfig NextStimulusViewConfig()
        {
            return new MNReadStimulusViewConfig()
            {
                timingConfig = _taskConfig.TimingConfig as MNReadTimingConfig,
                itemConfig = _itemConfigurator.Stim,
                stimulusSet = _taskConfig.stimulusSet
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

        /// <summary>
        /// Start times are set before the meta check, so they are filled in even when there is no
        /// logging meta. Without meta, the stage info and script context stay unset.
        /// </summary>
        protected override void SetupLoggers()
        {
            (TrialLogger as MNReadTrialLogger).StartTime = OldEFMatPresentationTime;
            (TaskSummaryLogger as MNReadSummaryLogger).StartTime = OldEFMatPresentationTime;

            EFMatLoggingMeta loggingMeta = (_taskConfig as IEFMatHasLoggingMeta)?.LoggingMeta;
            if (loggingMeta == null)
                return;
            
            (TrialLogger as MNReadTrialLogger).serializedStageInfo = loggingMeta.serializedBatteryStageInfo;
            (TaskSummaryLogger as MNReadSummaryLogger).serializedScriptContext = loggingMeta.serializedScriptingContext;
        }

        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            (TrialLogger as MNReadTrialLogger).AddResults(TrialResult, trialOutput);
        }
        /// <summary>
        /// The task config is handed over again before each trial's results are added.
        /// </summary>
        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            (TaskAccumulator as MNReadAccumulator).SetTaskConfig(_taskConfig);
            (TaskAccumulator as MNReadAccumulator).AddResults(taskTrialResult, trialOutput);
        }
        /// <summary>
        /// The trial log gets its End event first. Then the summary logger receives the task config
        /// and the accumulator output.
        /// </summary>
        protected override void FinalizeLoggers()
        {
            (TrialLogger as MNReadTrialLogger).EndTrialLogger();
            (TaskSummaryLogger as MNReadSummaryLogger).SetTaskConfig(_taskConfig);
            (TaskSummaryLogger as MNReadSummaryLogger).Finalize((TaskAccumulator as MNReadAccumulator).Output());
        }
    }
}
