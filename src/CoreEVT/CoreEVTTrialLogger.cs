/*
 * Writes one trial-level JSON log. It records a Start event when the log is created, a Trial event
 * per scored trial with stimulus, response, correctness and raw, hardware and adjusted times,
 * Abort events and an End event. AddResults opens the log lazily if BeginTrialLogger has not run.
 * It reads the stimulus from the item configurator given to SetConfigurator, so that call must
 * come before the first result.
 */
using System;
using RALNOFEN.Utility;
using EFMat;
using LightJson;
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;

namespace CoreEVT
{
    /// <summary>
    /// Logs behavioural data for the CoreEVT at the individual trial level.
    /// </summary>
    public class CoreEVTTrialLogger : EFMatTrialLogger
    {
        /// <summary>
        /// Created by BeginTrialLogger. AddAbortRequest and EndTrialLogger write to it directly, so
        /// one of BeginTrialLogger or AddResults must run before them, or they throw
        /// NullReferenceException.
        /// </summary>
        private GeneralPartLog TrialLog;
        private GeneralPartLog ActionLog;
        private CoreEVTTaskConfig taskConfigurator;
        private CoreEVTItemConfigurator itemConfigurator;

        public override void BeginTrialLogger()
        {
            var partType = "CoreEVTTrial";

            TrialLog = LogManager.CreateGeneralLog(partType,
                serializedStageInfo,
                serializedScriptContext);

            TrialLog.LogJsonObject(new JsonObject()
            {
                {"Event", "Start"},
                {"Time", Epoch.Time},
                {"Date", GetDateTimeStringNow()},
            });
        }

        private string GetDateTimeStringNow()
        {
            // Month/day/year with a 24-hour time and a " UTC" suffix; the invariant culture keeps
            // separators independent of the device locale.
            return $"{DateTime.UtcNow.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)} UTC";
        }

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            // The as cast gives null for any other result type, and the field reads below would
            // then throw.
            var taskTrialResult_E = taskTrialResult as CoreEVTTaskTrialResult;

            if (TrialLog == null)
            {
                BeginTrialLogger();
            }

            // The stimulus comes from the configurator's current item, not from the trial
            // argument, so the configurator must describe the trial being logged.
            var stim = itemConfigurator.Stim.trialConfig.stimulus;
            // Both reaction times come from the shared helper, using start time, response time and
            // the timeout flag. The hardware pair passes MILLISECONDS_PER_SECOND as its scale,
            // where the software pair passes 1.0.
            TrialLog.LogJsonObject(new JsonObject()
            {
                { "Event", "Trial" },
                { "Stimulus", new JsonObject()
                    {
                        { "Id", stim.id },
                        { "Set", stim.set },
                    }
                },
                { "Response", taskTrialResult_E.response },
                { "CorrectResponse", taskTrialResult_E.correctResponse },
                { "IsCorrect", taskTrialResult_E.isCorrect },
                { "TimedOut", taskTrialResult_E.timedOut },
                { "PresentationTime", taskTrialResult_E.presentationTime },
                { "ResponseStartTime", taskTrialResult_E.responseStartTime },
                { "ResponseStartTimeHW", taskTrialResult_E.responseStartTimeHW },
                { "ResponseStartTimeHWA", GeneralTaskTrialLogger.CalculateAdjustedInputTime(taskTrialResult_E.responseStartTimeHW) },
                { "ResponseTime", taskTrialResult_E.responseTime },
                { "ResponseTimeHW", taskTrialResult_E.responseTimeHW },
                { "ResponseTimeHWA", GeneralTaskTrialLogger.CalculateAdjustedInputTime(taskTrialResult_E.responseTimeHW) },
                { "ReactionTime", GeneralTaskTrialLogger.CalculateReactionTime(taskTrialResult_E.responseStartTime, taskTrialResult_E.responseTime, taskTrialResult_E.timedOut, 1.0) },
                { "ReactionTimeHW", GeneralTaskTrialLogger.CalculateReactionTime(taskTrialResult_E.responseStartTimeHW, taskTrialResult_E.responseTimeHW, taskTrialResult_E.timedOut, GeneralTaskTrialLogger.MILLISECONDS_PER_SECOND) },
            });
        }

        public override void AddAbortRequest(AbortRequest request)
        {
            TrialLog.LogJsonObject(new JsonObject()
            {
                {"Event", "Abort"},
                {"Type", request.requestType.ToString()},
                {"Reason", request.reason},
                {"Time", Epoch.Time},
            });
        }

        public override void EndTrialLogger()
        {
            TrialLog.LogJsonObject(new JsonObject()
            {
                {"Event", "End"},
                {"Time", Epoch.Time},
                {"Date", GetDateTimeStringNow()},
            });
        }

        /// <summary>
        /// Must be called before AddResults. The task config is only stored.
        /// </summary>
        public void SetConfigurator(CoreEVTItemConfigurator itemConfig, CoreEVTTaskConfig taskConfig)
        {
            taskConfigurator = taskConfig;
            itemConfigurator = itemConfig;
        }
    }
}
