/*
 * Logs each AX-CPT trial as one JSON event that joins the current item's script values, read from
 * the item configurator, with the result's answers and timings. SetItemAndTaskConfigurator must be
 * called first, or the item fields fall back to -1 or null. AddResults and EndTrialLogger open the
 * log themselves when BeginTrialLogger was skipped, so a Start event always comes first.
 */
using EFMat;
using LightJson;
using RALNOFEN.Utility;
using TaskPattern;

namespace NewDmccAxCpt {
  /// <summary>
  /// Writes a Start event, one Trial event per trial (both answers, each -1 when it timed out)
  /// and an End event to the task's general log ("NewDmccAxCpt").
  /// </summary>
  public class DmccAxCptTrialLogger : EFMatTrialLogger {
    private GeneralPartLog TrialLog;
    /// <summary>
    /// Stays null until SetItemAndTaskConfigurator runs; the item fallbacks in AddResults cover
    /// that case.
    /// </summary>
    private DmccAxCptItemConfigurator _itemConfigurator;
    private DmccAxCptTaskConfig _taskConfig;

    /// <summary>
    /// The trial these results belong to is the configurator's current one.
    /// </summary>
    public void SetItemAndTaskConfigurator(DmccAxCptItemConfigurator itemConfigurator, DmccAxCptTaskConfig taskConfig) {
      _itemConfigurator = itemConfigurator;
      _taskConfig = taskConfig;
    }

    public override void BeginTrialLogger() {
      TrialLog = LogManager.CreateGeneralLog(logName, serializedStageInfo, serializedScriptContext);
      TrialLog.LogJsonObject(new JsonObject {
        {"Event", "Start"},
        {"Time", Epoch.Time}
      });
    }

    public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
      if (TrialLog == null) { BeginTrialLogger(); }
      var result = taskTrialResult as DmccAxCptTaskTrialResult;
      // The item is read when the result is logged, so this must run before the configurator moves
      // on to the next trial.
      DmccAxCptDatasetItem item = _itemConfigurator?.TrialConfig;
      // Each reaction time is the response time minus the moment its answer window opened, e.g.
      // 2.35 - 1.90 = 0.45; a timed-out answer logs -1.
      TrialLog.LogJsonObject(new JsonObject {
        {"Event", "Trial"},
        {"TrialN", item != null ? item.trialN : -1},
        {"TrialType", item?.trialType},
        {"Cue", item?.cue},
        {"Probe", item?.probe},
        {"CueCorrectResponse", item != null ? item.cueCorrectResponse : -1},
        {"ProbeCorrectResponse", item != null ? item.probeCorrectResponse : -1},
        {"CueResponse", result.firstResponse},
        {"CueTimedOut", result.firstResponseTimedOut},
        {"IsCueCorrect", result.isFirstResponseCorrect},
        {"CueReactionTime", result.firstResponseTimedOut ? -1 : result.firstResponseTime - result.firstResponseStartTime},
        {"ProbeResponse", result.secondResponse},
        {"ProbeTimedOut", result.secondResponseTimedOut},
        {"IsProbeCorrect", result.isSeceondResponseCorrect},
        {"ProbeReactionTime", result.secondResponseTimedOut ? -1 : result.secondResponseTime - result.secondResponseStartTime},
        {"PresentCueTime", result.presentCueTime},
        {"PresentBorderTime", result.presentBorderTime},
        {"PresentProbeTime", result.presentProbeTime}
      });
    }

    public override void EndTrialLogger() {
      if (TrialLog == null) { BeginTrialLogger(); }
      TrialLog.LogJsonObject(new JsonObject {
        {"Event", "End"},
        {"Time", Epoch.Time}
      });
    }
  }
}
