/*
 * Runs the Stroop trial loop. Each pretrial waits the current item's inter-trial interval.
 * NextTrial advances the item configurator by the algorithm's sequence index and gives new configs
 * to the same trial's views, and EvaluateTrial turns the response into a
 * DmccStroopTaskTrialResult. Results feed feedback properties, the trial logger and the
 * accumulator, each given the configurator or config just before use. FinalizeLoggers closes the
 * trial log and writes the accumulator output to the summary.
 */
using System;
using EFMat;
using CoreTP;
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;
using Algorithm;
using Cysharp.Threading.Tasks;

namespace NewDmccStroop
{
    public class DmccStroopTask : CoreTask
    {

        /// <summary>
        /// Created on the first pretrial and reused for every later interval wait.
        /// </summary>
        CoreTimer _itiTimer;

        private DmccStroopItemConfigurator _itemConfigurator { get { return ItemConfigurator as DmccStroopItemConfigurator; } }
        private DmccStroopTaskConfig _taskConfig { get { return Config as DmccStroopTaskConfig; } }

        protected override void DoPretrial(ITaskTrial trial)
        {
            WaitForITI(trial);
        }

        private async void WaitForITI(ITaskTrial trial)
        {
            if (_itiTimer == null)
            {
                _itiTimer = new CoreTimer();
            }

            // PretrialDone is called only after the iti of the configurator's current trial has
            // elapsed.
            await _itiTimer.StartDelay(_itemConfigurator.Trial.iti);
            PretrialDone(trial);
        }

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            GeneralTaskResponseOutput responseOutput = ResponseOutput(trialOutput);
            DmccStroopResponderOutput responderOutput = ResponderOutput(trialOutput) as DmccStroopResponderOutput;

            var stim = trial.StimulusView() as DmccStroopStimulusView;

            ITaskTrialResult trialresult;

            DmccStroopResponseView responseView = trial.ResponseView() as DmccStroopResponseView;

            var recordedAudioInfo = ((DmccStroopTaskTrial)trial).AudioResponse as GeneralTaskResponseAudio;

            var algorithmValue = Algorithm.GetValue();

            // When the response output is recorded audio, no choice is scored. The result is
            // marked correct and timed out, with -1 for both response times and the audio info
            // taken from the trial's audio response.
            if (responseOutput is RecordedAudioInfo)
            {
                trialresult = new DmccStroopTaskTrialResult
                {
                    isCorrect = true,
                    timedOut = true,
                    presentationTime =  EFMatNonITIPresentationTime,
                    responseStartTime = -1,
                    responseTime = -1,
                    response = "Audio response",
                    recordedAudioInfo = recordedAudioInfo._audioInfo
                };

                return trialresult;
            }

            return new DmccStroopTaskTrialResult
            {
                presentationTime =  stim.GetPresentationTime(),
                responseStartTime = responderOutput.responseStartTime,
                responseTime = responderOutput.responseTime,
                response =  responderOutput.timedOut ? "No response" :
                            responseView.GetResponseColorString((int)responseOutput.SelectedInt),
                isCorrect = IsCorrect(responseOutput.SelectedInt, responderOutput.timedOut),
                timedOut = responderOutput.timedOut
            };
        }

        /// <summary>
        /// A timeout is always incorrect. Otherwise the dataset's evaluator judges the selected
        /// value against the current trial config and response view.
        /// </summary>
        private bool IsCorrect(int selectedValue, bool timedOut)
        {
            if(timedOut){
                return false;
            }

            return _taskConfig.dataset.Evaluator.Evaluate(_itemConfigurator.TrialConfig, Trial.ResponseView() as DmccStroopResponseView, selectedValue);
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            DmccStroopTaskTrialResult result = trialResult as DmccStroopTaskTrialResult;
            return new DmccStroopFeedbackProperties
            {
                isCorrect = result.isCorrect,
                isTimeout = result.timedOut,
                timingConfig = _taskConfig.TimingConfig as DmccStroopTimingConfig,
            };
        }

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            GeneralTaskItemConfiguratorParams p = new GeneralTaskItemConfiguratorParams();
            // The cast requires the algorithm to produce an InfiniteSequenceAlgorithmValue; any
            // other value type throws InvalidCastException.
            p.trialIndex = (int)((InfiniteSequenceAlgorithmValue)algorithmValue).SequenceIndex;
            p.trialOutput = TrialOutput;
            p.trialResult = TrialResult;

            // Update must run before the HasItemConfig check and before the view configs below
            // read StimConfig and ResponseConfig.
            _itemConfigurator.Update(p);

            if (!_itemConfigurator.HasItemConfig)
            {
                // Returns null instead of a trial when the configurator reports no item config.
                return null;
            }

            currentTrial.ResponseView()?.SetConfig(NextResponseViewConfig());
            currentTrial.StimulusView()?.SetConfig(NextStimulusViewConfig());

            // The same trial object is reused; only its view configs change between items.
            return currentTrial;
        }

        protected virtual DmccStroopStimulusViewConfig NextStimulusViewConfig()
        {
            return new DmccStroopStimulusViewConfig
            {
                itemConfig = _itemConfigurator.StimConfig
            };
        }

        protected virtual DmccStroopResponseViewConfig NextResponseViewConfig()
        {

            return new DmccStroopResponseViewConfig
            {
                itemConfig = _itemConfigurator.ResponseConfig,
                isLinearLayout = _taskConfig.isLinearLayout,
                showKeyLabels = _taskConfig.showKeyLabels
            };
        }


        /// <summary>
        /// The log names are set even without logging meta. Because of the explicit cast, any
        /// non-null meta must be a PartLoggingMeta.
        /// </summary>
        protected override void SetupLoggers()
        {
            TrialLogger.logName = "NewDmccStroop";
            TaskSummaryLogger.startTime = OldEFMatPresentationTime;
            TaskSummaryLogger.logName = "NewDmccStroop";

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
            (TrialLogger as DmccStroopTrialLogger).SetItemAndTaskConfigurator(_itemConfigurator, _taskConfig);
            TrialLogger.AddResults(TrialResult, trialOutput);
        }

        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            (TaskAccumulator as DmccStroopAccumulator).SetTaskConfig(_taskConfig);
            TaskAccumulator.AddResults(taskTrialResult, trialOutput);

        }

        protected override void FinalizeLoggers()
        {
            TrialLogger.EndTrialLogger();
            TaskSummaryLogger.Finalize(TaskAccumulator.Output());
        }
    }
}
