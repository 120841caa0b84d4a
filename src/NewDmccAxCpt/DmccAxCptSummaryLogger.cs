/*
 * Packs the block's cue and probe counts, the script parameters and the start and end times into
 * one JSON object, then appends it to the battery log keyed by the log name and start time.
 */
using LightJson;

namespace NewDmccAxCpt {
  /// <summary>
  /// Writes one block's totals to the battery log under "NewDmccAxCpt".
  /// </summary>
  public class DmccAxCptSummaryLogger : EFMat.EFMatSummaryLogger {
    public override void Finalize(TaskPattern.ITaskAccumulatorOutput accumulatorOutput) {
      var output = accumulatorOutput as DmccAxCptAccumulatorOutput;
      // An output that is null or of another type writes nothing.
      if (output == null) { return; }

      JsonObject js = new JsonObject();
      js.Add("Parameters", serializedScriptContext);
      js.Add("TotalTrials", output.totalTrials);
      js.Add("CueCorrect", output.cueCorrect);
      js.Add("ProbeCorrect", output.probeCorrect);
      js.Add("CueNoResponse", output.cueNoResponse);
      js.Add("ProbeNoResponse", output.probeNoResponse);
      js.Add("StartTime", startTime);
      js.Add("EndTime", RALNOFEN.Utility.Epoch.Time);

      LogManager.GetBatteryLog().LogJsonObject(logName, startTime, js);
    }
  }
}
