using CoreSequence;
using EFMat;
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;

namespace NewMuriStarter {
/// <summary>
/// Runs the starter trials: before each trial the item configurator takes the next dataset item,
/// and each answer (the button from the response step) is scored by the dataset's evaluator.
/// </summary>
public class MuriStarterTask : CoreTask {
    protected MuriStarterItemConfigurator _itemConfigurator => ItemConfigurator as MuriStarterItemConfigurator;
    protected MuriStarterTaskConfig _taskConfig => Config as MuriStarterTaskConfig;

    protected const string LogName = "NewMuriStarter";

    // MARK: Next

    /// <summary>
    /// Returns null, which ends the task, once the configurator has no trial left.
    /// </summary>
    protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue) {
        var configParams = new GeneralTaskItemConfiguratorParams() {
            trialIndex = SequenceIndex(algorithmValue),
            trialOutput = TrialOutput,
            trialResult = TrialResult,
        };
        _itemConfigurator.Update(configParams);

        if (_itemConfigurator.HasNoMoreTrials) {
            return null;
        }

        var trial = currentTrial as MuriStarterTaskTrial;
        trial.TrialNumber++;

        currentTrial.Configure(NextTrialConfig());
        currentTrial.StimulusView()?.SetConfig(NextStimulusViewConfig());
        currentTrial.ResponseView()?.SetConfig(NextResponseViewConfig());

        return currentTrial;
    }

    /// <summary>
    /// Practice and remedial run a simple sequence sized to their dataset; the assessment runs an
    /// infinite one and stops when the dataset runs out.
    /// </summary>
    private int SequenceIndex(ITaskAlgorithmValue algorithmValue) {
        if (algorithmValue is SimpleSequenceAlgorithmValue simple) {
            return simple.SequenceIndex;
        }
        if (algorithmValue is InfiniteSequenceAlgorithmValue infinite) {
            return infinite.SequenceIndex;
        }
        return -1;
    }

    protected virtual MuriStarterTaskTrialConfig NextTrialConfig() {
        MuriStarterDatasetItem item = _itemConfigurator.TrialConfig;
        return new MuriStarterTaskTrialConfig() {
            TimingConfig = _taskConfig.TimingConfig as MuriStarterTimingConfig,
            stimDisplayTime = _itemConfigurator.StimConfig.stimDisplayTime,
            responseTimeOutTime = _itemConfigurator.StimConfig.responseTimeOutTime,
            CorrectResponse = item.correctResponse,
            CorrectTimeOut = false
        };
    }

    protected virtual MuriStarterStimulusViewConfig NextStimulusViewConfig() {
        return new MuriStarterStimulusViewConfig() {
            itemConfig = _itemConfigurator.StimConfig,
            timingConfig = _taskConfig.TimingConfig as MuriStarterTimingConfig
        };
    }

    protected virtual MuriStarterResponseViewConfig NextResponseViewConfig() {
        return new MuriStarterResponseViewConfig() {
            itemConfig = _itemConfigurator.ResponseConfig,
            timingConfig = _taskConfig.TimingConfig as MuriStarterTimingConfig,
            keyboardInputConfig = _taskConfig.KeyboardConfig,
            feedbackSettings = _taskConfig.feedbackSettings,
            enabledButtonAlpha = _taskConfig.enabledResponseButtonOpacity,
            disabledButtonAlpha = _taskConfig.disabledResponseButtonOpacity
        };
    }

    // MARK: Evaluate

    /// <summary>
    /// A timed-out trial is logged with response 0 and scored as a selection of 0.
    /// </summary>
    protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput) {
        var sequenceOutput = SequenceOutput(trialOutput) as SimpleResponseTrialSequenceOutput<int>;
        ResponseStepResult<int> response = sequenceOutput.Response;
        MuriStarterDatasetItem item = _itemConfigurator.TrialConfig;

        return new MuriStarterTaskTrialResult() {
            trialNumber = (trial as MuriStarterTaskTrial).TrialNumber,
            stimulus = item.stimulus,
            choiceA = item.choiceA,
            choiceB = item.choiceB,
            correctResponse = item.correctResponse,
            response = response.TimedOut ? 0 : response.Value,
            timedOut = response.TimedOut,
            isCorrect = IsCorrect(response.Value, response.TimedOut),
            responseStartTime = response.StartTime,
            responseTime = response.ResponseTime
        };
    }

    private bool IsCorrect(int selectedValue, bool timedOut) {
        if (timedOut) {
            selectedValue = 0;
        }
        return _taskConfig.dataset.Evaluator.Evaluate(_itemConfigurator.TrialConfig, selectedValue);
    }

    protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult) {
        var result = trialResult as MuriStarterTaskTrialResult;
        return new MuriStarterFeedbackProperties() {
            isCorrect = result.isCorrect,
            isTimeout = result.timedOut,
            timingConfig = _taskConfig.TimingConfig as MuriStarterTimingConfig
        };
    }

    // MARK: Logging

    /// <summary>
    /// Trial and summary logs share the task's start time and the log name "NewMuriStarter". Without
    /// a PartLoggingMeta, stage info and script context stay unset.
    /// </summary>
    protected override void SetupLoggers() {
        var trialLogger = TrialLogger as EFMatTrialLogger;
        var summaryLogger = TaskSummaryLogger as EFMatSummaryLogger;
        trialLogger.startTime = OldEFMatPresentationTime;
        trialLogger.logName = LogName;
        summaryLogger.startTime = OldEFMatPresentationTime;
        summaryLogger.logName = LogName;

        var meta = (_taskConfig as ICoreTaskLoggingMetaSource)?.LoggingMeta as PartLoggingMeta;
        if (meta == null) {
            return;
        }
        trialLogger.serializedStageInfo = meta.serializedBatteryStageInfo;
        trialLogger.serializedScriptContext = meta.serializedScriptingContext;
        trialLogger.includeFeedbackTimeInReactionTime = meta.includeFeedbackTimeInReactionTime;
        summaryLogger.serializedStageInfo = meta.serializedBatteryStageInfo;
        summaryLogger.serializedScriptContext = meta.serializedScriptingContext;
    }

    protected override void LogTrialOutput(ITaskTrialOutput trialOutput) {
        (TrialLogger as EFMatTrialLogger).AddResults(TrialResult, trialOutput);
    }

    protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
        (TaskAccumulator as MuriStarterAccumulator).SetTaskConfig(_taskConfig);
        (TaskAccumulator as EFMatAccumulator).AddResults(taskTrialResult, trialOutput);
    }

    /// <summary>
    /// A task that ran no trial has no accumulator output, so no summary is written for it.
    /// </summary>
    protected override void FinalizeLoggers() {
        (TrialLogger as EFMatTrialLogger).EndTrialLogger();
        ITaskAccumulatorOutput output = (TaskAccumulator as EFMatAccumulator).Output();
        if (output == null) {
            return;
        }
        (TaskSummaryLogger as EFMatSummaryLogger).Finalize(output);
    }
}
}
