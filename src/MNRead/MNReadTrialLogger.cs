/*
 * Writes reading-trial events to a general log named "MNReadTrial". The first AddResults call
 * creates the log with serializedStageInfo and writes a Start event with StartTime. Every call
 * writes a Trial event, and EndTrialLogger writes an End event with the current epoch time.
 * MNReadTask sets StartTime and serializedStageInfo in SetupLoggers, before any results arrive.
 */
using RALNOFEN.Audio;
using RALNOFEN.Utility;
using EFMat;
using JsonEx;
using LightJson;
using TaskPattern;
using UnityEngine;

using LightJson.Serialization;

namespace MNRead
{
    public class MNReadTrialLogger : GeneralTaskTrialLogger
    {
        private GeneralPartLog TrialLog;

        public string LogName
        {
            get { return "MNReadTrial"; }
        }

        private double _startTime;

        public double StartTime
        {
            // A stored time of zero or less reads as -1. An unset field, which is 0, therefore
            // logs -1.
            get => _startTime <= 0 ? -1 : _startTime;
            set => _startTime = value;
        }

        public JsonObject serializedStageInfo;

        public void BeginTrialLogger()
        {
            TrialLog =
                LogManager.CreateGeneralLog(LogName, serializedStageInfo, null, null);
            TrialLog.LogJsonObject(new JsonObject()
            {
                {"Event", "Start"},
                {"Time", StartTime}
            });
        }

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            // The log is created on first use, so the Start event appears just before the first
            // trial.
            if (TrialLog == null)
            {
                BeginTrialLogger();
            }
            MNReadTaskTrialResult results = taskTrialResult as MNReadTaskTrialResult; 
            TrialLog.LogJsonObject(new JsonObject()
            {
                {"Event", "Trial"},
                { "TrialNumber", results.trialNum},
                { "IsCorrect", results.isCorrect},
                { "ResponseTime", results.timedOut ? -1 : results.responseTime },
                { "TimedOut", results.timedOut }
            });
        }

        /// <summary>
        /// Expects TrialLog to have been created by an earlier AddResults call.
        /// </summary>
        public void EndTrialLogger()
        {
            TrialLog.LogJsonObject(new JsonObject()
            {
                {"Event", "End"},
                {"Time", Epoch.Time}
            });
        }
    }
}
