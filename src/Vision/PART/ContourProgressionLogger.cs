/*
 * Records a contour progression run as a sequence of JSON events in one general part log. The
 * constructor creates the log from the serialized stage info and script context, then writes the
 * Start entry. Each later method appends one entry carrying its event name, the current epoch time
 * and that event's own fields. The single log field is the only shared state, so entries land in
 * the order the caller makes the calls, and LogEnd writes the End entry that closes the run.
 */
using RALNOFEN.Utility;
using LightJson;
using Stimuli;

namespace Vision.PART
{
    /// <summary>
    /// One general log per controller. Every entry carries "Event" and "Time", which order the
    /// entries within a run.
    /// </summary>
    public class ContourProgressionLogger
    {
        /// <summary>
        /// Assigned once in the constructor; every logging method appends to this same log.
        /// </summary>
        private GeneralPartLog log;

        public ContourProgressionLogger(ProgressionSubBatteryStageInfo stageInfo, RALNOFEN.Scripting.GlobalRuntimeContext scriptContext)
        {
            // The serialized stage info and script context are given to the log when it is
            // created, so they are not repeated in each entry.
            this.log = LogManager.CreateGeneralLog(
                "ContourProgression",
                stageInfo.Serialize(),
                scriptContext.Serialize());

            // Written during construction, so every log begins with Start before any session or
            // task event.
            this.log.LogJsonObject(new JsonObject
                                   {
                                       { "Event", "Start" },
                                       { "Time", Epoch.Time }
                                   });
        }

        public void LogSessionStarting(ContourProgressionController.SavedState state)
        {
            this.log.LogJsonObject(new JsonObject
                                   {
                                       { "Event", "SessionStarting" },
                                       { "Time", Epoch.Time },
                                       { "SaveState", state.ToLogObject() }
                                   });
        }

        public void LogShowResultsStage(VisionResultsStageInfo resultsStage)
        {
            // Results?.GetType().Name records only the results' type name, or null when the stage
            // has no results object.
            this.log.LogJsonObject(new JsonObject
                                   {
                                       { "Event", "ShowResultsStage" },
                                       { "Time", Epoch.Time },
                                       { "Stage", resultsStage.DisplayName },
                                       { "Results", resultsStage.Results?.GetType().Name }
                                   });
        }

        public void LogStartTaskStage(GaborContourTaskStageInfo taskStage, int progStageIndex, int progNodeIndex, int progNodeTestIndex, int difficultyModifier)
        {
            // The three progression indexes and the difficulty modifier come from the caller as
            // they are. The enum fields go through ToSerializationString, which is the enum's
            // ToString, so the contour is logged as text such as "Circle_General".
            this.log.LogJsonObject(new JsonObject
                                   {
                                       { "Event", "StartTaskStage" },
                                       { "Time", Epoch.Time },
                                       { "ProgressionStageIndex", progStageIndex },
                                       { "ProgressionNodeIndex", progNodeIndex },
                                       { "ProgressionNodeTestIndex", progNodeTestIndex },
                                       { "DifficultyModifier", difficultyModifier },
                                       { "Contour", taskStage.Contour.ToSerializationString() },
                                       { "Parameter", taskStage.Parameter.ToSerializationString() },
                                       { "Regeneration", taskStage.Regeneration.ToSerializationString() },
                                       { "InducerMultiplier", taskStage.InducerMultiplier },
                                       { "EnableDistractor", taskStage.EnableDistractor }
                                   });
        }

        public void LogFinishTaskStage(double finalResult, double passThreshold, bool outcome, int successfulTaskCount, int totalTaskCount, int difficultyModifier)
        {
            // Passed is the outcome the caller decided; this method does not compare Result with
            // PassThreshold.
            this.log.LogJsonObject(new JsonObject
                                   {
                                       { "Event", "FinishTaskStage" },
                                       { "Time", Epoch.Time },
                                       { "Result", finalResult },
                                       { "PassThreshold", passThreshold },
                                       { "Passed", outcome },
                                       { "SuccessfulTaskCount", successfulTaskCount },
                                       { "TotalTaskCount", totalTaskCount },
                                       { "DifficultyModifier", difficultyModifier }
                                   });
        }

        public void LogSessionFinishing(ContourProgressionController.SavedState state, float overallWinRate, int rollback)
        {
            // The rollback argument is stored under the key "StageChange", and the saved state is
            // logged in its ToLogObject form.
            this.log.LogJsonObject(new JsonObject
                                   {
                                       { "Event", "SessionFinishing" },
                                       { "Time", Epoch.Time },
                                       { "WinRate", overallWinRate },
                                       { "StageChange", rollback },
                                       { "SaveState", state.ToLogObject() }
                                   });
        }

        public void LogEnd()
        {
            // The closing entry of a run; it has only the event name and the time.
            this.log.LogJsonObject(new JsonObject
                                   {
                                       { "Event", "End" },
                                       { "Time", Epoch.Time }
                                   });
        }
    }
}
