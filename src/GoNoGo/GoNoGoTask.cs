/*
 * Runs the GoNoGo task on top of GeneralTask, where each trial has a collectible response and a
 * navigation response that are scored separately. Before each trial it sets the shared start time
 * and session timer once, then refreshes the HUD. After a trial it evaluates both responses
 * through the dataset evaluator, feeds the result to the item configurator to pick the next item,
 * and reconfigures the views of the same trial object. IsTickerDone copies accumulator totals into
 * two TerminationRulesInfo objects, which the HUD, the termination rules and the end-of-task check
 * all read. At the end, TaskOutput turns the accumulator totals into a scored GoNoGoTaskOutput.
 */
using System;
using RALNOFEN.Parameters.Algorithms;
using CoreSessionTimer;
using NewMuri;
using PolyRulesGoNoGo.Shared;
using TaskPattern;
using UnityEngine;
using _Tasks._EFMat.Shared.GTP;

namespace GoNoGo
{
    public class GoNoGoTask : GeneralTask
    {
        /// <summary>
        /// Counts for collectible responses. A StartTime of -1 marks it as not started, which
        /// DoPretrial checks.
        /// </summary>
        protected TerminationRulesInfo trInfoCollectible = new TerminationRulesInfo()
        {
            StartTime = -1,
        };

        /// <summary>
        /// Counts for navigation responses, judged by TerminationRulesNav. It shares its StartTime
        /// with the collectible info.
        /// </summary>
        protected TerminationRulesInfo trInfoNav = new TerminationRulesInfo()
        {
            StartTime = -1,
        };

        /// <summary>
        /// Seconds summed over trials in DoPostTrial and sent to the response view as CurrentTime.
        /// Nothing here resets it.
        /// </summary>
        protected float cumulativeTaskTime = 0.00f;


        /// <summary>
        /// Created on the first DoPretrial and null until then, so IsTickerDone and OnTaskEnding
        /// skip it before the first trial.
        /// </summary>
        protected SessionTimedTaskHelper sessionTimeHelper;


        /// <summary>
        /// Typed views of the base ItemConfigurator and Config; `as` yields null if they are some
        /// other type.
        /// </summary>
        protected GoNoGoTaskItemConfigurator _itemConfigurator => ItemConfigurator as GoNoGoTaskItemConfigurator;
        protected GoNoGoTaskConfig _taskConfig => Config as GoNoGoTaskConfig;

        protected override void DoPretrial(ITaskTrial trial)
        {
            // Only the first pretrial sets the start time. Later trials see a non-negative value
            // and keep it, so the HUD timer counts from the first trial.
            if (trInfoCollectible.StartTime < 0)
            {
                trInfoCollectible.StartTime = RALNOFEN.Utility.Epoch.Time;
                trInfoNav.StartTime = trInfoCollectible.StartTime;
            }
            // The session timer is built from config and resumed once; later pretrials reuse it.
            if (sessionTimeHelper == null)
            {
                sessionTimeHelper = new SessionTimedTaskHelper(_taskConfig.SessionTimedTaskProperties);
                sessionTimeHelper.ResumeTimer();
            }
            ((GoNoGoTaskView)TaskViewPresenter.TaskView).RefreshInfo(trInfoCollectible, trInfoNav);
            // Runs after the HUD refresh above, which shows the counts last copied in by
            // IsTickerDone.
            base.DoPretrial(trial);
        }

