/*
 * Runs the flanker trials on top of the congruency task. For each trial it builds the stimulus,
 * response and trial configs from the task config and the item configurator, then scores the
 * button index returned by the response view. EvaluateTrial maps that index to a direction, checks
 * it against the configurator, and marks a switch trial when the trial type differs from the
 * previous one. The result then goes to the trial logger and the accumulator, which both read from
 * the configurator.
 */
using CoreSequence;
using EFMat;
using EFMatCongruency;
using JsonConfig;
using TaskPattern;
using static EFMatCongruency.EFMatCongruencyDatasetItem;

namespace EFMatFlanker
{
    public class EFMatFlankerTask : EFMatCongruencyTask
    {
        #region Parameters and internals
        protected EFMatFlankerTaskConfig _taskConfig =>
            Config as EFMatFlankerTaskConfig;

        /// <summary>
        /// These start at MAX and are replaced from the first evaluated trial onward.
        /// </summary>
        private Direction previousDirection = Direction.MAX;
        private TrialType previousType = TrialType.MAX;

        private Direction currentDirection = Direction.MAX;
        private TrialType currentType = TrialType.MAX;
        #endregion

        #region EFMatCongruencyTask
        // No creation of a dataset, so no static dataset
        protected override EFMatCongruencyStimulusViewConfig NextStimulusViewConfig()
        {
            // Jitter, size and separation are copied from the task config on every call; the
            // target and distractor item configs come from the configurator.
            var itemConfigurator = _itemConfigurator as EFMatFlankerItemConfigurator;

            return new EFMatFlankerStimulusViewConfig
            {
                timingConfig = _taskConfig.TimingConfig as EFMatCongruencyTimingConfig,

                stimulusSet = _taskConfig.stimulusSet,
                targetConfg = itemConfigurator.targetConfg,
                distractorConfigs = itemConfigurator.distractorConfigs,

                usingJitter = _taskConfig.usingJitter,
                jitterAmount = _taskConfig.jitterAmount,
                jitterVerticalBound = _taskConfig.jitterVerticalBound,
                jitterHorizontalBound = _taskConfig.jitterHorizontalBound,

                stimSize = _taskConfig.stimSize,
                stimSeparation = _taskConfig.stimSeparation
            };
        }

        protected override EFMatCongruencyResponseViewConfig NextResponseViewConfig()
        {
            var itemConfigurator = _itemConfigurator as EFMatFlankerItemConfigurator;

            return new EFMatFlankerResponseViewConfig {
                panelScale = _taskConfig.panelScale,
                offsetAX = _taskConfig.offsetAX,
                offsetAY = _taskConfig.offsetAY,
                offsetBX = _taskConfig.offsetBX,
                offsetBY = _taskConfig.offsetBY
            };
        }

        protected override ITaskTrialConfig NextTrialConfig()
        {
            return new EFMatFlankerTrialConfig {
                timingConfig = _taskConfig.TimingConfig as EFMatFlankerTimingConfig
            };
        }

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            // NOTE:  any pre-processing of the ITaskTrialOutput (which is the response handle in this case) can
            // happen here.
            EFMatFlankerItemConfigurator flankerConfigurator = _itemConfigurator as EFMatFlankerItemConfigurator;
            flankerConfigurator.Trial();
            ResponseOutput(trialOutput);

            var sequenceOutput = (SimpleResponseTrialSequenceOutput<int>)SequenceOutput(trialOutput);
            var resultFrame = sequenceOutput.Response;
            bool didTimeOut = resultFrame.TimedOut;
            // Index 0 becomes TARGET_LEFT and any other value becomes TARGET_RIGHT, such as button
            // B's 1; a timeout overrides the value with TIMEOUT.
            int resultValue = resultFrame.Value;

            // On later trials the old current values move into previous before the new ones are
            // read. On the first trial only current is set, so the previous values keep MAX
            // through that trial.
            if(flankerConfigurator.trialIndex > 0)
            {
                previousDirection = currentDirection;
                currentDirection = flankerConfigurator.Trial().direction;

                previousType = currentType;
                currentType = flankerConfigurator.Trial().trialType;
            }
            else
            {
                currentDirection = flankerConfigurator.Trial().direction;
                currentType = flankerConfigurator.Trial().trialType;
            }

            // This custom view returns an index for the button pressed, so we convert the response index to the correct
            // Direction type, or Direction.TIMEOUT
            Direction resultDirection = didTimeOut 
                ? Direction.TIMEOUT 
                :   resultValue == 0 
                    ? Direction.TARGET_LEFT
                    : Direction.TARGET_RIGHT;

            EFMatFlankerTimingConfig timingConfig = _taskConfig.TimingConfig as EFMatFlankerTimingConfig;

            // A timeout records a responseTime of -1 and is never correct, and the first trial is
            // never a switch trial; for example, types X then Y make trial 1 a switch trial, while
            // X then X do not.
            var trialResult = new EFMatFlankerTaskTrialResult {
                presentationTime = this.EFMatNonITIPresentationTime,
                responseTime = didTimeOut ? -1 : resultFrame.ResponseTime,
                isCorrect = (!didTimeOut) && (flankerConfigurator.IsCorrect(resultDirection)),
                isSwitchTrial = (flankerConfigurator.trialIndex != 0) && !(previousType == currentType),
                timedOut = didTimeOut,
                response = resultDirection
            };

            return trialResult;
        }
        #endregion

        #region TrialTask
        protected override void SetupLoggers()
        {
            ((EFMatTrialLogger)TrialLogger).startTime = this.OldEFMatPresentationTime;
            ((EFMatTrialLogger)TrialLogger).logName = "Flanker";

            ((EFMatSummaryLogger)TaskSummaryLogger).startTime = this.OldEFMatPresentationTime;
            ((EFMatSummaryLogger)TaskSummaryLogger).logName = "Flanker";

            // Stage info and the reaction-time flag are copied to the loggers only when logging
            // meta is present.
            var loggingMeta = ((IEFMatHasLoggingMeta)_taskConfig)?.LoggingMeta;
            if (loggingMeta != null)
            {
                ((EFMatTrialLogger)TrialLogger).serializedStageInfo = loggingMeta.serializedBatteryStageInfo;
                ((EFMatTrialLogger)TrialLogger).includeFeedbackTimeInReactionTime = loggingMeta.includeFeedbackTimeInReactionTime;
                ((EFMatSummaryLogger)TaskSummaryLogger).serializedScriptContext = loggingMeta.serializedScriptingContext;
            }
        }
        #endregion

        #region EFMatTask
        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            ((EFMatFlankerTrialLogger)TrialLogger).SetItemConfig( (EFMatFlankerItemConfigurator)_itemConfigurator);
            ((EFMatTrialLogger)TrialLogger).AddResults(TrialResult, trialOutput);
        }

        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            ((EFMatFlankerAccumulator)TaskAccumulator).SetTrialData( _itemConfigurator.Trial() );
            ((EFMatAccumulator)TaskAccumulator).AddResults(taskTrialResult, trialOutput);
        }

        /// <summary>
        /// The trial logger is closed first, and then the summary is finalized with the
        /// accumulator's output.
        /// </summary>
        protected override void FinalizeLoggers()
        {
            ((EFMatTrialLogger)TrialLogger).EndTrialLogger();
            ((EFMatSummaryLogger)TaskSummaryLogger).Finalize(((EFMatAccumulator)TaskAccumulator).Output());
        }
        #endregion
    }
}
