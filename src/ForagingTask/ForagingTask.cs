/*
 * Drives one foraging assessment through the task pattern's trial cycle. Each response is scored
 * with the dataset's evaluator, and the score is turned into feedback properties and an algorithm
 * result. The item configurator is then asked for the next dataset item. The same trial object is
 * reused from trial to trial: its TrialNumber is raised each time, and new response and stimulus
 * view configs are pushed into its views. After each trial, results go to the trial logger and the
 * accumulator. At the end, the trial logger is closed and the summary logger is finalized from the
 * accumulator's output.
 */
using System.Runtime.CompilerServices;
using RALNOFEN.Audio;
using RALNOFEN.Audio.Writer;
using RALNOFEN.Categorical;
using RALNOFEN.ColorUtility;
using RALNOFEN.Extensions;
using RALNOFEN.IO_Utility;
using RALNOFEN.Mathematics;
using RALNOFEN.MathUtility;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;
using RALNOFEN.Parameters.Dataset;
using Stimuli;
using Stimuli.Response;
using NewMuri;
using Stimuli.Loops;
using Stimuli.Noises;
using TaskCollection.PerceptualDeltaLearning;
using UnityEngine;
using Newtonsoft;
using GamifiedResponseMode = Stimuli.GamifiedResponseMode;
using ResponderFeedbackMode = Stimuli.ResponderFeedbackMode;
using ResponderFeedbackType = Stimuli.ResponderFeedbackType;
using ResponseData = RALNOFEN.Psych.ResponseData;
using StaircaseValue = RALNOFEN.Parameters.StaircaseValue;
using AssessmentInfo = Stimuli.AssessmentInfo;
using LightJson;
using LightJson.Serialization;
using TMPro;
using UnityEngine.Serialization;
using Tobii.Gaming;
using Newtonsoft.Json;
using TaskPattern;
using TaskPattern.Algorithm;
using TaskPattern.Granular;
using ILogger = RALNOFEN.IO_Utility.ILogger;

namespace ForagingTask
{
    public class ForagingTask : GeneralTask
    {
        /// <summary>
        /// Both accessors are `as` casts of the base members, so each is null when the base holds a
        /// different type.
        /// </summary>
        protected ForagingTaskItemConfigurator _itemConfigurator => ItemConfigurator as ForagingTaskItemConfigurator;
        protected ForagingTaskConfig _taskConfig => Config as ForagingTaskConfig;

        protected override void DoPretrial(ITaskTrial trial)
        {
            base.DoPretrial(trial);
        }

        /// <summary>
        /// Correctness and timeout are recorded as separate flags, so a timed-out trial still gets
        /// whatever the evaluator returns for its selection. The game reports a timeout as the
        /// choice -1.
        /// </summary>
        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            TaskPattern.GeneralTaskResponderOutput responderOutput =
                _Tasks._EFMat.Shared.GTP.GtpHelper.CastToConcreteType<TaskPattern.GeneralTaskResponderOutput>(
                    ResponderOutput(trialOutput));
            ForagingTaskTrial foragingTaskTrial = _Tasks._EFMat.Shared.GTP.GtpHelper.CastToConcreteType<ForagingTaskTrial>(trial);

            int selected = responderOutput.selectedInt;
            return new ForagingTaskTrialResult(
                new ForagingTaskObstacleResult(GetIsCorrect(selected), responderOutput.timedOut || selected == -1),
                responderOutput.responseTimeEpoch, foragingTaskTrial.TrialNumber);
        }

        /// <summary>
        /// The selection is passed unchanged to the dataset's evaluator, so a timeout's -1 is
        /// scored by it like any other index.
        /// </summary>
        protected virtual bool GetIsCorrect(int selectedPath)
        {
            return _taskConfig.Dataset.Evaluator.Evaluate(selectedPath);
        }