        protected override bool IsTickerDone()
        {
            bool taskDone = false;

            // A null accumulator output leaves both infos unchanged and skips the rule checks; the
            // timer and algorithm checks below still run.
            GoNoGoTaskAccumulatorOutput accOutput = (GoNoGoTaskAccumulatorOutput)TaskAccumulator.Output();
            if (accOutput != null)
            {
                trInfoCollectible.ErrorCount = accOutput.TotalIncorrectCollectibles;
                trInfoCollectible.AccuracyCorrectCount = accOutput.TotalCorrectCollectibles;
                trInfoCollectible.TrialCount = accOutput.TotalCollectibleTrials;

                trInfoNav.ErrorCount = accOutput.TotalIncorrectNavs;
                trInfoNav.AccuracyCorrectCount = accOutput.TotalCorrectNavs;
                trInfoNav.TrialCount = accOutput.TotalNavTrials;

                // Collectible rules see only collectible counts and nav rules only nav counts;
                // either one firing ends the task. `|=` on bools doesn't short-circuit, so every
                // check below still runs once taskDone is true.
                taskDone |= _taskConfig.TerminationRulesCollectible.ShouldTerminate(trInfoCollectible) || 
                    _taskConfig.TerminationRulesNav.ShouldTerminate(trInfoNav);

            }
            
            if (sessionTimeHelper != null)
            {
                taskDone |= sessionTimeHelper.ShouldEndTask();
            }

            // Any of these five adaptive algorithms reporting IsDone ends the task;
            // ResponseWindowAlgorithm is not checked here.
            taskDone |= _taskConfig.NumLanesAlgorithm.IsDone;
            taskDone |= _taskConfig.NumDirsAlgorithm.IsDone;
            taskDone |= _taskConfig.NavIntervalAlgorithm.IsDone;
            taskDone |= _taskConfig.NavResponseDurationAlgorithm.IsDone;
            taskDone |= _taskConfig.DiscriminabilityDifficultyAlgorithm.IsDone;
            Debug.Log("checked if ticker is done");
            return taskDone;
        }


        protected override void BeginOutro()
        {
            // Session outputs are finalized before the base outro runs.
            OnTaskEnding();
            base.BeginOutro();
        }

        private void OnTaskEnding()
        {
            if (sessionTimeHelper != null)
            {
                // Only the accuracy and error rules of either response type count as a performance
                // stop. Trial-count and timer rules are not consulted, so an ending caused only by
                // them passes false.
                bool terminateDueToPerformance = _taskConfig.TerminationRulesCollectible.ShouldTerminateByAccuracy(trInfoCollectible) ||
                    _taskConfig.TerminationRulesCollectible.ShouldTerminateByErrors(trInfoCollectible) ||
                    _taskConfig.TerminationRulesNav.ShouldTerminateByAccuracy(trInfoNav) ||
                    _taskConfig.TerminationRulesNav.ShouldTerminateByErrors(trInfoNav);
                sessionTimeHelper.FinalizeAndSetOutputs(terminateDueToPerformance);
            }
        }
        
        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            Debug.Log("Trial evaluated");
            var sequenceOutput = (GoNoGoTrialSequenceOutput)SequenceOutput(trialOutput);
            var currentTrial = (GoNoGoTaskTrial)trial;

            // The evaluator gets both responses, either of which may be null, and reports
            // correctness and presence for each.
            var evalOutput = _taskConfig.Dataset.Evaluator.Evaluate(sequenceOutput.CollectibleResponse, sequenceOutput.NavResponse);

            // timedOut is true only when a collectible response exists with a negative
            // ResponseTimeEpoch. isCorrect reflects the collectible alone, and RespondedNavIndex
            // is -1 when there is no nav response.
            return new GoNoGoTaskTrialResult()
            {
                timedOut = sequenceOutput.CollectibleResponse != null && sequenceOutput.CollectibleResponse.ResponseTimeEpoch < 0,
                isCorrect = evalOutput.CollectibleCorrect,
                TrialNumber = currentTrial.TrialNumber,
                EvaluatorOutput = evalOutput,
                RespondedNavIndex = sequenceOutput.NavResponse?.Index ?? -1,
                collectibleResponse = sequenceOutput.CollectibleResponse,
                navResponse = sequenceOutput.NavResponse,

            };
        }

        protected override void DoPostTrial()
        {
            var sequenceOutput = (GoNoGoTrialSequenceOutput)SequenceOutput(TrialOutput);
            // Adds the trial's span divided by 1000; e.g. StartTime 1000 and ResponseTime 3500 add
            // 2.5.
            cumulativeTaskTime += (float)((sequenceOutput.ResponseTime - sequenceOutput.StartTime) / 1000.00);
            PostTrialDone();
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            // Copies the evaluator's flags for each response so feedback can differ for the
            // collectible and the navigation part.
            var castResult = GtpHelper.CastToConcreteType<GoNoGoTaskTrialResult>(trialResult);
            return new GoNoGoTaskFeedbackProperties()
            {
                CollectibleCorrect = castResult.EvaluatorOutput.CollectibleCorrect,
                HasCollectibleResult = castResult.EvaluatorOutput.HasCollectibleResponse,
                NavCorrect = castResult.EvaluatorOutput.NavCorrect,
                HasNavResult = castResult.EvaluatorOutput.HasNavResponse,
                ShouldCollect = castResult.EvaluatorOutput.ShouldCollect
            };
        }

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            var result = (GoNoGoTaskTrialResult)TrialResult;
            // The configurator advances using the last result, which may be null, as the check
            // below allows. Afterwards its CurrentTrial is the next item, or null when none
            // remain, and then this method returns null.
            _itemConfigurator.UpdateConfiguration(new GoNoGoTaskItemConfiguratorParams(result));

