/*
 * Runs a two-answer rule task one trial at a time on top of the general task base. Before each
 * trial it starts the termination clock and the session timer once, then refreshes the info HUD.
 * After each trial, IsTickerDone copies the accumulator counts into terminationRulesInfo and
 * checks both the termination rules and the session timer. EvaluateTrial turns the sequence's
 * single response into a result, and that result feeds feedback, the accumulator, the trial logger
 * and the next call to the item configurator. NextTrial returns null to end the task when the
 * configurator has no further item. Otherwise it reconfigures the same trial object and both
 * views.
 */
using _Tasks._EFMat.Shared.GTP;
using RALNOFEN.Utility;
using CoreSequence;
using CoreSessionTimer;
using TaskPattern;
using PolyRulesGoNoGo.Shared;

namespace PolyRules
{
    public class PolyRulesTask 
        : GeneralTask
    {
        /// <summary>
        /// This is an `as` cast, so it yields null if the base configurator is another type. Every
        /// use in this class assumes the cast succeeds.
        /// </summary>
        protected PolyRulesTaskItemConfigurator _itemConfigurator
            => ItemConfigurator as PolyRulesTaskItemConfigurator;
        protected PolyRulesTaskConfig _taskConfig
            => Config as PolyRulesTaskConfig;

        private SessionTimedTaskHelper sessionTimeHelper = null;

        /// <summary>
        /// A StartTime of -1 means the clock has not started. The first DoPretrial replaces it with
        /// the current epoch time.
        /// </summary>
        protected TerminationRulesInfo terminationRulesInfo = new TerminationRulesInfo{StartTime = -1};

        protected override void DoPretrial(ITaskTrial trial)
        {
            // Only the first pretrial sets the start time, so every later trial keeps the original
            // start.
            if (terminationRulesInfo.StartTime < 0)
                terminationRulesInfo.StartTime = Epoch.Time;
            
            // The helper is created and resumed only on the first pretrial, so the config must
            // already be assigned by then. Later pretrials reuse the same running helper.
            if (sessionTimeHelper == null)
            {
                sessionTimeHelper = new SessionTimedTaskHelper(_taskConfig.SessionTimedTaskProperties);
                sessionTimeHelper.ResumeTimer();
            }

            ((PolyRulesTaskView) TaskViewPresenter.TaskView).RefreshInfo(terminationRulesInfo);
            base.DoPretrial(trial);
        }

        // ticker is only checked at the end of a trial before the pretrial of the next trial.
        //   so technically you can't do most tasks with just a ticker.
        protected override bool IsTickerDone()
        {
            bool shouldEndTask = false;
            PolyRulesTaskAccumulatorOutput taskAccumulatorOutput = (PolyRulesTaskAccumulatorOutput) TaskAccumulator.Output();
            
            PolyRulesGoNoGo.Shared.ITerminationRules taskTerminationRules = _taskConfig.TerminationRules;
            // With no accumulator output, only the session timer can end the task.
            if (taskAccumulatorOutput != null)
            {
                terminationRulesInfo.ErrorCount = taskAccumulatorOutput.TotalIncorrect;
                terminationRulesInfo.AccuracyCorrectCount = taskAccumulatorOutput.TotalCorrect;
                terminationRulesInfo.TrialCount = taskAccumulatorOutput.TotalTrials;
                // The `|=` lets either the termination rules or the session timer end the task,
                // and neither result cancels the other.
                shouldEndTask |= taskTerminationRules.ShouldTerminate(terminationRulesInfo);
            }
            if (sessionTimeHelper != null)
                shouldEndTask |= sessionTimeHelper.ShouldEndTask();

            return shouldEndTask;
        }
        protected override void BeginOutro()
        {
            // Session timer outputs are finalized before the base outro continues.
            OnTaskEnding();
            base.BeginOutro();
        }

        private void OnTaskEnding()
        {
            if (sessionTimeHelper != null)
            {
                // Completion is judged only by the accuracy and error rules. They use the counts
                // last copied in IsTickerDone, so ending through the session timer alone can
                // report false.
                bool taskCompleted = _taskConfig.TerminationRules.ShouldTerminateByAccuracy(terminationRulesInfo) || _taskConfig.TerminationRules.ShouldTerminateByErrors(terminationRulesInfo);
                sessionTimeHelper.FinalizeAndSetOutputs(taskCompleted);
            }
        }

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            PolyRulesTaskTrial concreteTrial = (PolyRulesTaskTrial)trial;
            SimpleResponseTrialSequenceOutput<int> reactionOutput = (SimpleResponseTrialSequenceOutput<int>)SequenceOutput(trialOutput);

            // A time-out is recorded as response -1. correctResponse is read from the
            // configurator's current item.
            PolyRulesTaskTrialResult trialResult = new PolyRulesTaskTrialResult
            {
                presentationTime = EFMatNonITIPresentationTime,
                responseStartTime = reactionOutput.Response.StartTime,
                responseStartTimeHW = reactionOutput.Response.StartTimeHardware,
                responseTime = reactionOutput.Response.ResponseTime,
                responseTimeHW = reactionOutput.Response.ResponseTimeHardware,
                response = reactionOutput.Response.TimedOut ? -1 : reactionOutput.Response.Value,
                isCorrect = IsCorrect(reactionOutput.Response.Value, reactionOutput.Response.TimedOut),
                timedOut = reactionOutput.Response.TimedOut,
                correctResponse = _itemConfigurator.CurrentTrial.correctIndex,
                trialNumber = concreteTrial.TrialNumber
            };

            return trialResult;
        }

