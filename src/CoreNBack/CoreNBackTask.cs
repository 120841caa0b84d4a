using System;
using System.Collections.Generic;
using CoreSequence;
using CoreSessionTimer;
using EFMat;
using RALNOFEN.Users;
using TaskPattern;
using UnityEngine;

namespace CoreNBack
{
    /// <summary>
    /// Runs the n-back blocks picture by picture: a press answers "same as n back"; no press
    /// within the response time answers "not". Targets pressed are hits, targets left are misses,
    /// other pictures pressed are false alarms (lure errors when the picture was a lure).
    /// </summary>
    public class CoreNBackTask : GeneralTask
    {
        protected CoreNBackItemConfigurator _nbackItemConfigurator => ItemConfigurator as CoreNBackItemConfigurator;
        protected CoreNBackTaskConfig _nbackTaskConfig => Config as CoreNBackTaskConfig;
        private CoreNBackTimingConfig _timingConfig => _nbackTaskConfig.TimingConfig as CoreNBackTimingConfig;
        private SessionTimedTaskHelper sessionTimeHelper;

        /// <summary>Whether standard feedback follows each answer; practice always shows it.</summary>
        protected virtual bool ShowStandardFeedback => _nbackTaskConfig.showAssessmentFeedback;

        protected override void DoPretrial(ITaskTrial trial)
        {
            // The session time counts from the first picture on.
            if (sessionTimeHelper == null && _nbackTaskConfig.sessionTimedTaskProperties != null)
            {
                sessionTimeHelper = new SessionTimedTaskHelper(_nbackTaskConfig.sessionTimedTaskProperties);
                sessionTimeHelper.ResumeTimer();
            }
            base.DoPretrial(trial);
        }

        protected override bool IsTickerDone() => sessionTimeHelper != null && sessionTimeHelper.ShouldEndTask();

        protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
        {
            var output = (SimpleResponseTrialSequenceOutput<int>)SequenceOutput(trialOutput);
            CoreNBackItemConfig stim = _nbackItemConfigurator.Stim;
            bool pressed = !output.Response.TimedOut && output.Response.Value > 0;
            bool isTarget = stim.trialType == CoreNBackTrialType.Target;
            return new CoreNBackTaskTrialResult
            {
                item = stim,
                pressed = pressed,
                isCorrect = pressed == isTarget,
                timedOut = output.Response.TimedOut,
                outcome = isTarget ? (pressed ? "Hit" : "Miss") : (pressed ? "FalseAlarm" : "CorrectRejection"),
                presentationTime = EFMatNonITIPresentationTime,
                responseStartTime = output.Response.StartTime,
                responseTime = pressed ? output.Response.ResponseTime : -1
            };
        }

        protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
        {
            var result = (CoreNBackTaskTrialResult)trialResult;
            return new CoreNBackFeedbackProperties
            {
                isCorrect = result.isCorrect,
                isTimeout = result.timedOut,
                timingConfig = _timingConfig
            };
        }

        protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
        {
            _nbackItemConfigurator.UpdateConfiguration(new GeneralTaskItemConfiguratorParams
            {
                trialIndex = ((InfiniteSequenceAlgorithmValue)algorithmValue).SequenceIndex,
                trialOutput = TrialOutput,
                trialResult = TrialResult
            });
            if (_nbackItemConfigurator.Stim == null)
            {
                return null;
            }

            currentTrial.Configure(new CoreNBackTaskTrialConfig { timingConfig = _timingConfig, CorrectResponse = _nbackItemConfigurator.Stim.trialType == CoreNBackTrialType.Target ? 1 : 0, CorrectTimeOut = _nbackItemConfigurator.Stim.trialType != CoreNBackTrialType.Target });
            currentTrial.StimulusView()?.SetConfig(new CoreNBackStimulusViewConfig
            {
                itemConfig = _nbackItemConfigurator.Stim,
                stimulusSet = _nbackTaskConfig.dataSource.StimulusSet,
                stimSizeScale = _nbackTaskConfig.stimSizeScale,
                disableBackgroundImage = _nbackTaskConfig.disableBackgroundImage,
                enableAudio = _nbackTaskConfig.enableAudio
            });
            currentTrial.ResponseView()?.SetConfig(new CoreNBackResponseViewConfig
            {
                itemConfig = _nbackItemConfigurator.Stim,
                timingConfig = _timingConfig,
                showFeedbackSquare = _nbackTaskConfig.showFeedbackSquare,
                showStandardFeedback = ShowStandardFeedback
            });
            return currentTrial;
        }

