/*
 * Runs Back2 trials on top of CoreTask. Before each trial it waits out an inter-trial interval.
 * After the response, it turns the responder and response output into a Back2TaskTrialResult,
 * builds feedback properties from that result, and advances the item configurator to choose the
 * next trial or end the task. The configurator and task config are read through casting
 * properties, so Config and ItemConfigurator must hold the Back2 types or those properties yield
 * null. Loggers get start times and metadata once; each trial is then logged and accumulated, and
 * the summary is finalized from the accumulator.
 */
using EFMat;
using JALVOTIA.Core;
using CoreTP;
using TaskPattern;
using UnityEngine;

namespace Back2
{
    public class Back2Task : CoreTask
    {
        /// <summary>
        /// Created lazily on the first pretrial and reused for every later interval.
        /// </summary>
        private CoreTimer _itiTimer;

        Back2ItemConfigurator _itemConfigurator { get { return ItemConfigurator as Back2ItemConfigurator; } }
        Back2TaskConfig _taskConfig { get { return Config as Back2TaskConfig; } }

        /// <summary>
        /// Returns at once; pretrial completion is reported later by WaitForITI calling
        /// PretrialDone after the delay.
        /// </summary>
        protected override void DoPretrial(ITaskTrial trial)
        {
            WaitForITI(trial);
        }

        /// <summary>
        /// Because it is async void the caller cannot await it, so PretrialDone is the only
        /// completion signal; if the delay throws, PretrialDone is never reached.
        /// </summary>
        async void WaitForITI(ITaskTrial trial)
        {
            if(_itiTimer == null)
            {
                _itiTimer = new CoreTimer();
            }

            // The length comes from the current trial in the item configurator, not from
            // Back2TimingConfig.itiDurationSec.
            await _itiTimer.StartDelay(_itemConfigurator.Trial.itiDurationSec);

            PretrialDone(trial);
        }

        /// <summary>
        /// Assumes the responder output is a Back2ResponderOutput; otherwise the as cast gives null
        /// and reading its fields throws.
        /// </summary>
        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            GeneralTaskResponseOutput responseOutput = ResponseOutput(trialOutput);

            Back2ResponderOutput responderOutput = ResponderOutput(trialOutput) as Back2ResponderOutput; 

            // On timeout the stored response is -1 whatever SelectedInt holds, matching the -1
            // that IsCorrect scores with. For example, timedOut true and SelectedInt 2 give
            // response -1.
            return new Back2TaskTrialResult()
            {
                presentationTime = EFMatNonITIPresentationTime,
                responseStartTime = responderOutput.responseStartTime,
                responseTime = responderOutput.responseTime,
                response = responderOutput.timedOut ? -1 : responseOutput.SelectedInt,
                isCorrect = IsCorrect(responseOutput.SelectedInt, responderOutput.timedOut),
                timedOut = responderOutput.timedOut,
                correctResponse = _itemConfigurator.Trial.correctResponse
            };
        }

        /// <summary>
        /// Correctness is decided by the dataset's evaluator against the current trial config, so
        /// the rule lives in the dataset rather than in this class.
        /// </summary>
        bool IsCorrect(int selectedValue, bool timedOut)
        {
            if(timedOut)
            {
                selectedValue = -1;
            }

            return _taskConfig.dataset.Evaluator.Evaluate(_itemConfigurator.TrialConfig, selectedValue);
        }

        /// <summary>
        /// Feedback carries only correctness, the timeout flag and the timing config; trialResult
        /// must be a Back2TaskTrialResult or r is null and this throws.
        /// </summary>
        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            Back2TaskTrialResult r = trialResult as Back2TaskTrialResult;

