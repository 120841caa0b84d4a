/*
 * Task-level logic for the AX-CPT run. Before each trial, NextTrial asks the item configurator for
 * the next item and returns null when none is left; otherwise it configures the trial, its two
 * views and its keyboard settings. After each trial, EvaluateTrial combines the sequence output
 * (cue, border and probe onsets and the two responses) with the mind-wandering output into a
 * DmccAxCptTaskTrialResult. That result then feeds the feedback properties, the trial logger and
 * the accumulator. SetupLoggers and FinalizeLoggers open and close the loggers, and the summary is
 * closed with the accumulator's output.
 */
using NewMuri;
using JALVOTIA.Core;
using CoreSequence;
using UnityEngine;
using TaskPattern;
using EFMat;

namespace NewDmccAxCpt {
  public class DmccAxCptTask : CoreTask {
		private CoreTP.CoreTimer _itiTimer;

    private DmccAxCptItemConfigurator _itemConfigurator { get => ItemConfigurator as DmccAxCptItemConfigurator; }
    private DmccAxCptTaskConfig _taskConfig { get => Config as DmccAxCptTaskConfig; }
    protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput) {
      // The log line dereferences mwOutput, so trialOutput must be the MindWanderingTrialOutput
      // that DmccAxCptTaskTrial constructs.
      MindWanderingTrialOutput mwOutput = trialOutput as MindWanderingTrialOutput;
      Debug.Log($"mwOutput: {mwOutput}, start: {mwOutput.startTime}, end: {mwOutput.endTime}, selected: {mwOutput.selectedNum}\n");

      // Cast to the sequence output that matches what was used in the DmccAxCptTrialSequenceController
      var axCptOutput = (DmccAxCptTrialSequenceOutput)SequenceOutput(trialOutput);

      var trialResult = new DmccAxCptTaskTrialResult();
      trialResult.presentationTime = EFMatNonITIPresentationTime;
      trialResult.presentCueTime   = axCptOutput.ShowCueTime;
      trialResult.presentProbeTime = axCptOutput.ShowProbeTime;
      trialResult.presentBorderTime = axCptOutput.ShowBorderTime;
      // A timed-out response is stored as -1 instead of whatever Value holds.
      trialResult.firstResponse = axCptOutput.Response1.TimedOut ? -1 : axCptOutput.Response1.Value;
      trialResult.firstResponseTimedOut = axCptOutput.Response1.TimedOut;
      trialResult.firstResponseStartTime = axCptOutput.Response1.StartTime;
      trialResult.firstResponseStartTimeHW = axCptOutput.Response1.StartTimeHardware;
      trialResult.firstResponseTime = axCptOutput.Response1.ResponseTime;
      trialResult.firstResponseTimeHW = axCptOutput.Response1.ResponseTimeHardware;
      // Correctness is still evaluated after a timeout, with -1 as the selection, so the evaluator
      // decides whether giving no response counts as correct.
      trialResult.isFirstResponseCorrect = IsCorrectCue(axCptOutput.Response1.Value, axCptOutput.Response1.TimedOut);
      trialResult.secondResponse = axCptOutput.Response2.TimedOut ? -1 : axCptOutput.Response2.Value;
      trialResult.secondResponseStartTime = axCptOutput.Response2.StartTime;
      trialResult.secondResponseStartTimeHW = axCptOutput.Response2.StartTimeHardware;
      trialResult.secondResponseTime = axCptOutput.Response2.ResponseTime;
      trialResult.secondResponseTimeHW = axCptOutput.Response2.ResponseTimeHardware;
      // The base timedOut and isCorrect fields describe the second (probe) response; the result
      // class exposes them again as secondResponseTimedOut and isSeceondResponseCorrect.
      trialResult.timedOut = axCptOutput.Response2.TimedOut;
      trialResult.isCorrect = IsCorrectProbe(axCptOutput.Response2.Value, axCptOutput.Response2.TimedOut);
      // A start time above zero counts as the prompt having been shown; otherwise the response is
      // -1. The response time is a plain difference: a start of 12.0 and an end of 14.5 give 2.5.
      trialResult.presentedMindWandering = mwOutput.startTime > 0;
      trialResult.mindWanderingResponseTime = mwOutput.endTime - mwOutput.startTime;
      trialResult.mindWanderingResponse = mwOutput.startTime > 0 ? mwOutput.selectedNum : -1;

      return trialResult;
    }

    /// <summary>
    /// Both evaluators judge against the configurator's current TrialConfig, the one loaded by the
    /// last Update in NextTrial, so they must run before the next trial is configured.
    /// </summary>
    private bool IsCorrectCue(int selectedValue, bool timedOut) {
      if (timedOut) { selectedValue = -1; }
      return _taskConfig.dataset.Evaluator.EvaluateCue(_itemConfigurator.TrialConfig, selectedValue);
    }
    private bool IsCorrectProbe(int selectedValue, bool timedOut) {
      if (timedOut) { selectedValue = -1; }
      return _taskConfig.dataset.Evaluator.EvaluateProbe(_itemConfigurator.TrialConfig, selectedValue);
    }

