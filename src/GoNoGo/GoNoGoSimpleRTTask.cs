/*
 * Drives one simple reaction-time run. Each trial's collectible response is judged by the
 * evaluator of the current dataset item, turned into a result, and fed to feedback, the logger and
 * the accumulator; the result then chooses the next item. NextTrial and the dataset share one
 * rule: the trial number and the item advance only when a collectible response was present, so a
 * trial without one is repeated. cumulativeTaskTime, grown in DoPostTrial, becomes the CurrentTime
 * of each next response view, and Invalid results are kept out of the accumulator.
 */
namespace GoNoGo
{
    using TaskPattern;
    using CoreHelpers;
    using _Tasks._EFMat.Shared.GTP;

    public class GoNoGoSimpleRTTask : GoNoGoTask
    {
        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            GoNoGoTrialSequenceOutput _trialOutput = (GoNoGoTrialSequenceOutput)SequenceOutput(trialOutput);
            var _trial = (GoNoGoTaskTrial)trial;
            GoNoGoSimpleRTTaskDataset _dataset = (GoNoGoSimpleRTTaskDataset)_taskConfig.Dataset;
            var sharedTaskParameters = (SimpleRTTaskParameters)_taskConfig.TaskParameters;

            int earlyResponseBuffer = sharedTaskParameters.EarlyResponseBuffer;
            // The evaluator belongs to the item the dataset served most recently, so evaluation
            // has to happen before the next item is chosen.
            GoNoGoSimpleRTTaskTrialEvaluatorOutput evalOutput = _dataset.Evaluator.Evaluate(_trialOutput.CollectibleResponse, earlyResponseBuffer);

            return new GoNoGoSimpleRTTaskTrialResult
            {
                timedOut = false,
                isCorrect = evalOutput.responseEvalResult == GoNoGoSimpleRTTaskTrialEvaluatorOutput.ResponseEvalResult.Correct,
                TrialNumber = _trial.TrialNumber,
                EvaluatorOutput = evalOutput,
                RespondedNavIndex = _trialOutput.NavResponse?.Index ?? -1,
                collectibleResponse = _trialOutput.CollectibleResponse,
                navResponse = _trialOutput.NavResponse
            };
        }

        protected override void DoPostTrial()
        {
            // Adds the finished item's duration, so the next response view's CurrentTime is the
            // sum of all earlier durations.
            cumulativeTaskTime += (float)_itemConfigurator.CurrentTrial.Duration;
            PostTrialDone();
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(
            ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            var _result = GtpHelper.CastToConcreteType<GoNoGoSimpleRTTaskTrialResult>(trialResult);
            return new GoNoGoTaskFeedbackProperties
            {
                CollectibleCorrect = _result.EvaluatorOutput.responseEvalResult == GoNoGoSimpleRTTaskTrialEvaluatorOutput.ResponseEvalResult.Correct,
                HasCollectibleResult = _result.EvaluatorOutput.HasCollectibleResponse,
                NavCorrect = false,
                HasNavResult = false,
                ShouldCollect = _result.EvaluatorOutput.ShouldCollect
            };
        }

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            var result = (GoNoGoSimpleRTTaskTrialResult)TrialResult;

            // The configurator reads the last result first. If it then has no current item, null
            // is returned instead of a trial.
            _itemConfigurator.UpdateConfiguration(
                new GoNoGoTaskItemConfiguratorParams(result));

            if (_itemConfigurator.CurrentTrial == null)
            {
                return null;
            }

            // Same condition the dataset uses to advance its index: with no collectible response,
            // the number stays the same and the item is served again.
            if (result == null || result.EvaluatorOutput.HasCollectibleResponse)
            {
                ((GoNoGoTaskTrial)currentTrial).TrialNumber++;
            }

            GoNoGoTaskDatasetItem next = _itemConfigurator.CurrentTrial;
            // A trial may lack either view; the null-conditional calls then skip it.
            currentTrial.ResponseView()?.SetConfig(
                NextResponseViewConfig(next));
            currentTrial.StimulusView()?.SetConfig(NextStimulusViewConfig(next));
            return currentTrial;
        }

        protected override GoNoGoTaskResponseViewConfig NextResponseViewConfig(GoNoGoTaskDatasetItem nextItem)
        {
            var config = new GoNoGoTaskResponseViewConfig
            {
                ItemConfig = _itemConfigurator.ViewItemConfig,
                CurrentTime = cumulativeTaskTime,
                TaskParameters = _taskConfig.TaskParameters,
                ResponseWindowAlgorithm = _taskConfig.ResponseWindowAlgorithm,
                ShowPerStimuliTimerBar = _taskConfig.ShowPerStimuliTimerBar,
                TrialNumber = ((GoNoGoTaskTrial)Trial).TrialNumber,
                FeedbackDuration = _taskConfig.FeedbackDuration,
                FeedbackSettings = _taskConfig.FeedbackSettings,
                CollectibleStimulus = nextItem.CollectibleStimulus
            };

            return config;
        }

        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            GoNoGoSimpleRTTaskTrialLogger trialLogger = (GoNoGoSimpleRTTaskTrialLogger)TrialLogger;
            // The logger reads item data through the configurator, so the configurator is handed
            // over before every AddResults.
            trialLogger.ItemConfigurator = _itemConfigurator;
            trialLogger.AddResults(TrialResult, trialOutput);
        }

        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            // As a result, Invalid trials change neither the accuracy nor the median response
            // time.
            if (((GoNoGoSimpleRTTaskTrialResult)taskTrialResult).EvaluatorOutput.responseEvalResult == GoNoGoSimpleRTTaskTrialEvaluatorOutput.ResponseEvalResult.Invalid)
            {
                // Early returning here to ignore trial results without tracking. 
                // Although this could also be done inside the accumulator, in the interest of performance
                return;
            }

            ((GoNoGoSimpleRTTaskAccumulator)TaskAccumulator).AddResults(taskTrialResult, trialOutput);
        }

        protected override void FinalizeLoggers()
        {
            GoNoGoSimpleRTTaskTrialLogger trialLogger = (GoNoGoSimpleRTTaskTrialLogger)TrialLogger;
            GoNoGoTaskSummaryLogger summaryLogger = (GoNoGoTaskSummaryLogger)TaskSummaryLogger;
            // The trial logger is closed first, then the summary is written from the final
            // accumulator output.
            trialLogger.EndTrialLogger();
            summaryLogger.Finalize(TaskAccumulator.Output());
        }
    }
}