        protected override void BeginOutro()
        {
            // A run the session timer cut short is worth repeating.
            sessionTimeHelper?.FinalizeAndSetOutputs(!_nbackTaskConfig.difficultyAlgorithm.IsDone);
            base.BeginOutro();
        }

        public override ITaskOutput TaskOutput()
        {
            var output = (CoreNBackAccumulatorOutput)TaskAccumulator.Output();
            return new CoreNBackTaskOutput
            {
                CorrectAndClickedCount = output.hits,
                HighestDifficulty = output.highestDifficulty,
                CurrentDifficulty = _nbackTaskConfig.difficultyAlgorithm.Difficulty,
                ErrorCount = output.misses + output.falseAlarms
            };
        }

        protected override void SetupLoggers()
        {
            EFMatLoggingMeta loggingMeta = _nbackTaskConfig.LoggingMeta;
            ((CoreNBackSummaryLogger)TaskSummaryLogger).StartTime = OldEFMatPresentationTime;
            if (loggingMeta == null) { return; }
            ((CoreNBackTrialLogger)TrialLogger).serializedStageInfo = loggingMeta.serializedBatteryStageInfo;
            ((CoreNBackSummaryLogger)TaskSummaryLogger).serializedScriptContext = loggingMeta.serializedScriptingContext;
        }

        protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
        {
            TrialLogger.AddResults(TrialResult, trialOutput);
        }

        protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            TaskAccumulator.AddResults(taskTrialResult, trialOutput);
        }

        protected override void FinalizeLoggers()
        {
            ((CoreNBackTrialLogger)TrialLogger).EndTrialLogger();
            TaskSummaryLogger.Finalize(TaskAccumulator.Output());
            SaveAlgorithmState();
        }

