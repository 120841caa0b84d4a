/*
 * Writes one JSON summary per task run to the battery log. The summary holds the accumulator's
 * four counters plus the serialized script parameters and the assessment thresholds. The log key
 * includes the stage's direction mode, so each mode gets its own summary entry.
 */
using System.Collections.Generic;
using RALNOFEN.Analytics;
using RALNOFEN.Mathematics;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using RALNOFEN.Utility;
using LightJson;
using Stimuli;
using TaskPattern;
using _Tasks._EFMat.Shared.GTP;

namespace DirectionTask
{
    public class DirectionTaskSummaryLogger : GeneralTaskSummaryLogger 
    {
        private TaskPattern.GeneralTaskSummaryLogger _summaryLog;
        private DirectionTaskStageInfo _stageInfo;
        private GlobalRuntimeContext _scriptContext;
        private AssessmentInfo _assessmentInfo;
        
        private IEnumerable<IControlSource> _controlSources;
        private List<ControlledParameterTemplate> _templates;
        private double _startTime;
        
        public DirectionTaskSummaryLogger(
            DirectionTaskStageInfo stageInfo,
            AssessmentInfo assessmentInfo,
            GlobalRuntimeContext scriptContext)
        {
            _stageInfo = stageInfo;
            _assessmentInfo = assessmentInfo;
            _scriptContext = scriptContext;


            // Captured at construction, so the summary entry is stamped with the time the logger
            // was built, not the time Finalize runs.
            _startTime = Epoch.Time;
            
        }

        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            DirectionTaskAccumulatorOutput localAccumOutput = GtpHelper.CastToConcreteType<DirectionTaskAccumulatorOutput>(accumulatorOutput);
            // Parameters and thresholds are read from the script context when Finalize runs, so
            // they show its state at the end of the run.
            JsonObject summaryObject = new JsonObject
            {
                ["TotalTrials"] = localAccumOutput.TotalTrials,
                ["TotalCorrect"] = localAccumOutput.TotalCorrect,
                ["TotalIncorrect"] = localAccumOutput.TotalIncorrect,
                ["TotalTimeouts"] = localAccumOutput.TotalTimeouts,
                ["Parameters"] = _scriptContext.Serialize(),
                ["Thresholds"] = _assessmentInfo.PopulateOutputs(_scriptContext)
            };
            
            
            // Follows the same naming pattern as the trial log type, with Summary in place of
            // Trial.
            string m_Key = $"Direction{_stageInfo.StimulusDirection.DirectionMode}Summary";
            
            LogManager.GetBatteryLog().LogJsonObject(m_Key, _startTime, summaryObject);
        }
    }
}
