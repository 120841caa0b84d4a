/*
 * MuriHubTaskLogger links the hub task to three helpers. At setup it copies the stage and script
 * context from the logging meta into the trial and summary loggers. On each result it feeds the
 * trial logger and then the accumulator, and at the end it closes the trial log before passing the
 * accumulator's output to the summary. SetupLoggers must run before the first result, because the
 * trial log is opened with whatever context the trial logger holds at that moment. Both the trial
 * log and the accumulator output are created on the first result, so a run with no results writes
 * neither log.
 */
using JALVOTIA.Core;
using LightJson;
using RALNOFEN.Utility;
using TaskPattern;

namespace NewMuriHub {
    /// <summary>
    /// The hub task's logging: each part's result goes to the trial log and the accumulator; at
    /// the end the trial log closes and the summary goes to the battery log. Both carry the stage
    /// and script context of the logging meta.
    /// </summary>
    public class MuriHubTaskLogger : CoreTaskLogger {
        public override void SetupLoggers(double startTime) {
            // A meta that is not a PartLoggingMeta gives null here, and both loggers then hold
            // null context objects.
            var meta = LoggingMeta as PartLoggingMeta;
            if (TrialLogger is MuriHubTrialLogger trialLogger) {
                trialLogger.serializedStageInfo = meta?.serializedBatteryStageInfo;
                trialLogger.serializedScriptContext = meta?.serializedScriptingContext;
            }
            if (TaskSummaryLogger is MuriHubSummaryLogger summaryLogger) {
                summaryLogger.serializedScriptContext = meta?.serializedScriptingContext;
                // The summary's start time is taken at setup, not at the first result.
                summaryLogger.startTime = Epoch.Time;
            }
        }

        public override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
            TrialLogger?.AddResults(taskTrialResult, trialOutput);
            TaskAccumulator?.AddResults(taskTrialResult, trialOutput);
        }

        public override void FinalizeLoggers() {
            (TrialLogger as MuriHubTrialLogger)?.EndTrialLogger();
            // The End event is written before the summary. With no accumulator, or no results, the
            // summary logger receives null and writes nothing.
            TaskSummaryLogger?.Finalize(TaskAccumulator?.Output());
        }
    }

    /// <summary>
    /// The log "MuriHubTrial": a Start event, one Trial event a part, an End event.
    /// </summary>
    public class MuriHubTrialLogger : GeneralTaskTrialLogger {
        public JsonObject serializedStageInfo;
        public JsonObject serializedScriptContext;
        private GeneralPartLog _log;

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
            if (_log == null) {
                _log = LogManager.CreateGeneralLog("MuriHubTrial", serializedStageInfo, serializedScriptContext);
                _log.LogJsonObject(new JsonObject { { "Event", "Start" }, { "Time", Epoch.Time } });
            }
            // The cast throws for any result type other than MuriHubTaskTrialResult. On the first
            // call, the Start event has already been written by this point.
            var result = (MuriHubTaskTrialResult)taskTrialResult;
            _log.LogJsonObject(new JsonObject {
                { "Event", "Trial" },
                { "TrialNumber", result.trialNumber },
                { "Part", result.part },
                { "Completed", result.isCorrect },
                { "Quit", result.quit },
                { "TimedOut", result.timedOut },
                { "ResponseTime", result.responseTime }
            });
        }

        public void EndTrialLogger() {
            _log?.LogJsonObject(new JsonObject { { "Event", "End" }, { "Time", Epoch.Time } });
        }
    }

    /// <summary>
    /// The hub's entry "MuriHub" in the battery log; nothing when no part ran.
    /// </summary>
    public class MuriHubSummaryLogger : GeneralTaskSummaryLogger {
        public JsonObject serializedScriptContext;
        public double startTime;

        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput) {
            if (!(accumulatorOutput is MuriHubAccumulatorOutput output)) {
                return;
            }
            LogManager.GetBatteryLog().LogJsonObject("MuriHub", startTime, new JsonObject {
                { "Parameters", serializedScriptContext },
                { "TotalParts", output.totalParts },
                { "NumCompleted", output.completed },
                { "NumQuit", output.quit },
                { "NoResponse", output.noResponse },
                { "StartTime", startTime },
                { "EndTime", Epoch.Time }
            });
        }
    }

    public class MuriHubAccumulator : GeneralTaskAccumulator {
        private MuriHubAccumulatorOutput _output;

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
            var result = (MuriHubTaskTrialResult)taskTrialResult;
            if (_output == null) {
                _output = new MuriHubAccumulatorOutput();
            }
            // Each flag is counted on its own, so one result can raise several counts. For
            // example, three results that are completed, quit and timed out give totalParts 3 and
            // 1 in each other count. A part that both quit and timed out adds 1 to quit and 1 to
            // noResponse.
            _output.totalParts++;
            if (result.isCorrect) {
                _output.completed++;
            }
            if (result.quit) {
                _output.quit++;
            }
            if (result.timedOut) {
                _output.noResponse++;
            }
        }

        public override ITaskAccumulatorOutput Output() {
            return _output;
        }
    }

    public class MuriHubAccumulatorOutput : ITaskAccumulatorOutput {
        public int totalParts;
        public int completed;
        public int quit;
        public int noResponse;
    }
}
