/*
 * Runs each trial's bookkeeping. NextTrial advances the item configurator, ends the task by
 * returning null when items run out, and otherwise builds the trial, stimulus view and response
 * view configs from the configurator and task config. After a trial runs, EvaluateTrial turns the
 * sequence output into a Back2TaskTrialResult graded by the dataset's evaluator, with -1 standing
 * for a timeout. The result then feeds feedback, the trial logger and the accumulator, each given
 * the configurator or task config just before it adds results.
 */
using UnityEngine;

using Assessment;
using TaskPattern;
using EFMat;
using JALVOTIA.Core;

namespace NewBack2
{
    public class Back2Task : CoreTask
    {
        private Back2ItemConfigurator _itemConfigurator
        {
            get { return ItemConfigurator as Back2ItemConfigurator; }
        }

        private Back2TaskConfig _taskConfig
        {
            get { return Config as Back2TaskConfig; }

        }


        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            // Throws InvalidCastException if the controller produced any other output type; both
            // Back2 controllers produce Back2TrialSequenceOutput.
            Back2TrialSequenceOutput output = (Back2TrialSequenceOutput)SequenceOutput(trialOutput);
            
            return new Back2TaskTrialResult()
            {
                presentationTime = EFMatNonITIPresentationTime,
                responseStartTime = output.Response.StartTime,
                responseStartTimeHW = output.Response.StartTimeHardware,
                responseTime = output.Response.ResponseTime,
                responseTimeHW = output.Response.ResponseTimeHardware,
                response = (output.Response.TimedOut) ? -1 : output.Response.Value,
                isCorrect = IsCorrect(output.Response.Value, output.Response.TimedOut),
                timedOut = output.Response.TimedOut,
                correctResponse = _itemConfigurator.Trial.correctResponse
            };
        }

        /// <summary>
        /// A timeout is graded as the answer -1, the same value EvaluateTrial logs as the response.
        /// </summary>
        private bool IsCorrect(int selectedValue, bool timedOut) 
        {
            if (timedOut)
            {
                selectedValue = -1;
            }

            return _taskConfig.dataset.Evaluator.Evaluate(_itemConfigurator.TrialConfig, selectedValue);
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            Back2TaskTrialResult result = trialResult as Back2TaskTrialResult;
            return new Back2FeedbackProperties()
            {
                isCorrect = result.isCorrect,
                isTimeout = result.timedOut,
                timingConfig = _taskConfig.TimingConfig as Back2TimingConfig
            };
        }

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            // The cast assumes the infinite-sequence algorithm; its SequenceIndex becomes the
            // index of the next trial.
            GeneralTaskItemConfiguratorParams updateParams = new ()
            {
                trialIndex = ((InfiniteSequenceAlgorithmValue)algorithmValue).SequenceIndex,
                trialOutput = TrialOutput,
                trialResult = TrialResult
            };
            // Update must run first, since HasNoMoreTrials and the configs below read the
            // configurator's new state.
            _itemConfigurator.Update(updateParams);

            // Returning null ends the trial loop.
            if (_itemConfigurator.HasNoMoreTrials)
            {
                return null;
            }

            currentTrial.Configure(NextTrialConfig());

            // Configure trial views
            currentTrial.ResponseView()?.SetConfig(NextResponseViewConfig());
            currentTrial.StimulusView()?.SetConfig(NextStimulusViewConfig());

            return currentTrial;
        }

        protected virtual Back2TaskTrialConfig NextTrialConfig()
        {
            return new Back2TaskTrialConfig()
            {
                itemConfig = _itemConfigurator.StimConfig,
                timingConfig = _taskConfig.TimingConfig as Back2TimingConfig,
                CorrectResponse = _itemConfigurator.TrialConfig.correctResponse,
                CorrectTimeOut = _itemConfigurator.TrialConfig.correctResponse < 0
            };
        }

        protected virtual Back2StimulusViewConfig NextStimulusViewConfig()
        {
            return new Back2StimulusViewConfig()
            {
                itemConfig = _itemConfigurator.StimConfig,
                timingConfig = _taskConfig.TimingConfig as Back2TimingConfig,
                stimulusVerticalOffset = _taskConfig.stimulusVerticalOffset,
                stimulusScale = _taskConfig.stimulusScale
            };
        }

        protected virtual Back2ResponseViewConfig NextResponseViewConfig()
        {
            return new Back2ResponseViewConfig()
            {
                itemConfig = _itemConfigurator.ResponseConfig,
                timingConfig = _taskConfig.TimingConfig as Back2TimingConfig,
                keyboardInputConfig = _taskConfig.KeyboardConfig,
                enabledButtonAlpha = (float)_taskConfig.enabledResponseButtonOpacity,
                disabledButtonAlpha = (float)_taskConfig.disabledResponseButtonOpacity,
                feedbackSettings = _taskConfig.feedbackSettings
            };
        }


        /* Log Setup */
        protected override void SetupLoggers()
        {
            TrialLogger.startTime = OldEFMatPresentationTime;
            TrialLogger.logName = "Back2";

            TaskSummaryLogger.startTime = OldEFMatPresentationTime;
            TaskSummaryLogger.logName = "Back2";

            // Null when the config has no logging meta or is not a logging-meta source, and then
            // stage info stays unset; a meta of another type makes the cast throw.
            PartLoggingMeta loggingMetaRes = (PartLoggingMeta)(_taskConfig as ICoreTaskLoggingMetaSource)?.LoggingMeta;
            if (loggingMetaRes == null)
            {
                return;
            }
            TrialLogger.serializedStageInfo = loggingMetaRes.serializedBatteryStageInfo;
            TrialLogger.includeFeedbackTimeInReactionTime = loggingMetaRes.includeFeedbackTimeInReactionTime;

            TaskSummaryLogger.serializedScriptContext = loggingMetaRes.serializedScriptingContext;

        }

        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            ((Back2TrialLogger)TrialLogger).SetConfigurator(_itemConfigurator, _taskConfig);
            TrialLogger.AddResults(TrialResult, trialOutput);
        }

        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            ((Back2Accumulator)TaskAccumulator).SetTaskConfig(_taskConfig);
            TaskAccumulator.AddResults(taskTrialResult, trialOutput);
        }

        protected override void FinalizeLoggers()
        {
            TrialLogger.EndTrialLogger();
            // The summary is written from the accumulator's totals once all trials are done.
            TaskSummaryLogger.Finalize(TaskAccumulator.Output());
        }
    }
}