            // check if there is a next trial in the ItemConfigurator
            if (_itemConfigurator.CurrentTrial == null)
            {
                return null;
            }
	        // Only update the trial count when something should be displayed
            if (result == null || result.EvaluatorOutput.HasCollectibleResponse)
            {
                ((GoNoGoTaskTrial)currentTrial).TrialNumber++;
            }
            

            // A null result, or one with a collectible response, increments TrialNumber; nav-only
            // results keep it. The same trial object is then reused, and only its views' configs
            // change.
            GoNoGoTaskDatasetItem nextItem = _itemConfigurator.CurrentTrial;
            
            // `?.` skips a view the trial doesn't have.
            currentTrial.ResponseView()?.SetConfig(NextResponseViewConfig(nextItem));
            currentTrial.StimulusView()?.SetConfig(NextStimulusViewConfig(nextItem));
            Debug.Log("Trial started");
            return currentTrial;
        }

        protected virtual GoNoGoTaskStimulusViewConfig NextStimulusViewConfig(GoNoGoTaskDatasetItem nextItem)
        {
            return new GoNoGoTaskStimulusViewConfig()
            {
                ItemConfig = _itemConfigurator.ViewItemConfig,
                ShowPerStimuliTimerBar = _taskConfig.ShowPerStimuliTimerBar,
            };
        }


        /// <summary>
        /// TrialNumber comes from the base Trial property, and CurrentTime from the running
        /// cumulativeTaskTime.
        /// </summary>
        protected virtual GoNoGoTaskResponseViewConfig NextResponseViewConfig(GoNoGoTaskDatasetItem nextItem)
        {
            return new GoNoGoTaskResponseViewConfig()
            {
                ItemConfig = _itemConfigurator.ViewItemConfig,
                CurrentTime = cumulativeTaskTime,
                NavButtonLayout = _taskConfig.NavButtonLayout,
                NavInputMethod = _taskConfig.NavInputMethod,
                TaskParameters = _taskConfig.TaskParameters,
                ShowPerStimuliTimerBar = _taskConfig.ShowPerStimuliTimerBar,
                TrialNumber = ((GoNoGoTaskTrial)Trial).TrialNumber,
                FeedbackDuration = _taskConfig.FeedbackDuration,
                FeedbackSettings = _taskConfig.FeedbackSettings,
                CollectibleStimulus = nextItem.CollectibleStimulus,
                SharedNavStimuli = nextItem.SharedNavStimuli,
                buttonLayout = _taskConfig.GoNoGoButtonLayout,

                hideNavButtons = _taskConfig.HideNavButtons
            };
        }

        public override ITaskOutput TaskOutput()
        {
            GoNoGoTaskAccumulatorOutput output = (GoNoGoTaskAccumulatorOutput)TaskAccumulator.Output();
            // Accuracy is correct collectibles over collectible trials. With zero trials, 0.0/0.0
            // is NaN, which CalculateAccuracyScore scores as 0. Only incorrect navs reach the
            // crash score.
            return new GoNoGoTaskOutput(_taskConfig.DifficultyForScoring, 
                (double)output.TotalCorrectCollectibles / (double)output.TotalCollectibleTrials, 
                output.TotalCorrectCollectibles, 
                output.TotalIncorrectNavs);
        }

        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            ((GoNoGoTaskAccumulator)TaskAccumulator).AddResults(taskTrialResult, trialOutput);
        }

        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            var logger = (GoNoGoTaskTrialLogger)TrialLogger;
            // The logger gets the current configurator before every AddResults call.
            logger.ItemConfigurator = _itemConfigurator;
            logger.AddResults(TrialResult, trialOutput);
        }

        protected override void FinalizeLoggers()
        {
            var logger = (GoNoGoTaskTrialLogger)TrialLogger;
            var summaryLogger = (GoNoGoTaskSummaryLogger)TaskSummaryLogger;
            // The trial logger is closed before the summary logger receives the final accumulator
            // output.
            logger.EndTrialLogger();
            summaryLogger.Finalize(TaskAccumulator.Output());
        }
    }
}
