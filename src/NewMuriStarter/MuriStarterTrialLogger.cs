using EFMat;
using LightJson;
using RALNOFEN.Utility;
using TaskPattern;

namespace NewMuriStarter {
/// <summary>
/// Writes a Start event, one Trial event per answered or timed-out trial, and an End event to the
/// task's general log ("NewMuriStarter").
/// </summary>
public class MuriStarterTrialLogger : EFMatTrialLogger {
    private GeneralPartLog TrialLog;

    public override void BeginTrialLogger() {
        TrialLog = LogManager.CreateGeneralLog(
            logName,
            serializedStageInfo,
            serializedScriptContext);

        TrialLog.LogJsonObject(new JsonObject {
            {"Event", "Start"},
            {"Time", Epoch.Time}
        });
    }

    /// <summary>
    /// A timed-out trial logs Response 0 and ReactionTime -1.
    /// </summary>
    public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
        if (TrialLog == null) {
            BeginTrialLogger();
        }
        var result = taskTrialResult as MuriStarterTaskTrialResult;
        TrialLog.LogJsonObject(new JsonObject {
            {"Event", "Trial"},
            {"TrialNumber", result.trialNumber},
            {"Stimulus", result.stimulus},
            {"ChoiceA", result.choiceA},
            {"ChoiceB", result.choiceB},
            {"CorrectResponse", result.correctResponse},
            {"Response", result.response},
            {"IsCorrect", result.isCorrect},
            {"TimedOut", result.timedOut},
            {"ResponseStartTime", result.responseStartTime},
            {"ResponseTime", result.timedOut ? -1 : result.responseTime},
            {"ReactionTime", result.timedOut ? -1 : result.responseTime - result.responseStartTime}
        });
    }

    /// <summary>
    /// A task that ran no trial opens and closes an empty log.
    /// </summary>
    public override void EndTrialLogger() {
        if (TrialLog == null) {
            BeginTrialLogger();
        }
        TrialLog.LogJsonObject(new JsonObject {
            {"Event", "End"},
            {"Time", Epoch.Time}
        });
    }
}
}
