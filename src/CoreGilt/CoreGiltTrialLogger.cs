/*
 * Writes a general log for the trial phase of this task: a start event, one event for each trial
 * with the stimulus and timing details, abort events, and an end event. AddResults opens the log
 * itself if BeginTrialLogger has not run. SetConfigurator must be called first, because stimulus
 * details are read from the item configurator's current Stim.
 */
using System;
using System.Globalization;
using RALNOFEN.IO;
using RALNOFEN.Log;
using RALNOFEN.Utility;
using LightJson;
using MoreMountains.Feedbacks;
using TaskPattern;
using UnityEngine;

namespace CoreGilt {
    // Put class-level logging related properties here
    // I find these simplify the AddResults function
    public class CoreGiltTrialLogger : EFMat.EFMatTrialLogger {
        private GeneralPartLog TrialLog;
        private GeneralPartLog ActionLog;
        private CoreGiltTaskConfig taskConfigurator;
        private CoreGiltItemConfigurator itemConfigurator;
        /// <summary>
        /// Opens the log with the fixed name "CoreGiltTrial" and writes a start event holding the
        /// epoch time and a UTC date string.
        /// </summary>
        public override void BeginTrialLogger() {
            string LogName = "CoreGiltTrial";
            TrialLog = LogManager.CreateGeneralLog(LogName, serializedStageInfo, serializedScriptContext);
            TrialLog.LogJsonObject(new JsonObject {
                { "Event", "Start"},
                { "Time", Epoch.Time},
                { "Date", GetDateTimeStringNow()}
            });
        }

        private string GetDateTimeStringNow() {
            // Formats the date with the invariant culture so the string is the same whatever the
            // device locale, for example "03/15/2024 14:05:09 UTC".
            return DateTime.UtcNow.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " UTC";
        }
        
        public override void AddResults(TaskPattern.ITaskTrialResult taskTrialResult, TaskPattern.ITaskTrialOutput trialOutput) {
            // Put any required AddResults handling here
            CoreGiltTaskTrialResult trialResult = taskTrialResult as CoreGiltTaskTrialResult;
            // Opens the log on demand, so a start event is written even if BeginTrialLogger was
            // never called.
            if (TrialLog == null) {
                BeginTrialLogger();
            }

            // The stimulus logged is the one the configurator holds when this runs, so this must
            // run before the configurator moves on to the next trial.
            CoreGiltStimuliConfig stimConfig = itemConfigurator.Stim.trialConfig.stimulus;
            // Each time is logged in three forms: raw, hardware (HW), and hardware passed through
            // CalculateAdjustedInputTime (HWA). The hardware reaction time is computed with a
            // factor of 1000 rather than 1.
            TrialLog.LogJsonObject(new JsonObject {
                { "Event", "Trial"},
                { "Stimulus", new JsonObject {
                    {"Id", stimConfig.id},
                    {"Set", stimConfig.set},
                    {"Letter", stimConfig.letter},
                    {"Fragmentation", stimConfig.fragmentation},
                    {"Difficulty", stimConfig.difficulty},
                } },
                { "Response", trialResult.response },
                { "CorrectResponse", trialResult.correctResponse },
                { "IsCorrect", trialResult.isCorrect },
                { "TimedOut", trialResult.timedOut },
                { "PresentationTime", trialResult.presentationTime},
                { "ResponseStartTime", trialResult.responseStartTime },
                { "ResponseStartTimeHW", trialResult.responseStartTimeHW},
                { "ResponseStartTimeHWA", GeneralTaskTrialLogger.CalculateAdjustedInputTime(trialResult.responseStartTimeHW) },

                { "ResponseTime", trialResult.responseTime },
                { "ResponseTimeHW", trialResult.responseTimeHW },
                { "ResponseTimeHWA", GeneralTaskTrialLogger.CalculateAdjustedInputTime(trialResult.responseTimeHW) },

                { "ReactionTime", GeneralTaskTrialLogger.CalculateReactionTime(trialResult.responseStartTime, trialResult.responseTime, trialResult.timedOut, 1f)},
                { "ReactionTimeHW", GeneralTaskTrialLogger.CalculateReactionTime(trialResult.responseStartTimeHW, trialResult.responseTimeHW, trialResult.timedOut, 1000f)},
            });
        }

        public override void AddAbortRequest(AbortRequest request) {
            // Expects TrialLog to have been created by BeginTrialLogger or an earlier AddResults;
            // the abort type is written as its enum name.
            TrialLog.LogJsonObject(new JsonObject {
                { "Event", "Abort"},
                { "Type", request.requestType.ToString()},
                { "Reason", request.reason},
                { "Time", Epoch.Time}
            });
        }

        public override void EndTrialLogger() {
            // Like AddAbortRequest, this needs the log to have been opened already.
            TrialLog.LogJsonObject(new JsonObject {
                { "Event", "End"},
                { "Time", Epoch.Time},
                { "Date", GetDateTimeStringNow()}
            });
        }

        /// <summary>
        /// Both references must be set before the first AddResults; only the item configurator is
        /// read in this logger.
        /// </summary>
        public void SetConfigurator(CoreGiltItemConfigurator itemConfig, CoreGiltTaskConfig taskConfig) {
            taskConfigurator = taskConfig;
            itemConfigurator = itemConfig;
        }
    }
}
