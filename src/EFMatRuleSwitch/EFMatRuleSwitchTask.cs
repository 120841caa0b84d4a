/*
 * Runs a rule-switch trial loop on top of the congruency task. It waits out the inter-trial
 * interval, builds stimulus and response view configs, scores each response and marks switch
 * trials, then routes logging and accumulation. It has two modes: shape and colour items from
 * EFMatRuleSwitchItemConfigurator, and letter-number items from
 * EFMatRuleSwitchLetterNumberItemConfigurator. EvaluateTrial picks the mode by the configurator's
 * type, while the logging methods pick it by the config's stimType, so the two must agree. The
 * previous and current problem tuples carry across trials so each trial can be compared with the
 * one before it.
 */
using UnityEngine;
using CoreSequence;
using TaskPattern;
using Cysharp.Threading.Tasks;
using System;
using EFMat.Visuospatial;
using RunningTaskPipeline;
using SequenceGeneratorAlgorithm;
using EFMatCongruency;
using EFMat;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// The tuple fields hold the rule of the trial just scored and of the trial before it. The
    /// previous shape tuple starts as all-MAX, and the letter-number ones start as empty strings.
    /// </summary>
    public class EFMatRuleSwitchTask : EFMatCongruencyTask
    {
        (EFMatCongruencyDatasetItem.ProblemType, EFMatCongruencyDatasetItem.StimShape, EFMatCongruencyDatasetItem.StimColor) previousProblem = (EFMatCongruencyDatasetItem.ProblemType.MAX, EFMatCongruencyDatasetItem.StimShape.MAX, EFMatCongruencyDatasetItem.StimColor.MAX);
        (string, string) previousLetterNumberProblem = ("", "");
        (string, string) currentLetterNumberProblem = ("", "");

        (EFMatCongruencyDatasetItem.ProblemType, EFMatCongruencyDatasetItem.StimShape, EFMatCongruencyDatasetItem.StimColor) currentProblem;
        protected int practiceWrongAnswers;

        /// <summary>
        /// Casts with `as`, so a config of another type makes every member that reads it throw
        /// NullReferenceException.
        /// </summary>
        protected EFMatRuleSwitchTaskConfig _taskConfig => Config as EFMatRuleSwitchTaskConfig;

        /// <summary>
        /// Starts the delay without awaiting it; PretrialDone is called only after itiTime seconds
        /// have passed.
        /// </summary>
        protected override void DoPretrial(ITaskTrial trial)
        {
            var timingConfig = _taskConfig.TimingConfig as EFMatRuleSwitchTimingConfig;
            FinishPretrialAfterSeconds(timingConfig.itiTime, trial).Forget();
        }

        private async UniTask FinishPretrialAfterSeconds(float seconds, ITaskTrial trial)
        {
            await UniTask.WaitForSeconds(seconds);
            PretrialDone(trial);
        }

        /// <summary>
        /// Each trial gets a new trial config, but its timingConfig is the same object as the task
        /// config's timing. Values written there, such as preTaskTime, are therefore seen by the
        /// sequence controller.
        /// </summary>
        protected override ITaskTrialConfig NextTrialConfig()
        {
            return new EFMatRuleSwitchTrialConfig()
            {
                timingConfig = _taskConfig.TimingConfig as EFMatRuleSwitchTimingConfig,
            };
        }

        /// <summary>
        /// Copies the dataset's PreTaskTime into the shared timing config before building. The cast
        /// to EFMatRuleSwitchItemConfigurator gives null in letter-number mode, which is harmless
        /// because it is only read in the else branch.
        /// </summary>
        protected override EFMatCongruencyStimulusViewConfig NextStimulusViewConfig()
        {
            Debug.Log($"[EFMatRuleSwitchTask] NextStimulusViewConfig\n");

            var itemConfigurator = _itemConfigurator as EFMatRuleSwitchItemConfigurator;
            var dataset = _taskConfig.dataset as EFMatRuleSwitchDataset;
            (_taskConfig.TimingConfig as EFMatRuleSwitchTimingConfig).preTaskTime = (float)dataset.PreTaskTime;

            // The letter-number branch puts the same Stim into both letterNumberStimConfig and
            // stimConfig and sets no stim separation.
            if (_itemConfigurator is EFMatRuleSwitchLetterNumberItemConfigurator lnConfigurator)
            {
                var config = new EFMatRuleSwitchStimulusViewConfig
                {
                    letterNumberStimConfig = lnConfigurator.Stim,
                    usingLetterNumber = true,
                    ruleSwitchTimingConfig = _taskConfig.TimingConfig as EFMatRuleSwitchTimingConfig,
                    stimulusSet = _taskConfig.stimulusSet,
                    stimConfig = lnConfigurator.Stim,
                };
                return config;
            }
            else
            {
                var config = new EFMatRuleSwitchStimulusViewConfig
                {
                    ruleSwitchTimingConfig = _taskConfig.TimingConfig as EFMatRuleSwitchTimingConfig,
                    stimulusSet = _taskConfig.stimulusSet,
                    stimConfig = itemConfigurator.Stim,
                    stimSeparation = _taskConfig.stimSeparation,
                    usingLetterNumber = false,
                };
                return config;
            }


        }

        /// <summary>
        /// Repeats the preTaskTime copy so the value is current whichever view config is built
        /// first. Both branches pass the same panel scale and A/B offsets.
        /// </summary>
        protected override EFMatCongruencyResponseViewConfig NextResponseViewConfig()
        {
            var itemConfigurator = _itemConfigurator as EFMatRuleSwitchItemConfigurator;
            var dataset = _taskConfig.dataset as EFMatRuleSwitchDataset;
            (_taskConfig.TimingConfig as EFMatRuleSwitchTimingConfig).preTaskTime = (float)dataset.PreTaskTime;

            if (_itemConfigurator is EFMatRuleSwitchLetterNumberItemConfigurator lnConfigurator)
            {
                var config = new EFMatRuleSwitchResponseViewConfig
                {
                    usingLetterNumber = true,
                    timingConfig = _taskConfig.TimingConfig as EFMatRuleSwitchTimingConfig,
                    stimulusSet = _taskConfig.stimulusSet,
                    responseAConfig = lnConfigurator.ResponseA,
                    responseBConfig = lnConfigurator.ResponseB,
                    panelScale = _taskConfig.panelScale,
                    offsetAX = _taskConfig.offsetAX,
                    offsetAY = _taskConfig.offsetAY,
                    offsetBX = _taskConfig.offsetBX,
                    offsetBY = _taskConfig.offsetBY,
                };
                return config;
            }
            else
            {
                var config = new EFMatRuleSwitchResponseViewConfig
                {
                    timingConfig = _taskConfig.TimingConfig as EFMatRuleSwitchTimingConfig,
                    stimulusSet = _taskConfig.stimulusSet,
                    responseAConfig = itemConfigurator.ResponseA,
                    responseBConfig = itemConfigurator.ResponseB,
                    usingLetterNumber = false,
                    panelScale = _taskConfig.panelScale,
                    offsetAX = _taskConfig.offsetAX,
                    offsetAY = _taskConfig.offsetAY,
                    offsetBX = _taskConfig.offsetBX,
                    offsetBY = _taskConfig.offsetBY,
                };
                return config;
            }
        }

        /// <summary>
        /// Feedback has zero duration and is never marked practice. selectedIndex is the raw
        /// response value, even on a timeout.
        /// </summary>
        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            Debug.Log("[EFMatRuleSwitchTask] CreateTrialFeedbackProperties\n");
            // Grab response
            var output = SequenceOutput(trialOutput) as SimpleResponseTrialSequenceOutput<int>;

            // Grab result
            var result = trialResult as GeneralTaskTrialResult;

            var properties = new EFMatRuleSwitchFeedbackProperties
            {
                timingConfig = _taskConfig.TimingConfig as EFMatRuleSwitchTimingConfig,
                duration = 0.0f,
                selectedIndex = output.Response.Value,
                isCorrect = result.isCorrect,
                isPractice = false
            };
            return properties;
        }

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            var itemConfigurator = _itemConfigurator as EFMatRuleSwitchItemConfigurator;
            var output = SequenceOutput(trialOutput) as SimpleResponseTrialSequenceOutput<int>;
            var timedOut = output.Response.TimedOut;
            var response = output.Response.Value;

            // A non-null shape configurator selects the shape and colour mode; otherwise the
            // configurator must be the letter-number one, or reading trialIndex throws.
            if (itemConfigurator != null)
            {
                // On later trials the old current problem moves to previous before the new one is
                // read. On trial 0, previous keeps whatever it held, and the switch flag below
                // ignores it.
                if (itemConfigurator.trialIndex > 0)
                {
                    previousProblem = currentProblem;
                    currentProblem = (itemConfigurator.Trial().problemType, itemConfigurator.Trial().stimShape, itemConfigurator.Trial().stimColor);
                }
                else
                {
                    currentProblem = (itemConfigurator.Trial().problemType, itemConfigurator.Trial().stimShape, itemConfigurator.Trial().stimColor);
                }

                // Define trial results
                var respProblem = timedOut ? (EFMatCongruencyDatasetItem.ProblemType.MAX, EFMatCongruencyDatasetItem.StimShape.MAX, EFMatCongruencyDatasetItem.StimColor.MAX) :
                (response == 0 ? (itemConfigurator.Trial().problemType, EFMatCongruencyDatasetItem.StimShape.Square, EFMatCongruencyDatasetItem.StimColor.Red) : (itemConfigurator.Trial().problemType, EFMatCongruencyDatasetItem.StimShape.Circle, EFMatCongruencyDatasetItem.StimColor.Blue));

                var timingConfig = _taskConfig.TimingConfig as EFMatRuleSwitchTimingConfig;
                // presentationTime adds preTaskTime in milliseconds, so 0.5 s adds 500.
                // responseTime is -1 on a timeout.
                var result = new EFMatRuleSwitchTaskTrialResult
                {
                    presentationTime = EFMatNonITIPresentationTime + timingConfig.preTaskTime * 1000,
                    responseTime = timedOut ? -1 : output.Response.ResponseTime,
                    isCorrect = !timedOut && itemConfigurator.IsCorrect(respProblem),
                    isSwitchTrial = (itemConfigurator.trialIndex == 0 || previousProblem.Item1 == currentProblem.Item1) ? false : true,
                    timedOut = timedOut,
                    response = respProblem,
                };
                return result;
            }
            else
            {
                var itemConfiguratorLN = _itemConfigurator as EFMatRuleSwitchLetterNumberItemConfigurator;

                // Same previous and current bookkeeping as the shape mode, keyed on the
                // letter-number trial type.
                if (itemConfiguratorLN.trialIndex > 0)
                {
                    previousLetterNumberProblem = currentLetterNumberProblem;
                    currentLetterNumberProblem = (itemConfiguratorLN.Trial().letterNumTrialType, itemConfiguratorLN.Trial().letterNumProblemType);
                }
                else
                {
                    currentLetterNumberProblem = (itemConfiguratorLN.Trial().letterNumTrialType, itemConfiguratorLN.Trial().letterNumProblemType);
                }

                // Define trial results
                var respProblemLN = timedOut ? ("Timeout", "Timeout") :
                (response == 0 ? (itemConfiguratorLN.Trial().letterNumTrialType, itemConfiguratorLN.Trial().letterNumTrialType == "Number" ? "Odd" : "Consonant") : (itemConfiguratorLN.Trial().letterNumTrialType, itemConfiguratorLN.Trial().letterNumTrialType == "Number" ? "Even" : "Vowel"));

                var timingConfig = _taskConfig.TimingConfig as EFMatRuleSwitchTimingConfig;
                var result = new EFMatRuleSwitchTaskTrialResult
                {
                    presentationTime = EFMatNonITIPresentationTime + timingConfig.preTaskTime * 1000,
                    responseTime = timedOut ? -1 : output.Response.ResponseTime,
                    isCorrect = !timedOut && itemConfiguratorLN.IsCorrect(respProblemLN),
                    isSwitchTrial = (itemConfiguratorLN.trialIndex == 0 || previousLetterNumberProblem.Item1 == currentLetterNumberProblem.Item1) ? false : true,
                    timedOut = timedOut,
                    letterNumberResponse = respProblemLN,
                };
                return result;
            }
        }

        /// <summary>
        /// The name and start time are always set. Stage info, the feedback-time flag and the
        /// script context are copied only when the config provides logging metadata.
        /// </summary>
        protected override void SetupLoggers()
        {
            TrialLogger.startTime = OldEFMatPresentationTime;
            TrialLogger.logName = "RuleSwitch";

            TaskSummaryLogger.startTime = OldEFMatPresentationTime;
            TaskSummaryLogger.logName = "RuleSwitch";

            var loggingMeta = (_taskConfig as IEFMatHasLoggingMeta)?.LoggingMeta;
            if (loggingMeta == null)
                return;

            TrialLogger.serializedStageInfo = loggingMeta.serializedBatteryStageInfo;
            TrialLogger.includeFeedbackTimeInReactionTime = loggingMeta.includeFeedbackTimeInReactionTime;
            TaskSummaryLogger.serializedScriptContext = loggingMeta.serializedScriptingContext;
        }

        /// <summary>
        /// Chooses the logger's item setter by stimType: letter-number configs go through
        /// SetItemConfig1 and the rest through SetItemConfig.
        /// </summary>
        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            if (_taskConfig.stimType != EFMatCongruencyDatasetItem.StimType.LetterNumbers)
            {
                TrialLogger.SetItemConfig(_itemConfigurator as EFMatRuleSwitchItemConfigurator);
                TrialLogger.AddResults(TrialResult, trialOutput);
            }
            else
            {
                TrialLogger.SetItemConfig1(_itemConfigurator as EFMatRuleSwitchLetterNumberItemConfigurator);
                TrialLogger.AddResults(TrialResult, trialOutput);
            }
        }

        /// <summary>
        /// Gives the accumulator the current trial's dataset item before its results, taken from
        /// whichever configurator matches stimType.
        /// </summary>
        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            if (_taskConfig.stimType != EFMatCongruencyDatasetItem.StimType.LetterNumbers)
            {
                TaskAccumulator.SetTrialData(_itemConfigurator.Trial());
                TaskAccumulator.AddResults(taskTrialResult, trialOutput);
            }
            else
            {
                var itemConfigurator = _itemConfigurator as EFMatRuleSwitchLetterNumberItemConfigurator;
                TaskAccumulator.SetTrialData(itemConfigurator.Trial());
                TaskAccumulator.AddResults(taskTrialResult, trialOutput);
            }
        }

        /// <summary>
        /// Closes the trial log, then finalizes the summary from what the accumulator holds at that
        /// moment.
        /// </summary>
        protected override void FinalizeLoggers()
        {
            if (_taskConfig.stimType != EFMatCongruencyDatasetItem.StimType.LetterNumbers)
            {
                TrialLogger.EndTrialLogger();
                TaskSummaryLogger.Finalize(TaskAccumulator.Output());
            }
            else
            {
                TrialLogger.EndTrialLogger();
                TaskSummaryLogger.Finalize(TaskAccumulator.Output());
            }
        }
    }
}
