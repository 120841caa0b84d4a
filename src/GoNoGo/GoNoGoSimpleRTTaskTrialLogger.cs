/*
 * Writes one JSON entry per simple reaction-time trial into a general log named "BasicRTTrial".
 * The log opens lazily on the first AddResults call, which first writes a Start event stamped with
 * the current epoch time. Each trial entry holds the trial number and a time. When the evaluator
 * saw a collectible response, the entry also holds the current trial's JSON and a response block.
 */
using RALNOFEN.Scripting;
using RALNOFEN.Utility;
using LightJson;
using Stimuli;
using TaskPattern;
using UnityEngine;

namespace GoNoGo
{
    public class GoNoGoSimpleRTTaskTrialLogger : GoNoGoTaskTrialLogger
    {
        public GoNoGoSimpleRTTaskTrialLogger(GoNoGoTaskStageInfo stageInfo, AssessmentInfo assessmentInfo, GlobalRuntimeContext scriptContext)
: base(stageInfo, assessmentInfo, scriptContext)
        {
            this.stageInfo = stageInfo;
            this.scriptContext = scriptContext;
        }

        private void BeginTrialLogger()
        {
            trialLog = LogManager.CreateGeneralLog("BasicRTTrial", stageInfo.Serialize(), scriptContext.Serialize(), null, false);
            trialLog.LogJsonObject(new JsonObject {
                { "Event", "Start" },
                { "Time", Epoch.Time }
            });
        }

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            // Direct cast, so any other result type throws InvalidCastException.
            GoNoGoSimpleRTTaskTrialResult result = (GoNoGoSimpleRTTaskTrialResult) taskTrialResult;

            if (trialLog == null) {
                BeginTrialLogger();
            }

            JsonObject logEntry = new JsonObject
            {
                { "Trial", (double)result.TrialNumber }
            };

            // Get the reponse object.
            if (result.EvaluatorOutput.HasCollectibleResponse) {
                // Serializes whatever trial the item configurator holds as current when this runs,
                // not a trial carried in the result.
                logEntry.Add("CollectibleTrial", ItemConfigurator.CurrentTrial.ToJson(false));
                logEntry.Add("CollectibleResponse", GetCollectibleResponseLogEntry(result));
            }

            logEntry.Add("Time", Epoch.Time);
            trialLog.LogJsonObject(logEntry);
        }

        private JsonObject GetCollectibleResponseLogEntry(GoNoGoSimpleRTTaskTrialResult result)
        {
            if (!result.EvaluatorOutput.HasCollectibleResponse) return null;

            // A negative response time is logged as a timeout, and ResponseTimeEpoch is then
            // written as -1.
            bool timedOut = result.collectibleResponse.ResponseTimeEpoch < 0.0f;

            JsonObject responseEntry = new JsonObject
            {
                { "TimedOut", timedOut },
                { "AppearTimeEpoch", result.collectibleResponse.AppearTimeEpoch },
                { "ResponseTimeEpoch", timedOut ? -1.0f : result.collectibleResponse.ResponseTimeEpoch },
                { "ReactionTimeMS", result.collectibleResponse.ResponseTimeEpoch - result.collectibleResponse.AppearTimeEpoch },
                { "ResponseEvaluationResult", result.EvaluatorOutput.responseEvalResult.ToString() }
            };

            return responseEntry;
        }
    }
}