        private bool IsCorrect(int selectedValue, bool timedOut)
        {
            // A time-out is passed as -1, so the evaluator sees the same value that the result
            // records as the response.
            if (timedOut) selectedValue = -1;
            return _taskConfig.Dataset.Evaluator.Evaluate(timedOut, selectedValue);
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            PolyRulesTaskTrialResult concreteResult = GtpHelper.CastToConcreteType<PolyRulesTaskTrialResult>(trialResult);

            return new PolyRulesTaskFeedbackProperties(
                _taskConfig.TimingConfig as PolyRulesTaskTimingConfig,
                concreteResult.isCorrect, concreteResult.timedOut
                );
        }

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            // The configurator advances using the base's stored TrialResult.
            var paramsStruct = new PolyRulesTaskItemConfiguratorParams(
                TrialResult
            );
            _itemConfigurator.UpdateConfiguration(paramsStruct);

            PolyRulesTaskDatasetItem nextItem = _itemConfigurator.CurrentTrial;
            
            PolyRulesTaskTrial concreteTrial = GtpHelper.CastToConcreteType<PolyRulesTaskTrial>(currentTrial);
            // When there is no next item the task ends: null is returned before the trial number
            // changes or any view is reconfigured.
            if (_itemConfigurator.CurrentTrial == null)
            {
                return null;
            }
            
            // The trial object is reused, so TrialNumber keeps counting up across trials.
            concreteTrial.TrialNumber++;
            
            currentTrial.Configure(NextTrialConfig());

            PolyRulesTaskTimingConfig timingConfig = (PolyRulesTaskTimingConfig)_taskConfig.TimingConfig;
            // The stimulus display time is written onto the dataset item itself before the view
            // configs are built from it.
            nextItem.stimDuration = timingConfig.stimDisplayTime;
            currentTrial.ResponseView()?.SetConfig(NextResponseViewConfig(nextItem));
            currentTrial.StimulusView()?.SetConfig(NextStimulusViewConfig(nextItem));
            
            return currentTrial;
        }

        /// <summary>
        /// A negative correctIndex marks an item whose correct outcome is a time-out, and
        /// CorrectTimeOut is set from that.
        /// </summary>
        protected virtual PolyRulesTaskTrialConfig NextTrialConfig()
        {
            return new PolyRulesTaskTrialConfig
            {
                timingConfig = _taskConfig.TimingConfig as PolyRulesTaskTimingConfig,
                CorrectResponse = _itemConfigurator.CurrentTrial.correctIndex,
                CorrectTimeOut = _itemConfigurator.CurrentTrial.correctIndex < 0
            };
        }

        protected virtual PolyRulesTaskStimulusViewConfig NextStimulusViewConfig(PolyRulesTaskDatasetItem nextItem)
        {
            return new PolyRulesTaskStimulusViewConfig()
            {
                ViewItemConfig = _itemConfigurator.ViewItemConfig,
                TimingConfig = _taskConfig.TimingConfig as PolyRulesTaskTimingConfig,
            };
        }
        
        /// <summary>
        /// nextItem.swap tells the response view to animate the two answers trading sides on this
        /// trial.
        /// </summary>
        protected virtual PolyRulesTaskResponseViewConfig NextResponseViewConfig(PolyRulesTaskDatasetItem nextItem)
        {
            return new PolyRulesTaskResponseViewConfig()
            {
                ViewItemConfig = _itemConfigurator.ViewItemConfig,
                InputMethod = _taskConfig.InputMethod,
                SwapDuration = (float)_taskConfig.SwapDuration,
                SwapCurveRadius = (float)_taskConfig.SwapCurveRadius,
                Swap = nextItem.swap
            };
        }

        public override ITaskOutput TaskOutput()
        {
            // Accuracy is TotalCorrect / TotalTrials as a double. With zero trials this is 0.0/0
            // and gives NaN rather than throwing.
            PolyRulesTaskAccumulatorOutput accumulatorOutput = (PolyRulesTaskAccumulatorOutput)TaskAccumulator.Output();
            return new PolyRulesTaskOutput(
                _taskConfig.AccuracyScoringAlpha,
                (double)accumulatorOutput.TotalCorrect / accumulatorOutput.TotalTrials,
                accumulatorOutput.TotalCorrect,
                accumulatorOutput.TotalIncorrect,
                accumulatorOutput.CalculateAverageReactionTime()
            );
        }

        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            PolyRulesTaskAccumulator acc = GtpHelper.CastToConcreteType<PolyRulesTaskAccumulator>(TaskAccumulator);
            acc.AddResults(taskTrialResult, trialOutput);
        }

        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            PolyRulesTaskTrialLogger logger = (PolyRulesTaskTrialLogger)TrialLogger;
            PolyRulesTaskTrialResult result = (PolyRulesTaskTrialResult)TrialResult;
            // The logger gets the configurator before AddResults, so it can read the current item
            // while logging.
            logger.ItemConfigurator = _itemConfigurator;
            logger.AddResults(result, trialOutput);
        }

        protected override void FinalizeLoggers()
        {
            PolyRulesTaskTrialLogger trialLogger = (PolyRulesTaskTrialLogger)TrialLogger;
            PolyRulesTaskSummaryLogger summaryLogger = (PolyRulesTaskSummaryLogger)TaskSummaryLogger;
            // The trial logger is closed before the summary logger is finalized from the
            // accumulator output.
            trialLogger.EndTrialLogger();
            summaryLogger.Finalize(TaskAccumulator.Output());
        }
    }
}
