/*
 * Writes one summary record for the foraging task when Finalize receives the accumulator output.
 * Trial counts, the serialized script parameters and the assessment's threshold outputs go into a
 * JSON object logged to the battery log. The record is stamped with the start time taken at
 * construction.
 */
using System.Collections;
using System.Collections.Generic;

using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using TaskPattern;
using _Tasks._EFMat.Shared.GTP;
using RALNOFEN.Utility;
using LightJson;
using Stimuli;

namespace ForagingTask
{
    public class ForagingTaskSummaryLogger : GeneralTaskSummaryLogger
    {
        private GeneralTaskSummaryLogger _summaryLog;
        private ForagingTaskStageInfo _stageInfo;
        private GlobalRuntimeContext _scriptContext;
        private AssessmentInfo _assessmentInfo;
        private IEnumerable<IControlSource> _controlSources;
        private List<ControlledParameterTemplate> _templates;
        private double _startTime;

        public ForagingTaskSummaryLogger(ForagingTaskStageInfo stageInfo, AssessmentInfo assessmentInfo, GlobalRuntimeContext scriptContext)
        {
            _stageInfo = stageInfo;
            _assessmentInfo = assessmentInfo;
            _scriptContext = scriptContext;
            _startTime = Epoch.Time;
        }

        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput) 
        {
            // The accumulator output must be a ForagingTaskAccumulatorOutput.
            var aOutput = accumulatorOutput.CastToConcreteType<ForagingTaskAccumulatorOutput>();

            var taskSummaryObject = new JsonObject
            {
                ["TotalTrials"] = aOutput.TotalTrials,
                ["TotalCorrect"] = aOutput.TotalCorrect,
                ["TotalIncorrect"] = aOutput.TotalIncorrect,
                ["TotalTimeouts"] = aOutput.TotalTimeouts,
                ["Parameters"] = _scriptContext.Serialize(),
                ["Thresholds"] = _assessmentInfo.PopulateOutputs(_scriptContext),
            };

            // The part name embeds the string form of the stage info, so different stages log
            // under different part names.
            string partName = $"Direction{_stageInfo}Summary";
            LogManager.GetBatteryLog().LogJsonObject(partName, _startTime, taskSummaryObject);
        }
    }
}