        /// <summary>
        /// The feedback carries the timing config and the obstacle result. The timing config must
        /// be a ForagingTaskTimingConfig, or the direct cast throws.
        /// </summary>
        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            ForagingTaskTrialResult foragingTrialResult = _Tasks._EFMat.Shared.GTP.GtpHelper.CastToConcreteType<ForagingTaskTrialResult>(trialResult);
            return new ForagingTaskFeedbackProperties((ForagingTaskTimingConfig) _taskConfig.TimingConfig,
                foragingTrialResult.ObstacleResult);
        }

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            var configuratorParams = new ForagingTaskItemConfiguratorParams(TrialResult);

            // CurrentTrial is read only after UpdateConfiguration has been given the latest
            // TrialResult.
            _itemConfigurator.UpdateConfiguration(configuratorParams);
            ForagingTaskDatasetItem nextObstacle = _itemConfigurator.CurrentTrial;

            ForagingTaskTrial foragingTaskTrial = _Tasks._EFMat.Shared.GTP.GtpHelper.CastToConcreteType<ForagingTaskTrial>(currentTrial);

            // A null item means the configurator has no next item. Null is then returned in place
            // of a trial, and TrialNumber is left unchanged.
            if (_itemConfigurator.CurrentTrial == null) return null;

            // The trial object is reused, so its number is raised here instead of a new trial
            // being made.
            foragingTaskTrial.TrialNumber++;
            
            // Either view may be absent; a missing view is skipped by the null-conditional call.
            currentTrial.ResponseView()?.SetConfig(NextResponseViewConfig(nextObstacle));
            currentTrial.StimulusView()?.SetConfig(NextStimulusViewConfig(nextObstacle));

            return currentTrial;
        }

        /// <summary>
        /// Builds the stimulus config from the configurator's current Stimuli, the timing config
        /// and the assessment info.
        /// </summary>
        protected virtual ForagingTaskStimulusViewConfig NextStimulusViewConfig(ForagingTaskDatasetItem nextObstacle)
        {
            return new ForagingTaskStimulusViewConfig(_itemConfigurator.Stimuli, (ForagingTaskTimingConfig) _taskConfig.TimingConfig, _taskConfig.AssessmentInfo);
        }

        /// <summary>
        /// The response view gets the item's correct index and its response items.
        /// ForagingGameManager builds one line per response item, in order.
        /// </summary>
        protected virtual ForagingTaskResponseViewConfig NextResponseViewConfig(ForagingTaskDatasetItem nextObstacle)
        {
            return new ForagingTaskResponseViewConfig((ForagingTaskTimingConfig) _taskConfig.TimingConfig, nextObstacle.correctIndex, nextObstacle.responses);
        }

        /// <summary>
        /// The algorithm result is fed the correctness and timeout flags of the obstacle result.
        /// </summary>
        protected override ITaskAlgorithmResult CreateAlgorithmResult(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            ForagingTaskTrialResult foragingTaskTrialResult = _Tasks._EFMat.Shared.GTP.GtpHelper.CastToConcreteType<ForagingTaskTrialResult>(trialResult);
            return new TaskAlgorithmResult(foragingTaskTrialResult.ObstacleResult.IsCorrect,
                foragingTaskTrialResult.ObstacleResult.TimedOut);
        }

        private ForagingTaskTrialLogger GetListenTrialLogger()
        {
            return _Tasks._EFMat.Shared.GTP.GtpHelper.CastToConcreteType<ForagingTaskTrialLogger>(TrialLogger);
        }

        private ForagingTaskSummaryLogger GetListenSummaryLogger()
        {
            return _Tasks._EFMat.Shared.GTP.GtpHelper.CastToConcreteType<ForagingTaskSummaryLogger>(TaskSummaryLogger);
        }

        protected override void SetupLoggers()
        {
        }

        /// <summary>
        /// Logs the stored TrialResult together with this output.
        /// </summary>
        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            GetListenTrialLogger().AddResults(TrialResult, trialOutput);
        }

        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult,
            ITaskTrialOutput trialOutput)
        {
            // The accumulator must be a ForagingTaskAccumulator. It collects each trial's result
            // and output, and its output later feeds the summary logger.
            ForagingTaskAccumulator castForagingAccumulator = _Tasks._EFMat.Shared.GTP.GtpHelper.CastToConcreteType<ForagingTaskAccumulator>(TaskAccumulator);
            castForagingAccumulator.AddResults(taskTrialResult, trialOutput);
        }

        protected override void FinalizeLoggers()
        {
            ForagingTaskTrialLogger foragingTrialLogger = GetListenTrialLogger();
            ForagingTaskSummaryLogger foragingTaskSummaryLogger = GetListenSummaryLogger();
            


            // The trial logger is ended before the summary is written from the accumulator's
            // output.
            foragingTrialLogger.EndTrialLogger();
            
            foragingTaskSummaryLogger.Finalize(TaskAccumulator.Output());
        }
    }
}
