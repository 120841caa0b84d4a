/*
 * Drives each trial of the voice task on top of GeneralTask. It turns a responder's output into a
 * VoiceTaskTrialResult, and builds both the feedback properties and the algorithm result from that
 * result's obstacle result. To prepare the next trial, it asks the item configurator for the next
 * dataset item. NextTrial reuses the current trial object, copying the item's fields onto it and
 * pushing fresh configs into its stimulus and response views. Per-trial results go to the trial
 * logger and the accumulator. FinalizeLoggers closes the trial logger and hands the accumulator's
 * output to the summary logger.
 */
using System.Linq;
using _Tasks._EFMat.Shared.Assessment_;
using _Tasks._EFMat.Shared.GTP;
using EFMAT.RALNOFENLogging;
using TaskPattern;
using TaskPattern.Accumulators;
using TaskPattern.Algorithm;
using TaskPattern.RoundComponents;
using TaskPattern.ScriptableObjects.Flow.Runners;
using UnityEngine;

namespace VoiceTask
{
    public class VoiceTask : GeneralTask
    {
        /// <summary>
        /// Both properties cast again with as on every access, so each is null when the inherited
        /// configurator or config is of another type.
        /// </summary>
        protected VoiceTaskItemConfigurator _itemConfigurator
           => ItemConfigurator as VoiceTaskItemConfigurator;

        protected VoiceTaskConfig _taskConfig
           => Config as VoiceTaskConfig;

        protected override void DoPretrial(ITaskTrial trial)
        {
            base.DoPretrial(trial);
        }

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            GeneralTaskResponderOutput resp
               = GtpHelper.CastToConcreteType<GeneralTaskResponderOutput>(ResponderOutput(trialOutput));

            VoiceTaskTrial trialInput = GtpHelper.CastToConcreteType<VoiceTaskTrial>(trial);
            VoiceTaskTrialOutput voiceTaskTrialOutput = GtpHelper.CastToConcreteType<VoiceTaskTrialOutput>(trialOutput);

            // A selection of -2 counts as a timeout just like the responder's own flag, and on
            // timeout the stored value is forced to -1. For example, selectedInt -2 gives timedOut
            // true and selectedValue -1, and selectedInt 3 with resp.timedOut true also gives -1.
            bool timedOut = resp.selectedInt == -2 || resp.timedOut;
            var selectedValue = timedOut ? -1 : resp.selectedInt; // get rid of the -2

            bool isCorrect = GetIsCorrect(timedOut, selectedValue);

            VoiceTaskObstacleResult obstacleResult = new(selectedValue, isCorrect, timedOut);
            // The expected answer is read from the trial output while the trial number is read
            // from the trial input; the timedOut flag is set on the result after construction.
            return new VoiceTaskTrialResult(voiceTaskTrialOutput.correctAnswer, selectedValue, obstacleResult,
               resp.responseTimeEpoch, trialInput.TrialNumber) { timedOut = timedOut };
        }

        /// <summary>
        /// Correctness is decided by the dataset's trial evaluator from only the selected value and
        /// the timeout flag; override this to change the rule.
        /// </summary>
        protected virtual bool GetIsCorrect(bool timedOut, int selectedValue)
        {
            return _taskConfig.Dataset.trialEvaluator.Evaluate(selectedValue, timedOut);
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput,
           ITaskTrialResult trialResult)
        {
            VoiceTaskTrialResult listenTrialResult = GtpHelper.CastToConcreteType<VoiceTaskTrialResult>(trialResult);

            return new VoiceTaskFeedbackProperties(
               (VoiceTaskTimingConfig)_taskConfig.TimingConfig,
               listenTrialResult.ObstacleResult);
        }

        /// <summary>
        /// Feeds the latest stored TrialResult to the item configurator, which updates its
        /// CurrentTrial. When there is no current item, the streak number is incremented and null
        /// is returned instead of a trial.
        /// </summary>
        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            VoiceTaskItemConfiguratorParams gatConfigParams = new(TrialResult);
            _itemConfigurator.UpdateConfiguration(gatConfigParams);
            
            VoiceTaskDatasetItem newTrial = _itemConfigurator.CurrentTrial;
            
