/*
 * Writes one JSON record per trial to a general log whose type name includes the stage's direction
 * mode. The first AddResults call opens the log and writes a Start event. EndTrialLogger appends
 * an End event, so it needs at least one earlier AddResults. Each record combines the trial
 * result, the trial output, timing values from the task config and, for gamified runner stages,
 * the post-stimulus interval.
 */
using System;
using RALNOFEN.Analytics;
using RALNOFEN.Localization;
using RALNOFEN.Mathematics;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using RALNOFEN.Utility;
using LightJson;
using Stimuli;
using TaskPattern;
using _Tasks._EFMat.Shared.GTP;
using Math = System.Math;

namespace DirectionTask
{
    public sealed class DirectionTaskTrialLogger : GeneralTaskTrialLogger
    {
        /// <summary>
        /// Null until the first AddResults opens the log.
        /// </summary>
        private GeneralPartLog _trialLog;
        private DirectionTaskStageInfo _stageInfo;
        private AssessmentInfo _assessmentInfo;
        private GlobalRuntimeContext _scriptContext;
        private DirectionTaskConfig _taskConfig;

        public DirectionTaskTrialLogger(DirectionTaskStageInfo stageInfo, AssessmentInfo assessmentInfo, GlobalRuntimeContext scriptContext, DirectionTaskConfig taskConfig)
        {
            _stageInfo = stageInfo;
            _assessmentInfo = assessmentInfo;
            _scriptContext = scriptContext;
            _taskConfig = taskConfig;
        }

        private void BeginTrialLogger()
        {
            string mode = _stageInfo.StimulusDirection.DirectionMode.ToString();
             
            string LogType = $"Direction{mode}Trial";
            
            // The log header carries the stage info, the script parameters and the serialized
            // assessment info.
            _trialLog = LogManager.CreateGeneralLog(LogType,
                _stageInfo.Serialize(),
                _scriptContext.Serialize(),
                new JsonObject { ["Assessment"] = _assessmentInfo.Serialize() });
            
            _trialLog.LogJsonObject(new JsonObject
            {
                ["Event"] = "Start",
                ["Time"] = Epoch.Time
            });
        }
        
        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var trialResult = GtpHelper.CastToConcreteType<DirectionTaskTrialResult>(taskTrialResult);
            var directionTrialOutput = GtpHelper.CastToConcreteType<DirectionTaskTrialOutput>(trialOutput);

            if (_trialLog == null)
                BeginTrialLogger();
            
            // Direct cast, so a non-null timing config of another type throws
            // InvalidCastException.
            var timingConfig = (DirectionTaskTimingConfig)_taskConfig.TimingConfig;
            
            // ReactionTimeMS is -1 on timeout and otherwise the response time minus the
            // presentation time: a presentation at 1000 and a response at 1450 give 450.
            var trialObject = new JsonObject
            {
                ["Trial"] = trialResult.TrialNumber,
                ["StimDirection"] = directionTrialOutput.StimDirection.ToString(),
                ["ResponseDirection"] = trialResult.ResponseDirection.ToString(),
                ["IsCorrect"] = trialResult.ObstacleResult.IsCorrect,
                ["TimedOut"] = trialResult.timedOut,
                ["TimeOutDuration"] = timingConfig.TrialTimeoutTime.GetTimeOutTime(),
                ["InterTrialDuration"] = timingConfig.TrialsIntervalMs.GetInterTrialTime(),
                ["PresentationTime"] = directionTrialOutput.TimeOfPresentation,
                ["ResponseTime"] = trialResult.TimeOfUserResponse,
                ["ReactionTimeMS"] = trialResult.timedOut
                    ? -1
                    : trialResult.TimeOfUserResponse - directionTrialOutput.TimeOfPresentation,
                ["Time"] = Epoch.Time,
                ["Parameters"] = _assessmentInfo.GetLoggedParameters()
            };

            // PostStimInterval is added only for gamified stage info whose properties are a runner
            // group; other stages leave the key out.
            if (_stageInfo is DirectionGamifiedTaskStageInfo gamifiedStageInfo &&
                gamifiedStageInfo.GamifiedProperties is RunnerGamifiedPropertyGroup runnerProperties)
            {
                trialObject.Add("PostStimInterval", runnerProperties.postStimInterval);
            }

            _trialLog.LogJsonObject(trialObject);
        }

        /// <summary>
        /// Calling this before any AddResults throws NullReferenceException, because _trialLog is
        /// still null.
        /// </summary>
        public void EndTrialLogger()
        {
            _trialLog.LogJsonObject(new JsonObject
            {
                ["Event"] = "End",
                ["Time"] = Epoch.Time
            });
        }
    }
}
