/*
 * Writes a Pipes run's events as JSON objects into one log file shared through a static field, so
 * only one log is open at a time. CreateNewAssessmentLogFile must come first: it closes any open
 * log, opens a new one under the assessment name with "_SpatialRelease" appended, and writes a
 * Start event. Before that call, and after ClearAllLogs, every event is dropped without error.
 * Each public method builds its payload and hands it to Log, which stamps the Event name and the
 * Time onto it before writing.
 */
using LightJson;
using RALNOFEN.Utility;
using Stimuli.SpatialRelease;

namespace Stimuli.Pipes
{
    /// <summary>
    /// The exhaustive log of a Pipes run (written when the SpatialReleaseLogging setting is on):
    /// one log an assessment run, one entry an event, named by "Event".
    /// </summary>
    public static class SpatialReleaseLogManager
    {
        /// <summary>
        /// The open log. It is null before the first file is created and after ClearAllLogs, and
        /// while it is null Log returns without writing.
        /// </summary>
        private static GeneralPartLog log;

        /// <summary>
        /// Closes the log of the previous run.
        /// </summary>
        public static void ClearAllLogs()
        {
            // The null-conditional call makes a clear with no open log do nothing. The field is
            // then set to null so that later events are not sent to a closed file.
            log?.CloseFile();
            log = null;
        }

        public static void CreateNewAssessmentLogFile(double time, string assessmentName, TaskType taskType, AssessmentInfo assessment, JsonObject scriptContext)
        {
            // Closing first means events logged from here on go only to the new file and not to
            // the previous run's file.
            ClearAllLogs();
            log = LogManager.CreateNewAssessmentLogFile(assessmentName + "_SpatialRelease", taskType, assessment, scriptContext);
            // The Start entry carries an empty payload; Log adds its Event and Time keys.
            Log("Start", time, new JsonObject());
        }

        public static void LogPipesStartTaskDate(string date, double logTime) =>
            Log("StartTaskDate", logTime, new JsonObject { ["Date"] = date });

        public static void LogPipesFinishRunDate(string date, double logTime) =>
            Log("FinishRunDate", logTime, new JsonObject { ["Date"] = date });

        public static void LogPipesFinishRoundDate(string date, double logTime) =>
            Log("FinishRoundDate", logTime, new JsonObject { ["Date"] = date });

        public static void LogPipesStartNewGrid(double time, JsonArray solvedGrid, JsonArray correct) =>
            Log("StartNewGrid", time, new JsonObject { ["SolvedGrid"] = solvedGrid, ["Correct"] = correct });

        public static void LogPipesNewGrid(double time, JsonArray solvedGrid, JsonArray correct) =>
            Log("NewGrid", time, new JsonObject { ["SolvedGrid"] = solvedGrid, ["Correct"] = correct });

        public static void LogPipesListenPressed(double startTime) => Log("ListenPressed", startTime, new JsonObject());

        public static void LogPipesBoostPressed(double time) => Log("BoostPressed", time, new JsonObject());

        public static void LogPipesGridComplete(double time, bool gridSolved) =>
            Log("GridComplete", time, new JsonObject { ["GridSolved"] = gridSolved });

        /// <summary>
        /// Unlike the other events, this one is stamped with Epoch.Time at the moment of the call
        /// instead of a time passed in by the caller.
        /// </summary>
        public static void LogPipesAlgorithmComplete(JsonArray thresholds) =>
            Log("AlgorithmComplete", Epoch.Time, new JsonObject { ["Thresholds"] = thresholds });

        /// <summary>
        /// The levels and spatial offsets are logged side by side for the target and for maskers A
        /// and B. The same Trial, Grid and GridTrial counters appear in the matching Trial entry,
        /// which lets the two entries be paired.
        /// </summary>
        public static void LogPipesTrialStimuli(double startTime, int trial, int grid, int gridTrial,
            JsonObject targetTrackInfo, JsonObject maskerATrackInfo, JsonObject maskerBTrackInfo,
            double targetLevels, double maskerALevels, double maskerBLevels,
            double targetSpatialOffset, double maskerASpatialOffset, double maskerBSpatialOffset,
            JsonObject stimulusParameterLog, JsonObject metaData) =>
            Log("TrialStimuli", startTime, new JsonObject
            {
                ["Trial"] = trial,
                ["Grid"] = grid,
                ["GridTrial"] = gridTrial,
                ["TargetInfo"] = targetTrackInfo,
                ["MaskerAInfo"] = maskerATrackInfo,
                ["MaskerBInfo"] = maskerBTrackInfo,
                ["TargetLevel"] = targetLevels,
                ["MaskerALevel"] = maskerALevels,
                ["MaskerBLevel"] = maskerBLevels,
                ["TargetSpatialOffset"] = targetSpatialOffset,
                ["MaskerASpatialOffset"] = maskerASpatialOffset,
                ["MaskerBSpatialOffset"] = maskerBSpatialOffset,
                ["Parameters"] = stimulusParameterLog,
                ["AlgorithmMetaData"] = metaData
            });

        /// <summary>
        /// The response color and number are stored as enum member names; for example,
        /// SelectionNumber._3 is written as "_3" and not as its value 2.
        /// </summary>
        public static void LogPipesTrial(double time, int trial, int grid, int gridTrial,
            SelectionColor responseColor, SelectionNumber responseNumber, bool correctResponse,
            double responseTime, double presentationTime, JsonObject stimulusParameterLog, JsonObject metaData) =>
            Log("Trial", time, new JsonObject
            {
                ["Trial"] = trial,
                ["Grid"] = grid,
                ["GridTrial"] = gridTrial,
                ["ResponseColor"] = responseColor.ToString(),
                ["ResponseNumber"] = responseNumber.ToString(),
                ["CorrectResponse"] = correctResponse,
                ["ResponseTime"] = responseTime,
                ["PresentationTime"] = presentationTime,
                ["Parameters"] = stimulusParameterLog,
                ["AlgorithmMetaData"] = metaData
            });

        private static void Log(string eventName, double time, JsonObject data)
        {
            if (log == null) return;
            // Event and Time are written into the caller's own object and overwrite any keys of
            // the same name it already holds.
            data["Event"] = eventName;
            data["Time"] = time;
            log.LogJsonObject(data);
        }
    }
}
