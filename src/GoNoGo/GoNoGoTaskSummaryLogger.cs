/*
 * Writes one summary record for the whole task to the battery log. The start time is taken when
 * the logger is constructed. Finalize takes the accumulator's output and maps its totals, together
 * with the serialized script parameters, into a JSON object. That object is stored under a label
 * chosen from the task parameters.
 */
using RALNOFEN.Scripting;
using EFMat;
using GoNoGo;
using LightJson;
using Stimuli;
using _Tasks._EFMat.Shared.GTP;
using TaskPattern;
using RALNOFEN.Utility;

namespace GoNoGo
{
    public class GoNoGoTaskSummaryLogger : GeneralTaskSummaryLogger
    {
        private GeneralTaskSummaryLogger _summaryLog;
        private GoNoGoTaskStageInfo _stageInfo;
        private GlobalRuntimeContext _scriptContext;
        private GoNoGoTaskConfig _taskConfig;
        private double _startTime;

        public GoNoGoTaskSummaryLogger(GoNoGoTaskStageInfo stageInfo, AssessmentInfo assessmentInfo, GlobalRuntimeContext scriptContext, GoNoGoTaskConfig taskConfig)
        {
            _stageInfo = stageInfo;
            _scriptContext = scriptContext;
            _startTime = Epoch.Time;
            _taskConfig = taskConfig;
        }

        /// <summary>
        /// Writes the final summary log.
        /// </summary>
        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            // Nothing is written when this cast yields null.
            var output = accumulatorOutput.CastToConcreteType<GoNoGoTaskAccumulatorOutput>();
            if(output == null)
            {
                return;
            }

            // Hits counts every correct collectible, including correct rejections, so Hits plus
            // Misses equals TotalTrials.
            var json = new JsonObject
            {
                ["TotalTrials"] = output.TotalCollectibleTrials,
                ["Hits"] = output.TotalCorrectCollectibles,
                ["Misses"] = output.TotalIncorrectCollectibles,
                ["FalseAlarms"] = output.TotalFalseAlarms,
                ["CorrectRejections"] = output.TotalCorrectRejections,
                ["TotalCorrectNavs"] = output.TotalCorrectNavs,
                ["TotalIncorrectNavs"] = output.TotalIncorrectNavs,
                ["TotalAccuracy"] = output.TotalAccuracy,
                ["Parameters"] = _scriptContext.Serialize(),
            };

            // This holds the label passed to LogJsonObject: BasicRT for SimpleRTTaskParameters and
            // GoNoGo for any other parameters.
            var duration = _taskConfig.TaskParameters is SimpleRTTaskParameters ? "BasicRT" : "GoNoGo";

            var log = LogManager.GetBatteryLog();

            // The record is stamped with the start time captured in the constructor, not the time
            // Finalize runs.
            log.LogJsonObject(duration, _startTime, json);
        }
    }
}
