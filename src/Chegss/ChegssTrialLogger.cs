/*
 * Writes the Chegss trial log as JSON events: a Start event, one Trial event per result and an End
 * event. AddResults takes the response and timing fields from the result and the stimulus from the
 * item configurator given through SetConfigurator, so that call has to come before the first
 * result.
 */
using System;
using System.Globalization;
using LightJson;
using RALNOFEN.Utility;
using TaskPattern;

namespace Chegss {
    public class ChegssTrialLogger : EFMat.EFMatTrialLogger {
        private GeneralPartLog TrialLog;
        private ChegssItemConfigurator itemConfigurator;

        public override void BeginTrialLogger() {
            // Creating the log here also writes its Start event. AddResults and EndTrialLogger
            // call this themselves when no log exists yet, so each new log opens with Start.
            TrialLog = LogManager.CreateGeneralLog("ChegssTrial", serializedStageInfo, serializedScriptContext, null, false);
            TrialLog.LogJsonObject(new JsonObject() {
                { "Event", "Start" },
                { "Time", Epoch.Time },
                { "Date", DateNow() }
            });
        }

        /// <summary>
        /// Invariant culture keeps this month/day/year, 24-hour text the same whatever the device
        /// locale, with UTC appended.
        /// </summary>
        private static string DateNow() =>
            DateTime.UtcNow.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " UTC";

        /// <summary>
        /// Reads the configurator's current trial, so it runs before the configurator moves on.
        /// </summary>
        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
            if (TrialLog == null) {
                BeginTrialLogger();
            }
            var output = (ChegssTaskTrialResult) taskTrialResult;
            // The trial number and stimulus come from the configurator's current trial, not from
            // the result.
            ChegssStimuliConfig stimulus = itemConfigurator.Stim.trialConfig.stimulus;
            TrialLog.LogJsonObject(new JsonObject() {
                { "Event", "Trial" },
                { "TrialNumber", itemConfigurator.TrialIndex },
                { "StimulusId", stimulus.id },
                { "StimulusFile", stimulus.file },
                { "Mask", stimulus.maskAudioClip == null ? "" : stimulus.maskAudioClip.name },
                { "Response", output.response },
                { "CorrectResponse", output.correctResponse },
                { "IsCorrect", output.isCorrect },
                { "TimedOut", output.timedOut },
                { "PresentationTime", output.presentationTime },
                { "ResponseStartTime", output.responseStartTime },
                { "ResponseTime", output.responseTime },
                { "ReactionTime", GeneralTaskTrialLogger.CalculateReactionTime(output.responseStartTime, output.responseTime, output.timedOut, 1.0) },
                { "ReactionTimeHW", GeneralTaskTrialLogger.CalculateReactionTime(output.responseStartTimeHW, output.responseTimeHW, output.timedOut, 1000.0) }
            });
        }

        public override void EndTrialLogger() {
            if (TrialLog == null) {
                BeginTrialLogger();
            }
            TrialLog.LogJsonObject(new JsonObject() {
                { "Event", "End" },
                { "Time", Epoch.Time },
                { "Date", DateNow() }
            });
        }

        public void SetConfigurator(ChegssItemConfigurator itemConfig, ChegssTaskConfig taskConfig) {
            itemConfigurator = itemConfig;
        }
    }
}
