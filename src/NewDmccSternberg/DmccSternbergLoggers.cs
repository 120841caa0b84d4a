using EFMat;
using LightJson;
using RALNOFEN.Utility;
using TaskPattern;

namespace NewDmccSternberg
{
  /// <summary>
  /// Writes a Start event, one Trial event per trial and an End event to the task's general log
  /// ("NewDmccSternberg").
  /// </summary>
  public class DmccSternbergTrialLogger : EFMatTrialLogger
  {
    private GeneralPartLog TrialLog;

    public override void BeginTrialLogger()
    {
      TrialLog = LogManager.CreateGeneralLog(logName, serializedStageInfo, serializedScriptContext);
      TrialLog.LogJsonObject(new JsonObject { {"Event", "Start"}, {"Time", Epoch.Time} });
    }

    /// <summary>
    /// A timed-out trial logs Response -1 and ReactionTime -1.
    /// </summary>
    public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
    {
      if (TrialLog == null) { BeginTrialLogger(); }
      var result = taskTrialResult as DmccSternbergTaskTrialResult;
      TrialLog.LogJsonObject(new JsonObject {
        {"Event", "Trial"},
        {"TrialN", result.trialN},
        {"TrialType", result.trialType},
        {"Probe", result.probe},
        {"CorrectResponse", result.correctResponse},
        {"Response", result.response},
        {"IsCorrect", result.isCorrect},
        {"TimedOut", result.timedOut},
        {"ProbeTime", result.presentationTime},
        {"ReactionTime", result.timedOut ? -1 : result.responseTime - result.responseStartTime}
      });
    }

    public override void EndTrialLogger()
    {
      if (TrialLog == null) { BeginTrialLogger(); }
      TrialLog.LogJsonObject(new JsonObject { {"Event", "End"}, {"Time", Epoch.Time} });
    }
  }

  public class DmccSternbergAccumulatorOutput : EFMatAccumulatorOutput
  {
    public int totalTrials;
    public int totalCorrect;
    public int totalNoResponse;
  }

  /// <summary>
  /// Counts trials, correct answers and timeouts of one block.
  /// </summary>
  public class DmccSternbergAccumulator : EFMatAccumulator
  {
    private DmccSternbergAccumulatorOutput _output => AccumulatorOutput as DmccSternbergAccumulatorOutput;

    public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
    {
      if (AccumulatorOutput == null) { AccumulatorOutput = CreateOutputObject(); }
      DoAddResults(taskTrialResult, trialOutput);
    }

    protected override void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
    {
      var trial = taskTrialResult as DmccSternbergTaskTrialResult;
      _output.totalTrials++;
      if (trial.isCorrect) { _output.totalCorrect++; }
      if (trial.timedOut) { _output.totalNoResponse++; }
    }

    protected override EFMatAccumulatorOutput CreateOutputObject()
    {
      return new DmccSternbergAccumulatorOutput();
    }

    /// <summary>
    /// Null until the first result arrives.
    /// </summary>
    public override ITaskAccumulatorOutput Output()
    {
      return _output;
    }
  }

  /// <summary>
  /// Writes one block's totals to the battery log under "NewDmccSternberg".
  /// </summary>
  public class DmccSternbergSummaryLogger : EFMatSummaryLogger
  {
    public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
    {
      var output = accumulatorOutput as DmccSternbergAccumulatorOutput;
      if (output == null) { return; }
      JsonObject js = new JsonObject();
      js.Add("Parameters", serializedScriptContext);
      js.Add("TotalTrials", output.totalTrials);
      js.Add("NumCorrect", output.totalCorrect);
      js.Add("NoResponse", output.totalNoResponse);
      js.Add("StartTime", startTime);
      js.Add("EndTime", Epoch.Time);
      LogManager.GetBatteryLog().LogJsonObject(logName, startTime, js);
    }
  }
}
