/*
 * Runs the trial loop of a direction-response task on top of GeneralTask. EvaluateTrial turns the
 * responder's selected index into a StimulusDirection and a correctness verdict, and the feedback
 * and algorithm hooks pass that verdict on. NextTrial asks the item configurator for the next item
 * and reconfigures the same trial object's response and stimulus views. The typed accessors cast
 * the base class's ItemConfigurator and Config with as, so a wrong concrete type shows up as a
 * NullReferenceException at first use. Per-trial results go to a DirectionTaskTrialLogger, and a
 * DirectionTaskSummaryLogger is fed from the accumulator at the end.
 */
using _Tasks._EFMat.Shared.ExclusionFactorMaterialTask.TaskRunner;
using _Tasks._EFMat.Shared.GTP;
using RALNOFEN.Parameters.Algorithms;
using TaskPattern;
using TaskPattern.Algorithm;

namespace DirectionTask
{
    public class DirectionTask : GeneralTask
    {
        protected DirectionTaskItemConfigurator _itemConfigurator => ItemConfigurator as DirectionTaskItemConfigurator;
        protected DirectionTaskConfig _taskConfig => Config as DirectionTaskConfig;

        protected override void DoPretrial(ITaskTrial trial)
        {
            base.DoPretrial(trial);
        }
        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            GeneralTaskResponderOutput taskOutput = ResponderOutput(trialOutput).CastToConcreteType<GeneralTaskResponderOutput>();
            DirectionTaskTrial concreteTrial = trial.CastToConcreteType<DirectionTaskTrial>();
            DirectionTaskTrialOutput concreteTrialOutput = trialOutput.CastToConcreteType<DirectionTaskTrialOutput>();

            // A selectedInt of -2 is read as a timeout even when the timedOut flag is false, so
            // either signal is enough.
            bool timedOut = taskOutput.selectedInt == -2 || taskOutput.timedOut;
            // On timeout the direction is the value -1 cast to StimulusDirection, not None.
            // Otherwise selectedInt is cast as is, so the responder's indices must equal the
            // enum's numeric values.
            DirectionTaskDataset.Input.StimulusDirection direction = (DirectionTaskDataset.Input.StimulusDirection)(timedOut
                ? -1
                : taskOutput.selectedInt);
            bool isCorrect = GetIsCorrect(timedOut, direction);

            DirectionTaskObstacleResult obstacleResult = new DirectionTaskObstacleResult(direction, isCorrect, timedOut);
            
            // StimDirection is taken from the trial output, not from the trial. The initializer
            // copies the verdict onto the base result's timedOut and isCorrect fields.
            return new DirectionTaskTrialResult(concreteTrialOutput.StimDirection, direction, obstacleResult, taskOutput.responseTimeEpoch, concreteTrial.TrialNumber) 
                { timedOut = obstacleResult.TimedOut, isCorrect = obstacleResult.IsCorrect };
        }

        /// <summary>
        /// The dataset's evaluator gets only the timeout flag and the chosen direction, not the
        /// stimulus direction.
        /// </summary>
        protected virtual bool GetIsCorrect(bool timedOut, DirectionTaskDataset.Input.StimulusDirection selectedDirection)
        {
            return _taskConfig.Dataset.Evaluator.Evaluate(timedOut, selectedDirection);
        }
        
        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            DirectionTaskTrialResult concreteTrialResult = trialResult.CastToConcreteType<DirectionTaskTrialResult>();

            // TimingConfig is cast directly, so a timing config of any other type throws
            // InvalidCastException here.
            return new DirectionTaskFeedbackProperties((DirectionTaskTimingConfig)_taskConfig.TimingConfig, concreteTrialResult.ObstacleResult);
        }

        /// <summary>
        /// Reuses the current trial object instead of creating a new one. For example, after trial
        /// 4 the configurator yields an item, so StimDirection is copied from it, TrialNumber
        /// becomes 5 and both views get fresh configs. If it yields null, StreakNumber is
        /// incremented and null is returned.
        /// </summary>
        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            // The latest TrialResult goes to the configurator before CurrentTrial is read, so the
            // next item reflects the previous response.
            DirectionTaskItemConfiguratorParams item = new DirectionTaskItemConfiguratorParams(TrialResult);
            _itemConfigurator.UpdateConfiguration(item);
            DirectionTaskDataset.DirectionTaskDatasetItem nextObstacle = _itemConfigurator.CurrentTrial;

            DirectionTaskTrial trial = currentTrial.CastToConcreteType<DirectionTaskTrial>();

            if (_itemConfigurator.CurrentTrial == null)
            {
                trial.StreakNumber++;
                return null;
            }

            trial.StimDirection = nextObstacle.StimDirection;
            trial.TrialNumber++;

            // The null-conditional skips a view the trial does not have.
            currentTrial.ResponseView()
                ?.SetConfig(NextResponseViewConfig(nextObstacle));
            currentTrial.StimulusView()
                ?.SetConfig(NextStimulusViewConfig(nextObstacle));

            return currentTrial;
        }

        /// <summary>
        /// The stimulus comes from the configurator's Stimuli. nextObstacle is not read here,
        /// though an override may use it.
        /// </summary>
        protected virtual DirectionTaskStimulusViewConfig NextStimulusViewConfig(DirectionTaskDataset.DirectionTaskDatasetItem nextObstacle) =>
            new DirectionTaskStimulusViewConfig(_itemConfigurator.Stimuli, (DirectionTaskTimingConfig)_taskConfig.TimingConfig, _taskConfig.AssessmentInfo);

        protected virtual DirectionTaskResponseViewConfig NextResponseViewConfig(DirectionTaskDataset.DirectionTaskDatasetItem nextObstacle)
        {
            return new DirectionTaskResponseViewConfig(_taskConfig.InputMode, _taskConfig.DirectionMode, 
                (DirectionTaskTimingConfig)_taskConfig.TimingConfig, _taskConfig.AssessmentInfo);
        }
        
        
        protected override ITaskAlgorithmResult CreateAlgorithmResult(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            DirectionTaskTrialResult concreteNewResult = trialResult.CastToConcreteType<DirectionTaskTrialResult>();
            // Only the two flags reach the algorithm; the directions and the response time do not.
            return new TaskAlgorithmResult(concreteNewResult.ObstacleResult.IsCorrect, concreteNewResult.ObstacleResult.TimedOut);
        }

        #region Logging
        
        DirectionTaskTrialLogger GetListenTrialLogger() => TrialLogger.CastToConcreteType<DirectionTaskTrialLogger>();
        DirectionTaskSummaryLogger GetListenSummaryLogger() => TaskSummaryLogger.CastToConcreteType<DirectionTaskSummaryLogger>();
        
        protected override void SetupLoggers()
        {
        }

        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            // Uses the TrialResult property rather than a parameter, so it logs whatever result
            // the base class holds at this point.
            GetListenTrialLogger().AddResults(TrialResult, trialOutput);
        }
        
        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            TaskAccumulator.CastToConcreteType<DirectionTaskAccumulator>()
                .AddResults(taskTrialResult, trialOutput);
        }

        protected override void FinalizeLoggers()
        {
            // The trial logger is ended before the summary is finalized from the accumulator's
            // output.
            DirectionTaskTrialLogger trialLogger = GetListenTrialLogger();
            DirectionTaskSummaryLogger summaryLogger = GetListenSummaryLogger();
            trialLogger.EndTrialLogger();
            summaryLogger.Finalize(TaskAccumulator.Output());
        }
        
        #endregion
    }
}