            return new Back2FeedbackProperties()
            {
                isCorrect = r.isCorrect,
                isTimeout = r.timedOut,
                timingConfig = _taskConfig.TimingConfig as Back2TimingConfig
            };
        }

        /// <summary>
        /// Requires algorithmValue to be an InfiniteSequenceAlgorithmValue. The configurator is fed
        /// the sequence index and the last trial's output and result. It then either ends the task
        /// by returning null or reconfigures the same trial object.
        /// </summary>
        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            var t = algorithmValue as InfiniteSequenceAlgorithmValue;

            var itemConfigParams = new GeneralTaskItemConfiguratorParams()
            {
                trialIndex = t.SequenceIndex,
                trialOutput = TrialOutput,
                trialResult = TrialResult
            };

            // Must run before HasNoMoreTrials and the view config builders are read, because both
            // reflect the configurator's updated state.
            _itemConfigurator.Update(itemConfigParams);

            if (_itemConfigurator.HasNoMoreTrials)
            {
                return null;
            }
            else
            {
                // The same trial instance is reused with fresh view configs; a null view is
                // skipped by the null-conditional call.
                currentTrial.ResponseView()?.SetConfig(NextResponseViewConfig());
                currentTrial.StimulusView()?.SetConfig(NextStimulusViewConfig());

                return currentTrial;
            }

        }

        /// <summary>
        /// Virtual so subclasses can change stimulus setup; pairs the configurator's stimulus item
        /// data with the shared timing config.
        /// </summary>
        protected virtual Back2StimulusViewConfig NextStimulusViewConfig()
        {
            var c = new Back2StimulusViewConfig();
            c.itemConfig = _itemConfigurator.StimConfig;
            c.timingConfig = _taskConfig.TimingConfig as Back2TimingConfig;

            return c;
        }

        /// <summary>
        /// Unlike the stimulus config, the response view also receives the whole task config and
        /// its keyboard input config.
        /// </summary>
        protected virtual Back2ResponseViewConfig NextResponseViewConfig()
        {
            var c = new Back2ResponseViewConfig();
            c.itemConfig = _itemConfigurator.ResponseConfig;
            c.timingConfig = _taskConfig.TimingConfig as Back2TimingConfig;
            c.taskConfig = _taskConfig;
            c.keyboardInputConfig = _taskConfig.KeyboardConfig;

            return c;
        }

        #region Logger

        /// <summary>
        /// Start times and log names are set first, so they hold even when no logging metadata
        /// exists and the method returns early.
        /// </summary>
        protected override void SetupLoggers()
        {
            TrialLogger.startTime = OldEFMatPresentationTime;
            TrialLogger.logName = "Back2";

            TaskSummaryLogger.startTime = OldEFMatPresentationTime;
            TaskSummaryLogger.logName = "Back2";

            // The explicit cast throws if LoggingMeta is some other ICoreTaskLoggingMeta type; a
            // null config or meta gives null and ends setup here.
            PartLoggingMeta loggingMeta = (PartLoggingMeta)_taskConfig?.LoggingMeta;

            if (loggingMeta == null)
            {
                return;
            }

            TrialLogger.serializedStageInfo = loggingMeta.serializedBatteryStageInfo;
            TrialLogger.includeFeedbackTimeInReactionTime = loggingMeta.includeFeedbackTimeInReactionTime;
            TaskSummaryLogger.serializedScriptContext = loggingMeta.serializedScriptingContext;
        }

        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            // The configurator is handed over before each AddResults, so the logger reads the
            // current trial's configuration.
            TrialLogger.SetConfigurator(_itemConfigurator, _taskConfig);
            TrialLogger.AddResults(TrialResult, trialOutput);
        }

        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            // The task config is set again on every trial before its result is added.
            TaskAccumulator.SetTaskConfig(_taskConfig);
            TaskAccumulator.AddResults(taskTrialResult, trialOutput);
        }

        protected override void FinalizeLoggers()
        {
            // The trial log is ended before the summary is finalized with the accumulated output.
            TrialLogger.EndTrialLogger();
            TaskSummaryLogger.Finalize(TaskAccumulator.Output());
        }

        #endregion
    }
}