        /// <summary>Keeps the assessment's algorithm state for this user when the stage asks for it.</summary>
        protected virtual void SaveAlgorithmState()
        {
            if (!_nbackTaskConfig.saveAlgorithmState || string.IsNullOrEmpty(_nbackTaskConfig.algorithmStateKey)) return;
            if (_nbackTaskConfig.difficultyAlgorithm is Algorithm.AdaptiveDifficultyAlgorithm.ISerializableAdaptiveDifficultyAlgorithm serializable)
            {
                PlayerData.SetJsonValue(_nbackTaskConfig.algorithmStateKey, serializable.SerializeState());
                PlayerData.Save();
            }
        }
    }

    /// <summary>
    /// Practice shows feedback after each answer and fails, so that remedial follows, when its
    /// block does not pass.
    /// </summary>
    public class CoreNBackPracticeTask : CoreNBackTask, IPracticeTask, IAbortablePracticeTask
    {
        protected override bool ShowStandardFeedback => true;

        protected virtual bool FailedPractice()
        {
            var output = (CoreNBackAccumulatorOutput)TaskAccumulator.Output();
            INBackDifficultyChangeProperties rule = _nbackTaskConfig.difficultyChangeProperties;
            return rule != null ? !rule.BlockPassed(output.correct, output.totalTrials) : output.correct < output.totalTrials;
        }

        protected override void SaveAlgorithmState()
        {
        }

        public override ITaskOutput TaskOutput() => new EFMatTaskOutput { failedPractice = FailedPractice() };
    }

    public class CoreNBackRemedialTask : CoreNBackPracticeTask, IRemedialTask
    {
        protected override bool FailedPractice() => false;
    }

    public class CoreNBackTaskTrial : GeneralTaskTrial
    {
    }

    public class CoreNBackTaskTrialConfig : GeneralTaskTrialConfig, ISingleCorrectResponseProvider<int>
    {
        public CoreNBackTimingConfig timingConfig;
        /// <summary>1 (a press) for a target, else 0.</summary>
        public int CorrectResponse { get; set; }
        /// <summary>True when no press is right, as for every picture but a target.</summary>
        public bool CorrectTimeOut { get; set; }
    }

    /// <summary>Times are epoch milliseconds; responseTime is -1 without a press.</summary>
    public class CoreNBackTaskTrialResult : GeneralTaskTrialResult
    {
        public CoreNBackItemConfig item;
        public bool pressed;
        /// <summary>Hit, Miss, FalseAlarm or CorrectRejection.</summary>
        public string outcome;
        public double presentationTime;
        public double responseStartTime;
        public double responseTime;
    }

    /// <summary>What a finished n-back assessment hands on (the progression's "Items Collected" and score).</summary>
    public class CoreNBackTaskOutput : ITaskOutput
    {
        /// <summary>Targets pressed.</summary>
        public int CorrectAndClickedCount { get; set; }
        /// <summary>The highest n-back level played.</summary>
        public int HighestDifficulty { get; set; }
        /// <summary>The level the algorithm ended at.</summary>
        public int CurrentDifficulty { get; set; }
        /// <summary>Misses and false alarms.</summary>
        public int ErrorCount { get; set; }
    }

    /// <summary>
    /// One picture: after the ITI it shows for the response time, whatever the answer, while the
    /// match button waits for a press (none is an answer too).
    /// </summary>
    public class CoreNBackTrialSequenceController : GeneralTrialSequenceController
    {
        private GetResponseStep<int> responseStep;
        private CoreNBackTaskTrialConfig _config => (CoreNBackTaskTrialConfig)trialConfig;

        protected override List<ITrialSequence> BuildSequences()
        {
            CoreNBackTimingConfig timing = _config.timingConfig;
            responseStep = new GetResponseStep<int>("Response", Mathf.RoundToInt(timing.responseTimeoutTime * 1000));
            var showStim = new ShowElementStep("Stim");

            var stimSeq = new SimpleSequence("stim")
                .AddEventHandler(stimulusView)
                .AddWaitSeconds(timing.itiAfterFeedback)
                .AddShow(showStim)
                .AddWaitSeconds(timing.responseTimeoutTime)
                .AddHide("Stim");
            var responseSeq = new SimpleSequence("resp")
                .AddEventHandler(responseView)
                .AddWaitFor(showStim)
                .AddShow("Resp")
                .AddStep(responseStep)
                .AddHide("Resp");
            return new List<ITrialSequence> { stimSeq, responseSeq };
        }

        protected override ITrialSequenceOutput ConstructOutput()
        {
            return new SimpleResponseTrialSequenceOutput<int> { Response = responseStep.GetResult() };
        }
    }

    /// <summary>
    /// The n-back trial as a parallel tutorial runs it: the tutorial's queue runs these named
    /// sequences (show and hide the picture, take the press, end the trial) in the order it needs.
    /// </summary>
    public class CoreNBackTutorialSequenceController : GeneralTutorialSequenceController
    {
        protected GetResponseStep<int> getResponseStep;

        public CoreNBackTutorialSequenceController(Guid contextId) : base(contextId)
        {
        }

        protected override List<ITrialSequence> BuildSequences()
        {
            getResponseStep = new GetResponseStep<int>("Response");
            return new List<ITrialSequence>
            {
                new SimpleSequence("showStim").AddEventHandler(stimulusView).AddShow("Stim"),
                new SimpleSequence("hideStim").AddEventHandler(stimulusView).AddHide("Stim"),
                new SimpleSequence("setupResponse").AddEventHandler(responseView).AddShow("Resp").AddStep(getResponseStep).AddHide("Resp"),
                new SimpleSequence("endTrial").AddEnd(),
                new SimpleSequence("endTask").AddAbort("Tutorial Ended.")
            };
        }

        protected override ITrialSequenceOutput ConstructOutput()
        {
            return new SimpleResponseTrialSequenceOutput<int> { Response = getResponseStep.GetResult() };
        }
    }
}
