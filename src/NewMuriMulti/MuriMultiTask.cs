/*
 * Runs the multi-item task on CoreTask. Each pretrial waits the current item's ITI, NextTrial
 * advances the item configurator and hands the new trial its config and view configs, and
 * EvaluateTrial merges the responder output with timestamps from the stimulus view into a
 * MuriMultiTaskTrialResult. Correctness is decided by the dataset's evaluator against the
 * configurator's trial config. Loggers and the accumulator are cast to EFMat and MuriMulti types
 * and receive the configurator and task config before each result, so those types must be the ones
 * installed on the task.
 */
using UnityEngine;
using RALNOFEN.Media.TrialLogger;
using EFMat;
using CoreTP;
using TaskPattern;
using JALVOTIA.Core;
using NewMuri;

namespace NewMuriMulti {
  public class MuriMultiTask: CoreTask {

    private MuriMultiItemConfigurator _itemConfigurator { get { return ItemConfigurator as MuriMultiItemConfigurator; } }
    protected MuriMultiTaskConfig _taskConfig { get { return Config as MuriMultiTaskConfig; } }

    /// <summary>
    /// Created on the first pretrial and reused for every later ITI wait.
    /// </summary>
    CoreTimer _itiTimer;

    protected override void DoPretrial(ITaskTrial trial) {
      WaitForITI(trial);
    }

    private async void WaitForITI(ITaskTrial trial) {
      if (_itiTimer == null) {
        _itiTimer = new CoreTimer();
      }
      // Uses the itiDuration of the configurator's current trial, set by the last Update in
      // NextTrial; PretrialDone runs only after the wait ends.
      await _itiTimer.StartDelay(_itemConfigurator.Trial.itiDuration);
      PretrialDone(trial);
    }

    // MARK: Evaluate

    protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput) {
      // The trial output must be the MindWanderingTrialOutput built by MuriMultiTaskTrial, since
      // the log line below reads its fields without a null check. On a timeout the stored response
      // is 0 rather than the selection.
      GeneralTaskResponseOutput response = ResponseOutput(trialOutput);
      MuriMultiResponderOutput responderOutput = ResponderOutput(trialOutput) as MuriMultiResponderOutput;

      var res = trial.ResponseView();
      var stimView = trial.StimulusView();

      var mwOutput = trialOutput as MindWanderingTrialOutput;
      Debug.Log($"mwOutput: {mwOutput}, start: {mwOutput.startTime}, end: {mwOutput.endTime}, selected: {mwOutput.selectedNum}\n");
      return new MuriMultiTaskTrialResult() {
        response = responderOutput.timedOut ? 0 : response.SelectedInt,
        isCorrect = IsCorrect(response.SelectedInt, responderOutput.timedOut),
        timedOut = responderOutput.timedOut,
        presentationTime = (stimView as MuriMultiStimulusView).GetPresentationTime(),
        responseStartTime = responderOutput.responseStartTime,
        responseTime = responderOutput.responseTime,
        firstResponseTime = responderOutput.firstResponseTime,
        probeResponseStartTime = responderOutput.probeResponseStartTime,
        firstResponse = responderOutput.firstResponse,
        presentCueTime = (stimView as MuriMultiStimulusView).GetPresentCueTime(),
        presentBorderTime = (stimView as MuriMultiStimulusView).GetPresentBorderTime(),
        presentProbeTime = (stimView as MuriMultiStimulusView).GetPresentProbeTime(),
      };
    }

    /// <summary>
    /// A timeout is scored as selection 0: with selectedValue 2 and timedOut true, the evaluator is
    /// asked about 0.
    /// </summary>
    private bool IsCorrect(int selectedValue, bool timedOut) {
      if (timedOut) {
        selectedValue = 0;
      }
      return _taskConfig.dataset.Evaluator.Evaluate(_itemConfigurator.TrialConfig, selectedValue);
    }

    protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult) {
      MuriMultiTaskTrialResult muriMultiTrialResult = trialResult as MuriMultiTaskTrialResult;
      return new MuriMultiFeedbackProperties(){
        isCorrect = muriMultiTrialResult.isCorrect,
        isTimeout = muriMultiTrialResult.timedOut,
        timingConfig = _taskConfig.TimingConfig as MuriMultiTimingConfig,
      };
    }

    // MARK: Next
    protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue) {
      // algorithmValue must be an InfiniteSequenceAlgorithmValue. Its SequenceIndex is used as the
      // trial index, and the previous trial's output and result are passed to the configurator
      // along with it.
      var configParams = new GeneralTaskItemConfiguratorParams() {
        trialIndex = (algorithmValue as InfiniteSequenceAlgorithmValue).SequenceIndex,
        trialOutput = TrialOutput,
        trialResult = TrialResult,
      };
      _itemConfigurator.Update(configParams);

      // With no item left, no trial is returned and the views are not reconfigured.
      if (!_itemConfigurator.HasItemConfig) {
        return null;
      }

      // set trial config
      currentTrial.Configure(_itemConfigurator.TaskTrialConfig);

      //configure trial elements
      var res = currentTrial.ResponseView() as MuriMultiResponseView;
      var stimView = currentTrial.StimulusView() as MuriMultiStimulusView;
      var logView = currentTrial as MuriMultiTaskTrial;
      // These configs are built after Update, so both views read the new item's stimulus and
      // response configs.
      res.SetConfig(NextResponseViewConfig());
      stimView.SetConfig(NextStimulusViewConfig());
      logView.keyboardInputConfig = _taskConfig.KeyboardConfig;

      return currentTrial;
    }

    protected virtual MuriMultiStimulusViewConfig NextStimulusViewConfig() {
      return new MuriMultiStimulusViewConfig() {
        taskConfig = _taskConfig,
        itemConfig = _itemConfigurator.StimConfig,
        timingConfig = _taskConfig.TimingConfig as MuriMultiTimingConfig,
      };
    }

    protected virtual MuriMultiResponseViewConfig NextResponseViewConfig() {
      return new MuriMultiResponseViewConfig() {
        itemConfig = _itemConfigurator.ResponseConfig,
        timingConfig = _taskConfig.TimingConfig as MuriMultiTimingConfig,
        keyboardInputConfig = _taskConfig.KeyboardConfig,
        feedbackSettings = _taskConfig.feedbackSettings,
      };
    }

    /// <summary>
    /// Both loggers get the same start time and log name. Stage info, the reaction-time setting and
    /// the script context are copied only when the logging meta is a PartLoggingMeta, and otherwise
    /// stay unset.
    /// </summary>
    protected override void SetupLoggers() {
      // intitialize loggers
      (TrialLogger as EFMatTrialLogger).startTime = OldEFMatPresentationTime;
      (TrialLogger as EFMatTrialLogger).logName = "NewMuriMulti";

      (TaskSummaryLogger as EFMatSummaryLogger).startTime = OldEFMatPresentationTime;
      (TaskSummaryLogger as EFMatSummaryLogger).logName = "NewMuriMulti";

      var meta = (_taskConfig as ICoreTaskLoggingMetaSource)?.LoggingMeta as PartLoggingMeta;
      if (meta == null) {
        return;
      }
      (TrialLogger as EFMatTrialLogger).serializedStageInfo = meta.serializedBatteryStageInfo;
      (TrialLogger as EFMatTrialLogger).includeFeedbackTimeInReactionTime = meta.includeFeedbackTimeInReactionTime;
      (TaskSummaryLogger as EFMatSummaryLogger).serializedScriptContext = meta.serializedScriptingContext;
    }

    /// <summary>
    /// The configurator and config are set first, so the trial logger reads the current item when
    /// AddResults runs.
    /// </summary>
    protected override void LogTrialOutput(ITaskTrialOutput trialOutput) {
      (TrialLogger as MuriMultiTrialLogger).SetItemAndTaskConfigurator(_itemConfigurator, _taskConfig);
      (TrialLogger as EFMatTrialLogger).AddResults(TrialResult, trialOutput);
    }

    protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
      (TaskAccumulator as MuriMultiAccumulator).SetTaskConfig(_taskConfig);
      (TaskAccumulator as EFMatAccumulator).AddResults(taskTrialResult, trialOutput);
    }

    /// <summary>
    /// The trial logger is ended before the summary logger is finalized with the accumulator's
    /// output.
    /// </summary>
    protected override void FinalizeLoggers() {
      (TrialLogger as EFMatTrialLogger).EndTrialLogger();
      (TaskSummaryLogger as EFMatSummaryLogger).Finalize((TaskAccumulator as EFMatAccumulator).Output());
    }
  }
}
