/*
 * Runs the congruency task's trial loop on top of GeneralTask. Before each trial it notifies the
 * task view and waits out the inter-trial interval before calling PretrialDone. Between trials,
 * NextTrial moves the item configurator to the sequence index and pushes new stimulus and response
 * view configs into the reused trial object. After a response it builds feedback properties from
 * the selected index, taken from the sequence output when there is one and from the responder
 * otherwise. Configs and the configurator are reached through casts that yield null for other
 * types.
 */
using System;
using RALNOFEN.Scripting;
using RALNOFEN.Utility;
using Cysharp.Threading.Tasks;
using EFMat;
using MoreMountains.NiceVibrations;
using SequenceGeneratorAlgorithm;
using TaskPattern;
using UnityEngine;

namespace EFMatCongruency
{
    public class EFMatCongruencyTask : GeneralTask
    {
        protected EFMatCongruencyItemConfigurator _itemConfigurator => ItemConfigurator as EFMatCongruencyItemConfigurator;
        protected EFMatCongruencyTaskConfig _taskConfig => Config as EFMatCongruencyTaskConfig;

        #region GeneralTask

        /// <summary>
        /// The task view is notified only if it implements ITrialLifecycleDelegate; otherwise the
        /// call is skipped.
        /// </summary>
        protected override void DoPretrial(ITaskTrial trial)
        {
            (TaskViewPresenter?.TaskView as EFMat.ITrialLifecycleDelegate)?.TrialWillRun(trial);

            var timingConfig = _taskConfig?.TimingConfig as EFMatCongruencyTimingConfig;
            // With no timing config the wait is 0.5 s; otherwise it is itiTime, whose default is
            // also 0.5. A config with itiTime 1.2, for example, delays PretrialDone by 1.2 s.
            float itiTimeInSeconds = _taskConfig.TimingConfig == null ? 0.5f : timingConfig.itiTime;
            // Forget starts the wait without awaiting it, so DoPretrial returns at once and
            // FinishPretrialAfterSeconds calls PretrialDone later.
            FinishPretrialAfterSeconds(itiTimeInSeconds, trial).Forget();
            }

        private async UniTask FinishPretrialAfterSeconds(float seconds, ITaskTrial trial)
        {
            await UniTask.WaitForSeconds(seconds);
            PretrialDone(trial);
        }

        protected override void DoPostTrial()
        {
            base.DoPostTrial();
        }

        #endregion
        #region EFMatCongruenceyTask

        /// <summary>
        /// Every trial gets a result with isCorrect set to true; the trial output is not read here.
        /// </summary>
        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            return new GeneralTaskTrialResult()
            {
                isCorrect = true
            };
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            Debug.Log("[EFMatCongruencyTask] CreateTrialFeedbackProperties\n");
            GeneralTaskTrialResult result = trialResult as GeneralTaskTrialResult;
            // Both branches below replace this -1.
            int selectedIndex = -1;
            
            // A sequence output of exactly this generic type takes precedence; any other output
            // falls back to the responder's SelectedInt.
            var sequenceOutput = SequenceOutput(trialOutput) as CoreSequence.SimpleResponseTrialSequenceOutput<int>;
            if (sequenceOutput != null)
            {
                selectedIndex =sequenceOutput.Response.Value;
            }
            else
            {
                selectedIndex = ResponseOutput(trialOutput).SelectedInt;
            }
            // duration is fixed at 0 and isPractice at false; timedOut is not set and stays false.
            var feedbackArgs = new EFMatCongruencyFeedbackProperties()
            {
                timingConfig = _taskConfig.TimingConfig as EFMatCongruencyTimingConfig,
                duration = 0,
                selectedIndex = selectedIndex,
                isCorrect = result.isCorrect,
                isPractice = false,
            };
            return feedbackArgs;
        }

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            UnityEngine.Debug.Log("[EFMatCongruencyTask] NextTrial\n");
            // Any other algorithm value type makes this null, and the next line then throws.
            SimpleSequenceAlgorithmValue simpleAlgorithmValue = algorithmValue as SimpleSequenceAlgorithmValue;
            _itemConfigurator.trialIndex = simpleAlgorithmValue.SequenceIndex;
            // The index is set before UpdateConfiguration, and both run before NextTrialConfig, so
            // the configurator's state matches the coming trial when the trial is configured.
            _itemConfigurator.UpdateConfiguration();
            currentTrial.Configure(NextTrialConfig());
            // Each trial receives new view config objects rather than a shared one that is changed
            // in place.
            currentTrial.Stimulus.Presenter.TaskView.SetConfig(NextStimulusViewConfig());
            currentTrial.Response.Responder.TaskView.SetConfig(NextResponseViewConfig());
            return currentTrial;
        }

        protected virtual EFMatCongruencyStimulusViewConfig NextStimulusViewConfig()
        {
            var stimulusViewConfig = new EFMatCongruencyStimulusViewConfig()
            {
                timingConfig = _taskConfig.TimingConfig as EFMatCongruencyTimingConfig,
                cueTime = _taskConfig.cueTime,
            };

            return stimulusViewConfig;
        }

        protected virtual EFMatCongruencyResponseViewConfig NextResponseViewConfig()
        {
            var responseViewConfig = new EFMatCongruencyResponseViewConfig
            {
                timingConfig = _taskConfig.TimingConfig as EFMatCongruencyTimingConfig
            };

            return responseViewConfig;
        }

        /// <summary>
        /// Returns null here; a subclass can override it to supply the config passed to the trial's
        /// Configure.
        /// </summary>
        protected virtual ITaskTrialConfig NextTrialConfig()
        {
            return null;
        }
        #endregion
        #region GeneralTask

        protected override void SetupLoggers()
        {
        }

        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
        }

        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
        }

        protected override void FinalizeLoggers()
        {
        }
        #endregion
    }
}
