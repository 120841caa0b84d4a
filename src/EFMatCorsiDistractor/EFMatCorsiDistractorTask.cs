/*
 * Runs the distractor part of a complex Corsi task, in which each trial asks for a choice between
 * two responses. NextTrial asks the item configurator for the next configuration, returns no trial
 * when it has no stimulus, and otherwise reuses the current trial with fresh stimulus and response
 * view configs and either drag or button input. EvaluateTrial checks the chosen side against the
 * dataset's evaluator, updates the counts and a floored running accuracy, and builds the trial
 * result. After each trial an optional delegate can hold the task until ResumeTask is called, and
 * logging goes through EFMat loggers under the name CorsiComplexDistractor.
 */
using Assets.Scripts.Analytics;
using EFExtensions;
using EFMat;
using EFMatCongruency;
using System;
using TaskPattern;
using UnityEngine;
namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorTask : EFMatCongruencyTask, IResumableTask
    {
        /// <summary>
        /// Starts at 100 so the first stimulus shows 100% before any answer is given.
        /// </summary>
        private double accuracy = 100;

        private int numCorrect = 0;
        private int numTotal = 0;

        /// <summary>
        /// When set, the task stops after each trial until something calls ResumeTask.
        /// </summary>
        public IPostTrialDelegate postTrialDelegate;

        //performance metrics
        private int simpleCorsiTrialIndex;
        /// <summary>
        /// stimNum and simpleCorsiTrialIndex are set from outside through SetStimNum and
        /// SetSimpleCorsiIndex and are only passed on to the trial logger.
        /// </summary>
        private int stimNum = 0;
        /// <summary>
        /// A timeout counts only as a no-response, never as a miss, even though it is scored
        /// incorrect.
        /// </summary>
        private int distractorHits = 0;
        private int distractorMisses = 0;
        private int distractorNoResponses = 0;

        protected EFMatCorsiDistractorTaskConfig _taskConfig { get => Config as EFMatCorsiDistractorTaskConfig; }
        protected EFMatCorsiDistractorItemConfigurator _itemConfigurator { get => ItemConfigurator as EFMatCorsiDistractorItemConfigurator; }

        protected override void DoPretrial(ITaskTrial trial)
        {
            // No pretrial work; the trial continues at once.
            PretrialDone(trial);
        }

        public void ResumeTask()
        {
            PostTrialDone();
        }

        protected override void DoPostTrial()
        {
            if (postTrialDelegate == null)
            {
                ResumeTask();
                return;
            }
            postTrialDelegate.TrialDidFinish(this);
        }

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            ResponseOutput(trialOutput);
            var responderOutput = ResponderOutput(trialOutput) as EFMatCorsiDistractorResponderOutput;
            bool isCorrect = IsCorrect(trial, trialOutput);
            if (isCorrect)
            {
                numCorrect++;
                numTotal++;
            }
            else
            {
                numTotal++;
            }

            if (responderOutput.timedOut)
            {
                distractorNoResponses++;
            }
            else if (isCorrect)
            {
                distractorHits++;
            }
            else
            {
                distractorMisses++;
            }

            // numTotal is at least 1 here, so there is no division by zero; e.g. 2 correct of 3
            // gives 66.67, floored to 66.
            accuracy = ((double)numCorrect / numTotal) * 100;
            accuracy = Math.Floor(accuracy);
            var result = new EFMatCorsiDistractorTaskTrialResult
            {
                isCorrect = isCorrect,
                accuracyAfterAnswer = accuracy,
                firstClickTime = responderOutput.firstClickTime,
                presentationTime = EFMatNonITIPresentationTime,
                responseTime = responderOutput.responseTime,
                timedOut = responderOutput.timedOut
            };
            return result;
        }

        bool IsCorrect(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            var responseOutput = ResponseOutput(trialOutput) as GeneralTaskResponseOutput;
            var responderOutput = ResponderOutput(trialOutput) as EFMatCorsiDistractorResponderOutput;

            // A timeout is always incorrect, whatever SelectedInt holds.
            if (responderOutput.timedOut)
            {
                return false;
            }

            //  simple correct based on input
            var direction = responseOutput.SelectedInt == 0 ? EFMatCongruencyDatasetItem.Direction.Left : EFMatCongruencyDatasetItem.Direction.Right;
            // Correctness is decided by the dataset's evaluator; the config's dataset must be an
            // EFMatCorsiDistractorDataset, or the cast yields null and this throws.
            return (_taskConfig.dataset as EFMatCorsiDistractorDataset).Evaluator.Evaluate(direction);
        }

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            // The algorithm value must be an InfiniteSequenceAlgorithmValue; its sequence index
            // becomes the configurator's trial index, together with the previous trial's output
            // and result.
            var sisav = algorithmValue as InfiniteSequenceAlgorithmValue;
            var itemConfigParams = new GeneralTaskItemConfiguratorParams();
            itemConfigParams.trialIndex = sisav.SequenceIndex;
            itemConfigParams.trialOutput = TrialOutput;
            itemConfigParams.trialResult = TrialResult;
            _itemConfigurator.UpdateConfiguration(itemConfigParams);

            // The configurator signals that no items remain with a null StimConfig, and then no
            // next trial is returned.
            if(_itemConfigurator.StimConfig == null)
            {
                return null;
            }

            // The same trial object is reused; only its views get new configs.
            var nextTrial = currentTrial;
            var stimulusView = nextTrial.StimulusView() as EFMatCorsiDistractorStimulusView;
            stimulusView.SetConfig(NextStimulusViewConfig());
            var responseView = nextTrial.ResponseView() as EFMatCorsiDistractorResponseView;
            responseView.SetConfig(NextResponseViewConfig());
            // Drag mode disables the buttons so a choice can come only from a drop; otherwise the
            // buttons are enabled.
            if (_taskConfig.UsingDragMode)
            {
                responseView.UseDragAndDrop();
                responseView.DisableComplexCorsiButtons();
            }
            else
            {
                responseView.EnableComplexCorsiButtons();
            }
            return nextTrial;
        }

        protected override EFMatCongruencyStimulusViewConfig NextStimulusViewConfig()
        {
            // The accuracy shown is the one from the last evaluated trial, and isBelowThreshold is
            // always false here.
            return new EFMatCorsiDistractorStimulusViewConfig
            {
                accuracy = this.accuracy,
                isBelowThreshold = false,
                stimConfig = _itemConfigurator.StimConfig,
                timingConfig = _taskConfig.TimingConfig as EFMatCorsiDistractorTimingConfig,
                stimulusSet = _taskConfig.stimulusSet,
                showPercentageText = _taskConfig.ShowComplexPercentage
            };
        }

        protected override EFMatCongruencyResponseViewConfig NextResponseViewConfig()
        {
            return new EFMatCorsiDistractorResponseViewConfig
            {
                responseAConfig = _itemConfigurator.ResponseAConfig,
                responseBConfig = _itemConfigurator.ResponseBConfig,
                timingConfig = _taskConfig.TimingConfig as EFMatCorsiDistractorTimingConfig,
                stimulusSet = _taskConfig.stimulusSet,
            };
        }

        public void SetSimpleCorsiIndex(int index)
        {
            simpleCorsiTrialIndex = index;
        }

        public void SetStimNum(int stimNumber)
        {
            stimNum = stimNumber;
        }

        public int GetDistractorHits()
        {
            return distractorHits;
        }

        public int GetDistractorMisses()
        {
            return distractorMisses;
        }

        public int GetDistractorNoResponses()
        {
            return distractorNoResponses;
        }

        /// <summary>
        /// Both loggers time from the same presentation start and share the log name; without
        /// logging meta they get nothing more.
        /// </summary>
        protected override void SetupLoggers()
        {
            (TrialLogger as EFMatTrialLogger).startTime = OldEFMatPresentationTime;
            (TrialLogger as EFMatTrialLogger).logName = "CorsiComplexDistractor";

            (TaskSummaryLogger as EFMatSummaryLogger).startTime = OldEFMatPresentationTime;
            (TaskSummaryLogger as EFMatSummaryLogger).logName = "CorsiComplexDistractor";

            var meta = ((_taskConfig as IEFMatHasLoggingMeta))?.LoggingMeta;
            if (meta == null) 
            {
                return;
            }
            (TrialLogger as EFMatTrialLogger).serializedStageInfo = meta.serializedBatteryStageInfo;
            (TrialLogger as EFMatTrialLogger).includeFeedbackTimeInReactionTime = meta.includeFeedbackTimeInReactionTime;
            (TaskSummaryLogger as EFMatSummaryLogger).serializedScriptContext = meta.serializedScriptingContext;
        }

        /// <summary>
        /// TrialLogger must be an EFMatCorsiDistractorTrialLogger; it receives the externally set
        /// indices and the current configurator before this trial's results are added.
        /// </summary>
        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            var currentAlgorithmValue = this.Algorithm.GetValue();
            (TrialLogger as EFMatCorsiDistractorTrialLogger).SetTrialIndex(simpleCorsiTrialIndex);
            (TrialLogger as EFMatCorsiDistractorTrialLogger).SetStimNumber(stimNum);

            (TrialLogger as EFMatCorsiDistractorTrialLogger).SetConfigurator(_itemConfigurator, _taskConfig);

            (TrialLogger as EFMatTrialLogger).AddResults(TrialResult, trialOutput);
        }

        /// <summary>
        /// Left empty, so trial results are not added to the accumulator; the outcome counts are
        /// read through the getters above.
        /// </summary>
        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
        }

        protected override void FinalizeLoggers()
        {
            (TrialLogger as EFMatTrialLogger).EndTrialLogger();
        }
    }
}
