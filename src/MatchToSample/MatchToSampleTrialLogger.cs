/*
 * Writes a per-trial JSON event log. It has a Start record, one Trial record per result with the
 * current stimuli and response timings, Abort records, and an End record. The trial number and
 * stimuli come from the item configurator, so SetConfigurator must be called first. The
 * configurator must still hold the trial being logged when AddResults runs. AddAbortRequest and
 * EndTrialLogger write straight to TrialLog, so BeginTrialLogger or a result must come before
 * them.
 */
using UnityEngine;
using TaskPattern;
using LightJson;
using RALNOFEN.Utility;
using System;
using System.Globalization;

namespace MatchToSample
{
    public class MatchToSampleTrialLogger : EFMat.EFMatTrialLogger
    {
        GeneralPartLog TrialLog;
        GeneralPartLog ActionLog;

        MatchToSampleTaskConfig taskConfigurator;
        MatchToSampleItemConfigurator itemConfigurator;

        public override void BeginTrialLogger()
        {
            string trialLogName = "MatchToSampleTrial";
            TrialLog = LogManager.CreateGeneralLog(trialLogName, serializedStageInfo, serializedScriptContext, null, false);
            TrialLog.LogJsonObject(new JsonObject()
            {
                { "Event", "Start" },
                { "Time", Epoch.Time },
                { "Date", GetDateTimeStringNow() }
            });
        }

        /// <summary>
        /// Uses UTC with a fixed format and the invariant culture, so the text does not change with
        /// the device locale.
        /// </summary>
        string GetDateTimeStringNow()
        {
            return DateTime.UtcNow.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " UTC";
        }

        public override void AddResults(TaskPattern.ITaskTrialResult taskTrialResult, TaskPattern.ITaskTrialOutput trialOutput)
        {
            var output = taskTrialResult as MatchToSampleTaskTrialResult;
            // Opens the log, with its Start record, the first time a result arrives if
            // BeginTrialLogger was not called.
            if (TrialLog == null)
            {
                BeginTrialLogger();
            }

            // We only need to log trial-specific data, since config data is already logged at the start of the run
            var trialIndex = itemConfigurator.TrialIndex;

            // Reads the configurator's current Stim, so Stim must be non-null for the trial being
            // logged.
            var stimuli = itemConfigurator.Stim.trialConfig.stimulus;
            var stimuliArray = new JsonArray();

            // Each stimulus becomes one JSON object with its id, type, stimType and file.
            foreach (var config in stimuli)
            {
                stimuliArray.Add(new JsonObject()
                {
                    { "Id", config.id},
                    { "Type", config.type},
                    { "StimType", config.stimType},
                    { "File", config.file},
                });
            }
            // Reaction time is computed twice: with scale 1.0 for the regular timestamps and
            // 1000.0 for the hardware ones. The HWA fields pass the hardware times through
            // CalculateAdjustedInputTime.
            TrialLog.LogJsonObject(new JsonObject()
            {
                { "Event", "Trial" },
                { "TrialNumber", itemConfigurator.TrialIndex},
                { "Stimulus", stimuliArray },
                { "Response", output.response },
                { "CorrectResponse", output.correctResponse },
                { "IsCorrect", output.isCorrect },
                { "TimedOut", output.timedOut },
                { "PresentationTime", output.presentationTime },
                { "ResponseStartTime", output.responseStartTime },
                { "ResponseStartTimeHW", output.responseStartTimeHW },
                { "ResponseStartTimeHWA", GeneralTaskTrialLogger.CalculateAdjustedInputTime(output.responseStartTimeHW) },
                { "ResponseTime", output.responseTime },
                { "ResponseTimeHW", output.responseTimeHW },
                { "ResponseTimeHWA", GeneralTaskTrialLogger.CalculateAdjustedInputTime(output.responseTimeHW) },
                { "ReactionTime", GeneralTaskTrialLogger.CalculateReactionTime( output.responseStartTime, output.responseTime, output.timedOut, 1.0) },
                { "ReactionTimeHW", GeneralTaskTrialLogger.CalculateReactionTime( output.responseStartTimeHW, output.responseTimeHW, output.timedOut, 1000.0) }
            });
        }

        public override void AddAbortRequest(AbortRequest request)
        {
            // Writes directly to TrialLog, which stays null until BeginTrialLogger or AddResults
            // has run.
            TrialLog.LogJsonObject(new JsonObject()
            {
                { "Event", "Abort" },
                { "Type", request.requestType.ToString() },
                { "Reason", request.reason },
                { "Time", Epoch.Time }
            });
        }

        public override void EndTrialLogger()
        {
            TrialLog.LogJsonObject(new JsonObject()
            {
                { "Event", "End" },
                { "Time", Epoch.Time },
                { "Date", GetDateTimeStringNow() }
            });
        }
        /// <summary>
        /// Both references are stored, but AddResults reads only the item configurator.
        /// </summary>
        public void SetConfigurator(MatchToSampleItemConfigurator itemConfig, MatchToSampleTaskConfig taskConfig)
        {
            taskConfigurator = taskConfig;
            itemConfigurator = itemConfig;
        }
    }
}
