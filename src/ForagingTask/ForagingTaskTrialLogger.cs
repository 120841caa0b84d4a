/*
 * Logs one JSON record per foraging trial. The first AddResults call opens a general log named
 * "ForagingTrial" with stage, parameter and assessment context and writes a Start event. Each call
 * then appends the trial number, correctness, timeout flag, reaction time and logged parameters.
 * EndTrialLogger appends an End event and needs at least one AddResults call first, since the log
 * is created there.
 */
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using TaskPattern;
using _Tasks._EFMat.Shared.GTP;
using RALNOFEN.Utility;
using LightJson;
using Stimuli;

namespace ForagingTask
{
    public sealed class ForagingTaskTrialLogger : GeneralTaskTrialLogger
    {
        private GeneralPartLog _trialLog;
        private ForagingTaskStageInfo _stageInfo;
        private AssessmentInfo _assessmentInfo;
        private GlobalRuntimeContext _scriptContext;

        public ForagingTaskTrialLogger(ForagingTaskStageInfo stageInfo, AssessmentInfo assessmentInfo, GlobalRuntimeContext scriptContext)
        {
            _stageInfo = stageInfo;
            _assessmentInfo = assessmentInfo;
            _scriptContext = scriptContext;
        }

        private void BeginTrialLogger()
        {
            var partName = $"ForagingTrial";

            _trialLog = LogManager.CreateGeneralLog(
                partName,
                _stageInfo.Serialize(),
                _scriptContext.Serialize(),
                new JsonObject
                {
                    ["Assessment"] = _assessmentInfo.Serialize(),
                });

            _trialLog.LogJsonObject(new JsonObject { ["Event"] = "Start", ["Time"] = Epoch.Time });
        }
        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var trialResult = taskTrialResult.CastToConcreteType<ForagingTaskTrialResult>();
            var trialOut = trialOutput.CastToConcreteType<ForagingTaskTrialOutput>();

            // The log is created on first use, so it opens only when a first result arrives.
            if (_trialLog == null)
            {
                BeginTrialLogger();
            }

            double time = Epoch.Time;
            // Reaction time is the response time minus the presentation time; a timed-out trial
            // gets -1 instead. For example, 12.8 − 12.3 gives 0.5 in Epoch.Time's units.
            double reactionTime = !trialResult.timedOut
            ? trialResult.TimeOfUserResponse - trialOut.TimeOfPresentation
            : -1.0;

            _trialLog.LogJsonObject(new JsonObject
            {
                ["Trial"] = trialResult.TrialNumber,
                ["IsCorrect"] = trialResult.ObstacleResult.IsCorrect,
                ["TimedOut"] = trialResult.ObstacleResult.TimedOut,
                ["ReactionTimeMS"] = reactionTime,
                ["Time"] = time,
                ["Parameters"] = _assessmentInfo.GetLoggedParameters(),
            });
        }
        public void EndTrialLogger()
        {
            _trialLog.LogJsonObject(new JsonObject { ["Event"] = "End", ["Time"] = Epoch.Time });
        }
    }
}
