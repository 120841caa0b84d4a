/*
 * Writes a per-trial log for the voice task. The log is created on the first event of any kind,
 * whether a result, an abort or the end. It is labelled by stage type, carries the stage, script
 * context and assessment, and opens with a Start entry. Each result becomes one JSON entry
 * covering the answer, timing, lexical content, the options shown and the chosen word. Abort and
 * End add event entries stamped with the epoch time.
 */
using System.Linq;
using _Tasks._EFMat.Shared.GTP;
using RALNOFEN.Scripting;
using Stimuli;
using Stimuli.BKBSentences;
using LightJson;
using TaskPattern;
using RALNOFEN.Utility;

namespace VoiceTask
{
    public sealed class VoiceTaskTrialLogger : GeneralTaskTrialLogger
    {
        private GeneralPartLog _trialLog;
        private VoiceTaskStageInfo _stageInfo;
        private AssessmentInfo _assessmentInfo;
        private GlobalRuntimeContext _scriptContext;
        private VoiceTaskConfig _taskConfig;

        public VoiceTaskTrialLogger(VoiceTaskStageInfo stageInfo, AssessmentInfo assessmentInfo, GlobalRuntimeContext scriptContext, VoiceTaskConfig taskConfig)
        {
            _stageInfo = stageInfo;
            _assessmentInfo = assessmentInfo;
            _scriptContext = scriptContext;
            _taskConfig = taskConfig;
        }
        
        private void BeginTrialLogger()
        {
            // A BKBTaskStageInfo stage is labelled "BKB Trial"; any other stage type is labelled
            // "BUC Trial".
            var trialType = _stageInfo is BKBTaskStageInfo ? "BKB Trial" : "BUC Trial";
            
            _trialLog = LogManager.CreateGeneralLog(
                trialType,
                _stageInfo.Serialize(),
                _scriptContext.Serialize(),
                new JsonObject
                {
                    ["Assessment"] = _assessmentInfo.Serialize()
                },
                false
            );
            
            // Every log begins with this Start entry, whichever event caused it to be created.
            _trialLog.LogJsonObject(new JsonObject
            {
                { "Event", "Start" },
                { "Time", Epoch.Time }
            });
        }
        
        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var result = GtpHelper.CastToConcreteType<VoiceTaskTrialResult>(taskTrialResult);
            var output = GtpHelper.CastToConcreteType<VoiceTaskTrialOutput>(trialOutput);

            if (_trialLog == null)
            {
                BeginTrialLogger();
            }
            var timingConfig = (VoiceTaskTimingConfig)_taskConfig.TimingConfig;

            // Missing foil or option lists become empty arrays, so every entry has the same
            // fields.
            var foils = output.Foils != null
                ? new JsonArray(output.Foils.Select(f => new JsonValue(f)))
                : new JsonArray();

            var optionsShown = output.OptionsShown != null
                ? new JsonArray(output.OptionsShown.Select(o => new JsonValue(o)))
                : new JsonArray();

            var responseWord = "";
            // The word is looked up only for an in-range index. For example, with options
            // ["a","b","c"], index 1 gives "b", while -1 for a timeout or 3 gives "".
            if (result.ResponseValue >= 0 && output.OptionsShown != null && result.ResponseValue < output.OptionsShown.Length)
            {
                responseWord = output.OptionsShown[result.ResponseValue];
            }

            _trialLog.LogJsonObject(new JsonObject
            {
                { "Trial", result.TrialNumber },
                { "TrialValue", output.correctAnswer },
                { "ResponseValue", result.ResponseValue },
                { "IsCorrect", result.ObstacleResult.IsCorrect },
                { "TimedOut", result.ObstacleResult.TimedOut },
                { "TimeOutDuration", timingConfig.TrialTimeoutTime.GetTimeOutTime() },
                { "InterTrialDuration", timingConfig.TrialsIntervalMs.GetInterTrialTime() },
                { "PresentationTime", output.TimeOfPresentation },
                { "ResponseTime", result.TimeOfUserResponse },
                { "ReactionTimeMS", result.timedOut ? -1 : result.TimeOfUserResponse - output.TimeOfPresentation },
                { "SentenceId", output.SentenceId ?? "" },
                { "WordIndex", output.WordIndex },
                { "LexicalContent", new JsonObject
                    {
                        { "Target", output.Target ?? "" },
                        { "Foils", foils }
                    }
                },
                { "OptionsShown", optionsShown },
                { "CorrectOptionIndex", output.correctAnswer },
                { "ResponseIndex", result.ResponseValue },
                { "ResponseWord", responseWord },
                {"Time", Epoch.Time},
                { "Parameters", _assessmentInfo.GetLoggedParameters() }
            });
            
        }

        /// <summary>
        /// An abort before any result still creates the log, so the Start entry precedes it.
        /// </summary>
        public override void AddAbortRequest(AbortRequest request)
        {
            if (_trialLog == null)
            {
                BeginTrialLogger();
            }
            _trialLog.LogJsonObject(new JsonObject
            {
                { "Event", "Abort" },
                { "Type", request.requestType.ToString() },
                { "Reason", request.reason },
                {"Time", Epoch.Time}
            });
        }
        
        /// <summary>
        /// Public rather than an override. It creates the log if nothing was written yet, so an End
        /// entry always follows a Start.
        /// </summary>
        public void EndTrialLogger()
        {
            if (_trialLog == null)
            {
                BeginTrialLogger();
            }

            _trialLog.LogJsonObject(new JsonObject()
            {
                { "Event", "End" },
                {"Time", Epoch.Time}
            });
        }
        
    }
}
