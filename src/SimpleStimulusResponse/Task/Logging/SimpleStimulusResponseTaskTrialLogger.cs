/*
 * Builds one trial log per run from state handed in by setters: the item configurator for trial
 * numbers, three event loggers for the begin, trial and end sections, a logging config that picks
 * instructions and keys, and the stage info and script context the log is created with.
 * AddResults, AddAbortRequest and EndTrialLogger each call OpenLog first, so the Begin entry comes
 * before their own. EndTrialLogger writes End and closes the file, so it goes last. The setters
 * must run before the first OpenLog, because the log and its Begin section are made only once.
 */
using System;
using System.Globalization;
using LightJson;
using RALNOFEN.Utility;
using SimpleStimulusResponse.Task.ItemConfigurator;
using SimpleStimulusResponse.Task.Logging.Events;
using SimpleStimulusResponse.Task.Logging.Instructions;
using SimpleStimulusResponse.Task.Task;
using TaskPattern;

namespace SimpleStimulusResponse.Task.Logging
{
    /// <summary>
    /// Writes a task run's trial log (its own file, named by logName): a "Begin" entry with the
    /// begin events, one "Trial" entry a trial with its result and trial events, and an "End"
    /// entry. The log is opened on the first trial, or at the end when no trial ran.
    /// </summary>
    public class SimpleStimulusResponseTaskTrialLogger : GeneralTaskTrialLogger
    {
        public string logName = "SimpleStimulusResponseTrial";

        private GeneralPartLog _trialLog;
        private SimpleStimulusResponseTaskItemConfigurator _itemConfigurator;
        private SimpleStimulusResponseTaskConfig _taskConfig;
        private SimpleStimulusResponseEventLogger _beginEventLogger;
        private SimpleStimulusResponseEventLogger _trialEventLogger;
        private SimpleStimulusResponseEventLogger _endEventLogger;
        private SimpleStimulusResponseTaskLoggingConfig _loggingConfig;
        private JsonObject _serializedStageInfo;
        private JsonObject _serializedScriptContext;

        public GeneralPartLog TrialLog => _trialLog;

        public void SetItemAndTaskConfigurator(SimpleStimulusResponseTaskItemConfigurator itemConfigurator, SimpleStimulusResponseTaskConfig taskConfig)
        {
            _itemConfigurator = itemConfigurator;
            _taskConfig = taskConfig;
        }

        public void SetEventLoggers(SimpleStimulusResponseEventLogger begin, SimpleStimulusResponseEventLogger trial, SimpleStimulusResponseEventLogger end)
        {
            _beginEventLogger = begin;
            _trialEventLogger = trial;
            _endEventLogger = end;
        }

        public void SetSerializedStageInfoAndScriptContext(JsonObject stageInfo, JsonObject scriptContext)
        {
            _serializedStageInfo = stageInfo;
            _serializedScriptContext = scriptContext;
        }

        public void SetLoggingConfig(SimpleStimulusResponseTaskLoggingConfig loggingConfig)
        {
            _loggingConfig = loggingConfig;
        }

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            // The base record goes in first; OpenLog then writes Begin only if nothing has opened
            // the log yet.
            AddRecord(new GeneralTaskTrialLoggerRecord { trialOutput = trialOutput });
            OpenLog();

            // A result of another type gives null, and the entry is then written with only its
            // identifying fields and events.
            var result = taskTrialResult as SimpleStimulusResponseTaskTrialResult;
            // TrialNumber is -1 when no item configurator was set, and PresentationID is null when
            // the configurator or its current trial is missing.
            var entry = new JsonObject
            {
                { "Event", "Trial" },
                { "TrialNumber", _itemConfigurator?.TrialIndex ?? -1 },
                { "PresentationID", _itemConfigurator?.Trial?.presentationID },
                { "Time", Epoch.Time }
            };

            if (result != null)
            {
                entry["SelectedIndex"] = result.selectedIndex;
                entry["IsCorrect"] = result.isCorrect;
                entry["TimedOut"] = result.timedOut;
                entry["ResponseStartTime"] = result.responseStartTime;
                entry["ResponseTime"] = result.responseTime;
                // Reaction time is worked out twice, once from the software timestamps and once
                // from the hardware ones, each with the timeout flag passed along.
                entry["ReactionTime"] = CalculateReactionTime(result.responseStartTime, result.responseTime, result.timedOut);
                entry["ReactionTimeHW"] = CalculateReactionTime(result.responseStartTimeHW, result.responseTimeHW, result.timedOut);
                entry["RecordingPath"] = result.recordingPath;
            }

            // A null logging config or null trialKeys leaves every event in; otherwise only the
            // listed keys survive.
            entry["Events"] = SectionEvents(_trialEventLogger, _loggingConfig?.trialKeys);
            _trialLog.LogJsonObject(entry);
        }

        public override void AddAbortRequest(AbortRequest request)
        {
            // An abort before any trial still opens the log, so Begin comes before it.
            OpenLog();
            _trialLog.LogJsonObject(new JsonObject
            {
                { "Event", "Abort" },
                { "Type", request.requestType.ToString() },
                { "Reason", request.reason },
                { "Time", Epoch.Time }
            });
        }

        public void EndTrialLogger()
        {
            OpenLog();
            // End instructions go to the end event logger before its events are taken, so the End
            // section includes their effect.
            _endEventLogger?.ReceiveInstructions(_loggingConfig?.endInstructions);
            _trialLog.LogJsonObject(new JsonObject
            {
                { "Event", "End" },
                { "Time", Epoch.Time },
                { "Date", DateNow() },
                { "Events", SectionEvents(_endEventLogger, _loggingConfig?.endKeys) }
            });
            _trialLog.CloseFile();
        }

        private void OpenLog()
        {
            // _trialLog doubles as the opened flag: once it is set, later calls write no second
            // Begin entry.
            if (_trialLog != null) { return; }

            // Stage info and script context are read now, so values set after the first entry do
            // not reach this log.
            _trialLog = LogManager.CreateGeneralLog(logName, _serializedStageInfo, _serializedScriptContext, null, false);
            _beginEventLogger?.ReceiveInstructions(_loggingConfig?.beginInstructions);
            _trialLog.LogJsonObject(new JsonObject
            {
                { "Event", "Begin" },
                { "Time", Epoch.Time },
                { "Date", DateNow() },
                { "Events", SectionEvents(_beginEventLogger, _loggingConfig?.beginKeys) }
            });
        }

        /// <summary>
        /// The section's events with its instructions applied, only those under keys when keys are
        /// given.
        /// </summary>
        private static JsonObject SectionEvents(SimpleStimulusResponseEventLogger eventLogger, JsonArray keys)
        {
            // A missing event logger yields an empty section instead of failing.
            var events = eventLogger?.TakeEvents() ?? new JsonObject();
            if (keys == null) { return events; }

            var chosen = new JsonObject();
            // Keys absent from the events are skipped; for example, events A, B and C with keys C
            // and X give just C.
            foreach (var key in keys)
            {
                string name = (string) key;
                if (events.ContainsKey(name)) { chosen[name] = events[name]; }
            }
            return chosen;
        }

        private static string DateNow()
        {
            // The invariant culture keeps the month/day/year, 24-hour layout the same on every
            // device locale.
            return DateTime.UtcNow.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " UTC";
        }
    }
}