            VoiceTaskTrial next = GtpHelper.CastToConcreteType<VoiceTaskTrial>(currentTrial);

            if (_itemConfigurator.CurrentTrial == null)
            {
                next.StreakNumber += 1;
                return null;
            }

            // The same trial object is refilled in place. TrialNumber goes up by one per item,
            // counting on from whatever number the first trial held.
            next.correctAnswer = newTrial.correctAnswer;
            next.SentenceId = newTrial.sentenceId;
            next.WordIndex = newTrial.wordIndex;
            next.Target = newTrial.target;
            next.Foils = newTrial.foils;
            next.OptionsShown = newTrial.responses.ToArray();
            next.TrialNumber = next.TrialNumber + 1;



            // The stimulus config is built first because the response view takes its
            // StimulusDuration from it; a trial without one of the views skips that update through
            // the null-conditional calls.
            VoiceTaskStimulusViewConfig next_stim_view = NextStimulusViewConfig(newTrial);
            VoiceTaskResponseViewConfig next_response_view = NextResponseViewConfig(newTrial);
            next_response_view.StimulusDuration = next_stim_view.GetStimDuration();

            currentTrial.ResponseView()?.SetConfig(next_response_view);
            currentTrial.StimulusView()?.SetConfig(next_stim_view);

            return currentTrial;
        }

        protected virtual VoiceTaskStimulusViewConfig NextStimulusViewConfig(VoiceTaskDatasetItem nextObstacle)
        {
            return new VoiceTaskStimulusViewConfig(_itemConfigurator.Stimuli, 
               (VoiceTaskTimingConfig)_taskConfig.TimingConfig, _taskConfig.AssessmentInfo);
        }

        protected virtual VoiceTaskResponseViewConfig NextResponseViewConfig(VoiceTaskDatasetItem nextObstacle)
        {
            // The responses array is copied from the dataset item, and the layout values come
            // unchanged from the task config.
            return new VoiceTaskResponseViewConfig((VoiceTaskTimingConfig)_taskConfig.TimingConfig, 
               _taskConfig.AssessmentInfo) { responses = nextObstacle.responses.ToArray()
                ,layout = _taskConfig.layout, itemRotation = _taskConfig.itemRotation, startRotation = _taskConfig.startRotation, circleOffset = _taskConfig.circleOffset, sizeOffset = _taskConfig.sizeOffset
            }; 
            
        }

        /// <summary>
        /// The algorithm receives only whether the obstacle result was correct and whether it timed
        /// out.
        /// </summary>
        protected override ITaskAlgorithmResult CreateAlgorithmResult(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            VoiceTaskTrialResult listenTrialResult = GtpHelper.CastToConcreteType<VoiceTaskTrialResult>(trialResult);

            return new TaskAlgorithmResult(listenTrialResult.ObstacleResult.IsCorrect, listenTrialResult.ObstacleResult.TimedOut);
        }

        #region Logging

        private VoiceTaskTrialLogger GetListenTrialLogger()
           => GtpHelper.CastToConcreteType<VoiceTaskTrialLogger>(TrialLogger);

        private VoiceTaskSummaryLogger GetListenSummaryLogger()
           => GtpHelper.CastToConcreteType<VoiceTaskSummaryLogger>(TaskSummaryLogger);

        protected override void SetupLoggers()
        {
        }

        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            // Logs the stored TrialResult alongside the given output, not a result passed in.
            GetListenTrialLogger().AddResults(TrialResult, trialOutput);
        }

        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            GtpHelper.CastToConcreteType<VoiceTaskAccumulator>(TaskAccumulator)
               .AddResults(taskTrialResult, trialOutput);
        }

        /// <summary>
        /// Ends the trial logger first, then finalizes the summary logger with the accumulator's
        /// output cast to ITaskAccumulatorOutput.
        /// </summary>
        protected override void FinalizeLoggers()
        {
            VoiceTaskTrialLogger trialLogger = GetListenTrialLogger();
            VoiceTaskSummaryLogger summaryLogger = GetListenSummaryLogger();
            trialLogger.EndTrialLogger();
            summaryLogger.Finalize((ITaskAccumulatorOutput)TaskAccumulator.Output());
        }
        #endregion
    }
}