    /// <summary>
    /// A timeout is flagged only from the probe response; a cue timeout shows up only through
    /// isCueResponseCorrect.
    /// </summary>
    protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult) {
      var result = trialResult as DmccAxCptTaskTrialResult;
      return new DmccAxCptFeedbackProperties() {
        isProbeResponseCorrect = result.isSeceondResponseCorrect,
        isCueResponseCorrect = result.isFirstResponseCorrect,
        isTimeout = result.timedOut,
        timingConfig = _taskConfig.TimingConfig as DmccAxCptTimingConfig,
      };
    }

    /// <summary>
    /// The trial index is the infinite-sequence algorithm's position, and the previous trial's
    /// output and result are passed to the configurator along with it.
    /// </summary>
    protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue) {
      var itemParams = new GeneralTaskItemConfiguratorParams() {
        trialIndex = (algorithmValue as InfiniteSequenceAlgorithmValue).SequenceIndex,
        trialOutput = TrialOutput,
        trialResult = TrialResult,
      };

      _itemConfigurator.Update(itemParams);

      // With no item left, null is returned and neither view is touched.
      if (!_itemConfigurator.HasItemConfig) {
        return null;
      }

      // The trial is configured first because both views are fetched from it in the next steps.
      currentTrial.Configure(_itemConfigurator.TaskTrialConfig);

      var responseView = currentTrial.ResponseView() as DmccAxCptResponseView;
      var stimulusView = currentTrial.StimulusView() as DmccAxCptStimulusView;
      var trial = currentTrial as DmccAxCptTaskTrial;

      responseView.SetConfig(NextResponseViewConfig());
      stimulusView.SetConfig(NextStimulusViewConfig());

      // The trial reads this keyboard config when it builds its mind-wandering prompt.
      trial.keyboardInputConfig = _taskConfig.KeyboardConfig;

      return currentTrial;
    }

    /// <summary>
    /// A new config is built for each trial; the stimulus view reads the font, size and ITI color
    /// from taskConfig, and the cue, probe, border color and position from itemConfig.
    /// </summary>
    protected virtual DmccAxCptStimulusViewConfig NextStimulusViewConfig() {
      return new DmccAxCptStimulusViewConfig() {
        taskConfig = _taskConfig,
        itemConfig = _itemConfigurator.StimConfig,
				timingConfig = _taskConfig.TimingConfig as DmccAxCptTimingConfig,
      };
    }

		/// <summary>
		/// The opacities are stored as doubles in the task config and converted to float here.
		/// </summary>
		protected virtual DmccAxCptResponseViewConfig NextResponseViewConfig() {
      return new DmccAxCptResponseViewConfig() {
        itemConfig = _itemConfigurator.ResponseConfig,
				timingConfig = _taskConfig.TimingConfig as DmccAxCptTimingConfig,
        keyboardInputConfig = _taskConfig.KeyboardConfig,
        enabledButtonAlpha = (float)_taskConfig.enabledResponseButtonOpacity,
        disabledButtonAlpha = (float)_taskConfig.disabledResponseButtonOpacity,
        leftButtonText = _taskConfig.leftButtonText,
        rightButtonText = _taskConfig.rightButtonText,
        feedbackSettings = _taskConfig.feedbackSettings,
      };
    }

    /// <summary>
    /// The start time and log name are always set; the remaining fields need logging meta.
    /// </summary>
    protected override void SetupLoggers() {
      ((EFMatTrialLogger)TrialLogger).startTime = OldEFMatPresentationTime;
      ((EFMatTrialLogger)TrialLogger).logName = "NewDmccAxCpt";

      ((EFMatSummaryLogger)TaskSummaryLogger).startTime = OldEFMatPresentationTime;
      ((EFMatSummaryLogger)TaskSummaryLogger).logName = "NewDmccAxCpt";

      // A null task config or null meta gives null, and the method stops; meta of a type other
      // than PartLoggingMeta makes the explicit cast throw.
      var loggingMeta = (PartLoggingMeta)((ICoreTaskLoggingMetaSource)_taskConfig)?.LoggingMeta;

      if (loggingMeta == null) { return; }

      ((EFMatTrialLogger)TrialLogger).serializedStageInfo = loggingMeta.serializedBatteryStageInfo;
      ((EFMatTrialLogger)TrialLogger).includeFeedbackTimeInReactionTime = loggingMeta.includeFeedbackTimeInReactionTime;

      ((EFMatSummaryLogger)TaskSummaryLogger).serializedScriptContext = loggingMeta.serializedScriptingContext;
    }

    /// <summary>
    /// The configurator and config are attached again before each trial's results are added, so the
    /// logger reads the current item.
    /// </summary>
    protected override void LogTrialOutput(ITaskTrialOutput trialOutput) {
      ((DmccAxCptTrialLogger)TrialLogger).SetItemAndTaskConfigurator(_itemConfigurator, _taskConfig);
      ((DmccAxCptTrialLogger)TrialLogger).AddResults(TrialResult, trialOutput);
    }

    /// <summary>
    /// The accumulator likewise gets the task config before each trial's results.
    /// </summary>
    protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
      ((DmccAxCptAccumulator)TaskAccumulator).SetTaskConfig(_taskConfig);
      ((DmccAxCptAccumulator)TaskAccumulator).AddResults(taskTrialResult, trialOutput);
    }

    /// <summary>
    /// The summary is finalized from the accumulator's output, so this must come after the last
    /// AddResultsToAccumulator.
    /// </summary>
    protected override void FinalizeLoggers() {
      ((EFMatTrialLogger)TrialLogger).EndTrialLogger();
      ((EFMatSummaryLogger)TaskSummaryLogger).Finalize(((EFMatAccumulator)TaskAccumulator).Output());
    }
  }
}
