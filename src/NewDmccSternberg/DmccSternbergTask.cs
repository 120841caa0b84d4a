using CoreTP;
using EFMat;
using JALVOTIA.Core;
using TaskPattern;

namespace NewDmccSternberg
{
  /// <summary>
  /// Runs the trial loop: waits the inter-trial interval, configures the views with the next
  /// item, scores each answer and feeds the loggers and the accumulator.
  /// </summary>
  public class DmccSternbergTask : CoreTask
  {
    private CoreTimer _itiTimer;

    protected DmccSternbergItemConfigurator _itemConfigurator => ItemConfigurator as DmccSternbergItemConfigurator;
    protected DmccSternbergTaskConfig _taskConfig => Config as DmccSternbergTaskConfig;

    protected const string LogName = "NewDmccSternberg";

    protected override void DoPretrial(ITaskTrial trial)
    {
      WaitForITI(trial);
    }

    /// <summary>
    /// async void, so DoPretrial returns before the wait ends and PretrialDone follows it.
    /// </summary>
    private async void WaitForITI(ITaskTrial trial)
    {
      if (_itiTimer == null) { _itiTimer = new CoreTimer(); }
      await _itiTimer.StartDelay((float)((DmccSternbergTimingConfig)_taskConfig.TimingConfig).iti);
      PretrialDone(trial);
    }

    /// <summary>
    /// Returns null, which ends the task, once the configurator has no trial left. Practice and
    /// remedial run a simple sequence sized to their dataset, the assessment an infinite one.
    /// </summary>
    protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
    {
      int index = algorithmValue is SimpleSequenceAlgorithmValue simple ? simple.SequenceIndex
        : algorithmValue is InfiniteSequenceAlgorithmValue infinite ? infinite.SequenceIndex : -1;
      _itemConfigurator.Update(new GeneralTaskItemConfiguratorParams {
        trialIndex = index,
        trialOutput = TrialOutput,
        trialResult = TrialResult,
      });

      if (!_itemConfigurator.HasItemConfig) { return null; }

      currentTrial.StimulusView()?.SetConfig(new DmccSternbergStimulusViewConfig {
        itemConfig = _itemConfigurator.StimConfig,
        timingConfig = _taskConfig.TimingConfig as DmccSternbergTimingConfig
      });
      currentTrial.ResponseView()?.SetConfig(new DmccSternbergResponseViewConfig {
        itemConfig = _itemConfigurator.StimConfig,
        keyboardInputConfig = _taskConfig.KeyboardConfig,
        enabledButtonAlpha = (float)_taskConfig.enabledResponseButtonOpacity,
        disabledButtonAlpha = (float)_taskConfig.disabledResponseButtonOpacity
      });
      return currentTrial;
    }

    /// <summary>
    /// A timeout records response -1 and is never correct.
    /// </summary>
    protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
    {
      var responderOutput = ResponderOutput(trialOutput) as DmccSternbergResponderOutput;
      DmccSternbergDatasetItem item = _itemConfigurator.TrialConfig;
      int response = responderOutput.timedOut ? -1 : responderOutput.selectedInt;
      return new DmccSternbergTaskTrialResult {
        trialN = item.trialN,
        trialType = item.trialType,
        probe = item.probe,
        correctResponse = item.correctResponse,
        response = response,
        timedOut = responderOutput.timedOut,
        isCorrect = _taskConfig.dataset.Evaluator.Evaluate(item, response),
        presentationTime = (trial.StimulusView() as DmccSternbergStimulusView).GetPresentationTime(),
        responseStartTime = responderOutput.responseStartTime,
        responseTime = responderOutput.responseTime
      };
    }

    protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
    {
      var result = trialResult as DmccSternbergTaskTrialResult;
      return new DmccSternbergFeedbackProperties { isCorrect = result.isCorrect, isTimeout = result.timedOut };
    }

    /// <summary>
    /// Trial and summary logs share the task's start time and the log name "NewDmccSternberg".
    /// Without a PartLoggingMeta, stage info and script context stay unset.
    /// </summary>
    protected override void SetupLoggers()
    {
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

    protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
    {
      (TrialLogger as EFMatTrialLogger).AddResults(TrialResult, trialOutput);
    }

    protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
    {
      (TaskAccumulator as EFMatAccumulator).AddResults(taskTrialResult, trialOutput);
    }

    /// <summary>
    /// A task that ran no trial has no accumulator output, so no summary is written for it.
    /// </summary>
    protected override void FinalizeLoggers()
    {
      (TrialLogger as EFMatTrialLogger).EndTrialLogger();
      ITaskAccumulatorOutput output = (TaskAccumulator as EFMatAccumulator).Output();
      if (output == null) { return; }
      (TaskSummaryLogger as EFMatSummaryLogger).Finalize(output);
    }
  }

  /// <summary>
  /// Practice: any wrong or missed answer fails it, so the remedial block after it runs.
  /// </summary>
  public class DmccSternbergPracticeTask : DmccSternbergTask, IPracticeTask, IAbortablePracticeTask
  {
    protected int practiceErrors;

    protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
    {
      var result = base.EvaluateTrial(trial, trialOutput) as DmccSternbergTaskTrialResult;
      if (!result.isCorrect) { practiceErrors++; }
      return result;
    }

    protected virtual bool FailedPractice()
    {
      return practiceErrors > 0;
    }

    public override ITaskOutput TaskOutput()
    {
      return new EFMatTaskOutput { failedPractice = FailedPractice() };
    }
  }

  /// <summary>
  /// Remedial practice; it never fails itself.
  /// </summary>
  public class DmccSternbergRemedialTask : DmccSternbergPracticeTask, IRemedialTask
  {
    protected override bool FailedPractice()
    {
      return false;
    }
  }

  public class DmccSternbergTaskTrial : GeneralTaskTrial
  {
  }

  public class DmccSternbergTaskTrialResult : GeneralTaskTrialResult
  {
    public int trialN;
    public string trialType;
    public string probe;
    public int correctResponse;
    public int response;
    public double presentationTime;
    public double responseStartTime;
    public double responseTime;
  }

  public class DmccSternbergFeedbackProperties : ITaskTrialFeedbackProperties
  {
    public bool isCorrect;
    public bool isTimeout;
  }

  public class DmccSternbergTaskViewConfig : ITaskViewConfig
  {
    public bool includeProgess;
  }

  /// <summary>
  /// Shows the task's container while the task runs; it draws no feedback of its own.
  /// </summary>
  public class DmccSternbergTaskView : GeneralTaskView, ITaskTrialFeedback
  {
    private CoreTaskViewElements _elements => Elements as CoreTaskViewElements;

    protected override bool DoPresent()
    {
      _elements.gameObject.SetActive(true);
      return false;
    }

    protected override bool DoDismiss()
    {
      return false;
    }

    public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, System.Action<ITaskTrialFeedback> done)
    {
      done?.Invoke(this);
    }
  }
}
