using CoreSequence;
using EFMat;
using JALVOTIA.Core;
using TaskPattern;

namespace NewDmccCuedTaskSwitching {
  /// <summary>
  /// Runs the trials: before each, the item configurator takes the next dataset item and the
  /// views and trial are configured for it; each answer is scored by the dataset's evaluator.
  /// </summary>
  public class DmccCuedTaskSwitchingTask : CoreTask {
    protected DmccCuedTaskSwitchingItemConfigurator _itemConfigurator => ItemConfigurator as DmccCuedTaskSwitchingItemConfigurator;
    protected DmccCuedTaskSwitchingTaskConfig _taskConfig => Config as DmccCuedTaskSwitchingTaskConfig;

    protected const string LogName = "NewDmccCuedTaskSwitching";

    /// <summary>
    /// Returns null, which ends the task, once the dataset runs out.
    /// </summary>
    protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue) {
      _itemConfigurator.Update(new GeneralTaskItemConfiguratorParams {
        trialIndex = (algorithmValue as InfiniteSequenceAlgorithmValue).SequenceIndex,
        trialOutput = TrialOutput,
        trialResult = TrialResult,
      });
      if (!_itemConfigurator.HasItemConfig) { return null; }

      currentTrial.Configure(_itemConfigurator.TaskTrialConfig);
      currentTrial.StimulusView()?.SetConfig(new DmccCuedTaskSwitchingStimulusViewConfig {
        taskConfig = _taskConfig,
        item = _itemConfigurator.TrialConfig
      });
      currentTrial.ResponseView()?.SetConfig(new DmccCuedTaskSwitchingResponseViewConfig {
        timingConfig = _taskConfig.TimingConfig as DmccCuedTaskSwitchingTimingConfig,
        keyboardInputConfig = _taskConfig.KeyboardConfig,
        feedbackSettings = _taskConfig.feedbackSettings,
        enabledButtonAlpha = (float)_taskConfig.enabledResponseButtonOpacity,
        disabledButtonAlpha = (float)_taskConfig.disabledResponseButtonOpacity
      });
      return currentTrial;
    }

    /// <summary>
    /// A timed-out answer is stored as -1 and is never correct.
    /// </summary>
    protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput) {
      var output = (DmccCuedTaskSwitchingTrialSequenceOutput)SequenceOutput(trialOutput);
      DmccCuedTaskSwitchingDatasetItem item = _itemConfigurator.TrialConfig;
      int response = output.Response.TimedOut ? -1 : output.Response.Value;
      return new DmccCuedTaskSwitchingTaskTrialResult {
        trialN = item.trialN,
        trialType = item.trialType,
        cue = item.cue,
        probe = item.probe,
        correctResponse = item.correctResponse,
        response = response,
        timedOut = output.Response.TimedOut,
        isCorrect = _taskConfig.dataset.Evaluator.Evaluate(item, response),
        presentCueTime = output.ShowCueTime,
        presentProbeTime = output.ShowProbeTime,
        responseStartTime = output.Response.StartTime,
        responseTime = output.Response.ResponseTime
      };
    }

    protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult) {
      var result = trialResult as DmccCuedTaskSwitchingTaskTrialResult;
      return new DmccCuedTaskSwitchingFeedbackProperties { isCorrect = result.isCorrect, isTimeout = result.timedOut };
    }

    /// <summary>
    /// Trial and summary logs share the task's start time and the log name
    /// "NewDmccCuedTaskSwitching". Without a PartLoggingMeta, stage info and script context stay
    /// unset.
    /// </summary>
    protected override void SetupLoggers() {
      var trialLogger = TrialLogger as EFMatTrialLogger;
      var summaryLogger = TaskSummaryLogger as EFMatSummaryLogger;
      trialLogger.startTime = OldEFMatPresentationTime;
      trialLogger.logName = LogName;
      summaryLogger.startTime = OldEFMatPresentationTime;
      summaryLogger.logName = LogName;

      var meta = (_taskConfig as ICoreTaskLoggingMetaSource)?.LoggingMeta as PartLoggingMeta;
      if (meta == null) { return; }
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
      (TaskAccumulator as EFMatAccumulator).AddResults(taskTrialResult, trialOutput);
    }

    /// <summary>
    /// A task that ran no trial has no accumulator output, so no summary is written for it.
    /// </summary>
    protected override void FinalizeLoggers() {
      (TrialLogger as EFMatTrialLogger).EndTrialLogger();
      ITaskAccumulatorOutput output = (TaskAccumulator as EFMatAccumulator).Output();
      if (output == null) { return; }
      (TaskSummaryLogger as EFMatSummaryLogger).Finalize(output);
    }
  }

  /// <summary>
  /// Practice: any wrong or missed answer fails it, so the remedial block after it runs.
  /// </summary>
  public class DmccCuedTaskSwitchingPracticeTask : DmccCuedTaskSwitchingTask, IPracticeTask, IAbortablePracticeTask {
    protected int practiceErrors;

    protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput) {
      var result = base.EvaluateTrial(trial, trialOutput) as DmccCuedTaskSwitchingTaskTrialResult;
      if (!result.isCorrect) { practiceErrors++; }
      return result;
    }

    protected virtual bool FailedPractice() {
      return practiceErrors > 0;
    }

    public override ITaskOutput TaskOutput() {
      return new EFMatTaskOutput { failedPractice = FailedPractice() };
    }
  }

  /// <summary>
  /// Remedial practice; it never fails itself.
  /// </summary>
  public class DmccCuedTaskSwitchingRemedialTask : DmccCuedTaskSwitchingPracticeTask, IRemedialTask {
    protected override bool FailedPractice() {
      return false;
    }
  }

  public class DmccCuedTaskSwitchingTaskTrialResult : GeneralTaskTrialResult {
    public int trialN;
    public string trialType;
    public string cue;
    public string probe;
    public int correctResponse;
    public int response;
    public double presentCueTime;
    public double presentProbeTime;
    public double responseStartTime;
    public double responseTime;
  }

  public class DmccCuedTaskSwitchingFeedbackProperties : ITaskTrialFeedbackProperties {
    public bool isCorrect;
    public bool isTimeout;
  }
}
