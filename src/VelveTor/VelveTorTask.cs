/*
 * Runs VelveTor trials. For each algorithm step it asks the item configurator for the next item,
 * returns null when none is left, and gives the reused trial new response and stimulus view
 * configs. After a trial it scores the response with the dataset's evaluator, builds feedback
 * properties and passes results to the trial logger and accumulator. At the end the summary logger
 * gets the accumulator's output.
 */
using UnityEngine;
using Newtonsoft.Json;
using Algorithm.AlgorithmTimeConstraints;
using Algorithm.ItemSelector;
using TaskPattern;
using SimpleSerialization;
using JALVOTIA.Core;

namespace NewVelveTor
{
	public class VelveTorTask : CoreTask
    {
        private VelveTorItemConfigurator _itemConfigurator => ItemConfigurator as VelveTorItemConfigurator;
        protected VelveTorTaskConfig _taskConfig => Config as VelveTorTaskConfig;

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            GeneralTaskResponseOutput responseOutput = ResponseOutput(trialOutput);
            // Needs the responder output to be a VelveTorResponderOutput, such as the one
            // VelveTorTaskTrial builds.
            VelveTorResponderOutput responderOutput = ResponderOutput(trialOutput) as VelveTorResponderOutput;
            ITaskTrialResult taskTrialResult = new VelveTorTaskTrialResult()
            {
                presentationTime = EFMatNonITIPresentationTime,
                responseStartTime = responderOutput.responseStartTime,
                responseTime = responderOutput.responseTime,
                response = responderOutput.timedOut ? 0 : responseOutput.SelectedInt,
                isCorrect = IsCorrect(responseOutput.SelectedInt, responderOutput.timedOut),
                timeOut = responderOutput.timedOut,
                timedOut = responderOutput.timedOut,
            };
            return taskTrialResult;
        }

        private bool IsCorrect(int selectedValue, bool timedOut)
        {
            if (timedOut) selectedValue = 0; //? Knock out the selectedValue if it is a timeout.
            // Scores against the configurator's TrialConfig, which is the item NextTrial prepared.
            // A timeout is always scored as selection 0.
            return _taskConfig.dataset.Evaluator.Evaluate(_itemConfigurator.TrialConfig, selectedValue);
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            VelveTorTaskTrialResult theTaskTrialResult = trialResult as VelveTorTaskTrialResult;
            // isCorrect and the timeout flag come straight from the result just evaluated, so
            // feedback matches what was scored.
            VelveTorFeedbackProperties feedbackProperties = new VelveTorFeedbackProperties()
            {
                isCorrect = theTaskTrialResult.isCorrect,
                isTimeout = theTaskTrialResult.timeOut,
                timingConfig = _taskConfig.TimingConfig as VelveTorTimingConfig,
            };
            return feedbackProperties;
        }

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            GeneralTaskItemConfiguratorParams itemConfiguratorParams = new GeneralTaskItemConfiguratorParams()
            {
                trialIndex = ((InfiniteSequenceAlgorithmValue)algorithmValue).SequenceIndex,
                trialOutput = TrialOutput,
                trialResult = TrialResult,
            };
            // Must run before the view configs are built, because both configs read StimConfig or
            // ResponseConfig from the configurator's updated state.
            _itemConfigurator.Update(itemConfiguratorParams);
            if (!_itemConfigurator.HasItemConfig)
            {
                return null;
            }
            // The same trial object is reconfigured and returned rather than replaced.
            currentTrial.ResponseView()?.SetConfig(NextResponseViewConfig());
            currentTrial.StimulusView()?.SetConfig(NextStimulusViewConfig());
            (currentTrial as VelveTorTaskTrial).keyboardInputConfig = _taskConfig.KeyboardConfig;

            return currentTrial;
        }

        protected virtual VelveTorStimulusViewConfig NextStimulusViewConfig()
        {
            VelveTorStimulusViewConfig theConfig = new VelveTorStimulusViewConfig()
            {
                itemConfig = _itemConfigurator.StimConfig,
                timingConfig = (_taskConfig.TimingConfig as VelveTorTimingConfig),
                stimulusVerticalOffset = _taskConfig.stimulusVerticalOffset,
            };
            return theConfig;
        }

        protected virtual VelveTorResponseViewConfig NextResponseViewConfig()
        {
            VelveTorResponseViewConfig theConfig = new VelveTorResponseViewConfig()
            {
                itemConfig = _itemConfigurator.ResponseConfig,
                timingConfig = (_taskConfig.TimingConfig as VelveTorTimingConfig),
                keyboardInputConfig = _taskConfig.KeyboardConfig,
                feedbackSettings = _taskConfig.feedbackSettings,
                enabledButtonAlpha = (float)_taskConfig.enabledResponseButtonOpacity,
                disabledButtonAlpha = (float)_taskConfig.disabledResponseButtonOpacity,
            };
            return theConfig;
        }


        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            ((VelveTorTrialLogger)TrialLogger).SetConfigurator(_itemConfigurator, _taskConfig);
            ((VelveTorTrialLogger)TrialLogger).AddResults(TrialResult, trialOutput);
        }

        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            ((VelveTorAccumulator)TaskAccumulator).SetTaskConfig(_taskConfig);
            ((VelveTorAccumulator)TaskAccumulator).AddResults(taskTrialResult, trialOutput);
        }

        protected override void FinalizeLoggers()
        {
            ((VelveTorTrialLogger)TrialLogger).EndTrialLogger();
            ((VelveTorSummaryLogger)TaskSummaryLogger).Finalize(((VelveTorAccumulator)TaskAccumulator).Output());
        }
    }
}
